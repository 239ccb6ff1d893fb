/*
 * Copies the polygon primitive's zone into a polygon parameter and derives the transformed
 * vertices through the drawing area. An edit in the primitive also runs the corrector on the
 * parameter after the copy. Save copies without correcting.
 */
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.System.Contracts;
using DRAREREX.System.MomentQuest.Contract.Controller;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;

namespace DRAREREX.System.MomentQuest.Model.Controller.Parameters.Primitives
{
   public class PolygonPrimitiveController : MqAbstractPrimitiveController<PolygonParameter, IPolygonPrimitive>
   {
      private readonly IParameterCorrector _corrector;

      public PolygonPrimitiveController(PolygonParameter parameter, IGraphicPrimitiveBuilder<IPolygonPrimitive> builder, IPrimitiveView view, IParameterCorrector parameterCorrector) : base(parameter, builder, view)
      {
         _corrector = parameterCorrector.ArgumentNotNull("parameterCorrector");
      }

      public override void Save()
      {
         setDataToParameter();
      }

      protected override void PrimitivePropertyChanged()
      {
         setDataToParameter();
         // The corrector runs after both the vertices and the transformed vertices are set, so it
         // sees the fresh values.
         _corrector.Correct(TypedBusinessObject);
      }

      private void setDataToParameter()
      {
         // The zone object from the primitive is assigned directly to Vertices, not element by
         // element.
         TypedBusinessObject.Vertices = TypedGraphicPrimitive.Zone;
         TransformCoordinates();
      }

      protected override void TransformCoordinates()
      {
         var drawingArea = TypedGraphicPrimitive?.DrawingArea;
         // Null vertices or a missing drawing area leave TransformedVertices unchanged.
         if (drawingArea != null && TypedBusinessObject.Vertices != null)
         {
            TypedBusinessObject.TransformedVertices = drawingArea.TransformCoordinatesForQuery(TypedBusinessObject.Vertices.ToArray());
         }
      }
   }
}
