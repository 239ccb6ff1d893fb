/*
 * Keeps a line parameter and its graphic line primitive in step in both directions. Parameter
 * changes are pushed to the primitive as a two-point list with a direction. Primitive edits are
 * written back to the parameter, followed by recomputing the transformed query points from the
 * primitive's drawing area. Save writes back only when the primitive reports itself completed;
 * otherwise it logs and leaves the parameter as it was.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Contracts;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;

namespace DRAREREX.System.MomentQuest.Model.Controller.Parameters.Primitives
{
   public class LinePrimitiveController : MqAbstractPrimitiveController<LineParameter, ILinePrimitive>
   {
      public LinePrimitiveController(LineParameter lineParameter, IGraphicPrimitiveBuilder<ILinePrimitive> builder, IPrimitiveView view) : base(lineParameter, builder, view)
      {
         // Pushes the stored points into the primitive at construction, so the line is shown
         // before any change event arrives.
         setDataToPrimitive();
      }

      public override void Save()
      {
         // An incomplete primitive is not copied, and the parameter keeps its previous points and
         // transformed points.
         if (!TypedGraphicPrimitive.IsCompleted)
         {
            Log.Info("Cannot save data to parameter object because current graphic primitive is uncompleted.");
            return;
         }
         setDataToParameter();
      }

      protected override void PrimitivePropertyChanged()
      {
         // Unlike Save, this path does not check IsCompleted before copying.
         setDataToParameter();
      }

      protected override void ParameterPropertyChanged()
      {
         // The base handling runs first, then the primitive is refreshed from the parameter.
         base.ParameterPropertyChanged();
         setDataToPrimitive();
      }

      protected override void TransformCoordinates()
      {
         // With no primitive or no drawing area, the transformed points keep whatever values they
         // had.
         var drawingArea = TypedGraphicPrimitive?.DrawingArea;
         if (drawingArea != null)
         {
            var array = new[]
                        {
                          TypedBusinessObject.FirstPoint,
                          TypedBusinessObject.SecondPoint
                        };
            var lines = drawingArea.TransformCoordinatesForQuery(array).ToArray();
            // Both transformed points are set only when exactly two come back; any other count
            // leaves both unchanged.
            if (lines.Length == 2)
            {
               TypedBusinessObject.TransformedFirstPoint = lines[0];
               TypedBusinessObject.TransformedSecondPoint = lines[1];
            }
         }
      }

      private void setDataToPrimitive()
      {
         // A new pair is built on each call: list index 0 is FirstPoint, index 1 is SecondPoint,
         // and the direction is carried separately.
         TypedGraphicPrimitive.Line = new Pair<IList<PointF>, LineDirection>
                                      (
                                       new List<PointF>
                                       {
                                        TypedBusinessObject.FirstPoint,
                                        TypedBusinessObject.SecondPoint
                                       },
                                        TypedBusinessObject.LineDirection
                                      );
      }

      private void setDataToParameter()
      {
         // Only indices 0 and 1 of the primitive's point list are read, so any further points are
         // ignored.
         TypedBusinessObject.SetPointsWithDirection(TypedGraphicPrimitive.Line.First[0], TypedGraphicPrimitive.Line.First[1], TypedGraphicPrimitive.Line.Second);
         // Recomputed right after the points change, so the transformed points match the new raw
         // points.
         TransformCoordinates();
      }
   }
}
