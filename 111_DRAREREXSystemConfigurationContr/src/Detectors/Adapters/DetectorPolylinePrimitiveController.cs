/*
 * Turns the line drawn in the primitive view into a Polyline on the detector. Save copies the
 * vertices from Line.First and takes the normal direction from Line.Second through the base
 * GetNormalDirection. It writes the PolyLine property only when the stored value is missing or its
 * points or direction differ.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.System.Common;
using DRAREREX.System.Configuration.Controllers.Detectors.Builders;
using DRAREREX.System.Configuration.Contracts;
using DRAREREX.System.Configuration.Contracts.Detectors;
using DRAREREX.System.Contracts;
using System.Drawing;
using System.Linq;
using Norvivio.Bl.Primitive;

namespace DRAREREX.System.Configuration.Controllers.Detectors.Adapters
{
    public class DetectorPolylinePrimitiveController : AbstractPrimitiveController<IVisualElementUnitTypeDescriptor, ILinePrimitive>
    {
        public DetectorPolylinePrimitiveController(IVisualElementUnitTypeDescriptor element, IGraphicPrimitiveBuilder<ILinePrimitive> builder, IPrimitiveView primitiveView)
            : base(element, builder, primitiveView)
        {
        }

        public override void Save()
        {
            // Nothing is saved unless the vertex count is exactly MinVertexCount, so a line that
            // is still being drawn or has extra vertices leaves the stored polyline unchanged.
            if (TypedGraphicPrimitive.Line.First.Count != TypedGraphicPrimitive.MinVertexCount)
            {
                return;
            }

            var detectorLine = new Polyline();
            detectorLine.Points.Add(TypedGraphicPrimitive.Line.First.Select(p => new Norvivio.Bl.Primitive.Point(p)));
            detectorLine.Direction = GetNormalDirection(TypedGraphicPrimitive.Line.Second);

            var propertyValue = TypedBusinessObject.GetPropertyValue<Polyline>(PropertyName.PolyLine);

            // A null stored value always leads to a write. Otherwise the points are compared with
            // ArePrimitivesEqual and the direction by value.
            if (propertyValue == null || !ArePrimitivesEqual(detectorLine.Points.ToArray(), propertyValue.Points.ToArray()) || detectorLine.Direction != propertyValue.Direction)
            {
                TypedBusinessObject.SetPropertyValue(PropertyName.PolyLine, detectorLine);
            }
        }
    }
}
