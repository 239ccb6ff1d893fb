/*
 * Copies the two zones and the direction flag from a related-zones primitive into its parameter,
 * then transforms each zone through the drawing area. Every primitive edit performs a full Save.
 * The copy runs in one direction only, from the primitive to the parameter.
 */
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.System.Contracts;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;

namespace DRAREREX.System.MomentQuest.Model.Controller.Parameters.Primitives
{
   public class RelatedZonesController : MqAbstractPrimitiveController<RelatedZonesParameter, IRelatedZonesPrimitive>
   {
      public RelatedZonesController(RelatedZonesParameter businessObject, IGraphicPrimitiveBuilder<IRelatedZonesPrimitive> builder, IPrimitiveView primitiveView) : base(businessObject, builder, primitiveView)
      {
      }

      public override void Save()
      {
         TypedBusinessObject.FirstZone = TypedGraphicPrimitive.FirstZone;
         TypedBusinessObject.SecondZone = TypedGraphicPrimitive.SecondZone;
         TypedBusinessObject.IsDirectionFromFirstZone = TypedGraphicPrimitive.IsDirectionFromFirstZone;
         // Transformation follows the copy, so transformed zones match the zones just stored.
         TransformCoordinates();
      }

      protected override void PrimitivePropertyChanged()
      {
         Save();
      }

      protected override void TransformCoordinates()
      {
         var drawingArea = TypedGraphicPrimitive?.DrawingArea;
         // Without a drawing area, neither transformed zone is touched.
         if (drawingArea != null)
         {
            // Each zone is checked on its own. A null first zone still lets the second one be
            // transformed, and the null zone's transformed value is left as it was.
            if (TypedBusinessObject.FirstZone != null)
            {
               TypedBusinessObject.TransformedFirstZone = drawingArea.TransformCoordinatesForQuery(TypedBusinessObject.FirstZone.ToArray());
            }
            if (TypedBusinessObject.SecondZone != null)
            {
               TypedBusinessObject.TransformedSecondZone = drawingArea.TransformCoordinatesForQuery(TypedBusinessObject.SecondZone.ToArray());
            }
         }
      }
   }
}
