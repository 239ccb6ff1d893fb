/*
 * Read-only style values for a video frame: detector line width and dash mask, image and skin
 * identifiers held as strings, and colours for metadata masks, zone lines and insides.
 */
using System.Drawing;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame
{
    public interface IVideoFrameStyle
    {
        int DetectorLineWidth { get; }
        string DetectorObjectWidthImage { get; }
        string DetectorObjectHeightImage { get; }
        string DetectorObjectColorImage { get; }
        string DetectorObjectLifetimeImage { get; }
        /// <summary>
        /// A ushort, so the mask holds 16 bits.
        /// </summary>
        ushort DetectorLineDashMask { get; }
        Color MetadataMaskColor { get; }

        string LogoBackground { get; }
        string LogoJustAlarmedBackground { get; }
        /// <summary>
        /// The only member in this contract with a setter.
        /// </summary>
        string HoveredBackground { set; get; }
        bool IsVideoFrameStatusVisible { get; }
        string NoSourceLogoSkinId { get; }
        string NoContentLogoSkinId { get; }
        string ConnectionBrokenLogoSkinId { get; }
        string NoArchiveLogoSkinId { get; }

        Color InclusionZoneLineColor { get; }
        Color InclusionZoneLineSecondaryColor { get; }
        Color IgnoreZoneLineColor { get; }
        Color IgnoreZoneLineSecondaryColor { get; }
        Color InsideColor { get; }
    }
}
