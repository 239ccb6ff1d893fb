using DRAREREX.Framework.UI.Contracts.GraphicControls.DigitalZoom;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.VideoFrameController
{
    /// <summary>
    /// The older shared digital zoom control (DigitalZoom), which 119's DigitalZoomController hands to the
    /// selected view; the running client hands none, and keeps its own on-screen zoom.
    /// </summary>
    public partial class ZoomController
    {
        public IDigitalZoom DigitalZoomControl { get; set; }

        /// <summary>
        /// Enables or disables the shared zoom control's commands.
        /// </summary>
        public void SetZoomCommandsAvailability(bool isAvailable)
        {
            if (DigitalZoomControl != null)
            {
                DigitalZoomControl.IsEnabled = isAvailable;
            }
        }

        /// <summary>
        /// The manual zoom is unavailable while auto tracking drives the zoom (as SetAutoTrackingEnabled
        /// does for the on-screen zoom).
        /// </summary>
        public void UpdateDigitalZoomAvailability()
        {
            SetZoomCommandsAvailability(!_autoTracking.AutoTrackingEnabled);
        }
    }
}
