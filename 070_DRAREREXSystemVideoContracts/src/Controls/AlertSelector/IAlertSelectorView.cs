/*
 * Contract for a widget that holds an ordered list of alert thumbnails, changed through Insert,
 * Remove and Move, and that reports selection, preview play and stop, and viewport size changes.
 */
using System;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.System.Video.Contracts.Controls.CameraSelector;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Contracts.Controls.AlertSelector
{
    public interface IAlertSelectorView : IWidget
    {
        event EventHandler<ViewportSizeChangedEventArgs> ViewportSizeChanged;
        event DataEventHandler<IAlertThumbnail> AlertSelected;
        event DataEventHandler<IAlertThumbnail> AlertPreviewPlay;
        event DataEventHandler<IAlertThumbnail> AlertPreviewStop;

        DetectorTypeImageKeys DetectorImageKeys { get; }

        int Count { get; }

        /// <summary>
        /// The index is a position in the list whose size Count reports.
        /// </summary>
        void Insert(IAlertThumbnail alertThumbnail, int index);
        void Remove(IAlertThumbnail alertThumbnail);
        void Move(IAlertThumbnail alertThumbnail, int index);
    }
}
