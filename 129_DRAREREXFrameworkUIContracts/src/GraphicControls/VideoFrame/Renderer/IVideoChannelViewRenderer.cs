using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Renderer
{
    /// <summary>
    /// Graphic control renderer with one call that draws a rectangle border from two vertices, a
    /// line width and a colour.
    /// </summary>
    public interface IVideoChannelViewRenderer : IGraphicControlRenderer
    {
        void DrawRectangleBorder(int lineWidth, Point firstVertex, Point secondVertex, Color color);
    }
}
