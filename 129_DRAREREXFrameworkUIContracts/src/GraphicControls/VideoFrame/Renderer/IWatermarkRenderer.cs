/*
 * Draws a text watermark into a given drawing area.
 */
using System.Drawing;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Renderer
{
    public interface IWatermarkRenderer
    {
        void Draw(Rectangle drawingArea, string text);
    }
}
