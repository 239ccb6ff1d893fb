using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Contracts.Controllers.Archive;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Controllers.Archive;
using garvito.ngp.BusinessLayer;
using Moq;
using NUnit.Framework;
using static Norvivio.Bl.Events.AlertState.Types;

namespace VideoControllers.Tests
{
    // The control desk's resolution buttons resolve the alert of the selected channel under review with the
    // severity the alert toolbar's buttons give (alarm, warning, false); a channel not under review is left alone.
    public class DeskAlertResolutionTests
    {
        [Test]
        public void DeskButtonsResolveOnlyTheReviewedChannelsAlert()
        {
            ServiceLocator.RegisterInstance(new Mock<IGlobalEvents>().Object);
            try
            {
                var alerts = new Mock<IAlertController>();
                alerts.Setup(a => a.AlertReactedRequestAsync(It.IsAny<ESeverity>(), null)).Returns(Task.CompletedTask);
                var channel = new Mock<IVideoChannel> { DefaultValue = DefaultValue.Mock };
                channel.SetupGet(c => c.Camera.HasArchive).Returns(true);
                channel.SetupGet(c => c.State).Returns(VideoChannelStateType.Rollback);
                var view = new Mock<IVideoMonitorView> { DefaultValue = DefaultValue.Mock };
                view.SetupGet(v => v.ChannelCollection.SelectedChannel).Returns(channel.Object);
                var executor = new DesktopUsbCommandExecutor(view.Object, new Mock<IArchiveController> { DefaultValue = DefaultValue.Mock }.Object,
                    null, Mock.Of<IBusinessLayerProvider>(), Mock.Of<IMonitorController>(m => m.AlertController == alerts.Object));

                executor.SetAlertResolution(AlertSeverity.Alarm);
                executor.SetAlertResolution(AlertSeverity.Warning);
                executor.SetAlertResolution(AlertSeverity.Medium);
                channel.SetupGet(c => c.State).Returns(VideoChannelStateType.Archive);
                executor.SetAlertResolution(AlertSeverity.Alarm);

                alerts.Verify(a => a.AlertReactedRequestAsync(ESeverity.SvAlarm, null), Times.Once());
                alerts.Verify(a => a.AlertReactedRequestAsync(ESeverity.SvWarning, null), Times.Once());
                alerts.Verify(a => a.AlertReactedRequestAsync(ESeverity.SvFalse, null), Times.Once());
            }
            finally
            {
                ServiceLocator.UnregisterInstance<IGlobalEvents>();
            }
        }
    }
}
