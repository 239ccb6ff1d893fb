using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Renderer
{
    /// <summary>
    /// Graphic control renderer that draws the border of an underlay with an int width.
    /// </summary>
    public interface IStitchedVideoUnderlayRenderer : IGraphicControlRenderer
    {
        void DrawBorder(IStitchedVideoUnderlay underlay, int borderWidth);
    }
}
