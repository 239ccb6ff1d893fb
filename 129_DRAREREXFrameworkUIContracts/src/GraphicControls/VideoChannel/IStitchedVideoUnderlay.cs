using System.Drawing;

using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel
{
    /// <summary>
    /// Represents a video stitched underlay.
    /// </summary>
    public interface IStitchedVideoUnderlay : IVideoContentReceiver
    {
        /// <summary>
        /// Gets video stitching.
        /// </summary>
        IVideoStitching VideoStitching { get; }

        /// <summary>
        /// Gets a view.
        /// </summary>
        IStitchedVideoView View { get; }

        /// <summary>
        /// Gets current border color.
        /// </summary>
        /// <returns>Color.</returns>
        Color GetBorderColor();
    }
}
