using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using DRAREREX.BusinessLayer.Contracts;
using IHost = garvito.ngp.BusinessLayer.IHost;
using DRAREREX.BusinessLayer.LogicalObjects.BoardParams;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board;
using DRAREREX.System.Video.Controllers.Monitor.BoardController;
using DRAREREX.System.Video.Controllers.Monitor.BoardController.StatusBoard;
using DRAREREX.System.Video.Controls.Monitor.Board.DeviceStatusInfo;
using HostStatusInfo = DRAREREX.System.Video.Contracts.Controls.Monitor.Board.HostStatusInfo;
using DRAREREX.System.Video.Factories.Contracts;
using DynamicData;
using Moq;
using NUnit.Framework;

namespace VideoControllers.Tests
{
    // The status board shows the servers chosen in its editor; the editor's filter text adds the matching ones.
    public class StatusBoardTests
    {
        [Test]
        public void FilterTextAddsTheMatchingServersToTheSelection()
        {
            SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
            CallHelper.InitializeMainTaskScheduler();

            var nodes = new SourceCache<IHost, string>(h => h.Name);
            foreach (var name in new[] { "srv1", "srv2", "srv3" })
            {
                var host = new Mock<IHost>();
                host.Setup(h => h.Name).Returns(name);
                host.Setup(h => h.DisplayName).Returns(name == "srv2" ? "Gate server" : "Hall " + name);
                nodes.AddOrUpdate(host.Object);
            }
            var root = new Mock<IRootContainer> { DefaultValue = DefaultValue.Mock };
            root.Setup(r => r.IsVisible).Returns(true);
            root.Setup(r => r.DomainComponentCollections.Nodes).Returns(nodes.AsObservableCache());
            var roots = new Mock<IExtendedObservableList<IRootContainer>>();
            roots.Setup(r => r.GetEnumerator()).Returns(() => new List<IRootContainer> { root.Object }.GetEnumerator());
            var bl = new Mock<IBusinessLayerProvider> { DefaultValue = DefaultValue.Mock };
            bl.Setup(b => b.RootCollection.Roots).Returns(roots.Object);

            var observer = new Mock<IGlobalHostStatusObserver>();
            HostStatusInfo status;
            observer.Setup(o => o.TryGetCurrentHostStatusInfo(It.IsAny<string>(), out status))
                .Returns(new TryGet((string name, out HostStatusInfo info) =>
                {
                    var container = new Mock<IStatusHostContainer>();
                    container.Setup(c => c.Name).Returns(name);
                    container.Setup(c => c.IsHostNameEqual(It.IsAny<string>())).Returns((string n) => n == name);
                    info = new HostStatusInfo(container.Object);
                    return true;
                }));
            var templates = new Mock<IBoardTemplateController>();
            templates.Setup(t => t.UpdateBoardParams(It.IsAny<DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams.BoardType>(), It.IsAny<DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams.IBoardParams>()))
                .Returns((DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams.BoardType _, DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams.IBoardParams p) => p);
            ServiceLocator.RegisterInstance(bl.Object);
            ServiceLocator.RegisterInstance(templates.Object);
            ServiceLocator.RegisterInstance(observer.Object);
            ServiceLocator.RegisterInstance(new Mock<IGlobalEvents>().Object);
            try
            {
                var editor = new Mock<IStatusBoardEditor> { DefaultValue = DefaultValue.Mock }.SetupAllProperties();
                List<Tuple<string, string>> selected = null;
                editor.Setup(e => e.SetServerList(It.IsAny<IEnumerable<Tuple<string, string>>>(), It.IsAny<IEnumerable<Tuple<string, string>>>(), It.IsAny<bool>()))
                    .Callback((IEnumerable<Tuple<string, string>> _, IEnumerable<Tuple<string, string>> s, bool __) => selected = s.ToList());
                var board = new Mock<IStatusBoard> { DefaultValue = DefaultValue.Mock }.SetupAllProperties();

                new StatusBoardController(new StatusBoardParams(false, "Servers", new List<string> { "srv1" }, false, string.Empty),
                    new Mock<IVideoMonitorView>().Object, new Mock<IBoardContainer>().Object, board.Object, editor.Object,
                    new Mock<IVideoControlsFactory>().Object);
                Assert.That(selected.Select(s => s.Item1), Is.EqualTo(new[] { "srv1" }));

                editor.Raise(e => e.ServersAddRequested += null, editor.Object, new DataEventArgs<string>("gate"));
                Assert.That(selected.Select(s => s.Item1), Is.EquivalentTo(new[] { "srv1", "srv2" }));
            }
            finally
            {
                ServiceLocator.UnregisterInstance<IGlobalEvents>();
                ServiceLocator.UnregisterInstance<IGlobalHostStatusObserver>();
                ServiceLocator.UnregisterInstance<IBoardTemplateController>();
                ServiceLocator.UnregisterInstance<IBusinessLayerProvider>();
            }
        }

        private delegate bool TryGet(string name, out HostStatusInfo info);
    }
}
