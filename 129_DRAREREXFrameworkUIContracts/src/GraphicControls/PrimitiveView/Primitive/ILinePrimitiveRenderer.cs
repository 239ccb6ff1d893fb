/*
 * Line renderer that can also draw a given LineDirection for a primitive.
 */
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive
{
    public interface ILinePrimitiveRenderer : IGraphicPrimitiveRenderer
    {
        void DrawDirection(IGraphicPrimitive linePrimitive, LineDirection lineDirection);
    }
}
