/*
 * Carries the parameters of one archive range query on top of the base request's track, range and
 * camera. Its Equals and GetHashCode add Limit, MinimalGap and the archive list to what the base
 * request already compares.
 */
namespace DRAREREX.System.Video.OpenGL.AsyncProcessor
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
    using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
    using DRAREREX.System.Video.Contracts.Model.AsyncProcessor;
    using DRAREREX.Framework.Utility;

    /// <summary>
    /// Quering archive request
    /// </summary>
    public class QueryArchiveRequest : BaseQueryRequest, IQueryArchiveRequest
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="QueryArchiveRequest"/> class.
        /// </summary>
        /// <param name="trackId">Track Id</param>
        /// <param name="camera">Camera</param>
        /// <param name="archives">Archive</param>
        /// <param name="range">Time range</param>
        /// <param name="limit">Limit</param>
        /// <param name="minimalGap">Minimal gap</param>
        public QueryArchiveRequest(
            Guid trackId,
            ICameraAdapter camera,
            IEnumerable<IArchiveDataSource> archives,
            TimeRange range,
            int limit,
            TimeSpan minimalGap)
            : base(trackId, range, camera)
        {
            // All three values are read-only after construction, so the request's equality and
            // hash stay the same for its whole lifetime.
            Limit = limit;
            MinimalGap = minimalGap;
            Archives = archives;
        }

        /// <inheritdoc/>
        public int Limit { get; }

        /// <inheritdoc/>
        public TimeSpan MinimalGap { get; }

        /// <inheritdoc/>
        public IEnumerable<IArchiveDataSource> Archives { get; }

        /// <inheritdoc/>
        public override bool Equals(object obj)
        {
            // The base comparison runs first. The type test is against the interface, so another
            // IQueryArchiveRequest implementation can compare equal.
            if (!base.Equals(obj) || !(obj is IQueryArchiveRequest request))
            {
                return false;
            }

            // SequenceEqual depends on order, so the same archives listed in a different order
            // make the requests unequal. Both sequences are enumerated on every call.
            return Limit == request.Limit &&
                MinimalGap == request.MinimalGap &&
                Archives.SequenceEqual(request.Archives);
        }

        /// <inheritdoc/>
        public override int GetHashCode()
        {
            // Hashes the same three values that Equals compares, on top of the base hash.
            return HashCodeUtility.GetHashForObjects(base.GetHashCode(), Limit, MinimalGap, Archives);
        }
    }
}
