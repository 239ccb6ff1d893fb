/*
 * Saves a drawn polygon and its normal direction as a SimplePolygonWithNormal under the PolyLine
 * property. Save takes the vertices from Line.First and the normal from Line.Second. It writes
 * only when the primitive reports IsCompleted and the stored value is missing or differs in points
 * or direction.
 */
using System.Linq;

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
    public class DetectorSimplePolygonWithNormalPrimitiveController : AbstractPrimitiveController<IVisualElementUnitTypeDescriptor, ILinePrimitive>
    {
        public DetectorSimplePolygonWithNormalPrimitiveController(IVisualElementUnitTypeDescriptor zone, IGraphicPrimitiveBuilder<ILinePrimitive> builder, IPrimitiveView primitiveView)
            : base(zone, builder, primitiveView)
        {
        }

        public override void Save()
        {
            // Unlike the line controllers, this check is a lower bound: a polygon with five
            // vertices passes when the minimum is three.
            if (TypedGraphicPrimitive.Line.First.Count < TypedGraphicPrimitive.MinVertexCount)
                return;

            var primitive = new SimplePolygonWithNormal();
            primitive.Points.Add(TypedGraphicPrimitive.Line.First.Select(p => new Primitive.Point(p)));
            primitive.NormalDirection = GetNormalDirection(TypedGraphicPrimitive.Line.Second);

            var newPrimitiveValue = TypedBusinessObject.GetPropertyValue<SimplePolygonWithNormal>(PropertyName.PolyLine);
            // An incomplete polygon is never written, even when no value is stored yet; the new
            // value is built first, and IsCompleted gates only the write.
            if (TypedGraphicPrimitive.IsCompleted && (newPrimitiveValue == null || !ArePrimitivesEqual(primitive.Points.ToArray(), newPrimitiveValue.Points.ToArray()) || primitive.NormalDirection != newPrimitiveValue.NormalDirection))
                TypedBusinessObject.SetPropertyValue(PropertyName.PolyLine, primitive);
        }
    }
}
