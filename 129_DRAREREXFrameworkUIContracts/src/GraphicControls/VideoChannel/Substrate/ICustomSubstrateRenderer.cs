/*
 * Renderer contract that draws a custom substrate.
 */
namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Substrate
{
    public interface ICustomSubstrateRenderer : IGraphicControlRenderer
    {
        void Draw(IBaseCustomSubstrate substrate);
    }
}
