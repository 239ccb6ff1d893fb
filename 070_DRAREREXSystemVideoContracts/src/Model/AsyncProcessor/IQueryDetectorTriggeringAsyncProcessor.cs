/*
 * Declares an async processor that fetches detector triggering data for a camera and track over a
 * range. It reports the data in parts keyed by the request, and exposes a CurrentHeatMap
 * dictionary of int arrays keyed by time.
 */
using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor;
using DRAREREX.Framework.UI.Contracts.Archive.Data;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Contracts.Model.AsyncProcessor
{
    public interface IQueryDetectorTriggeringRequest : ITrackRequest
    {
        bool TimeAscending { get; }
        bool IsHeatMap { get; }
    }

    public interface IQueryDetectorTriggeringAsyncProcessor : IAsyncProcessor
    {
        /// <summary>
        /// Here the camera comes before trackId, unlike the other query methods in these contracts.
        /// </summary>
        void QueryDetectorTriggeringAsync(
            ICameraAdapter camera,
            Guid trackId,
            TimeRange range, 
            bool isHeatMap,
            bool force = false);

        event KeyValueDataEventHandler<IQueryDetectorTriggeringRequest, IEnumerable<ITimelineTrackDetectorTriggeringData>> RequestPartiallyCompleted;
        Dictionary<DateTime, int[]> CurrentHeatMap { get; }
    }
}
