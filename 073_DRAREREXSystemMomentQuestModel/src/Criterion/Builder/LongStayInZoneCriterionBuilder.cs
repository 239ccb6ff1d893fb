/*
 * Builds LongStayInZoneCriterion instances. The parameterless Build creates defaults. Every
 * parameter is constructed empty except the polygon, which gets a visible, enabled square with
 * corners (0.3, 0.3) and (0.7, 0.7), 0.4 on a side and centred on (0.5, 0.5). The other Build
 * pulls each parameter out of a supplied sequence through the base class getters. GetAll lists the
 * eight parameter types this criterion uses.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.System.MomentQuest.Model.Criterion.Criterion;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Builder
{
   public class LongStayInZoneCriterionBuilder : BaseCriterionBuilder
   {
      public override bool IsTypeSupported(Type criterionType)
      {
         // Exact type equality, so a subclass of LongStayInZoneCriterion is not matched.
         return criterionType == typeof(LongStayInZoneCriterion);
      }

      public override ICriterion Build()
      {
         var vmdaSourceParameter = new VmdaSourceParameter();
         var channelParameter = new HeatmapParameter();
         // The polygon is the only parameter given values here; the rest keep their constructor
         // defaults.
         var polygonParameter = new PolygonParameter
         {
            Vertices = new List<PointF> { new PointF(0.3f, 0.3f), new PointF(0.7f, 0.3f), new PointF(0.7f, 0.7f), new PointF(0.3f, 0.7f) }, IsVisible = true, Enabled = true
         };
         var durationParameter = new DurationParameter();
         var minObjectSizeParameter = new MinObjectSizeParameter();
         var maxObjectSizeParameter = new MaxObjectSizeParameter();
         var colorRangeParameter = new ColorRangeParameter();
         var objectType = new ObjectTypeParameter();
         var criterion = new LongStayInZoneCriterion(vmdaSourceParameter, channelParameter, polygonParameter, durationParameter, minObjectSizeParameter, maxObjectSizeParameter, colorRangeParameter, objectType);
         return criterion;
      }

      public override ICriterion Build(IEnumerable<IParameter> parameters)
      {
         // Arguments follow the constructor's order, which differs from the order in GetAll.
         // Changing either one does not affect the other.
         return new LongStayInZoneCriterion(GetVmdaSourceParameter(parameters), GetHeatmapParameter(parameters), GetPolygonParameter(parameters), GetDurationParameter(parameters), GetMinObjectSizeParameter(parameters), GetMaxObjectSizeParameter(parameters), GetColorRangeParameter(parameters), GetObjectTypeParameter(parameters));
      }

      protected override IList<Type> GetAll()
      {
         // Eight types, one for each constructor argument of the criterion.
         return new List<Type>(new[] {typeof(VmdaSourceParameter), typeof(HeatmapParameter), typeof(PolygonParameter), typeof(DurationParameter), typeof(ColorRangeParameter), typeof(MaxObjectSizeParameter), typeof(MinObjectSizeParameter), typeof(ObjectTypeParameter)});
      }
   }
}
