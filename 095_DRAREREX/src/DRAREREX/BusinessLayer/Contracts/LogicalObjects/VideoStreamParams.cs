using System.Drawing;

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects
{
    /// <summary>
    /// Requested stream parameters for one video view.
    /// </summary>
    public class VideoStreamParams
    {
        public string AccessPoint { get; set; }

        public CameraStreamResolution Resolution { get; set; }

        public Size ViewPortSize { get; set; }

        /// <summary>
        /// Size.Empty, that is 0 by 0, until set.
        /// </summary>
        public Size ScreenSize { get; set; } = Size.Empty;

        // Fraction of the resolution that the stream will occupy in the video window.
        public float GreenStreamRatio { get; set; } = 1;
    }
}
