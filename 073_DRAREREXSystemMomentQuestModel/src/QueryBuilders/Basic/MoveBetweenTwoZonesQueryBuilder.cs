using System;
using System.Collections.Generic;
using Norvivio.Bl.Vmda;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.System.MomentQuest.Contract.Criterion;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;

namespace DRAREREX.System.MomentQuest.Model.QueryBuilders.Basic
{
    /// <summary>
    /// Query builder for <see cref="Criterion.Criterion.MoveBetweenTwoZonesCriterion"/>. The move is matched as
    /// the line crossing matches its two sides, with the two zones as fZone1 and fZone2; the
    /// related-zones direction picks the order (both when it is not set).
    /// </summary>
    internal class MoveBetweenTwoZonesQueryBuilder : BaseBasicQueryBuilder
    {
        private IMqQueryConditionFormatter _zonesFormatter;
        private IMqQueryConditionFormatter _minObjectVelocityFormatter;
        private IMqQueryConditionFormatter _maxObjectVelocityFormatter;
        private IMqQueryConditionFormatter _minObjectSizeFormatter;
        private IMqQueryConditionFormatter _maxObjectSizeFormatter;
        private IMqQueryConditionFormatter _colorRangeFormatter;

        public MoveBetweenTwoZonesQueryBuilder(IQueryConditionFormatterFactory formatterFactory, ICriterion criterion)
            : base(formatterFactory, criterion)
        { }

        /// <summary>
        /// The VMDA query description has no move between two zones (its query is a motion in an
        /// area, a line crossing, loitering or many objects), so this criterion has the text form only.
        /// </summary>
        public override QueryDescription GetQueryDescription()
        {
            throw new NotSupportedException("The VMDA query description has no move between two zones.");
        }

        protected override void CreateFormatters()
        {
            _zonesFormatter = FormatterFactory.CreateRelatedZonesFormatter(GetParameterOfType<RelatedZonesParameter>(Parameters));
            _minObjectVelocityFormatter = FormatterFactory.CreateMinObjectVelocityFormatter(GetParameterOfType<MinObjectVelocityParameter>(Parameters));
            _maxObjectVelocityFormatter = FormatterFactory.CreateMaxObjectVelocityFormatter(GetParameterOfType<MaxObjectVelocityParameter>(Parameters));
            _minObjectSizeFormatter = FormatterFactory.CreateMinObjectSizeFormatter(GetParameterOfType<MinObjectSizeParameter>(Parameters));
            _maxObjectSizeFormatter = FormatterFactory.CreateMaxObjectSizeFormatter(GetParameterOfType<MaxObjectSizeParameter>(Parameters));
            _colorRangeFormatter = FormatterFactory.CreateColorRangeFormatter(GetParameterOfType<ColorRangeParameter>(Parameters));
        }

        protected override string GetQueryForDefinitionsSection()
        {
            var definitions = new List<string>();

            if (_zonesFormatter.IsActivated)
            {
                var zones = _zonesFormatter.GetConditionText().Split('|');
                Guard.Verify(zones.Length == 2, "Unexpected count of query strings.");

                definitions.Add($"figure fZone1={zones[0]};");
                definitions.Add($"figure fZone2={zones[1]};");
            }

            definitions.Add($"const dt = {BasicQueryConsts.LINE_INTERSECTION_DURATION_IN_SECONDS};");

            if (_minObjectVelocityFormatter.IsActivated || _maxObjectVelocityFormatter.IsActivated)
            {
                definitions.Add(GetSpeedZoneDefinitions(_minObjectVelocityFormatter, _maxObjectVelocityFormatter));
            }

            if (_colorRangeFormatter.IsActivated)
            {
                definitions.Add("const color_dt = 1;");
            }

            return string.Join(" ", definitions.ToArray());
        }

        protected override string GetQueryForConstraintsSection()
        {
            var constraints = new List<string>();

            if (_zonesFormatter.IsActivated)
            {
                var fromFirstZone = GetParameterOfType<RelatedZonesParameter>(Parameters).IsDirectionFromFirstZone;
                if (fromFirstZone == true)
                {
                    constraints.Add(GetMoveBetweenZonesForLineIntersectionCondition("fZone1", "fZone2"));
                }
                else if (fromFirstZone == false)
                {
                    constraints.Add(GetMoveBetweenZonesForLineIntersectionCondition("fZone2", "fZone1"));
                }
                else
                {
                    constraints.Add($"(({GetMoveBetweenZonesForLineIntersectionCondition("fZone1", "fZone2")}) |@ ({GetMoveBetweenZonesForLineIntersectionCondition("fZone2", "fZone1")}))");
                }
            }

            if (_minObjectVelocityFormatter.IsActivated || _maxObjectVelocityFormatter.IsActivated)
            {
                constraints.Add(GetSpeedZoneConstraints());
            }

            if (_minObjectSizeFormatter.IsActivated)
            {
                constraints.Add(_minObjectSizeFormatter.GetConditionText());
            }

            if (_maxObjectSizeFormatter.IsActivated)
            {
                constraints.Add(_maxObjectSizeFormatter.GetConditionText());
            }

            if (_colorRangeFormatter.IsActivated)
            {
                constraints.Add(_colorRangeFormatter.GetConditionText());
            }

            return string.Join(" &@ ", constraints.ToArray());
        }
    }
}
