/*
 * Draws a related-zones primitive given two points and the optional direction flag.
 */
using System.Drawing;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive
{
    public interface IRelatedZonesPrimitiveRenderer
    {
        void Draw(IGraphicPrimitive primitive, PointF firstPoint, PointF secondPoint, bool? isDirectionFromFirstZone);
    }
}
