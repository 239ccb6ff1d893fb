using global::System;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controls.AlertSelector;
using DRAREREX.System.Video.Contracts.Controls.CameraSelector;

namespace DRAREREX.System.Video.Controls.AlertPanel
{
    /// <summary>
    /// The older alert panel controllers' form (119 BaseAlertPanelController): thumbnails inserted at and removed from
    /// their places one by one, as the alert selector view takes them.
    /// </summary>
    public partial class AlertPanel
    {
        public event EventHandler<ViewportSizeChangedEventArgs> ViewportSizeChanged;

        public DetectorTypeImageKeys DetectorImageKeys { get; } = new DetectorTypeImageKeys();

        public void Insert(IAlertThumbnail alertThumbnail, int index)
        {
            attach(alertThumbnail, index);
            alertThumbnail.ViewportSizeChanged += thumbnail_ViewportSizeChanged;
            InvalidateLayout();
            CountChanged.Call(this);
        }

        public void Remove(IAlertThumbnail alertThumbnail)
        {
            alertThumbnail.ViewportSizeChanged -= thumbnail_ViewportSizeChanged;
            detach(alertThumbnail);
            InvalidateLayout();
            CountChanged.Call(this);
        }

        private void thumbnail_ViewportSizeChanged(object sender, ViewportSizeChangedEventArgs e)
        {
            ViewportSizeChanged?.Invoke(this, e);
        }
    }
}
