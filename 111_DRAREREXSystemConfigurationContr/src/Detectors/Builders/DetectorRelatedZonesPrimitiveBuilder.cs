/*
 * Builds a related-zones primitive from a visual element's RelatedZones property. The two polyline
 * zones become two point arrays, and the first zone's normal direction becomes a nullable flag.
 * The display name comes from the element, and the constructor gives the base a cloned style.
 * BuildEmpty passes two empty sequences and a direction of true.
 */
using System.Drawing;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.System.Common;
using DRAREREX.System.Contracts;

namespace DRAREREX.System.Configuration.Controllers.Detectors.Builders
{
    public class DetectorRelatedZonesPrimitiveBuilder : AbstractPrimitiveBuilder<IVisualElementUnitTypeDescriptor>, IGraphicPrimitiveBuilder<IRelatedZonesPrimitive>
    {
        public DetectorRelatedZonesPrimitiveBuilder(IVisualElementUnitTypeDescriptor businessObject, IGraphicControlsFactory factory,
                                                    Framework.UI.Contracts.IVideoFrameDrawingArea drawingArea, IPrimitiveViewStyle style, bool isReadOnly, Color primaryColor)
            : base(businessObject, factory, drawingArea, businessObject.DisplayName, style.Clone(), isReadOnly, primaryColor)
        {
        }

        public IRelatedZonesPrimitive Build()
        {
            // Read anew on each Build, so the primitive reflects the property's current value. A
            // null property value or zone throws on the following lines.
            var relatedZones = BusinessObject.GetPropertyValue<Norvivio.Bl.Primitive.RelatedZones>(PropertyName.RelatedZones);

            var firstZonePoints = relatedZones.FirstPolylineZone.Points.Select(point => new PointF((float)point.X, (float)point.Y)).ToArray();
            var secondZonePoints = relatedZones.SecondPolylineZone.Points.Select(point => new PointF((float)point.X, (float)point.Y)).ToArray();

            // Clockwise maps to true, Counterclockwise to false, and any other value to null. Only
            // the first zone's direction is consulted.
            var direction = relatedZones.FirstPolylineZone.Direction switch
            {
                Norvivio.Bl.Primitive.NormalDirection.Clockwise => true,
                Norvivio.Bl.Primitive.NormalDirection.Counterclockwise => false,
                _ => (bool?)null,
            };

            return Factory.PrimitiveFactory
                .CreateRelatedZonesPrimitive(firstZonePoints, secondZonePoints, direction, DrawingArea, DisplayName, Style, PrimaryColor);
        }

        public IRelatedZonesPrimitive BuildEmpty()
        {
            return Factory.PrimitiveFactory
                .CreateRelatedZonesPrimitive(Enumerable.Empty<PointF>(), Enumerable.Empty<PointF>(), true, DrawingArea, DisplayName, Style, PrimaryColor);
        }
    }
}
