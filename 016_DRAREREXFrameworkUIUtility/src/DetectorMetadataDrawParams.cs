/*
 * Holds the colours, line width and dash mask that code elsewhere reads to draw detector metadata:
 * the mask, inclusion and ignore zone outlines in primary and secondary colours, and the zone
 * interior.
 */
#region using

using System.Drawing;

#endregion

namespace DRAREREX.Framework.UI.Utility
{
    public sealed class DetectorMetadataDrawParams
    {
        public Color MaskColor { get; set; }

        public int LineWidth { get; set; }

        public ushort LineDashMask { get; set; }

        public Color InclusionZoneLineColor { get; set; }

        public Color InclusionZoneLineSecondaryColor { get; set; }

        public Color IgnoreZoneLineColor { get; set; }

        public Color IgnoreZoneLineSecondaryColor { get; set; }

        public Color InsideColor { get; set; }
    }
}
