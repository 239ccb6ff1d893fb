/*
 * Handles queued detector-triggering requests for a camera. Each request loads detector system
 * events for the camera's name over the request range. The events are turned into timeline items
 * with tooltip text, sorted, and raised once through RequestPartiallyCompleted as one list, which
 * may be empty. When the request asks for a heat map and the camera root has a builder, a heat map
 * for the same filters is built. It is stored in the shared _currentHeatMap, keyed by the range
 * begin, and CurrentHeatMap returns a copy of it.
 */
namespace DRAREREX.System.Video.OpenGL.AsyncProcessor
{
    using global::System;
    using global::System.Collections.Concurrent;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Threading.Tasks;
    using Norvivio.Bl.Events;
    using DRAREREX.System.Video.Contracts.Model.AsyncProcessor;
    using DRAREREX.Framework.UI.Contracts.Archive.Data;
    using DRAREREX.BusinessLayer.Utility;
    using DRAREREX.Framework.Utility;
    using DRAREREX.BusinessLayer.Model.SystemEvents;
    using DRAREREX.System.Video.OpenGL.TrackData.Data;
    using DRAREREX.Framework.UI.LocalizableResources;
    using DRAREREX.System.Video.Contracts.Model;
    using DRAREREX.BusinessLayer.Contracts.Domain.Component;
    using DRAREREX.BusinessLayer.Contracts.LogicalObjects;

    /// <summary>
    /// Async processor for detector triggering queries
    /// </summary>
    public class QueryDetectorTriggeringAsyncProcessor : AbstractAsyncProcessor<QueryDetectorTriggeringRequest>, IQueryDetectorTriggeringAsyncProcessor
    {
        /// <summary>
        /// Null until the first request is handled. Each request then clears it and adds at most
        /// one entry.
        /// </summary>
        private ConcurrentDictionary<DateTime, int[]> _currentHeatMap;

        /// <inheritdoc/>
        public event KeyValueDataEventHandler<IQueryDetectorTriggeringRequest, IEnumerable<ITimelineTrackDetectorTriggeringData>> RequestPartiallyCompleted;

        /// <inheritdoc/>
        public void QueryDetectorTriggeringAsync(
            ICameraAdapter camera,
            Guid trackId,
            TimeRange range,
            bool isHeatMap,
            bool force = false)
        {
            // Requests built here always pass timeAscending as true.
            AddRequest(new QueryDetectorTriggeringRequest(trackId, camera, range, true, isHeatMap) { Force = force });
        }

        /// <inheritdoc/>
        protected override async Task SendRequestAsync(QueryDetectorTriggeringRequest request)
        {
            // Without an underlying camera, nothing is queried and no event is raised.
            if (request.Camera.Camera == null || request.Cancellation.IsDisposed)
            {
                return;
            }

            LogDebug(request.TraceId, $"SendRequest - Call QueryDetectorEvents for Camera<{request.Camera.Name}> - range raised {request.Range.ToShortString()}");

            // Clearing here drops the previous request's heat map before this request's data
            // arrives.
            if (_currentHeatMap == null)
            {
                _currentHeatMap = new ConcurrentDictionary<DateTime, int[]>();
            }
            else
            {
                _currentHeatMap.Clear();
            }

            // The same filter is used for the event history and for the heat map, so both cover
            // the same detector events.
            var filters = getSearchFilters(request);

            var detectorEvents = new List<DetectorSystemEvent>();
            // detectorEvents is declared outside the lambda so the results outlive it. It stays
            // empty unless the lambda reaches AddRange, and processing still goes on with the
            // empty list.
            await ExecuteCancellableAction(
                request,
                "SystemEventsHistory",
                async () =>
                {
                    var result = await SystemEventsHistoryManager.RequestEventsAsync(
                        request.Camera.Root,
                        request.Range.Begin,
                        request.Range.End,
                        filters,
                        request.Cancellation.Token).ConfigureAwait(false);
                    // OfType keeps only detector events and leaves out other event kinds.
                    detectorEvents.AddRange(result.OfType<DetectorSystemEvent>().Where(e => e != null));
                },
                () => { }).ConfigureAwait(false);

            if (request.Cancellation.IsDisposed)
            {
                return;
            }

            // Runs even for an empty list, so subscribers still get one event with no items.
            await obtainAndProcessResults(request, detectorEvents).ConfigureAwait(false);

            if (request.Cancellation.IsDisposed)
            {
                return;
            }

            if (request.IsHeatMap && request.Camera.Root.HeatMapBuilder != null)
            {
                // The builder receives the range in universal time, while the stored key below
                // uses the request's own Range.Begin.
                var heatMapResult = await request.Camera.Root.HeatMapBuilder.BuildEventsHeatMapAsync(
                    request.Range.ToUniversalTime(),
                    filters,
                    request.Cancellation.Token).ConfigureAwait(false);

                if (request.Cancellation.IsDisposed)
                {
                    return;
                }

                // Each heat map value is cast to int. TryAdd does not replace a key that is
                // already present.
                _currentHeatMap.TryAdd(request.Range.Begin, heatMapResult.Select(x => (int)x).ToArray());
            }
        }

        /// <summary>
        /// One filter of the detector type whose subject is the camera's name.
        /// </summary>
        private SearchFilterArray getSearchFilters(QueryDetectorTriggeringRequest request)
        {
            return new SearchFilterArray
            {
                Filters =
                {
                    new SearchFilter
                    {
                        Type = EEventType.Detector,
                        Subjects = { request.Camera.Name }
                    }
                }
            };
        }

        private void onRequestPartiallyCompleted(
            IQueryDetectorTriggeringRequest request,
            IEnumerable<ITimelineTrackDetectorTriggeringData> partialResults)
        {
            CallHelper.Call(RequestPartiallyCompleted, this, request, partialResults);
        }

        /// <summary>
        /// Current heat map data for <see cref="QueryDetectorTriggeringRequest"/> with flag <see cref="QueryDetectorTriggeringRequest.IsHeatMap"/> = true
        /// </summary>
        /// <remarks>
        /// Dictionary of HeatMap data, where key is start time of heat map range, value is heat map values
        /// </remarks>
        public Dictionary<DateTime, int[]> CurrentHeatMap =>
            _currentHeatMap != null ? new Dictionary<DateTime, int[]>(_currentHeatMap) : new Dictionary<DateTime, int[]>();

        private async Task obtainAndProcessResults(QueryDetectorTriggeringRequest request, IEnumerable<DetectorSystemEvent> results)
        {
            LogDebug(request.TraceId, "Receiving ArchiveVideoChannel.QueryDetectorEvents results");

            var allResults = new List<ITimelineTrackDetectorTriggeringData>();

            var resolver = new DetectorTriggeringDataAdapter();

            // The task is started here and awaited in the foreach header.
            var response = resolver.GetDetectorTriggeringData(request.Camera, results).ConfigureAwait(false);

            // The foreach casts each item to the concrete type, so any other
            // ITimelineTrackDetectorTriggeringData implementation would throw
            // InvalidCastException.
            foreach (TimelineTrackDetectorTriggeringData detectorResult in await response)
            {
                var detectorEventArgsResolver = new DetectorEventArgsResolver(request.Camera, detectorResult.DetectorEventArgs);

                detectorResult.TooltipTitle = StringResources.ArchiveTimeline_Segments_SingleTooltipTitle;
                // The tooltip shows the begin time in the current culture's full date-time pattern
                // with ".fff" milliseconds added, then the initiator name. Under en-US this gives,
                // for example, "Monday, June 3, 2024 3:04:05 PM.123: " followed by the name.
                detectorResult.TooltipText = $"{detectorResult.Range.Begin.ToString($"{(global::System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.FullDateTimePattern)}.fff")}: {detectorEventArgsResolver.GetInitiatorName()}";

                allResults.Add(detectorResult);
            }

            // Sort uses the items' own comparison, which decides the order subscribers see.
            allResults.Sort();
            // The whole result goes out in one event rather than in portions.
            onRequestPartiallyCompleted(request, allResults);

            LogDebug(request.TraceId, $"Received ArchiveVideoChannel.QueryDetectorEvents results: range - {request.Range.ToShortString()}, count - {allResults.Count}");
        }
    }
}
