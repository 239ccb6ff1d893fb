/*
 * Writes a two-point line drawn in the primitive view back to the visual element as a LineSegment
 * under the PolyLine property. Save builds the segment from the first and second drawn vertices
 * and reads the stored value. It writes only when nothing is stored yet or the endpoints differ,
 * comparing with ArePrimitivesEqual over the point arrays that getPoints makes.
 */
using Norvivio.Bl.Primitive;

using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.System.Common;
using DRAREREX.System.Contracts;

using Primitive = Norvivio.Bl.Primitive;

namespace DRAREREX.System.Configuration.Controllers.Detectors.Adapters
{
    public class DetectorLineSegmentPrimitiveController : AbstractPrimitiveController<IVisualElementUnitTypeDescriptor, ILinePrimitive>
    {
        public DetectorLineSegmentPrimitiveController(IVisualElementUnitTypeDescriptor element, IGraphicPrimitiveBuilder<ILinePrimitive> builder, IPrimitiveView primitiveView)
            : base(element, builder, primitiveView)
        {
        }

        public override void Save()
        {
            // Nothing is saved unless the drawn line has exactly MinVertexCount vertices, so an
            // unfinished or longer line leaves the stored value as it is.
            if (TypedGraphicPrimitive.Line.First.Count != TypedGraphicPrimitive.MinVertexCount)
                return;
            var points = TypedGraphicPrimitive.Line.First;
            var segment = new LineSegment
            {
                A = new Primitive.Point(points[0]),
                B = new Primitive.Point(points[1])
            };

            var newPrimitiveValue = TypedBusinessObject.GetPropertyValue<LineSegment>(PropertyName.PolyLine);
            // A null stored value always triggers a write; otherwise the write is skipped when
            // both endpoints compare equal, so no redundant property change is raised.
            if (newPrimitiveValue == null || !ArePrimitivesEqual(getPoints(segment), getPoints(newPrimitiveValue)))
                TypedBusinessObject.SetPropertyValue(PropertyName.PolyLine, segment);
        }

        /// <summary>
        /// Puts the two endpoints in an array so the segment can go through the same point-array
        /// comparison the other controllers use.
        /// </summary>
        private Primitive.Point[] getPoints(LineSegment segment)
        {
            return new[] {new Primitive.Point(segment.A), new Primitive.Point(segment.B)};
        }
    }
}
