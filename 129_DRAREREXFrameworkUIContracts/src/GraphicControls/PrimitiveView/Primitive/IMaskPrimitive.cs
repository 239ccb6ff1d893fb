/*
 * Primitive that exposes its shape as a read-only Mask.
 */
using Norvivio.Bl.Primitive;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive
{
    public interface IMaskPrimitive : IGraphicPrimitive
    {
        Mask Mask { get; }
    }
}
