/*
 * Declares a video frame with a settable idle mode, status border and selection style, a read-only
 * bordered style, and a call that returns a border color.
 */
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame
{
    public interface IBorderedVideoFrame : IVideoFrame
    {
        bool IsIdleMode { get; set; }

        StatusBorder StatusBorder { get; set; }

        IBorderedVideoFrameStyle BorderedStyle { get; }

        IControlSelectionStyle SelectionStyle { get; set; }

        Color GetBorderColor();
    }
}
