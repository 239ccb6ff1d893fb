/*
 * Circle primitive given by a read-only center point and radius.
 */
using System.Drawing;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive
{
    public interface ICirclePrimitive : IGraphicPrimitive
    {
        PointF Center { get; }
        float Radius { get; }
    }
}
