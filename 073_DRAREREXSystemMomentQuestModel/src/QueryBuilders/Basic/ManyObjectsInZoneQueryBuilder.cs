/*
 * Turns a crowd criterion into a structured QueryDescription and into query text that counts the
 * objects meeting the active zone, size and color conditions, then compares that count with the
 * maximum object count. The definitions section declares fZone and color_dt only for the active
 * polygon and color range that the constraints section uses. CreateFormatters has to run before
 * either section, because both read its fields.
 */
using System.Collections.Generic;
using System.Linq;
using Norvivio.Bl.Primitive;
using Norvivio.Bl.Vmda;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.System.MomentQuest.Contract.Criterion;
using DRAREREX.System.MomentQuest.Model.Criterion.Criterion;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;
using DRAREREX.System.MomentQuest.Model.Criterion.QueryBuilders;

namespace DRAREREX.System.MomentQuest.Model.QueryBuilders.Basic
{
    /// <summary>
    /// Query builder for <see cref="ManyObjectsInZoneCriterion"/>
    /// </summary>
    internal class ManyObjectsInZoneQueryBuilder : BaseBasicQueryBuilder
    {
        /// <summary>
        /// Joins the per-object conditions inside count(...), unlike the " &amp;@ " that the other
        /// basic builders put between constraints.
        /// </summary>
        private const string CONDITION_SEPARATOR = " & ";

        private IMqQueryConditionFormatter _polygonFormatter;
        private IMqQueryConditionFormatter _maxObjectCountFormatter;
        private IMqQueryConditionFormatter _minObjectSizeFormatter;
        private IMqQueryConditionFormatter _maxObjectSizeFormatter;
        private IMqQueryConditionFormatter _colorRangeFormatter;

        public ManyObjectsInZoneQueryBuilder(IQueryConditionFormatterFactory formatterFactory, ICriterion criterion)
            : base(formatterFactory, criterion)
        { }

        public override QueryDescription GetQueryDescription()
        {
            var description = new QueryDescription { AdditionalFilters = new Constraints() };

            var multipleObjects = new MultipleObjects();
            description.MultipleObjects = multipleObjects;

            var polygonParameter = GetParameterOfType<PolygonParameter>(Parameters);
            if (polygonParameter.Enabled)
            {
                // The area is every transformed vertex in order; when the polygon is disabled,
                // Area is left as constructed.
                multipleObjects.Area = new Polyline { Points = { polygonParameter.TransformedVertices.Select(v => new Point(v)) } };
            }

            var maxObjectCountParameter = GetParameterOfType<MaxObjectCountParameter>(Parameters);
            // The threshold is set only when the parameter is enabled, and it is cast explicitly
            // to int.
            if (maxObjectCountParameter.Enabled)
            {
                multipleObjects.Threshold = (int)maxObjectCountParameter.ObjectCount;
            }

            SetColorFilter(description);
            SetObjectSizeFilter(description);
            SetObjectTypeFilter(description);
            
            return description;
        }

        protected override string GetQueryForDefinitionsSection()
        {
            var definitions = new List<string>();

            if (_polygonFormatter.IsActivated)
            {
                var polygonQuery = _polygonFormatter.GetConditionText();
                definitions.Add($"figure fZone={polygonQuery};");
            }

            if (_colorRangeFormatter.IsActivated)
            {
                definitions.Add("const color_dt = 1;");
            }

            return string.Join(" ", definitions.ToArray());
        }

        protected override void CreateFormatters()
        {
            _polygonFormatter = FormatterFactory.CreatePolygonFormatter(GetParameterOfType<PolygonParameter>(Parameters));
            _maxObjectCountFormatter = FormatterFactory.CreateMaxObjectCountFormatter(GetParameterOfType<MaxObjectCountParameter>(Parameters));
            _minObjectSizeFormatter = FormatterFactory.CreateMinObjectSizeFormatter(GetParameterOfType<MinObjectSizeParameter>(Parameters));
            _maxObjectSizeFormatter = FormatterFactory.CreateMaxObjectSizeFormatter(GetParameterOfType<MaxObjectSizeParameter>(Parameters));
            _colorRangeFormatter = FormatterFactory.CreateColorRangeFormatter(GetParameterOfType<ColorRangeParameter>(Parameters));
        }

        protected override string GetQueryForConstraintsSection()
        {
            var constraints = new List<string>();

            if (_polygonFormatter.IsActivated)
            {
                // Only the zone name is passed here, unlike the long-stay builder, which also
                // passes a dtSpec-based argument and "and".
                constraints.Add(GetConditionForObjectInZone("fZone"));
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

            // The count text is read whether or not this formatter is activated, unlike every
            // other formatter here.
            var objectCount = _maxObjectCountFormatter.GetConditionText();
            // For example, an active polygon and color range with a count text of 5 gives count(Z
            // & C) >= 5, where Z and C are the zone and color conditions. With nothing active, the
            // brackets are empty.
            return $"count({string.Join(CONDITION_SEPARATOR, constraints.ToArray())}) >= {objectCount}";
        }
    }
}
