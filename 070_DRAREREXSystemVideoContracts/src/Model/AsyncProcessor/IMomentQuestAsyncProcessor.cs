/*
 * Declares an async processor that runs an IMqQuery for a track over a time range and raises
 * partial results keyed by the request, along with progress updates. The request interface exposes
 * the query, source and heat-map flag that QueryAsync takes.
 */
using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.MediaSource;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Contracts.Model.AsyncProcessor
{
    public interface IMomentQuestAsyncProcessor : IAsyncProcessor
    {
        void QueryAsync(
            Guid trackId, 
            ICameraAdapter camera,
            IMqQuery query, 
            string vmdaSource, 
            TimeRange range, 
            bool isHeatMap);

        /// <summary>
        /// Each partial result is a list of pairs, and each pair joins a time range with the
        /// detector event rectangles given for it.
        /// </summary>
        event KeyValueDataEventHandler<IMomentQuestRequest, IList<Pair<TimeRange, IEnumerable<DetectorEventRectangle>>>> RequestPartiallyCompleted;
        event DataEventHandler<ProgressInfo> ProgressChanged;
        TrackId[] TrackIds { get; }
        Dictionary<DateTime, int[]> CurrentHeatMap { get; }        
    }

    public interface IMomentQuestRequest : ITrackRequest
    {
        IMqQuery Query { get; }
        string VmdaSource { get; }
        bool IsHeatMap { get; }
    }
}
