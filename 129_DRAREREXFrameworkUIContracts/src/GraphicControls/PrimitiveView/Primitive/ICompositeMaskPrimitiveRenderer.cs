/*
 * Primitive renderer that can also draw a background from a data mask and a blink mask.
 */
using Norvivio.Bl.Primitive;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive
{
    public interface ICompositeMaskPrimitiveRenderer : IGraphicPrimitiveRenderer
    {
        void DrawBackground(IGraphicPrimitive graphicPrimitive, Mask backgroundData, Mask blinkMask);
    }
}
