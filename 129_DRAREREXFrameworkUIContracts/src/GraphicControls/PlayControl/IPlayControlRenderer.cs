/*
 * Renderer contract that draws a whole play control.
 */
namespace DRAREREX.Framework.UI.Contracts.GraphicControls.PlayControl
{
    public interface IPlayControlRenderer : IGraphicControlRenderer
    {
        void Draw(IPlayControl playControl);
    }
}
