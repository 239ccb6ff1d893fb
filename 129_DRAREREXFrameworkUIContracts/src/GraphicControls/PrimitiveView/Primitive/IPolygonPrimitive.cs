/*
 * Polygon primitive exposing its zone points and whether the polygon is closed.
 */
using System.Collections.Generic;
using System.Drawing;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive
{
    public interface IPolygonPrimitive : IGraphicPrimitive
    {
        IEnumerable<PointF> Zone { get; }
        bool IsClosed { get; }
    }
}
