namespace DRAREREX.System.MomentQuest.Model.QueryBuilders.Basic.QueryConditionFormatters
{
    using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;

    /// <summary>
    /// Three '|'-separated parts, as the line-crossing builder reads them: the half-plane on the
    /// left of the line from its first to its second point, the half-plane on its right, and the
    /// direction in its enum's ToString form.
    /// </summary>
    internal class LineFormatter : BaseQueryConditionFormatter<LineParameter>
    {
        public LineFormatter(LineParameter parameter) : base(parameter)
        {
        }

        public override string GetConditionText()
        {
            var first = Parameter.TransformedFirstPoint;
            var second = Parameter.TransformedSecondPoint;

            return $"halfplane({FormatPoints(new[] { first, second })})|halfplane({FormatPoints(new[] { second, first })})|{Parameter.LineDirection}";
        }
    }
}
