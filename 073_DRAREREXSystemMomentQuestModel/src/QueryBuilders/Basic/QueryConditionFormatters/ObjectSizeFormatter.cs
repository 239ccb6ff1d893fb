namespace DRAREREX.System.MomentQuest.Model.QueryBuilders.Basic.QueryConditionFormatters
{
    using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;

    /// <summary>
    /// The object's box against the parameter's rectangle: both sides at least (minimum) or at
    /// most (maximum) its width and height.
    /// </summary>
    internal class ObjectSizeFormatter : BaseQueryConditionFormatter<BaseObjectSizeParameter>
    {
        private readonly string _comparison;

        public ObjectSizeFormatter(BaseObjectSizeParameter parameter, string comparison) : base(parameter)
        {
            _comparison = comparison;
        }

        public override string GetConditionText()
        {
            return $"(obj.right - obj.left {_comparison} {Format(Parameter.Rectangle.Width)}) &@ (obj.bottom - obj.top {_comparison} {Format(Parameter.Rectangle.Height)})";
        }
    }
}
