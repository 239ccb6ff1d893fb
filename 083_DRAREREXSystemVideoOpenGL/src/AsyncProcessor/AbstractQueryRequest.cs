using System;
using DRAREREX.Framework.Utility;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;

namespace DRAREREX.System.Video.OpenGL.AsyncProcessor
{
    /// <summary>
    /// Abstract query request.
    /// </summary>
    /// <typeparam name="TQuery">Query type.</typeparam>
    public abstract class AbstractQueryRequest<TQuery> : BaseQueryRequest
        where TQuery : struct
    {
        #region Properties

        /// <summary>
        /// Gets query.
        /// </summary>
        public TQuery Query { get; }
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="AbstractQueryRequest{TQuery}"/> class.
        /// </summary>
        /// <param name="trackId">The track id.</param>
        /// <param name="query">Query.</param>
        /// <param name="range">The range.</param>
        /// <param name="camera">The camera.</param>
        protected AbstractQueryRequest(Guid trackId, TQuery query, TimeRange range, ICameraAdapter camera)
            : base(trackId, range, camera)
        {
            Query = query;
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj">The object to compare with the current object.</param>
        /// <returns>true if the specified object  is equal to the current
        /// object; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            // Requests are equal only when the track, range and query all match. AddRequest relies
            // on this to drop duplicate queries.
            return base.Equals(obj)
                   && obj is AbstractQueryRequest<TQuery> eventRequest
                   && Query.Equals(eventRequest.Query);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // Combines the base track-and-range hash with the query, matching Equals.
            return HashCodeUtility.GetHashForObjects(base.GetHashCode(), Query);
        }
        #endregion
    }
}
