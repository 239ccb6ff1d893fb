using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.PrimitiveView.Primitive;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.MomentQuest.Factory;
using DRAREREX.System.MomentQuest.Model.Criterion.Builder;
using DRAREREX.System.MomentQuest.Model.QueryBuilderProviders;
using DRAREREX.System.MomentQuest.Model.QueryBuilders.Basic;
using DRAREREX.System.Video.OpenGL.AsyncProcessor;
using Moq;
using Norvivio.Bl.Vmda;
using NUnit.Framework;

namespace MomentQuestSearch.Tests
{
    /// <summary>
    /// The MomentQuest search: a zone or line criterion is drawn on the video through the client's MomentQuest
    /// factory, and a query over an interval lists the fragments the VMDA service finds.
    /// </summary>
    public class MomentQuestSearchTests
    {
        [Test]
        public void CriterionEditorDrawsTheZoneOfAZoneCriterionAndTheLineOfALineCriterion()
        {
            CallHelper.InitializeMainTaskScheduler();
            var view = new Mock<IPrimitiveView> { DefaultValue = DefaultValue.Mock };
            var drawn = new List<IGraphicPrimitive>();
            view.Setup(v => v.SetPrimitives(It.IsAny<IEnumerable<IGraphicPrimitive>>()))
                .Callback<IEnumerable<IGraphicPrimitive>>(primitives => { drawn.Clear(); drawn.AddRange(primitives); });
            var controls = new Mock<IGraphicControlsFactory> { DefaultValue = DefaultValue.Mock };

            var editor = new MQFactory().CreateCriterionEditorController(view.Object, controls.Object);

            editor.SetCriterion(new MoveInZoneCriterionBuilder().Build());
            Assert.That(drawn.OfType<IPolygonPrimitive>().Count(), Is.EqualTo(1));

            editor.SetCriterion(new LineIntersectionCriterionBuilder().Build());
            Assert.That(drawn.OfType<ILinePrimitive>().Any(), Is.True);
            Assert.That(drawn.OfType<IPolygonPrimitive>(), Is.Empty);
        }

        [Test]
        public void QueryOverAnIntervalListsTheFragmentsTheVmdaServiceFinds()
        {
            var blProvider = new Mock<IBusinessLayerProvider> { DefaultValue = DefaultValue.Mock };
            ServiceLocator.RegisterInstance(blProvider.Object);
            try
            {
                var begin = new DateTime(2026, 12, 1, 10, 0, 0, DateTimeKind.Utc);
                var response = new ExecuteQueryResponse { Progress = "100" };
                response.Intervals.Add(new Interval { StartTime = "20261201T100500", EndTime = "20261201T100530" });
                var vmda = new Mock<IVmdaServiceProxy>();
                vmda.Setup(s => s.Query("Domain", "Node", "vmda.1", It.IsAny<TimeRange>(), It.IsAny<TimeSpan>(), It.Is<QueryDescription>(d => d.MotionInArea.Area.Points.Count == 4), It.IsAny<CancellationToken>()))
                    .Returns(answer(response));
                var camera = new Mock<ICameraAdapter> { DefaultValue = DefaultValue.Mock };
                camera.Setup(c => c.Root.VmdaService).Returns(vmda.Object);
                camera.Setup(c => c.Host.DomainName).Returns("Domain");
                camera.Setup(c => c.Host.Name).Returns("Node");
                // the query as the archive search panel makes it from the criterion drawn
                var query = new MqQuery(new BasicQueryBuilderProvider().GetBuilder(new MoveInZoneCriterionBuilder().Build()));

                using (var processor = new MomentQuestAsyncProcessor())
                {
                    var listed = new List<TimeRange>();
                    var done = new ManualResetEventSlim();
                    processor.RequestPartiallyCompleted += (s, e) => { listed.AddRange(e.Value.Select(p => p.First)); done.Set(); };

                    processor.QueryAsync(Guid.NewGuid(), camera.Object, query, "vmda.1", new TimeRange(begin, begin.AddHours(1)), false);

                    Assert.That(done.Wait(TimeSpan.FromSeconds(10)), Is.True);
                    Assert.That(listed, Is.EqualTo(new[] { new TimeRange(begin.AddMinutes(5), begin.AddMinutes(5).AddSeconds(30)) }));
                    Assert.That(processor.TrackIds.Select(t => t.Range), Is.EqualTo(listed));
                }
            }
            finally
            {
                ServiceLocator.UnregisterInstance<IBusinessLayerProvider>();
            }
        }

        private static async IAsyncEnumerable<IReadOnlyList<ExecuteQueryResponse>> answer(ExecuteQueryResponse response)
        {
            await Task.Yield();
            yield return new[] { response };
        }
    }
}
