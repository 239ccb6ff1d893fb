/*
 * Turns a line-crossing criterion into two outputs: a structured QueryDescription read straight
 * from the parameters, and query text built from a definitions section and a constraints section.
 * CreateFormatters has to run first, because both section methods read the fields it sets. The
 * line formatter's text carries three '|'-separated parts. The definitions section takes the first
 * two as the figures fZone1 and fZone2, and the constraints section takes the third as the
 * direction, which sets the order in which movement between the figures is checked.
 */
using System.Collections.Generic;
using Norvivio.Bl.Primitive;
using Norvivio.Bl.Vmda;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.System.MomentQuest.Contract.Criterion;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;
using DRAREREX.System.MomentQuest.Model.Criterion.QueryBuilders;

namespace DRAREREX.System.MomentQuest.Model.QueryBuilders.Basic
{
    /// <summary>
    /// Query builder for <see cref="LineIntersectionCriterion"/>
    /// </summary>
    internal class LineIntersectionQueryBuilder : BaseBasicQueryBuilder
    {
        /// <summary>
        /// Built through the virtual CreateZonesFormatter, so a subclass can swap in other zones
        /// while both sections still split the text the same way.
        /// </summary>
        private IMqQueryConditionFormatter _lineFormatter;
        private IMqQueryConditionFormatter _minObjectVelocityFormatter;
        private IMqQueryConditionFormatter _maxObjectVelocityFormatter;
        private IMqQueryConditionFormatter _minObjectSizeFormatter;
        private IMqQueryConditionFormatter _maxObjectSizeFormatter;
        private IMqQueryConditionFormatter _colorRangeFormatter;

        public LineIntersectionQueryBuilder(IQueryConditionFormatterFactory formatterFactory, ICriterion criterion)
            : base(formatterFactory, criterion)
        { }

        public override QueryDescription GetQueryDescription()
        {
            var description = new QueryDescription { AdditionalFilters = new Constraints() };

            var lineParameter = GetParameterOfType<LineParameter>(Parameters);

            var properties = new LineCrossing();
            description.LineCrossing = properties;

            // LineCrossing is attached even when the line is disabled; it then keeps the Line and
            // Direction it was created with.
            if (lineParameter.Enabled)
            {
                // The line is the two transformed points in order, and its normal follows the
                // chosen direction, e.g. Right gives NormalDirection.Right.
                properties.Line = new Polyline { Points = { new Point(lineParameter.TransformedFirstPoint), new Point(lineParameter.TransformedSecondPoint) }, Direction = GetNormalDirection(lineParameter.LineDirection) };
                // Left maps to a negative crossing, Right to a positive one, and anything else to
                // both, which matches the fallback in the constraints section.
                properties.Direction = GetCrossDirection(lineParameter.LineDirection);
            }
            SetObjectVelocityFilter(description);
            SetObjectSizeFilter(description);
            SetColorFilter(description);
            SetObjectTypeFilter(description);

            return description;
        }

        protected override string GetQueryForDefinitionsSection()
        {
            var definitions = new List<string>();
            if (_lineFormatter.IsActivated)
            {
                // The text is split here and split again in the constraints section. Only the
                // first two parts are used here, but all three must be present or the guard fails.
                var dataSet = _lineFormatter.GetConditionText().Split('|');
                Guard.Verify(dataSet.Length == 3, "Unexpected count of query strings.");

                var firstZoneQuery = dataSet[0];
                var secondZoneQuery = dataSet[1];

                definitions.Add($"figure fZone1={firstZoneQuery};");
                definitions.Add($"figure fZone2={secondZoneQuery};");
            }

            // This constant is emitted in every case, ahead of the optional definitions.
            definitions.Add($"const dt = {3};");

            // Either speed bound on its own adds the speed definitions; the constraints section
            // uses the same test, so the definitions and constraints come as a pair.
            if (_minObjectVelocityFormatter.IsActivated || _maxObjectVelocityFormatter.IsActivated)
            {
                definitions.Add(GetSpeedZoneDefinitions(_minObjectVelocityFormatter, _maxObjectVelocityFormatter));
            }

            // color_dt is declared only when the color condition is also added in the constraints
            // section.
            if (_colorRangeFormatter.IsActivated)
            {
                definitions.Add("const color_dt = 1;");
            }

            // Definitions are joined with single spaces. With the line inactive and no speed or
            // color filter, the result is just "const dt = 3;".
            return string.Join(" ", definitions.ToArray());
        }

        protected override void CreateFormatters()
        {
            _lineFormatter = CreateZonesFormatter();
            _minObjectVelocityFormatter = FormatterFactory.CreateMinObjectVelocityFormatter(GetParameterOfType<MinObjectVelocityParameter>(Parameters));
            _maxObjectVelocityFormatter = FormatterFactory.CreateMaxObjectVelocityFormatter(GetParameterOfType<MaxObjectVelocityParameter>(Parameters));
            _minObjectSizeFormatter = FormatterFactory.CreateMinObjectSizeFormatter(GetParameterOfType<MinObjectSizeParameter>(Parameters));
            _maxObjectSizeFormatter = FormatterFactory.CreateMaxObjectSizeFormatter(GetParameterOfType<MaxObjectSizeParameter>(Parameters));
            _colorRangeFormatter = FormatterFactory.CreateColorRangeFormatter(GetParameterOfType<ColorRangeParameter>(Parameters));
        }

        /// <summary>
        /// The two zones and the direction, as the sections below read them: here the half-planes of the line.
        /// </summary>
        protected virtual IMqQueryConditionFormatter CreateZonesFormatter()
        {
            return FormatterFactory.CreateLineFormatter(GetParameterOfType<LineParameter>(Parameters));
        }

        protected override string GetQueryForConstraintsSection()
        {
            var constraints = new List<string>();

            if (_lineFormatter.IsActivated)
            {
                // Same split and guard as the definitions section, but only the third part is read
                // here.
                var dataSet = _lineFormatter.GetConditionText().Split('|');
                Guard.Verify(dataSet.Length == 3, "Unexpected count of query strings.");

                var lineDirectionValue = dataSet[2];

                if (lineDirectionValue == LineDirection.Left.ToString())
                {
                    // Left checks movement from fZone1 to fZone2; Right checks the reverse
                    // order.
                    constraints.Add(GetMoveBetweenZonesForLineIntersectionCondition("fZone1", "fZone2"));
                }
                else if (lineDirectionValue == LineDirection.Right.ToString())
                {
                    constraints.Add(GetMoveBetweenZonesForLineIntersectionCondition("fZone2", "fZone1"));
                }
                else
                {
                    // Any value other than Left or Right falls through to the bidirectional case.
                    // Only a value that is not Bidirectional either gets logged.
                    if (lineDirectionValue != LineDirection.Bidirectional.ToString())
                    {
                        Log.Error("Unrecognized value of line direction. The LineDirection.Bidirectional mode will be used.");
                    }

                    // Both orders are joined with |@ and wrapped in parentheses, so the pair stays
                    // one term when it is joined to the other constraints with &@.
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

            // With no active part the result is an empty string. For example, Left plus a color
            // range gives the move condition, then " &@ ", then the color text.
            return string.Join(" &@ ", constraints.ToArray());
        }

        /// <summary>
        /// Left and Right map by name; Bidirectional and any unknown value map to Bidirectional.
        /// </summary>
        private NormalDirection GetNormalDirection(LineDirection direction)
        {
            switch (direction)
            {
                case LineDirection.Left:
                    return NormalDirection.Left;
                case LineDirection.Right:
                    return NormalDirection.Right;
                case LineDirection.Bidirectional:
                default:
                    return NormalDirection.Bidirectional;
            }
        }

        private CrossDirection GetCrossDirection(LineDirection direction)
        {
            switch (direction)
            {
                case LineDirection.Left:
                    return CrossDirection.Negative;
                case LineDirection.Right:
                    return CrossDirection.Positive;
                case LineDirection.Bidirectional:
                default:
                    return CrossDirection.Both;
            }
        }
    }
}
