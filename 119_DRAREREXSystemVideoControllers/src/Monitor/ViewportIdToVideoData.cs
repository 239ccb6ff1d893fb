/*
 * Pairs a viewport id with the video data for that viewport; both values are set by the
 * constructor and are read-only from outside.
 */
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;

namespace DRAREREX.System.Video.Controllers.Monitor
{
    public class ViewportIdToVideoData
    {
        public ViewportIdToVideoData(short viewportId, IVideoData videoData)
        {
            ViewportId = viewportId;
            VideoData = videoData;
        }

        public short ViewportId { get; private set; }

        public IVideoData VideoData { get; private set; }
    }
}
