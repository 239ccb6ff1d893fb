/*
 * Builds TimeCriterion instances around a single duration parameter. The default is an explicit
 * zero duration, and an existing one is looked up by type through the base getter.
 */
using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.System.MomentQuest.Model.Criterion.Criterion;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Builder
{
   public class TimeCriterionBuilder : BaseCriterionBuilder
   {
      public override bool IsTypeSupported(Type criterionType)
      {
         return criterionType == typeof(TimeCriterion);
      }

      public override ICriterion Build()
      {
         // Duration is set to TimeSpan.Zero explicitly rather than left to the parameter's own
         // default.
         var criterion = new TimeCriterion(new DurationParameter {Duration = TimeSpan.Zero});
         return criterion;
      }

      public override ICriterion Build(IEnumerable<IParameter> parameters)
      {
         return new TimeCriterion(GetDurationParameter(parameters));
      }

      protected override IList<Type> GetAll()
      {
         // A single type, since the criterion has only the duration parameter.
         return new List<Type>(new[] {typeof(DurationParameter)});
      }
   }
}
