using System.Drawing;

namespace DRAREREX.BusinessLayer.Contracts
{
    /// <summary>
    /// Channel data bitrate cases.
    /// </summary>
    public enum VideoStreamType
    {
        //The display channel state case. Non-recorded data, video bitrate and such. This is the default case.
        DisplayStream,

        //The recording channel state. Meaning the server is recording the video.
        RecordStream,
    }

    /// <summary>
    /// Contains the standart information about a channel. Used as the endpoint data statistics.
    /// </summary>
    public struct EndpointStatistics
    {
        /// <summary>
        /// Live capture frequency. 
        /// </summary>
        public float Fps;

        /// <summary>
        /// Channel data rate.
        /// As of 2.7, and up to 3.14 the current active stream is always shown, which is usually the main stream,
        /// meaning that local monitoring view data bitrate is always visible. On export, when a channel displays a replay
        /// archive, the archive stream bitrate becomes current.
        /// </summary>
        public long Bitrate;

        /// <summary>
        /// Frame size.
        /// </summary>
        public Size FrameSize;

        /// <summary>
        /// Where the frame came from.
        /// </summary>
        public int StreamType;
    }
}
