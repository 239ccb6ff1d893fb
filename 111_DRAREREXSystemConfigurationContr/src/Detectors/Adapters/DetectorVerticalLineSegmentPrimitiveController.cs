/*
 * Stores a line drawn in the view as a VerticalLineSegment in the PolyLine property. Save keeps
 * the X of the first vertex and the Y of both vertices, so any X offset of the second vertex is
 * dropped. getPoints rebuilds two points that share that X, and Save uses them for the equality
 * check before writing.
 */
using Norvivio.Bl.Primitive;
using System.Collections.Generic;
using System.Drawing;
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
    public class DetectorVerticalLineSegmentPrimitiveController : AbstractPrimitiveController<IVisualElementUnitTypeDescriptor, ILinePrimitive>
    {
        public DetectorVerticalLineSegmentPrimitiveController(IVisualElementUnitTypeDescriptor element, IGraphicPrimitiveBuilder<ILinePrimitive> builder, IPrimitiveView primitiveView)
            : base(element, builder, primitiveView)
        {
        }

        public override void Save()
        {
            if (TypedGraphicPrimitive.Line.First.Count != TypedGraphicPrimitive.MinVertexCount)
                return;

            var segment = new VerticalLineSegment();
            IList<PointF> points = TypedGraphicPrimitive.Line.First;
            var startPoint = new Primitive.Point(points[0]);
            var endPoint = new Primitive.Point(points[1]);
            // Only the start point's X is kept: a line drawn from (10, 5) to (14, 40) is stored as
            // X = 10, Y1 = 5, Y2 = 40.
            segment.X = startPoint.X;
            segment.Y1 = startPoint.Y;
            segment.Y2 = endPoint.Y;

            var newPrimitiveValue = TypedBusinessObject.GetPropertyValue<VerticalLineSegment>(PropertyName.PolyLine);
            // Both the new and the stored segment pass through getPoints, so each is judged on
            // rebuilt vertical points rather than on the raw drawn ones.
            if (newPrimitiveValue == null || !ArePrimitivesEqual(getPoints(segment), getPoints(newPrimitiveValue)))
                TypedBusinessObject.SetPropertyValue(PropertyName.PolyLine, segment);
        }

        private Primitive.Point[] getPoints(VerticalLineSegment segment)
        {
            // The coordinates are cast to float to build PointF values, so the comparison works at
            // float precision.
            return new[] { new Primitive.Point(new PointF((float)segment.X, (float)segment.Y1)), new Primitive.Point(new PointF((float)segment.X, (float)segment.Y2)) };
        }
    }
}
