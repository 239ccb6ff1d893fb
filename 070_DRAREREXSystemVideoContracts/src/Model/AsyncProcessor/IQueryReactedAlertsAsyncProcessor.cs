/*
 * Declares an async processor that queries alerts for a track within a range, filtered by a query
 * string. It reports partial results through two events keyed by the request: one carries alerts
 * and the other carries bookmarks.
 */
using System;
using System.Collections.Generic;
using Norvivio.Bl.Bookmarks;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Contracts.Model.AsyncProcessor
{
    public interface IQueryReactedAlertsRequest : ITrackRequest
    {
        string Query { get; }
    }

    public interface IReactedAlertParams
    {
        IAlert Alert { get; }

        /// <summary>
        /// Null если это хвост тревоги
        /// </summary>
        DetectorEventArgs DetectorEvent { get; }
    }

    public interface IQueryReactedAlertsAsyncProcessor : IAsyncProcessor
    {
        /// <summary>
        /// Force is optional and defaults to false, and the query string is exposed back on the
        /// request as Query.
        /// </summary>
        void QueryAlertsAsync(
            Guid trackId, 
            ICameraAdapter cameraAdapter,
            TimeRange rangeRaised,
            string query,
            bool force = false);
        
        event KeyValueDataEventHandler<IQueryReactedAlertsRequest, IEnumerable<IAlert>> RequestAlertPartiallyCompleted;
        event KeyValueDataEventHandler<IQueryReactedAlertsRequest, IEnumerable<Bookmark>> RequestCommentPartiallyCompleted;
    }
}
