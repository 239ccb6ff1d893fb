namespace DRAREREX.System.MomentQuest.Model.QueryBuilders.Basic.QueryConditionFormatters
{
    using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;

    /// <summary>
    /// The two zones as figures, first and second, separated by '|'.
    /// </summary>
    internal class RelatedZonesFormatter : BaseQueryConditionFormatter<RelatedZonesParameter>
    {
        public RelatedZonesFormatter(RelatedZonesParameter parameter) : base(parameter)
        {
        }

        public override string GetConditionText()
        {
            return $"polygon({FormatPoints(Parameter.TransformedFirstZone)})|polygon({FormatPoints(Parameter.TransformedSecondZone)})";
        }
    }
}
