/*
 * Implements the watermark renderer as a no-op: Draw ignores the area and text and draws nothing.
 */
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Renderer;
using DRAREREX.Framework.UI.Contracts;

namespace DRAREREX.Framework.UI.GraphicControls.OpenGL.Renderers.VideoFrame
{
    public class NoWatermarkRenderer : IWatermarkRenderer
    {
        public void Draw(Rectangle drawingArea, string text)
        {
        }
    }
}
