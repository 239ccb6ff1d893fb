// Stand-in for the server's VMDA service (the MomentQuest search): the stand-in has no video analytics, so at its start
// each detector's VMDA source (its scene description in the seed) holds the tracks of one object a trigger: during each
// of the detector's ten-second triggerings (EventStore) a person walks from left to right across the middle of the
// frame (even triggerings) or a vehicle drives down its middle from top to bottom (odd ones), a point a second, in the
// frame's 0..1 coordinates. ExecuteQueryTyped answers, in one part, the intervals of the tracks within the range that
// match the query: motion in an area (the time inside it; entering or leaving: that moment), a line crossed (either
// way, or only to the side its direction names), loitering in an area at least the duration; object types, when given,
// must hold the track's. Other queries, and the text query, find nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Grpc.Core;
using Norvivio.Bl.Primitive;
using Norvivio.Bl.Vmda;

namespace NgpServer
{
    internal class VmdaServiceImpl : VMDAService.VMDAServiceBase
    {
        private readonly List<(string Source, ObjectType Type, (DateTime Time, double X, double Y)[] Points)> _tracks = new List<(string, ObjectType, (DateTime, double, double)[])>();

        public VmdaServiceImpl(State state)
        {
            var start = DateTime.UtcNow;
            foreach (var scene in state.Cameras.Items.SelectMany(camera => camera.Detectors).SelectMany(detector => detector.SceneDescriptions))
                for (var (time, n) = (start.AddMinutes(-170), 0); time < start; time = time.AddMinutes(20), n++)
                {
                    var (begin, vehicle) = (time, n % 2 == 1);
                    _tracks.Add((scene.AccessPoint, vehicle ? ObjectType.Vehicle : ObjectType.Human, Enumerable.Range(0, 11)
                        .Select(s => (begin.AddSeconds(s), vehicle ? 0.5 : 0.05 + s * 0.09, vehicle ? 0.05 + s * 0.09 : 0.5)).ToArray()));
                }
        }

        public override async Task ExecuteQueryTyped(ExecuteQueryTypedRequest request, IServerStreamWriter<ExecuteQueryResponse> responseStream, ServerCallContext context)
        {
            var (begin, end) = (EventStore.Time(request.DtPosixStartTime, DateTime.MinValue), EventStore.Time(request.DtPosixEndTime, DateTime.MaxValue));
            var types = request.Query?.AdditionalFilters?.ObjectTypes.Where(type => type != ObjectType.Unspecified).ToList() ?? new List<ObjectType>();
            var response = new ExecuteQueryResponse { Progress = "100" };
            foreach (var track in _tracks.Where(t => t.Source == request.AccessPoint && t.Points[0].Time < end && t.Points.Last().Time >= begin
                && (types.Count == 0 || types.Contains(t.Type))))
                foreach (var (from, to) in match(request.Query, track.Points))
                    response.Intervals.Add(new Interval { StartTime = EventStore.Timestamp(from), EndTime = EventStore.Timestamp(to) });
            await responseStream.WriteAsync(response);
        }

        private static IEnumerable<(DateTime, DateTime)> match(QueryDescription query, (DateTime Time, double X, double Y)[] points)
        {
            switch (query?.QueryCase)
            {
                case QueryDescription.QueryOneofCase.MotionInArea:
                    var inside = points.Select(p => contains(query.MotionInArea.Area, p.X, p.Y)).ToArray();
                    var change = Enumerable.Range(1, points.Length - 1).Where(i => inside[i] != inside[i - 1]
                        && inside[i] == (query.MotionInArea.EnterExit == EnterExit.Enter)).Select(i => points[i].Time);
                    return query.MotionInArea.EnterExit == EnterExit.Unspecified ? within(points, inside, TimeSpan.Zero)
                        : change.Take(1).Select(time => (time, time));
                case QueryDescription.QueryOneofCase.Loitering:
                    return within(points, points.Select(p => contains(query.Loitering.Area, p.X, p.Y)).ToArray(), TimeSpan.FromSeconds(query.Loitering.Duration));
                case QueryDescription.QueryOneofCase.LineCrossing:
                    var line = query.LineCrossing.Line.Points;
                    return Enumerable.Range(1, points.Length - 1).Where(i => Enumerable.Range(1, line.Count - 1).Any(j =>
                        crosses(line[j - 1], line[j], points[i - 1], points[i], query.LineCrossing.Direction)))
                        .Select(i => (points[i - 1].Time, points[i].Time)).Take(1);
                default:
                    return Enumerable.Empty<(DateTime, DateTime)>();
            }
        }

        /// <summary>The time from the first point inside to the last, when it is at least the least time.</summary>
        private static IEnumerable<(DateTime, DateTime)> within((DateTime Time, double X, double Y)[] points, bool[] inside, TimeSpan least)
        {
            var times = points.Where((p, i) => inside[i]).Select(p => p.Time).ToArray();
            return times.Length > 0 && times.Last() - times[0] >= least ? new[] { (times[0], times.Last()) } : new (DateTime, DateTime)[0];
        }

        /// <summary>Whether the point lies inside the polygon (even-odd rule).</summary>
        private static bool contains(Polyline area, double x, double y)
        {
            var p = area?.Points ?? new Google.Protobuf.Collections.RepeatedField<Point>();
            var inside = false;
            for (int i = 0, j = p.Count - 1; i < p.Count; j = i++)
                if ((p[i].Y > y) != (p[j].Y > y) && x < (p[j].X - p[i].X) * (y - p[i].Y) / (p[j].Y - p[i].Y) + p[i].X)
                    inside = !inside;
            return inside;
        }

        /// <summary>Whether the step from a to b crosses the line segment l1-l2 (Positive: onto the side left of l1->l2).</summary>
        private static bool crosses(Point l1, Point l2, (DateTime, double X, double Y) a, (DateTime, double X, double Y) b, CrossDirection direction)
        {
            double side(double x, double y, double x1, double y1, double x2, double y2) => Math.Sign((x2 - x1) * (y - y1) - (y2 - y1) * (x - x1));
            var (sa, sb) = (side(a.X, a.Y, l1.X, l1.Y, l2.X, l2.Y), side(b.X, b.Y, l1.X, l1.Y, l2.X, l2.Y));
            var across = sa != sb && side(l1.X, l1.Y, a.X, a.Y, b.X, b.Y) != side(l2.X, l2.Y, a.X, a.Y, b.X, b.Y);
            return across && (direction == CrossDirection.Both || (direction == CrossDirection.Positive) == (sb > 0));
        }
    }
}
