using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel
{
    /// <summary>
    /// Represents a video stitched view.
    /// </summary>
    public interface IStitchedVideoView : IGraphicControl
    {
        /// <summary>
        /// Gets video stitching.
        /// </summary>
        IVideoStitching VideoStitching { get; }
    }
}
