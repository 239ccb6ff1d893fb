/*
 * Saves a pair of related zones drawn in the primitive view as the detector's RelatedZones
 * property. Save builds two polylines from the primitive's FirstZone and SecondZone points. It
 * sets their normal directions from the nullable IsDirectionFromFirstZone flag, then compares the
 * result with the stored value. The property is written only when something differs.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.System.Common;
using DRAREREX.System.Configuration.Controllers.Detectors.Builders;
using System.Drawing;
using System.Linq;
using DRAREREX.System.Contracts;
using DRAREREX.System.Configuration.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using Norvivio.Bl.Primitive;

namespace DRAREREX.System.Configuration.Controllers.Detectors.Adapters
{
    public class DetectorRelatedZonesPrimitiveController : AbstractPrimitiveController<IVisualElementUnitTypeDescriptor, IRelatedZonesPrimitive>
    {
        public DetectorRelatedZonesPrimitiveController(IVisualElementUnitTypeDescriptor relatedZones, IGraphicPrimitiveBuilder<IRelatedZonesPrimitive> builder, IPrimitiveView primitiveView)
            : base(relatedZones, builder, primitiveView)
        {
        }

        public override void Save()
        {
            var zone = new RelatedZones
            {
                FirstPolylineZone = new Polyline(),
                SecondPolylineZone = new Polyline()
            };
            // Each zone's drawing points are converted one by one into business Point objects,
            // keeping their order.
            zone.FirstPolylineZone.Points.AddRange(TypedGraphicPrimitive.FirstZone.ToList().Select(point => new Norvivio.Bl.Primitive.Point(point)));
            zone.SecondPolylineZone.Points.AddRange(TypedGraphicPrimitive.SecondZone.ToList().Select(point => new Norvivio.Bl.Primitive.Point(point)));

            // A null flag means no direction has been chosen yet, so both polylines are marked
            // Undefined.
            if (TypedGraphicPrimitive.IsDirectionFromFirstZone == null)
            {
                zone.FirstPolylineZone.Direction = NormalDirection.Undefined;
                zone.SecondPolylineZone.Direction = NormalDirection.Undefined;
            }
            else
            {
                // The two zones always get opposite directions. For example, true gives the first
                // zone Positive and the second Negative, and false swaps them.
                if (TypedGraphicPrimitive.IsDirectionFromFirstZone == true)
                {
                    zone.FirstPolylineZone.Direction = NormalDirection.Positive;
                    zone.SecondPolylineZone.Direction = NormalDirection.Negative;
                }
                else
                {
                    zone.FirstPolylineZone.Direction = NormalDirection.Negative;
                    zone.SecondPolylineZone.Direction = NormalDirection.Positive;
                }
            }

            var detectorZone = TypedBusinessObject.GetPropertyValue<RelatedZones>(PropertyName.RelatedZones);

            // A write happens when nothing is stored yet, when either zone's points differ as
            // checked by ArePrimitivesEqual, or when either zone's direction differs. Each zone is
            // compared with its own stored counterpart.
            if (detectorZone == null ||
                !ArePrimitivesEqual(zone.FirstPolylineZone.Points.ToArray(), detectorZone.FirstPolylineZone.Points.ToArray())
                || !ArePrimitivesEqual(zone.SecondPolylineZone.Points.ToArray(), detectorZone.SecondPolylineZone.Points.ToArray())
                || zone.FirstPolylineZone.Direction != detectorZone.FirstPolylineZone.Direction
                || zone.SecondPolylineZone.Direction != detectorZone.SecondPolylineZone.Direction)
            {
                TypedBusinessObject.SetPropertyValue(PropertyName.RelatedZones, zone);
            }
        }
    }
}
