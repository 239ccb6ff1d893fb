/*
 * Builds ManyObjectsInZoneCriterion instances. The parameterless Build creates default parameters
 * plus a visible, enabled square polygon with corners (0.3, 0.3) and (0.7, 0.7), 0.4 on a side and
 * centred on (0.5, 0.5). Build with a sequence picks each parameter out by type through the base
 * getters. The set differs from the long-stay builder only in using a maximum object count where
 * that one uses a duration.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.System.MomentQuest.Model.Criterion.Criterion;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Builder
{
   public class ManyObjectsInZoneCriterionBuilder : BaseCriterionBuilder
   {
      public override bool IsTypeSupported(Type criterionType)
      {
         // Exact type equality; subclasses are not matched.
         return criterionType == typeof(ManyObjectsInZoneCriterion);
      }

      public override ICriterion Build()
      {
         var vmdaSourceParameter = new VmdaSourceParameter();
         var channelParameter = new HeatmapParameter();
         // The only parameter given values here; every other parameter keeps its constructor
         // defaults.
         var polygonParameter = new PolygonParameter
         {
            Vertices = new List<PointF> { new PointF(0.3f, 0.3f), new PointF(0.7f, 0.3f), new PointF(0.7f, 0.7f), new PointF(0.3f, 0.7f) }, IsVisible = true, Enabled = true
         };
         var minObjectSizeParameter = new MinObjectSizeParameter();
         var maxObjectSizeParameter = new MaxObjectSizeParameter();
         var maxObjectCountParameter = new MaxObjectCountParameter();
         var colorRangeParameter = new ColorRangeParameter();
         var objectType = new ObjectTypeParameter();
         // The count parameter is passed fourth, right after the polygon, although it is created
         // after the size parameters.
         var criterion = new ManyObjectsInZoneCriterion(vmdaSourceParameter, channelParameter, polygonParameter, maxObjectCountParameter, minObjectSizeParameter, maxObjectSizeParameter, colorRangeParameter, objectType);
         return criterion;
      }

      public override ICriterion Build(IEnumerable<IParameter> parameters)
      {
         // Same argument order as the default Build, with each value drawn from the supplied
         // parameters instead.
         return new ManyObjectsInZoneCriterion(GetVmdaSourceParameter(parameters), GetHeatmapParameter(parameters), GetPolygonParameter(parameters), GetMaxObjectCountParameter(parameters), GetMinObjectSizeParameter(parameters), GetMaxObjectSizeParameter(parameters), GetColorRangeParameter(parameters), GetObjectTypeParameter(parameters));
      }

      protected override IList<Type> GetAll()
      {
         // Eight types, matching the eight constructor arguments but listed in a different order.
         return new List<Type>(new[] {typeof(VmdaSourceParameter), typeof(HeatmapParameter), typeof(PolygonParameter), typeof(MaxObjectCountParameter), typeof(ColorRangeParameter), typeof(MaxObjectSizeParameter), typeof(MinObjectSizeParameter), typeof(ObjectTypeParameter)});
      }
   }
}
