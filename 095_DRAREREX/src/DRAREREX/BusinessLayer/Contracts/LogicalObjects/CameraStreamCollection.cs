using System.Drawing;

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects
{
    /// <summary>
    /// The video streams of a camera as the older host node's camera table shows them: the low quality stream, and the
    /// high quality one where the camera gives separate streams.
    /// </summary>
    public class CameraStreamCollection
    {
        public bool IsSeparateStreamSupported { get; set; }

        public CameraStreamInfo LowQualityStream { get; set; }

        public CameraStreamInfo HighQualityStream { get; set; }
    }

    /// <summary>
    /// One video stream of a camera: its quality, its maximum frame rate and its resolution.
    /// </summary>
    public class CameraStreamInfo
    {
        public string Quality { get; set; }

        public int MaximumFrameRate { get; set; }

        public Size Resolution { get; set; }
    }
}
