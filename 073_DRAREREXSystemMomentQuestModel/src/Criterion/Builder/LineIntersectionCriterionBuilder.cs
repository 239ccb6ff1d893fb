/*
 * Builds LineIntersectionCriterion instances in two ways. One uses a preset enabled and visible
 * line with default filters; the other takes a supplied parameter sequence through the base class
 * getters. It claims only the exact LineIntersectionCriterion type and declares nine parameter
 * types for AllParameterTypes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.System.MomentQuest.Model.Criterion.Criterion;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Builder
{
    public class LineIntersectionCriterionBuilder : BaseCriterionBuilder
    {
        public override bool IsTypeSupported(Type criterionType)
        {
            // Exact type comparison, so a subclass of LineIntersectionCriterion is not claimed by
            // this builder.
            return criterionType == typeof(LineIntersectionCriterion);
        }

        public override ICriterion Build()
        {
            var vmdaSourceParameter = new VmdaSourceParameter();
            var heatmapParameter = new HeatmapParameter();
            // The preset line is vertical: both points have X 0.5 and Y runs from 0.3 to 0.7. It
            // starts enabled and visible, while the other parameters are left as constructed.
            var lineParameter = new LineParameter
                {
                    FirstPoint = new PointF(0.5F, 0.3F), 
                    SecondPoint = new PointF(0.5F, 0.7F),
                    Enabled = true,
                    IsVisible = true
                };
            var colorRangeParameter = new ColorRangeParameter();
            var maxObjectVelocityParameter = new MaxObjectVelocityParameter();
            var minObjectVelocityParameter = new MinObjectVelocityParameter();
            var maxObjectSizeParameter = new MaxObjectSizeParameter();
            var minObjectSizeParameter = new MinObjectSizeParameter();
            var objectTypeParameter = new ObjectTypeParameter();

            // Arguments follow the criterion constructor's order, minimum before maximum for
            // velocity and for size, which differs from the order listed in GetAll.
            return new LineIntersectionCriterion(vmdaSourceParameter, heatmapParameter, lineParameter, 
                minObjectVelocityParameter, maxObjectVelocityParameter, minObjectSizeParameter, maxObjectSizeParameter, colorRangeParameter, objectTypeParameter);
        }

        protected override IList<Type> GetAll()
        {
            return new List<Type>
                {
                    typeof (VmdaSourceParameter),
                    typeof (HeatmapParameter),
                    typeof (LineParameter),
                    typeof (ColorRangeParameter),
                    typeof (MaxObjectVelocityParameter),
                    typeof (MinObjectVelocityParameter),
                    typeof (MaxObjectSizeParameter),
                    typeof (MinObjectSizeParameter),
                    typeof (ObjectTypeParameter)
                };
        }

        public override ICriterion Build(IEnumerable<IParameter> parameters)
        {
            // Each getter falls back to a new default when its type is missing. All but the source
            // and heatmap lookups also fall back when the found parameter is disabled, so a
            // disabled line becomes a default LineParameter rather than the preset.
            return new LineIntersectionCriterion(
                GetVmdaSourceParameter(parameters),
                GetHeatmapParameter(parameters),
                GetLineParameter(parameters),
                GetMinObjectVelocityParameter(parameters),
                GetMaxObjectVelocityParameter(parameters),
                GetMinObjectSizeParameter(parameters),
                GetMaxObjectSizeParameter(parameters),
                GetColorRangeParameter(parameters),
                GetObjectTypeParameter(parameters));
        }
    }
}
