using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using NUnit.Framework;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.System.Video.Contracts.Model.AsyncProcessor;
using DRAREREX.System.MomentQuest.Model.Criterion.Builder;
using DRAREREX.System.MomentQuest.Model.QueryBuilderProviders;
using DRAREREX.System.MomentQuest.Model.QueryBuilders.Basic;
using DRAREREX.System.Video.OpenGL.AsyncProcessor;
using TimeRange = DRAREREX.Framework.Utility.TimeRange;

namespace NgpServer.Tests
{
    /// <summary>
    /// The MomentQuest search over the server stand-in's VMDA service, as the client's archive search panel
    /// builds the query from the criterion drawn (073) and its MomentQuest processor (013) sends it: at each of the
    /// motion detector's triggerings a person crosses the frame from left to right or a vehicle drives down its middle.
    /// </summary>
    public partial class EventTests
    {
        private const string EntranceVmda = "hosts/Node1/DeviceIpint.1/AVDetector.1/SourceEndpoint.vmda";

        [Test]
        public void AZoneCriterion_FindsEveryObjectThroughTheZone_AndALineCriterionOnlyThoseCrossingIt()
        {
            // the criteria as drawn by default: a zone in the frame's middle, a vertical line through it
            Assert.That(mqSearch(new MoveInZoneCriterionBuilder().Build()), Is.EqualTo(new[] { -50.0, -30, -10 }));
            Assert.That(mqSearch(new LineIntersectionCriterionBuilder().Build()), Is.EqualTo(new[] { -50.0, -10 }));
        }

        /// <summary>The minutes before the start at which the fragments found in the hour before begin.</summary>
        private double[] mqSearch(ICriterion criterion)
        {
            using (var processor = new MomentQuestAsyncProcessor())
            {
                var found = new List<double>();
                var done = new ManualResetEventSlim();
                processor.RequestPartiallyCompleted += (s, e) => found.AddRange(e.Value.Select(p => Math.Round((p.First.Begin.ToLocalTime() - _start).TotalMinutes)));
                processor.RequestStateChanged += (s, e) => { if (e.Data.State == RequestState.Completed) done.Set(); };
                var query = new MqQuery(new BasicQueryBuilderProvider().GetBuilder(criterion));
                processor.QueryAsync(Guid.NewGuid(), _camera, query, EntranceVmda, new TimeRange(_start.AddMinutes(-65), _start.AddMinutes(-5)), false);
                Assert.That(done.Wait(TimeSpan.FromSeconds(20)), Is.True);
                return found.OrderBy(m => m).ToArray();
            }
        }
    }
}
