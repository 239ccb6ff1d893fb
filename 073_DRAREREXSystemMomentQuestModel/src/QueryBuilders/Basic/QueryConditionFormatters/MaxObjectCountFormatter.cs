namespace DRAREREX.System.MomentQuest.Model.QueryBuilders.Basic.QueryConditionFormatters
{
    using global::System.Globalization;
    using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;

    /// <summary>
    /// The object count, written whether or not the parameter is enabled.
    /// </summary>
    internal class MaxObjectCountFormatter : BaseQueryConditionFormatter<MaxObjectCountParameter>
    {
        public MaxObjectCountFormatter(MaxObjectCountParameter parameter) : base(parameter)
        {
        }

        public override string GetConditionText()
        {
            return Parameter.ObjectCount.ToString(CultureInfo.InvariantCulture);
        }
    }
}
