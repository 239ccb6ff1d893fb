namespace DRAREREX.System.MomentQuest.Model.QueryBuilders.Basic.QueryConditionFormatters
{
    using global::System.Globalization;
    using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;

    /// <summary>
    /// Whole seconds, truncated as in the query description.
    /// </summary>
    internal class DurationFormatter : BaseQueryConditionFormatter<DurationParameter>
    {
        public DurationFormatter(DurationParameter parameter) : base(parameter)
        {
        }

        public override string GetConditionText()
        {
            return ((int)Parameter.Duration.TotalSeconds).ToString(CultureInfo.InvariantCulture);
        }
    }
}
