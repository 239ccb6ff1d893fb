/*
 * Saves a polygon drawn in the primitive view as a SimplePolygon under the detector's PolyLine
 * property. For primitives that also carry a front edge, it saves that edge number as well. Each
 * value is written only when it differs from the stored one.
 */
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.System.Common;
using DRAREREX.System.Configuration.Controllers.Detectors.Builders;
using DRAREREX.System.Contracts;
using System.Linq;
using Norvivio.Bl.Primitive;

namespace DRAREREX.System.Configuration.Controllers.Detectors.Adapters
{
    public class DetectorSimplePolygonPrimitiveController : AbstractPrimitiveController<IVisualElementUnitTypeDescriptor, IPolygonPrimitive>
    {
        public DetectorSimplePolygonPrimitiveController(IVisualElementUnitTypeDescriptor zone, IGraphicPrimitiveBuilder<IPolygonPrimitive> builder, IPrimitiveView primitiveView)
            : base(zone, builder, primitiveView)
        { }

        public override void Save()
        {
            // An unfinished polygon, or one with fewer than MinVertexCount vertices, returns here.
            // In that case neither the polygon nor the front edge is saved.
            if (TypedGraphicPrimitive.Zone.Count() < TypedGraphicPrimitive.MinVertexCount || !TypedGraphicPrimitive.IsCompleted)
            {
                return;
            }

            var detectorPolygon = new SimplePolygon();
            detectorPolygon.Points.Add(TypedGraphicPrimitive.Zone.Select(p => new Norvivio.Bl.Primitive.Point(p)));

            // The polygon is read and written under PropertyName.PolyLine, the same key that the
            // polyline controller uses.
            var propertyValue = TypedBusinessObject.GetPropertyValue<SimplePolygon>(PropertyName.PolyLine);

            if (propertyValue == null || !ArePrimitivesEqual(detectorPolygon.Points.ToArray(), propertyValue.Points.ToArray()))
            {
                TypedBusinessObject.SetPropertyValue(PropertyName.PolyLine, detectorPolygon);
            }

            // Save frontEdge
            if (TypedGraphicPrimitive is IPolygonWithFrontEdgePrimitive polygonWithFrontEdgePrimitive)
            {
                // The front edge is compared and written on its own, so it is saved even when the
                // polygon points were unchanged.
                int frontEdgeFromBO = TypedBusinessObject.GetPropertyValue<int>(PropertyName.FrontEdgeNumber);
                if (polygonWithFrontEdgePrimitive.FrontEdge != frontEdgeFromBO)
                    TypedBusinessObject.SetPropertyValue(PropertyName.FrontEdgeNumber, polygonWithFrontEdgePrimitive.FrontEdge);
            }
        }
    }
}
