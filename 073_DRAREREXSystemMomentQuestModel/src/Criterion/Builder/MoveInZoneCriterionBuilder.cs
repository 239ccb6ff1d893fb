/*
 * Builds MoveInZoneCriterion instances. The parameterless Build gives the polygon a visible,
 * enabled square with corners (0.3, 0.3) and (0.7, 0.7), 0.4 on a side and centred on (0.5, 0.5).
 * All other parameters are created with their defaults, including a direction and an enter-or-exit
 * parameter. Build with a sequence picks each parameter out by type through the base getters.
 * GetAll lists all eleven parameter types.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.System.MomentQuest.Model.Criterion.Criterion;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Builder
{
   public class MoveInZoneCriterionBuilder : BaseCriterionBuilder
   {
      public override bool IsTypeSupported(Type criterionType)
      {
         // Exact type equality; subclasses are not matched.
         return criterionType == typeof(MoveInZoneCriterion);
      }
      public override ICriterion Build()
      {
         var vmdaSourceParameter = new VmdaSourceParameter();
         var channelParameter = new HeatmapParameter();
         // The only parameter configured here; the rest rely on their own constructor defaults.
         var polygonParameter = new PolygonParameter
         {
            Vertices = new List<PointF> { new PointF(0.3f, 0.3f), new PointF(0.7f, 0.3f), new PointF(0.7f, 0.7f), new PointF(0.3f, 0.7f) }, IsVisible = true, Enabled = true
         };
         var minObjectSizeParameter = new MinObjectSizeParameter();
         var maxObjectSizeParameter = new MaxObjectSizeParameter();
         var minVelocityParameter = new MinObjectVelocityParameter();
         var maxVelocityParameter = new MaxObjectVelocityParameter();
         var colorRangeParameter = new ColorRangeParameter();
         var direction = new DirectionParameter();
         var enterOrExit = new EnterOrExitParameter();
         var objectType = new ObjectTypeParameter();

         // The constructor takes direction right after the polygon, velocities before sizes, and
         // enter-or-exit near the end. This differs from the order in which the parameters are
         // created above.
         var criterion = new MoveInZoneCriterion(vmdaSourceParameter, channelParameter, polygonParameter, direction, minVelocityParameter, maxVelocityParameter, minObjectSizeParameter, maxObjectSizeParameter, colorRangeParameter, enterOrExit, objectType);
         return criterion;
      }

      public override ICriterion Build(IEnumerable<IParameter> parameters)
      {
         // Argument order matches the default Build, with each value drawn from the supplied
         // parameters.
         return new MoveInZoneCriterion(GetVmdaSourceParameter(parameters), GetHeatmapParameter(parameters), GetPolygonParameter(parameters), GetDirectionParameter(parameters), GetMinObjectVelocityParameter(parameters), GetMaxObjectVelocityParameter(parameters), GetMinObjectSizeParameter(parameters), 
            GetMaxObjectSizeParameter(parameters), GetColorRangeParameter(parameters), GetEnterOrExitParameter(parameters), GetObjectTypeParameter(parameters));
      }

      protected override IList<Type> GetAll()
      {
         // Eleven types, one for each constructor argument, listed in an order unrelated to the
         // constructor's.
         return new List<Type>(new[] {typeof(VmdaSourceParameter), typeof(HeatmapParameter), typeof(PolygonParameter), typeof(MinObjectSizeParameter), typeof(MaxObjectSizeParameter),
            typeof(MinObjectVelocityParameter), typeof(MaxObjectVelocityParameter), typeof(ColorRangeParameter), typeof(DirectionParameter), typeof(EnterOrExitParameter), typeof(ObjectTypeParameter)});
      }
   }
}
