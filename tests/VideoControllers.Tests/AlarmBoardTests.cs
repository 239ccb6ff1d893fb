using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects.BoardParams;
using DRAREREX.BusinessLayer.LogicalObjects.BoardParams;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board.Alarm;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Controllers.Monitor.BoardController;
using DRAREREX.System.Video.Controllers.Monitor.BoardController.Alarm;
using DRAREREX.System.Video.Factories.Contracts;
using DynamicData;
using Moq;
using Norvivio.Bl.Events;
using Norvivio.Bl.Security;
using NUnit.Framework;

namespace VideoControllers.Tests
{
    // Alerts on the alarm board: the board lists the live alerts its filters match, and only those.
    public class AlarmBoardTests
    {
        [Test]
        public void BoardListsOnlyTheLiveAlertsItsFiltersMatch()
        {
            SynchronizationContext.SetSynchronizationContext(new SynchronizationContext());
            CallHelper.InitializeMainTaskScheduler();

            var live = new SourceCache<IAlert, Guid>(a => a.Id);
            live.AddOrUpdate(alert("cam1"));
            live.AddOrUpdate(alert("cam2"));
            var bl = new Mock<IBusinessLayerProvider> { DefaultValue = DefaultValue.Mock };
            bl.Setup(b => b.AlertManager.Live).Returns(live.AsObservableCache());
            bl.Setup(b => b.MainSecurityManager.GetAlertAccess()).Returns(EAlertAccess.AlertAccessFull);
            bl.Setup(b => b.GetCameraAdapterAsync(It.IsAny<string>(), It.IsAny<string>(), It.IsAny<CancellationToken>()))
                .Returns((string name, string _, CancellationToken __) => Task.FromResult(new Mock<ICameraAdapter>().Object));
            var templates = new Mock<IBoardTemplateController>();
            templates.Setup(t => t.UpdateBoardParams(It.IsAny<BoardType>(), It.IsAny<IBoardParams>())).Returns((BoardType _, IBoardParams p) => p);
            var storage = new Mock<IConfigurationStorage>();
            storage.Setup(s => s.MaxAlertCount).Returns(100);
            ServiceLocator.RegisterInstance(bl.Object);
            ServiceLocator.RegisterInstance(templates.Object);
            ServiceLocator.RegisterInstance(storage.Object);
            ServiceLocator.RegisterInstance(new Mock<IGlobalEvents>().Object);
            ServiceLocator.RegisterInstance(new Mock<IVideoMonitorModelProxy> { DefaultValue = DefaultValue.Mock }.Object);
            try
            {
                var shown = new List<string>();
                var board = new Mock<IAlarmBoard> { DefaultValue = DefaultValue.Mock };
                board.Setup(b => b.IsVisible).Returns(true);
                board.Setup(b => b.InsertElement(It.IsAny<int>(), It.IsAny<IGraphicControl>()))
                    .Callback((int _, IGraphicControl view) => { lock (shown) shown.Add(((IAlarmView)view).Alarm.Alert.SourceAp); });
                var factory = new Mock<IVideoControlsFactory>();
                factory.Setup(f => f.CreateAlarmView(It.IsAny<IAlarmInfo>(), It.IsAny<bool>(), It.IsAny<bool>()))
                    .Returns((IAlarmInfo info, bool _, bool __) => Mock.Of<IAlarmView>(v => v.Alarm == info));

                var filters = new[] { new AlarmFilterQuery("Camera 1", "cam1", "operator") };
                new AlarmBoardController(new AlarmBoardParams("Alarms", filters), new Mock<IVideoMonitorView> { DefaultValue = DefaultValue.Mock }.Object,
                    new Mock<IBoardContainer> { DefaultValue = DefaultValue.Mock }.Object, board.Object,
                    new Mock<IAlarmBoardEditor> { DefaultValue = DefaultValue.Mock }.Object, factory.Object);

                Assert.That(() => { lock (shown) return shown.ToList(); }, Is.EqualTo(new[] { "cam1" }).After(5000, 50));
            }
            finally
            {
                ServiceLocator.UnregisterInstance<IVideoMonitorModelProxy>();
                ServiceLocator.UnregisterInstance<IGlobalEvents>();
                ServiceLocator.UnregisterInstance<IConfigurationStorage>();
                ServiceLocator.UnregisterInstance<IBoardTemplateController>();
                ServiceLocator.UnregisterInstance<IBusinessLayerProvider>();
            }
        }

        private static IAlert alert(string camera)
        {
            var a = new Mock<IAlert>();
            a.Setup(x => x.Id).Returns(Guid.NewGuid());
            a.Setup(x => x.SourceAp).Returns(camera);
            a.Setup(x => x.SourceInitiator).Returns("operator");
            a.Setup(x => x.InitiatorType).Returns(Alert.Types.EInitiatorType.AitUser);
            a.Setup(x => x.CameraName).Returns(camera);
            a.Setup(x => x.RaisedAt).Returns(DateTime.Now);
            a.Setup(x => x.ClassifiedAt).Returns(DateTime.Now);
            return a.Object;
        }
    }
}
