/*
 * Adds to GraphicControlRenderer a rectangle-border call that forwards its width, corners and
 * color to OpenGLHelper.DrawRectangleBorder, with false as the last argument.
 */
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Renderer;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers.VideoFrame
{
    public class VideoChannelViewRenderer : GraphicControlRenderer, IVideoChannelViewRenderer
    {
        #region IVideoChannelViewRenderer implementation

        public void DrawRectangleBorder(int lineWidth, Point leftTop, Point rightBottom, Color color)
        {
             OpenGLHelper.DrawRectangleBorder(lineWidth, leftTop, rightBottom, color, false);
        }
        #endregion
    }
}
