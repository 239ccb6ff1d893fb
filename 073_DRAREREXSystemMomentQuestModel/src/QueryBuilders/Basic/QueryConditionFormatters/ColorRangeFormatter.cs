namespace DRAREREX.System.MomentQuest.Model.QueryBuilders.Basic.QueryConditionFormatters
{
    using global::System.Linq;
    using DRAREREX.Framework.Utility;
    using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;

    /// <summary>
    /// The object had one of the colour ranges within the last global.color_dt. As in the query
    /// description, an empty range list is no colour filter.
    /// </summary>
    internal class ColorRangeFormatter : BaseQueryConditionFormatter<ColorRangeParameter>
    {
        public ColorRangeFormatter(ColorRangeParameter parameter) : base(parameter)
        {
        }

        public override bool IsActivated => base.IsActivated && !Parameter.HsvRanges.IsNullOrEmpty();

        public override string GetConditionText()
        {
            var ranges = Parameter.HsvRanges.Select(r => $"hsv(obj.color, {Format(r.HueRange.Begin)}, {Format(r.HueRange.End)}, " +
                                                         $"{Format(r.SaturationRange.Begin)}, {Format(r.SaturationRange.End)}, " +
                                                         $"{Format(r.BrightnessRange.Begin)}, {Format(r.BrightnessRange.End)})");

            return $"or({string.Join(" |@ ", ranges.ToArray())}, -global.color_dt:0)";
        }
    }
}
