namespace DRAREREX.System.MomentQuest.Model.QueryBuilders.Basic.QueryConditionFormatters
{
    using DRAREREX.System.MomentQuest.Contract.Criterion;
    using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;

    /// <summary>
    /// Creates the formatters of the basic query builders' text queries.
    /// </summary>
    internal class BasicQueryConditionFormatterFactory : IQueryConditionFormatterFactory
    {
        public IMqQueryConditionFormatter CreateMaxObjectSizeFormatter(MaxObjectSizeParameter parameter)
        {
            return new ObjectSizeFormatter(parameter, "<=");
        }

        public IMqQueryConditionFormatter CreateMinObjectSizeFormatter(MinObjectSizeParameter parameter)
        {
            return new ObjectSizeFormatter(parameter, ">=");
        }

        public IMqQueryConditionFormatter CreatePolygonFormatter(PolygonParameter parameter)
        {
            return new PolygonFormatter(parameter);
        }

        public IMqQueryConditionFormatter CreateMinObjectVelocityFormatter(MinObjectVelocityParameter parameter)
        {
            return new ObjectVelocityFormatter(parameter, 0);
        }

        public IMqQueryConditionFormatter CreateMaxObjectVelocityFormatter(MaxObjectVelocityParameter parameter)
        {
            return new ObjectVelocityFormatter(parameter, BasicQueryConsts.MAX_FLOAT_VALUE);
        }

        public IMqQueryConditionFormatter CreateMaxObjectCountFormatter(MaxObjectCountParameter parameter)
        {
            return new MaxObjectCountFormatter(parameter);
        }

        public IMqQueryConditionFormatter CreateDurationFormatter(DurationParameter parameter)
        {
            return new DurationFormatter(parameter);
        }

        public IMqQueryConditionFormatter CreateColorRangeFormatter(ColorRangeParameter parameter)
        {
            return new ColorRangeFormatter(parameter);
        }

        public IMqQueryConditionFormatter CreateRelatedZonesFormatter(RelatedZonesParameter parameter)
        {
            return new RelatedZonesFormatter(parameter);
        }

        public IMqQueryConditionFormatter CreateLineFormatter(LineParameter parameter)
        {
            return new LineFormatter(parameter);
        }

        public IDirectionFormatter CreateDirectionFormatter(DirectionParameter parameter)
        {
            return new DirectionFormatter(parameter);
        }

        public IMqQueryConditionFormatter CreateEnterOrExitFormatter(EnterOrExitParameter parameter)
        {
            return new EnterOrExitFormatter(parameter);
        }
    }
}
