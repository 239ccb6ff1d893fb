// Stand-in for the server's archive service: the recorded intervals of each camera's storage sources (the seed cameras'
// archive bindings), held in memory from the stand-in's start: every source holds the three hours before the start but
// for a half-hour gap (from two hours to an hour and a half before it), and has recorded on since the start, up to now.
// GetHistory2 answers them, GetCalendar the days they touch. So that the media engine's stand-in (stubs/MMClient) plays
// the same intervals, they are also written to archive-intervals.txt beside the certificate the client is given
// (NGP_SERVER_ROOT_CERTIFICATE_PATH): a line "<storage source> <begin> <end>" each, in microseconds since 1970 (UTC),
// end 0 for the interval still being recorded. Each source's recording state (on) is a state on the event channel.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Grpc.Core;
using Norvivio.Bl.Archive;
using Norvivio.Bl.Events;
using Interval = Norvivio.Bl.Archive.GetHistory2Response.Types.Interval;

namespace NgpServer
{
    internal class ArchiveServiceImpl : ArchiveService.ArchiveServiceBase
    {
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        /// <summary>Storage source to its intervals, begin and end in microseconds since 1970; end 0: up to now.</summary>
        private readonly Dictionary<string, (long Begin, long End)[]> _intervals;

        public ArchiveServiceImpl(State state, EventStore events, string certificateFolder)
        {
            long start = toMicroseconds(DateTime.UtcNow), hour = 3600L * 1000000;
            var recorded = new[] { (start - 3 * hour, start - 2 * hour), (start - 3 * hour / 2, 0L) };
            _intervals = state.Cameras.Items.SelectMany(camera => camera.ArchiveBindings).SelectMany(binding => binding.Sources)
                .Select(source => source.AccessPoint).Distinct().ToDictionary(source => source, source => recorded);
            foreach (var source in _intervals.Keys)
                events.SetState(source, EEventType.EtStateControlStateChangeEvent, new StateControlStateChangeEvent
                {
                    Guid = Guid.NewGuid().ToString(), Timestamp = EventStore.Timestamp(DateTime.UtcNow), ObjectId = new ComponentRef { AccessPoint = source },
                    NodeInfo = new NodeRef { Name = state.Node.Status.NodeName, FriendlyName = state.Node.Status.NodeName },
                    NewState = StateControlStateChangeEvent.Types.SCSwitch.On
                }, source);
            File.WriteAllLines(Path.Combine(certificateFolder, "archive-intervals.txt"),
                _intervals.SelectMany(entry => entry.Value.Select(interval => $"{entry.Key} {interval.Begin} {interval.End}")));
        }

        /// <summary>The source's intervals that meet the range, those closer than the least gap joined, at most
        /// MaxCount of them (0: all); a cut list is partial.</summary>
        public override Task<GetHistory2Response> GetHistory2(GetHistory2Request request, ServerCallContext context)
        {
            var joined = new List<Interval>();
            foreach (var (begin, end) in intervals(request.AccessPoint, request.BeginTime, request.EndTime))
            {
                if (joined.Count > 0 && begin - joined[joined.Count - 1].EndTime < (long)request.MinGapMs * 1000)
                    joined[joined.Count - 1].EndTime = end;
                else
                    joined.Add(new Interval { BeginTime = begin, EndTime = end });
            }
            var partial = request.MaxCount > 0 && joined.Count > request.MaxCount;
            return Task.FromResult(new GetHistory2Response
            {
                Result = partial ? GetHistory2Response.Types.EResult.Partial : GetHistory2Response.Types.EResult.Full,
                Intervals = { partial ? joined.Take((int)request.MaxCount) : joined }
            });
        }

        /// <summary>The local days (their midnights) within the range on which the source recorded.</summary>
        public override Task<GetCalendarResponse> GetCalendar(GetCalendarRequest request, ServerCallContext context)
        {
            var days = new SortedSet<long>();
            foreach (var (begin, end) in intervals(request.AccessPoint, request.BeginTime, request.EndTime))
            {
                for (var day = fromMicroseconds(Math.Max(begin, request.BeginTime)).ToLocalTime().Date;
                     day <= fromMicroseconds(Math.Min(end, request.EndTime)).ToLocalTime().Date; day = day.AddDays(1))
                    days.Add(toMicroseconds(day.ToUniversalTime()));
            }
            return Task.FromResult(new GetCalendarResponse { Days = { days } });
        }

        /// <summary>Whether the source recorded within the range from begin to end (the export's check).</summary>
        public bool IsRecorded(string source, long begin, long end) => intervals(source, begin, end).Any();

        /// <summary>The source's intervals, the recording one up to now, that meet the range from begin to end.</summary>
        private IEnumerable<(long Begin, long End)> intervals(string source, long begin, long end)
        {
            var now = toMicroseconds(DateTime.UtcNow);
            return (_intervals.TryGetValue(source, out var recorded) ? recorded : new (long Begin, long End)[0])
                .Select(interval => (interval.Begin, End: interval.End == 0 ? now : interval.End))
                .Where(interval => interval.Begin <= end && interval.End >= begin);
        }

        private static long toMicroseconds(DateTime utc) => (utc - Epoch).Ticks / 10;

        private static DateTime fromMicroseconds(long microseconds) => Epoch.AddTicks(microseconds * 10);
    }
}
