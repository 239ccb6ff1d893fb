/*
 * Turns the vertices of a drawn line into a LineString and stores it in the visual element's
 * PolyLine property. Save runs only when the vertex count equals MinVertexCount and copies every
 * vertex in order. It writes back only if no value is stored or the new and stored point arrays
 * differ.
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
    public class DetectorLineStringPrimitiveController : AbstractPrimitiveController<IVisualElementUnitTypeDescriptor, ILinePrimitive>
    {
        public DetectorLineStringPrimitiveController(IVisualElementUnitTypeDescriptor element, IGraphicPrimitiveBuilder<ILinePrimitive> builder, IPrimitiveView primitiveView)
            : base(element, builder, primitiveView)
        {
        }

        public override void Save()
        {
            // An exact count is required, so a line with fewer or more vertices than
            // MinVertexCount is not saved at all.
            if (TypedGraphicPrimitive.Line.First.Count != TypedGraphicPrimitive.MinVertexCount)
                return;

            var primitive = new LineString();
            primitive.Points.Add(TypedGraphicPrimitive.Line.First.Select(p => new Primitive.Point(p)));

            var newPrimitiveValue = TypedBusinessObject.GetPropertyValue<LineString>(PropertyName.PolyLine);
            // Comparing before writing means a line redrawn onto the same points produces no new
            // property value.
            if (newPrimitiveValue == null || !ArePrimitivesEqual(primitive.Points.ToArray(), newPrimitiveValue.Points.ToArray()))
                TypedBusinessObject.SetPropertyValue(PropertyName.PolyLine, primitive);
        }
    }
}
