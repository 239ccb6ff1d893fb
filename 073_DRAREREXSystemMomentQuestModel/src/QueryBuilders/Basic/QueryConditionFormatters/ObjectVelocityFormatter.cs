namespace DRAREREX.System.MomentQuest.Model.QueryBuilders.Basic.QueryConditionFormatters
{
    using DRAREREX.Framework.Utility.Geometry;
    using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;

    /// <summary>
    /// A speed bound as a figure of the frame-to-frame shift: a disc about the origin whose radius
    /// is the length of the drawn segment. A bound that is not set takes the given radius (0 for
    /// the minimum, the largest value for the maximum), so max minus min still keeps the band.
    /// </summary>
    internal class ObjectVelocityFormatter : BaseQueryConditionFormatter<BaseObjectVelocityParameter>
    {
        private readonly float _radiusWhenNotSet;

        public ObjectVelocityFormatter(BaseObjectVelocityParameter parameter, float radiusWhenNotSet) : base(parameter)
        {
            _radiusWhenNotSet = radiusWhenNotSet;
        }

        public override string GetConditionText()
        {
            return GetConditionForDefinitionsSection();
        }

        public override string GetConditionForDefinitionsSection()
        {
            double radius = IsActivated ? new Line(Parameter.BeginPoint, Parameter.EndPoint).Length : _radiusWhenNotSet;

            return $"circle(0, 0, {Format(radius)})";
        }
    }
}
