using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Renderer
{
    /// <summary>
    /// Graphic control renderer with a single Draw call that takes a stitched video crop.
    /// </summary>
    public interface IStitchedVideoCropRenderer : IGraphicControlRenderer
    {
        void Draw(IStitchedVideoCrop crop);
    }
}
