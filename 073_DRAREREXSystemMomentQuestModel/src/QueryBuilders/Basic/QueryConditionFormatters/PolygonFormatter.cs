namespace DRAREREX.System.MomentQuest.Model.QueryBuilders.Basic.QueryConditionFormatters
{
    using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;

    /// <summary>
    /// The zone as a figure, from the same transformed vertices the query description sends.
    /// </summary>
    internal class PolygonFormatter : BaseQueryConditionFormatter<PolygonParameter>
    {
        public PolygonFormatter(PolygonParameter parameter) : base(parameter)
        {
        }

        public override string GetConditionText()
        {
            return $"polygon({FormatPoints(Parameter.TransformedVertices)})";
        }
    }
}
