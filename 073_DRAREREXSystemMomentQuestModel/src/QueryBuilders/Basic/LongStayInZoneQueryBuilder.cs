/*
 * Turns a loitering criterion into a structured QueryDescription and into query text for an object
 * that stays inside a polygon. Both outputs fall back to a duration of 10 when the duration
 * parameter or formatter is off. The definitions section always declares dtSpec but declares fZone
 * only for an active polygon, and the constraints section reads both, so the two sections must
 * stay in step. CreateFormatters has to run before either section, because both read its fields.
 */
using System.Collections.Generic;
using System.Linq;
using Norvivio.Bl.Primitive;
using Norvivio.Bl.Vmda;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.System.MomentQuest.Contract.Criterion;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;
using DRAREREX.System.MomentQuest.Model.Criterion.QueryBuilders;

namespace DRAREREX.System.MomentQuest.Model.QueryBuilders.Basic
{
    /// <summary>
    /// Query builder for <see cref="LongStayInZoneCriterion"/>
    /// </summary>
    internal class LongStayInZoneQueryBuilder : BaseBasicQueryBuilder
    {
        private IMqQueryConditionFormatter _polygonFormatter;
        private IMqQueryConditionFormatter _durationFormatter;
        private IMqQueryConditionFormatter _minObjectSizeFormatter;
        private IMqQueryConditionFormatter _maxObjectSizeFormatter;
        private IMqQueryConditionFormatter _colorRangeFormatter;
         
        public LongStayInZoneQueryBuilder(IQueryConditionFormatterFactory formatterFactory, ICriterion criterion)
            : base(formatterFactory, criterion)
        { }

        public override QueryDescription GetQueryDescription()
        {
            var description = new QueryDescription
            {
                AdditionalFilters = new Constraints()
            };

            var loitering = new Loitering();
            description.Loitering = loitering;

            var polygonParameter = GetParameterOfType<PolygonParameter>(Parameters);
            if (polygonParameter.Enabled)
            {
                // The area is every transformed vertex in order; when the polygon is disabled,
                // Area is left as constructed.
                loitering.Area = new Polyline { Points = { polygonParameter.TransformedVertices.Select(v => new Point(v)) } };
            }

            var durationParameter = GetParameterOfType<DurationParameter>(Parameters);
            // The cast drops the fraction, so 90.7 seconds becomes 90; a disabled duration gives
            // 10.
            loitering.Duration = durationParameter.Enabled
                ? (int)durationParameter.Duration.TotalSeconds
                : 10;

            SetColorFilter(description);
            SetObjectSizeFilter(description);
            SetObjectTypeFilter(description);

            return description;
        }

        /// <summary>
        /// This builder returns the base class's complex template instead of the default base
        /// template.
        /// </summary>
        protected override string GetBaseQueryTemplate()
        {
            return GetComplexQueryTemplate();
        }

        protected override void CreateFormatters()
        {
            _polygonFormatter = FormatterFactory.CreatePolygonFormatter(GetParameterOfType<PolygonParameter>(Parameters));
            _durationFormatter = FormatterFactory.CreateDurationFormatter(GetParameterOfType<DurationParameter>(Parameters));
            _minObjectSizeFormatter = FormatterFactory.CreateMinObjectSizeFormatter(GetParameterOfType<MinObjectSizeParameter>(Parameters));
            _maxObjectSizeFormatter = FormatterFactory.CreateMaxObjectSizeFormatter(GetParameterOfType<MaxObjectSizeParameter>(Parameters));
            _colorRangeFormatter = FormatterFactory.CreateColorRangeFormatter(GetParameterOfType<ColorRangeParameter>(Parameters));
        }

        protected override string GetQueryForDefinitionsSection()
        {
            var definitions = new List<string>();

            // An active formatter supplies its own text; otherwise "10" is used, giving "const
            // dtSpec = 10;", the same fallback the description uses.
            var duration = _durationFormatter.IsActivated
                ? _durationFormatter.GetConditionText()
                : 10.ToString();

            // dtSpec is always defined because the zone condition below may refer to it.
            definitions.Add($"const dtSpec = {duration};");

            if (_polygonFormatter.IsActivated)
            {
                var polygonQuery = _polygonFormatter.GetConditionText();
                definitions.Add($"figure fZone={polygonQuery};");
            }

            // color_dt is declared only when the color condition is also added to the constraints.
            if (_colorRangeFormatter.IsActivated)
            {
                definitions.Add("const color_dt = 1;");
            }

            return string.Join(" ", definitions.ToArray());
        }

        protected override string GetQueryForConstraintsSection()
        {
            // The in-zone condition names fZone, so it is added only when the polygon is
            // active and fZone is therefore defined.
            var constraints = new List<string>();
            if (_polygonFormatter.IsActivated)
            {
                // The second argument refers to the dtSpec constant declared in the definitions
                // section.
                constraints.Add(GetConditionForObjectInZone("fZone", "0:global.dtSpec", "and"));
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

            // Active parts are joined with " &@ "; with no polygon, size or color filter active,
            // the result is an empty string.
            return string.Join(" &@ ", constraints.ToArray());
        }
    }
}
