namespace DRAREREX.System.MomentQuest.Model.QueryBuilders.Basic.QueryConditionFormatters
{
    using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
    using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;

    /// <summary>
    /// Three '|'-separated parts, as the line formatter writes them for the line-crossing builder: the first zone,
    /// the second, and the direction as a line's (Left: from the first zone to the second, Right: back, Bidirectional:
    /// either way).
    /// </summary>
    internal class RelatedZonesFormatter : BaseQueryConditionFormatter<RelatedZonesParameter>
    {
        public RelatedZonesFormatter(RelatedZonesParameter parameter) : base(parameter)
        {
        }

        public override string GetConditionText()
        {
            var direction = Parameter.IsDirectionFromFirstZone == null ? LineDirection.Bidirectional
                : Parameter.IsDirectionFromFirstZone.Value ? LineDirection.Left : LineDirection.Right;

            return $"polygon({FormatPoints(Parameter.TransformedFirstZone)})|polygon({FormatPoints(Parameter.TransformedSecondZone)})|{direction}";
        }
    }
}
