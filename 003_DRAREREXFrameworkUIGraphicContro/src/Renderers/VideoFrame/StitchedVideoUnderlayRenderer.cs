/*
 * Draws a border around an underlay, from its origin to its width and height, in the colour the
 * underlay reports.
 */
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Renderer;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers.VideoFrame
{
    public class StitchedVideoUnderlayRenderer : GraphicControlRenderer, IStitchedVideoUnderlayRenderer
    {
        public void DrawBorder(IStitchedVideoUnderlay underlay, int borderWidth)
        {
            Color borderColor = underlay.GetBorderColor();
            // An empty colour means no border, so nothing is drawn.
            if (borderColor.IsEmpty)
                return;

            Point topLeft = new Point(0, 0);
            Point bottomRight = new Point(underlay.Width, underlay.Height);
            OpenGLHelper.DrawRectangleBorder(borderWidth, topLeft, bottomRight, borderColor, true);
        }
    }
}
