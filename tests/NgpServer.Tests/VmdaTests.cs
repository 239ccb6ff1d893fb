using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NUnit.Framework;
using Norvivio.Bl.Primitive;
using Norvivio.Bl.Vmda;
using DRAREREX.Framework.Utility;
using TimeRange = DRAREREX.Framework.Utility.TimeRange;

namespace NgpServer.Tests
{
    /// <summary>
    /// The MomentQuest search of job 1.7 over the server stand-in's VMDA service, through the client's VMDA proxy as its
    /// MomentQuest processor calls it: at each of the motion detector's triggerings a person crosses the frame from left
    /// to right or a vehicle drives down its middle, in turn.
    /// </summary>
    public partial class EventTests
    {
        private const string EntranceVmda = "hosts/Node1/DeviceIpint.1/AVDetector.1/SourceEndpoint.vmda";

        [Test]
        public async Task AZoneQuery_FindsEveryObjectThroughTheZone_AndALineQueryOnlyThoseCrossingItTheWayAsked()
        {
            var zone = new QueryDescription { MotionInArea = new MotionInArea { Area = polyline(0.3, 0.3, 0.7, 0.3, 0.7, 0.7, 0.3, 0.7) } };
            Assert.That(await vmdaQuery(zone), Is.EqualTo(new[] { -50.0, -30, -10 }));

            var line = new QueryDescription { LineCrossing = new LineCrossing { Line = polyline(0.6, 0.2, 0.6, 0.8) } };
            Assert.That(await vmdaQuery(line), Is.EqualTo(new[] { -50.0, -10 }));
            line.LineCrossing.Direction = CrossDirection.Positive;
            Assert.That(await vmdaQuery(line), Is.Empty);
        }

        private static Polyline polyline(params double[] xy) =>
            new Polyline { Points = { Enumerable.Range(0, xy.Length / 2).Select(i => new Point { X = xy[2 * i], Y = xy[2 * i + 1] }) } };

        /// <summary>The minutes before the start at which the fragments found in the hour before begin.</summary>
        private async Task<double[]> vmdaQuery(QueryDescription query)
        {
            var found = new List<double>();
            var answer = _camera.Root.VmdaService.Query(_camera.Domain, "Node1", EntranceVmda,
                new TimeRange(_start.AddMinutes(-65), _start.AddMinutes(-5)), TimeSpan.FromMinutes(20), query, CancellationToken.None);
            await foreach (var part in answer)
                found.AddRange(part.SelectMany(r => r.Intervals).Select(i => Math.Round((i.StartTime.ParsePosixTime().ToLocalTime() - _start).TotalMinutes)));
            return found.OrderBy(m => m).ToArray();
        }
    }
}
