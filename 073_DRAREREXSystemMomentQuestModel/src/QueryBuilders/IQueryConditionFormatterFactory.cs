using DRAREREX.System.MomentQuest.Contract.Criterion;
using DRAREREX.System.MomentQuest.Model.Criterion.Parameters;

namespace DRAREREX.System.MomentQuest.Model.QueryBuilders
{
    /// <summary>
    /// Represents MQ query condition formatter factory.
    /// </summary>
    internal interface IQueryConditionFormatterFactory
    {
        /// <summary>
        /// Creates max object size formatter.
        /// </summary>
        /// <param name="parameter">Parameter.</param>
        /// <returns>Query condition formatter.</returns>
        IMqQueryConditionFormatter CreateMaxObjectSizeFormatter(MaxObjectSizeParameter parameter);

        /// <summary>
        /// Creates min object size formatter.
        /// </summary>
        /// <param name="parameter">Parameter.</param>
        /// <returns>Query condition formatter.</returns>
        IMqQueryConditionFormatter CreateMinObjectSizeFormatter(MinObjectSizeParameter parameter);

        /// <summary>
        /// Creates polygon formatter.
        /// </summary>
        /// <param name="parameter">Parameter.</param>
        /// <returns>Query condition formatter.</returns>
        IMqQueryConditionFormatter CreatePolygonFormatter(PolygonParameter parameter);

        /// <summary>
        /// Creates min object velocity formatter.
        /// </summary>
        /// <param name="parameter">Parameter.</param>
        /// <returns>Query condition formatter.</returns>
        IMqQueryConditionFormatter CreateMinObjectVelocityFormatter(MinObjectVelocityParameter parameter);

        /// <summary>
        /// Creates max object velocity formatter.
        /// </summary>
        /// <param name="parameter">Parameter.</param>
        /// <returns>Query condition formatter.</returns>
        IMqQueryConditionFormatter CreateMaxObjectVelocityFormatter(MaxObjectVelocityParameter parameter);

        /// <summary>
        /// Creates max object count formatter.
        /// </summary>
        /// <param name="parameter">Parameter.</param>
        /// <returns>Query condition formatter.</returns>
        IMqQueryConditionFormatter CreateMaxObjectCountFormatter(MaxObjectCountParameter parameter);

        /// <summary>
        /// Creates duration formatter.
        /// </summary>
        /// <param name="parameter">Parameter.</param>
        /// <returns>Query condition formatter.</returns>
        IMqQueryConditionFormatter CreateDurationFormatter(DurationParameter parameter);

        /// <summary>
        /// Creates color range formatter.
        /// </summary>
        /// <param name="parameter">Parameter.</param>
        /// <returns>Query condition formatter.</returns>
        IMqQueryConditionFormatter CreateColorRangeFormatter(ColorRangeParameter parameter);

        /// <summary>
        /// Creates related zones formatter.
        /// </summary>
        /// <param name="parameter">Parameter.</param>
        /// <returns>Query condition formatter.</returns>
        IMqQueryConditionFormatter CreateRelatedZonesFormatter(RelatedZonesParameter parameter);

        /// <summary>
        /// Creates line formatter.
        /// </summary>
        /// <param name="parameter">Parameter.</param>
        /// <returns>Query condition formatter.</returns>
        IMqQueryConditionFormatter CreateLineFormatter(LineParameter parameter);

        /// <summary>
        /// Creates direction formatter.
        /// </summary>
        /// <param name="parameter">Parameter.</param>
        /// <returns>Query condition formatter.</returns>
        IDirectionFormatter CreateDirectionFormatter(DirectionParameter parameter);
    
        /// <summary>
        /// Creates enter or exit formatter.
        /// </summary>
        /// <param name="parameter">Parameter.</param>
        /// <returns>Query condition formatter.</returns>
        IMqQueryConditionFormatter CreateEnterOrExitFormatter(EnterOrExitParameter parameter);
    }
}
