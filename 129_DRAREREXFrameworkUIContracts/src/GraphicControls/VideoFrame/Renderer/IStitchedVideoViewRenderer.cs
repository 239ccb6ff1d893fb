using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Renderer
{
    /// <summary>
    /// Graphic control renderer with a single Draw call that takes a stitched video view.
    /// </summary>
    public interface IStitchedVideoViewRenderer : IGraphicControlRenderer
    {
        void Draw(IStitchedVideoView view);
    }
}
