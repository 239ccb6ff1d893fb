namespace DRAREREX.System.Video.OpenGL.AsyncProcessor
{
    using global::System;
    using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
    using DRAREREX.System.Video.Contracts.Model.AsyncProcessor;
    using DRAREREX.Framework.Utility;

    /// <summary>
    /// Query reacted on alert request.
    /// </summary>
    public class QueryReactedAlertsRequest : BaseQueryRequest, IQueryReactedAlertsRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="QueryReactedAlertsRequest"/> class.
        /// </summary>
        /// <param name="trackId">Track Id</param>
        /// <param name="camera">camera</param>
        /// <param name="rangeRaised">Time range of alerts</param>
        /// <param name="query">Search query</param>
        public QueryReactedAlertsRequest(
            Guid trackId,
            ICameraAdapter camera,
            TimeRange rangeRaised,
            string query)
            : base(trackId, rangeRaised, camera)
        {
            Query = query;
        }

        /// <inheritdoc/>
        public string Query { get; }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            // Requests are equal only with equal base fields and the same query text, compared
            // case-sensitively and without trimming.
            if (!base.Equals(obj) || !(obj is IQueryReactedAlertsRequest request))
            {
                return false;
            }

            // A null query equals only another null query, and " * " differs from "*" though both
            // act the same.
            return Query == request.Query;
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // Must match the fields compared in Equals.
            return HashCodeUtility.GetHashForObjects(base.GetHashCode(), Query);
        }
    }
}
