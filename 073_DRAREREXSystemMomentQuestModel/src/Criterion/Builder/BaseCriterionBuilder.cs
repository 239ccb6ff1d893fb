/*
 * Lets concrete criterion builders pull typed parameters out of a mixed parameter sequence before
 * constructing a criterion. A subclass lists its parameter types through GetAll, which the
 * constructor stores in AllParameterTypes. It also implements IsTypeSupported and both Build
 * overloads. In Build(parameters) a subclass calls one getter per needed parameter, and each
 * getter returns a freshly constructed default when the type is missing, so a criterion receives a
 * parameter even when the caller omits one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;

namespace DRAREREX.System.MomentQuest.Model.Criterion.Builder
{
    public abstract partial class BaseCriterionBuilder : ICriterionBuilder
    {
        /// <summary>
        /// GetAll is abstract and runs here, inside the base constructor, before any subclass
        /// constructor body has executed. An override must build its list without relying on state
        /// that the subclass constructor sets.
        /// </summary>
        protected BaseCriterionBuilder()
        {
            AllParameterTypes = GetAll();
        }

        protected IList<Type> AllParameterTypes { get; private set; }

        /// <summary>
        /// Unlike most getters below, the polygon, source and heatmap lookups ignore Enabled, so a
        /// disabled PolygonParameter found in the sequence is returned as it is.
        /// </summary>
        protected PolygonParameter GetPolygonParameter(IEnumerable<IParameter> parameters)
        {
            // Matching uses the exact runtime type, so an instance of a class derived from
            // PolygonParameter is not found. When several elements match, the first in sequence
            // order wins. A null sequence makes FirstOrDefault throw ArgumentNullException.
            var polygonParameter = parameters.FirstOrDefault(param => param.GetType() == typeof(PolygonParameter));
            return (polygonParameter != null) ? (PolygonParameter)polygonParameter : new PolygonParameter();
        }

        protected VmdaSourceParameter GetVmdaSourceParameter(IEnumerable<IParameter> parameters)
        {
            var vmdaSourceParameter = parameters.FirstOrDefault(param => param.GetType() == typeof(VmdaSourceParameter));
            return (vmdaSourceParameter != null) ? (VmdaSourceParameter)vmdaSourceParameter : new VmdaSourceParameter();
        }

        protected HeatmapParameter GetHeatmapParameter(IEnumerable<IParameter> parameters)
        {
            var heatmapParameter = parameters.FirstOrDefault(param => param.GetType() == typeof(HeatmapParameter));
            return (heatmapParameter != null) ? (HeatmapParameter)heatmapParameter : new HeatmapParameter();
        }

        //maxsize of object
        protected MaxObjectSizeParameter GetMaxObjectSizeParameter(IEnumerable<IParameter> parameters)
        {
            // The getters that check Enabled share one rule: a MaxObjectSizeParameter that is
            // present with Enabled false counts as absent. The result is then new
            // MaxObjectSizeParameter(), and the values on the disabled instance are dropped.
            var maxSizeParameter = parameters.FirstOrDefault(param => param.GetType() == typeof(MaxObjectSizeParameter));
            // Only the first exact match is tested. If a disabled instance comes before an enabled
            // one, the enabled one is never reached and the default is returned.
            if (maxSizeParameter != null && maxSizeParameter.Enabled)
            {
                return (MaxObjectSizeParameter)maxSizeParameter;
            }
            else
            {
                return new MaxObjectSizeParameter();
            }
        }

        protected MinObjectVelocityParameter GetMinObjectVelocityParameter(IEnumerable<IParameter> parameters)
        {
            var minObjectVelocityParameter = parameters.FirstOrDefault(param => param.GetType() == typeof(MinObjectVelocityParameter));
            if (minObjectVelocityParameter != null && minObjectVelocityParameter.Enabled)
            {
                return (MinObjectVelocityParameter)minObjectVelocityParameter;
            }
            return new MinObjectVelocityParameter();
        }

        protected MaxObjectVelocityParameter GetMaxObjectVelocityParameter(IEnumerable<IParameter> parameters)
        {
            var maxObjectVelocityParameter = parameters.FirstOrDefault(param => param.GetType() == typeof(MaxObjectVelocityParameter));
            if (maxObjectVelocityParameter != null && maxObjectVelocityParameter.Enabled)
            {
                return (MaxObjectVelocityParameter)maxObjectVelocityParameter;
            }
            return new MaxObjectVelocityParameter();
        }


        protected ColorRangeParameter GetColorRangeParameter(IEnumerable<IParameter> parameters)
        {
            var colorRangeParameter = parameters.FirstOrDefault(param => param.GetType() == typeof(ColorRangeParameter));
            if (colorRangeParameter != null && colorRangeParameter.Enabled)
            {
                return (ColorRangeParameter)colorRangeParameter;
            }
            return new ColorRangeParameter();
        }

        protected DirectionParameter GetDirectionParameter(IEnumerable<IParameter> parameters)
        {
            var directionParameter = parameters.FirstOrDefault(param => param.GetType() == typeof(DirectionParameter));
            if (directionParameter != null && directionParameter.Enabled)
            {
                return (DirectionParameter)directionParameter;
            }
            return new DirectionParameter();
        }

        protected MinObjectSizeParameter GetMinObjectSizeParameter(IEnumerable<IParameter> parameters)
        {
            var minSizeParameter = parameters.FirstOrDefault(param => param.GetType() == typeof(MinObjectSizeParameter));
            if (minSizeParameter != null && minSizeParameter.Enabled)
            {
                return (MinObjectSizeParameter)minSizeParameter;
            }
            return new MinObjectSizeParameter();
        }

        protected EnterOrExitParameter GetEnterOrExitParameter(IEnumerable<IParameter> parameters)
        {
            var enterOrExitParameter = parameters.FirstOrDefault(param => param.GetType() == typeof(EnterOrExitParameter));
            if (enterOrExitParameter != null && enterOrExitParameter.Enabled)
            {
                return (EnterOrExitParameter)enterOrExitParameter;
            }
            return new EnterOrExitParameter();
        }

        protected DurationParameter GetDurationParameter(IEnumerable<IParameter> parameters)
        {
            var durationParameter = parameters.FirstOrDefault(param => param.GetType() == typeof(DurationParameter));
            if (durationParameter != null && durationParameter.Enabled)
            {
                return (DurationParameter) durationParameter;
            }
            return new DurationParameter();
        }

        protected ObjectTypeParameter GetObjectTypeParameter(IEnumerable<IParameter> parameters)
        {
            var objectTypeParameter = parameters.FirstOrDefault(param => param.GetType() == typeof(ObjectTypeParameter));
            if (objectTypeParameter != null && objectTypeParameter.Enabled)
            {
                return (ObjectTypeParameter)objectTypeParameter;
            }
            return new ObjectTypeParameter();
        }

        /// <summary>
        /// A missing or disabled line yields a default LineParameter, not the centred line that
        /// LineIntersectionCriterionBuilder.Build() sets up, so the parameterless and
        /// parameter-driven builds can produce different lines.
        /// </summary>
        protected LineParameter GetLineParameter(IEnumerable<IParameter> parameters)
        {
            var lineParameter = parameters.FirstOrDefault(param => param.GetType() == typeof(LineParameter));
            if (lineParameter != null && lineParameter.Enabled)
            {
                return (LineParameter)lineParameter;
            }
            return new LineParameter();
        }

        protected MaxObjectCountParameter GetMaxObjectCountParameter(IEnumerable<IParameter> parameters)
        {
            var maxObjectCountParameter = parameters.FirstOrDefault(param => param.GetType() == typeof(MaxObjectCountParameter));
            if (maxObjectCountParameter != null && maxObjectCountParameter.Enabled)
            {
                return (MaxObjectCountParameter)maxObjectCountParameter;
            }
            return new MaxObjectCountParameter();
        }

        /// <summary>
        /// RelatedZonesParameter gets the Enabled check here while PolygonParameter does not, so a
        /// disabled related-zones entry falls back to a default instance.
        /// </summary>
        protected RelatedZonesParameter GetRelatedZonesParameter(IEnumerable<IParameter> parameters)
        {
            var relatedZonesParameter = parameters.FirstOrDefault(param => param.GetType() == typeof(RelatedZonesParameter));
            if (relatedZonesParameter != null && relatedZonesParameter.Enabled)
            {
                return (RelatedZonesParameter)relatedZonesParameter;
            }
            return new RelatedZonesParameter();
        }

        /// <summary>
        /// Lists the parameter types that a concrete builder deals with; the result is captured
        /// once into AllParameterTypes when the builder is constructed.
        /// </summary>
        protected abstract IList<Type> GetAll();

        /// <summary>
        /// CriteriaBuilder asks its registered builders in order and uses the first that returns
        /// true. If two builders claim the same type, the later one is never reached for it.
        /// </summary>
        public abstract bool IsTypeSupported(Type criterionType);
        /// <summary>
        /// Used by CriteriaBuilder.Build&lt;TCriterion&gt;() to produce a criterion with the
        /// builder's preset parameters.
        /// </summary>
        public abstract ICriterion Build();
        /// <summary>
        /// LineIntersectionCriterionBuilder implements this by passing one getter result for each
        /// constructor argument.
        /// </summary>
        public abstract ICriterion Build(IEnumerable<IParameter> parameters);
    }
}
