// Stand-in for the video server's frame grabber: no video server is reachable from this build, so GetFrame finds no
// frame and the caller reports that it cannot get a screenshot; a frame the page sent is kept as it is.
using System;
using System.Drawing;

namespace DRAREREX.Intellect.Video
{
    public static class FrameGrabber
    {
        /// <summary>
        /// The frame of a camera at a time, from the video server at host; null when none can be got.
        /// </summary>
        public static Image GetFrame(string host, string login, string password, string archivePassword, int camera, DateTime timestamp, out DateTime? utcTime)
        {
            utcTime = null;
            return null;
        }

        /// <summary>
        /// A frame in the proportion it is shown in.
        /// </summary>
        public static Image FixProportion(Image frame)
        {
            return frame;
        }
    }
}
