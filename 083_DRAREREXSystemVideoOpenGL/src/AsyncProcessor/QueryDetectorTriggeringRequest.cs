namespace DRAREREX.System.Video.OpenGL.AsyncProcessor
{
    using global::System;
    using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
    using DRAREREX.System.Video.Contracts.Model.AsyncProcessor;
    using DRAREREX.Framework.Utility;

    /// <inheritdoc cref="DRAREREX.System.Video.Contracts.Model.AsyncProcessor.IQueryDetectorTriggeringRequest" />
    public class QueryDetectorTriggeringRequest : BaseQueryRequest, IQueryDetectorTriggeringRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="QueryDetectorTriggeringRequest"/> class.
        /// </summary>
        /// <param name="trackId">track Id</param>
        /// <param name="camera">Camera</param>
        /// <param name="range">Time range</param>
        /// <param name="timeAscending">Order by DESC or ASC</param>
        /// <param name="isHeatMap">Calculate heat map data</param>
        public QueryDetectorTriggeringRequest(
            Guid trackId,
            ICameraAdapter camera,
            TimeRange range,
            bool timeAscending,
            bool isHeatMap)
            : base(trackId, range, camera)
        {
            TimeAscending = timeAscending;
            IsHeatMap = isHeatMap;
        }

        /// <inheritdoc/>
        public bool TimeAscending { get; }

        /// <inheritdoc/>
        public bool IsHeatMap { get; set; }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            if (!base.Equals(obj) || !(obj is IQueryDetectorTriggeringRequest request))
            {
                return false;
            }

            // TimeAscending and IsHeatMap take part in equality, so requests differing only in
            // heat map are not treated as duplicates.
            return IsHeatMap == request.IsHeatMap &&
                TimeAscending == request.TimeAscending;
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // Must match the fields compared in Equals.
            return HashCodeUtility.GetHashForObjects(base.GetHashCode(), IsHeatMap, TimeAscending);
        }
    }
}
