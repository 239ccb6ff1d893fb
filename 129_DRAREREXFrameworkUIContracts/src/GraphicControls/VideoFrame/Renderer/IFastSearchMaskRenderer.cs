using System.Drawing;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Renderer
{
    /// <summary>
    /// Draws for a video frame within a given rectangle.
    /// </summary>
    public interface IFastSearchMaskRenderer
    {
        void Draw(IVideoFrame videoFrame, Rectangle drawingArea);
    }
}
