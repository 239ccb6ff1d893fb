using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.Configuration.Camera;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments;

namespace DRAREREX.System.Video.Contracts.Controls.Boards
{
    /// <summary>
    /// View containing image and data for one system event
    /// </summary>
    public interface IEventView : IBoardSelectableView
    {
        /// <summary>
        /// Gets given event
        /// </summary>
        ISystemEvent Event { get; }
        /// <summary>
        /// Gets given camera
        /// </summary>
        ICameraAdapter Camera { get; set; }
        /// <summary>
        /// Gets or sets view state
        /// </summary>
        BoardViewState ViewState { get; set; }

        /// <summary>
        /// Gets resulting image of detector metadata
        /// </summary>
        ITexture EventImage { get; }

        /// <summary>
        /// Gets detector metadata tracking objects, that in view
        /// </summary>
        IEnumerable<IDetectorTrackingObject> TrackingObjects { get; }

        /// <summary>
        /// Gets privacy mask regions
        /// </summary>
        IPrivacyMaskSettings PrivacyMaskSettings { get; }

        /// <summary>
        /// Holds the archive state of the event's thumbnail.
        /// </summary>
        ThumbnailArchiveState ArchiveState { get; set; }

        /// <summary>
        /// Sets the frame, tracking objects, privacy masks and watermark together, so that all of
        /// them refer to the same position.
        /// </summary>
        void SetContent(global::System.DateTime position, IVideoTexture texture, IEnumerable<IDetectorTrackingObject> trackingObjects, IPrivacyMaskSettings privacyMaskSettings, string watermark);
    }
}
