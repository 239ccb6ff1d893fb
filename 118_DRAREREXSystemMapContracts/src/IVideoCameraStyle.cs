using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.System.Map.Contracts.Entities;

namespace DRAREREX.System.Map.Contracts
{
    /// <summary>
    ///     Style of video camera marker entity
    /// </summary>
    public interface IVideoCameraStyle : IMarkerEntityStyle, IBillboardStyle, IStyleWithSize
    {
        /// <summary>
        ///     Size of camera on inclined map when camera marker is in normal state
        /// </summary>
        SizeF NormalInclinedSize { get; set; }

        /// <summary>
        ///     Size of camera on inclined map when camera marker is in selected state
        /// </summary>
        SizeF SelectedInclinedSize { get; set; }

        /// <summary>
        ///     Size of camera on non-inclined map when camera marker is in normal state
        /// </summary>
        SizeF NormalNonInclinedSize { get; set; }

        /// <summary>
        ///     Size of camera on non-inclined map when camera marker is in selected state
        /// </summary>
        SizeF SelectedNonInclinedSize { get; set; }

        /// <summary>
        ///     Configurable colors for different sector states
        /// </summary>
        IDictionary<string, Color> SectorColor { get; set; }

        /// <summary>
        ///     Configuration for padding behavior for pinned equipments markers when they are close to parent marker
        /// </summary>
        Padding PinnedEquipmentMarkerMargin { get; set; }

        /// <summary>
        ///     Height of camera video frame relative to its center in normal state when map is inclined
        /// </summary>
        float NormalInclinedStateCenterHeight { get; set; }

        /// <summary>
        ///     Height of camera video frame relative to its center in selected state when map is inclined
        /// </summary>
        float SelectedInclinedStateCenterHeight { get; set; }

        /// <summary>
        ///     Height of camera video frame relative to its center in normal state when map is not inclined
        /// </summary>
        float NormalNonInclinedStateCenterHeight { get; set; }

        /// <summary>
        ///     Height of camera video frame relative to its center in selected state when map is not inclined
        /// </summary>
        float SelectedNonInclinedStateCenterHeight { get; set; }

        /// <summary>
        /// Color depends on the camera's state; SectorColor holds the configured colors keyed by
        /// state name.
        /// </summary>
        Color GetColorForSector(IVideoCameraMarkerEntity videoCamera);

        /// <summary>
        /// The link line image is chosen by camera state, so each state needs its own bitmap.
        /// </summary>
        Bitmap GetImageForLinkLine(VideoCameraState videoCameraState);
    }
}
