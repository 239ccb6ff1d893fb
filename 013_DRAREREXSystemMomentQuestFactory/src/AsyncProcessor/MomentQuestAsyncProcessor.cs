using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.MediaSource;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Contracts.Model.AsyncProcessor;

namespace DRAREREX.System.Video.OpenGL.AsyncProcessor
{
    /// <summary>
    /// Runs MomentQuest queries on the VMDA service of the camera's domain and raises the intervals found, part by part,
    /// with the query's progress. The found intervals are also kept as the tracks the time compressor plays.
    /// </summary>
    public class MomentQuestAsyncProcessor : AbstractAsyncProcessor<MomentQuestRequest>, IMomentQuestAsyncProcessor
    {
        private readonly object _sync = new object();
        private readonly List<TrackId> _foundTracks = new List<TrackId>();

        public event KeyValueDataEventHandler<IMomentQuestRequest, IList<Pair<TimeRange, IEnumerable<DetectorEventRectangle>>>> RequestPartiallyCompleted;

        public event DataEventHandler<ProgressInfo> ProgressChanged;

        /// <summary>
        /// The intervals the last query found; a new array after each change, so the time compressor sees a new set.
        /// </summary>
        public TrackId[] TrackIds { get; private set; } = new TrackId[0];

        /// <summary>
        /// The VMDA answer carries intervals only, so no heat map is built from it.
        /// </summary>
        public Dictionary<DateTime, int[]> CurrentHeatMap { get; } = new Dictionary<DateTime, int[]>();

        public void QueryAsync(Guid trackId, ICameraAdapter camera, IMqQuery query, string vmdaSource, TimeRange range, bool isHeatMap)
        {
            lock (_sync)
            {
                _foundTracks.Clear();
                TrackIds = new TrackId[0];
            }

            AddRequest(new MomentQuestRequest(trackId, camera, query, vmdaSource, range, isHeatMap));
        }

        protected override async Task SendRequestAsync(MomentQuestRequest request)
        {
            if (request.Camera.Camera == null || request.Cancellation.IsDisposed)
            {
                return;
            }

            LogDebug(request.TraceId, $"MomentQuest query: camera:{request.Camera.Name}, source:{request.VmdaSource}, range:{request.Range.ToShortString()}");

            var host = request.Camera.Host;
            var responses = request.Camera.Root.VmdaService.Query(host?.DomainName, host?.Name, request.VmdaSource, request.Range,
                GetDefaultTimeRangeSeparator(), request.Query.ToQueryDescription(), request.Cancellation.Token);

            await foreach (var portion in responses.WithCancellation(request.Cancellation.Token).ConfigureAwait(false))
            {
                if (request.Cancellation.IsDisposed)
                {
                    return;
                }

                foreach (var response in portion)
                {
                    var found = response.Intervals
                        .Select(interval => new TimeRange(interval.StartTime.ParsePosixTime(), interval.EndTime.ParsePosixTime()))
                        .ToList();

                    if (found.Count > 0)
                    {
                        lock (_sync)
                        {
                            _foundTracks.AddRange(found.Select(range => new TrackId { Id = _foundTracks.Count, Range = range }));
                            TrackIds = _foundTracks.ToArray();
                        }

                        IList<Pair<TimeRange, IEnumerable<DetectorEventRectangle>>> part = found
                            .Select(range => new Pair<TimeRange, IEnumerable<DetectorEventRectangle>>(range, Enumerable.Empty<DetectorEventRectangle>()))
                            .ToList();
                        RequestPartiallyCompleted.Call(this, request, part);
                    }

                    if (int.TryParse(response.Progress, out var percent))
                    {
                        request.Progress = percent;
                        ProgressChanged.Call(this, new ProgressInfo(percent));
                    }
                }
            }
        }
    }
}
