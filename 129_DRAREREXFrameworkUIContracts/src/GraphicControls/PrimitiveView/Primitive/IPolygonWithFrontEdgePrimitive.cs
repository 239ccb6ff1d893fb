/*
 * Polygon primitive that also marks one edge by the integer FrontEdge.
 */
namespace DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive
{
    public interface IPolygonWithFrontEdgePrimitive : IPolygonPrimitive, IGraphicPrimitive
    {
        int FrontEdge { get; }
    }
}
