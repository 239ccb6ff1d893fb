/*
 * Writes a related-zones primitive edited on screen back to its business object. Save copies the
 * points of both zones into two polylines and gives them opposite directions from the primitive's
 * direction flag. It then updates the RelatedZones property only when the result differs from the
 * stored value.
 */
using Norvivio.Bl.Primitive;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.System.Common;
using DRAREREX.System.Contracts;
using System.Drawing;
using System.Linq;
using Point = Norvivio.Bl.Primitive.Point;

namespace DRAREREX.System.Configuration.Controllers.Detectors.Adapters
{
  public class DetectorRelatedZonesPrivitiveController : AbstractPrimitiveController<IVisualElementUnitTypeDescriptor, IRelatedZonesPrimitive>
  {
    public DetectorRelatedZonesPrivitiveController(
      IVisualElementUnitTypeDescriptor relatedZones,
      IGraphicPrimitiveBuilder<IRelatedZonesPrimitive> builder,
      IPrimitiveView primitiveView)
      : base(relatedZones, builder, primitiveView)
    {
    }

    public override void Save()
    {
      RelatedZones zones = new RelatedZones()
      {
        FirstPolylineZone = new Polyline(),
        SecondPolylineZone = new Polyline()
      };
      // Each PointF is wrapped in a Point in the same order, so the stored polyline keeps the
      // drawn vertex order.
      zones.FirstPolylineZone.Points.AddRange(this.TypedGraphicPrimitive.FirstZone.ToList<PointF>().Select<PointF, Point>(point => new Point(point)));
      zones.SecondPolylineZone.Points.AddRange(this.TypedGraphicPrimitive.SecondZone.ToList<PointF>().Select<PointF, Point>(point => new Point(point)));
      // A null flag marks both zones Undefined. True makes the first Positive and the second
      // Negative, and false swaps them.
      if (!this.TypedGraphicPrimitive.IsDirectionFromFirstZone.HasValue)
      {
        zones.FirstPolylineZone.Direction = NormalDirection.Undefined;
        zones.SecondPolylineZone.Direction = NormalDirection.Undefined;
      }
      else if (this.TypedGraphicPrimitive.IsDirectionFromFirstZone.Value)
      {
        zones.FirstPolylineZone.Direction = NormalDirection.Positive;
        zones.SecondPolylineZone.Direction = NormalDirection.Negative;
      }
      else
      {
        zones.FirstPolylineZone.Direction = NormalDirection.Negative;
        zones.SecondPolylineZone.Direction = NormalDirection.Positive;
      }
      RelatedZones propertyValue = this.TypedBusinessObject.GetPropertyValue<RelatedZones>(PropertyName.RelatedZones);
      // Returning early when the values are equal leaves an unchanged property unwritten.
      if (zones.Equals(propertyValue))
        return;
      this.TypedBusinessObject.SetPropertyValue(PropertyName.RelatedZones, zones);
    }
  }
}
