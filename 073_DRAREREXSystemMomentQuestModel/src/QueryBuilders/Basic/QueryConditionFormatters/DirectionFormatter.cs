namespace DRAREREX.System.MomentQuest.Model.QueryBuilders.Basic.QueryConditionFormatters
{
    using global::System.Linq;
    using DRAREREX.System.MomentQuest.Contract.Criterion;
    using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;

    /// <summary>
    /// The chosen directions as a figure of the frame-to-frame shift: the union of their angle
    /// sectors (degrees, anticlockwise from East) about the origin.
    /// </summary>
    internal class DirectionFormatter : BaseQueryConditionFormatter<DirectionParameter>, IDirectionFormatter
    {
        public DirectionFormatter(DirectionParameter parameter) : base(parameter)
        {
        }

        public bool Advanced => Parameter.Advanced;

        public override string GetConditionText()
        {
            var radius = Format(BasicQueryConsts.MAX_FLOAT_VALUE);

            return string.Join(" + ", Parameter.Sectors.Select(s => $"sector(0, 0, {radius}, {Format(s.First)}, {Format(s.Second)})").ToArray());
        }
    }
}
