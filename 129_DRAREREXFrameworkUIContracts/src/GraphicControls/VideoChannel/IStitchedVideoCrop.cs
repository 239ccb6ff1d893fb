using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel
{
    /// <summary>
    /// Represents a video stitched crop widget.
    /// </summary>
    public interface IStitchedVideoCrop : IWidget
    {
        /// <summary>
        /// Stitched video to be cropped.
        /// </summary>
        IVideoStitching VideoStitching { get; }

        /// <summary>
        /// Recalculates location of hotspots on underlay.
        /// </summary>
        void RecalculateLocationOfHotspots();
    }
}
