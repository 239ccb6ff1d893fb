using System.Collections.Generic;
using System.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board;
using DRAREREX.System.Video.Controllers.Monitor.BoardController;
using DynamicData;
using Moq;
using Norvivio.Bl.Statistics;
using NUnit.Framework;
using IHost = garvito.ngp.BusinessLayer.IHost;

namespace VideoControllers.Tests
{
    // Status board: a host's status comes from its connected domain's statistics; a host no domain lists has none.
    public class GlobalHostStatusTests
    {
        [Test]
        public void HostOfAConnectedDomainReportsItsCpuLoadAndAnUnknownHostHasNoStatus()
        {
            var nodes = new SourceCache<IHost, string>(h => h.Name);
            var host = new Mock<IHost>();
            host.Setup(h => h.Name).Returns("srv1");
            nodes.AddOrUpdate(host.Object);
            var statistics = new Subject<StatPoint>();
            var root = new Mock<IRootContainer> { DefaultValue = DefaultValue.Mock };
            root.Setup(r => r.DomainName).Returns("domain1");
            root.Setup(r => r.DomainComponentCollections.Nodes).Returns(nodes.AsObservableCache());
            root.Setup(r => r.DomainComponentCollections.SearchCamerasForHostAsync("srv1", It.IsAny<CancellationToken>()))
                .Returns(Task.FromResult(Enumerable.Empty<ICameraAdapter>()));
            root.Setup(r => r.StatisticsService.Watch(It.IsAny<StatPointKey[]>())).Returns(statistics);
            var roots = new Mock<IExtendedObservableList<IRootContainer>> { DefaultValue = DefaultValue.Mock };
            roots.Setup(r => r.GetEnumerator()).Returns(() => new List<IRootContainer> { root.Object }.GetEnumerator());
            var bl = new Mock<IBusinessLayerProvider> { DefaultValue = DefaultValue.Mock };
            bl.Setup(b => b.RootCollection.Roots).Returns(roots.Object);
            ServiceLocator.RegisterInstance(bl.Object);
            try
            {
                using (var observer = new GlobalHostStatusObserver(bl.Object))
                {
                    var reported = new List<HostStatusInfo>();
                    // The host's camera list is published from the thread pool while this thread publishes the CPU load.
                    observer.HostStatusChanged += (s, e) => { lock (reported) reported.Add(e.Data); };

                    Assert.That(observer.TryGetCurrentHostStatusInfo("ghost", out _), Is.False);
                    Assert.That(observer.TryGetCurrentHostStatusInfo("srv1", out var status), Is.True);
                    Assert.That(status.Name, Is.EqualTo("srv1"));

                    statistics.OnNext(new StatPoint { Key = new StatPointKey { Name = "srv1", Type = StatPointType.Machine_CPU_Utilization }, ValueDouble = 42 });

                    lock (reported) Assert.That(reported.Any(r => r.CpuUsagePercent == 42 && r.IsRealData), Is.True);
                    Assert.That(observer.TryGetCurrentHostStatusInfo("SRV1", out status) && status.CpuUsagePercent == 42, Is.True);
                }
            }
            finally
            {
                ServiceLocator.UnregisterInstance<IBusinessLayerProvider>();
            }
        }
    }
}
