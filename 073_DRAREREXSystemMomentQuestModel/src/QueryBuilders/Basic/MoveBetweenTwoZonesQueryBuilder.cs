using System.Linq;
using Norvivio.Bl.Primitive;
using Norvivio.Bl.Vmda;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.System.MomentQuest.Contract.Criterion;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;

namespace DRAREREX.System.MomentQuest.Model.QueryBuilders.Basic
{
    /// <summary>
    /// Query builder for <see cref="Criterion.Criterion.MoveBetweenTwoZonesCriterion"/>. Its text query is the line
    /// crossing's, with the two zones in place of the line's half-planes; the related-zones direction picks the order
    /// (both when it is not set).
    /// </summary>
    internal class MoveBetweenTwoZonesQueryBuilder : LineIntersectionQueryBuilder
    {
        public MoveBetweenTwoZonesQueryBuilder(IQueryConditionFormatterFactory formatterFactory, ICriterion criterion)
            : base(formatterFactory, criterion)
        { }

        public override QueryDescription GetQueryDescription()
        {
            var description = new QueryDescription { AdditionalFilters = new Constraints() };

            var zonesParameter = GetParameterOfType<RelatedZonesParameter>(Parameters);

            var properties = new MoveBetweenZones();
            description.MoveBetweenZones = properties;

            // As with the line, disabled zones leave the message attached but empty.
            if (zonesParameter.Enabled)
            {
                var fromFirstZone = zonesParameter.IsDirectionFromFirstZone != false;
                var first = new Polyline { Points = { zonesParameter.TransformedFirstZone.Select(v => new Point(v)) } };
                var second = new Polyline { Points = { zonesParameter.TransformedSecondZone.Select(v => new Point(v)) } };
                properties.FromArea = fromFirstZone ? first : second;
                properties.ToArea = fromFirstZone ? second : first;
                properties.BothWays = zonesParameter.IsDirectionFromFirstZone == null;
            }
            SetObjectVelocityFilter(description);
            SetObjectSizeFilter(description);
            SetColorFilter(description);
            SetObjectTypeFilter(description);

            return description;
        }

        protected override IMqQueryConditionFormatter CreateZonesFormatter()
        {
            return FormatterFactory.CreateRelatedZonesFormatter(GetParameterOfType<RelatedZonesParameter>(Parameters));
        }
    }
}
