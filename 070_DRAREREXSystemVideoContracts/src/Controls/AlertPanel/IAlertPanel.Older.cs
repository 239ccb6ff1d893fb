using System;
using DRAREREX.System.Video.Contracts.Controls.AlertSelector;
using DRAREREX.System.Video.Contracts.Controls.CameraSelector;

namespace DRAREREX.System.Video.Contracts.Controls.AlertPanel
{
    /// <summary>
    /// The older alert panel controllers' panel (119 BaseAlertPanelController): they insert and remove the thumbnails
    /// themselves, as the alert selector view's callers do, rather than bind a change set.
    /// </summary>
    public partial interface IAlertPanel
    {
        /// <summary>
        /// Occurs when the viewport of a thumbnail changes its size.
        /// </summary>
        event EventHandler<ViewportSizeChangedEventArgs> ViewportSizeChanged;

        /// <summary>
        /// The detector image keys the panel hands to the builder of its thumbnails.
        /// </summary>
        DetectorTypeImageKeys DetectorImageKeys { get; }

        void Insert(IAlertThumbnail alertThumbnail, int index);

        void Remove(IAlertThumbnail alertThumbnail);
    }
}
