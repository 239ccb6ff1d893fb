using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Substrate;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Controls.Monitor;
using Moq;
using Norvivio.Bl.Security;
using NUnit.Framework;

namespace VideoControls.Tests
{
    /// <summary>
    /// Alerts: how a channel's alert button and processing panel look for its zone, by the
    /// operator's alert right and the zone's alerts (034 VideoChannelAppearanceTuner).
    /// </summary>
    [TestFixture]
    public class VideoChannelAppearanceTunerTests
    {
        [TearDown]
        public void TearDown()
        {
            ServiceLocator.UnregisterInstance<IBusinessLayerProvider>();
        }

        private static void setAlertAccess(EAlertAccess access)
        {
            var security = new Mock<ISecurityManager>();
            security.Setup(s => s.GetAlertAccess()).Returns(access);
            var provider = new Mock<IBusinessLayerProvider>();
            provider.Setup(p => p.MainSecurityManager).Returns(security.Object);
            ServiceLocator.RegisterInstance(provider.Object);
        }

        private static IAlert alert(bool onReview, string reviewer = "operator2")
        {
            var alert = new Mock<IAlert>();
            alert.Setup(a => a.OnReview).Returns(onReview);
            alert.Setup(a => a.Reviewer).Returns(reviewer);
            return alert.Object;
        }

        private static ZoneStatusAppearance appearance(bool pending = false, IAlert own = null, IAlert another = null)
        {
            var zone = new Mock<ISecuredZoneProxy>();
            zone.Setup(z => z.HasPendingAlert).Returns(pending);
            zone.Setup(z => z.ProcessedByCurrentUserAlert).Returns(own);
            zone.Setup(z => z.ProcessedByAnotherUserAlert).Returns(another);
            return new VideoChannelAppearanceTuner().CreateZoneStatusAppearance(zone.Object);
        }

        [Test]
        public void AlertButtonAndPanel_FollowTheProcessRightAndTheZonesAlerts()
        {
            Assert.That(new VideoChannelAppearanceTuner().CreateZoneStatusAppearance(null),
                Is.EqualTo(ZoneStatusAppearance.GetNullZoneStatusAppearance()));

            setAlertAccess(EAlertAccess.AlertAccessViewOnly);
            Assert.That(appearance().AlertButtonAppearance, Is.EqualTo(AlertButtonAppearance.Hidden), "no right to process");
            ServiceLocator.UnregisterInstance<IBusinessLayerProvider>();

            setAlertAccess(EAlertAccess.AlertAccessFull);
            var free = appearance();
            Assert.That(free.AlertButtonAppearance, Is.EqualTo(AlertButtonAppearance.Available));
            Assert.That(free.AlertProcessingPanelAppearance, Is.EqualTo(AlertProcessingPanelAppearance.Hidden));
            Assert.That(free.ResolvingMessage, Is.Empty);

            Assert.That(appearance(pending: true, another: alert(true)).AlertButtonAppearance,
                Is.EqualTo(AlertButtonAppearance.Blocked), "a pending alert blocks before another's lock shows");

            var locked = appearance(another: alert(true));
            Assert.That(locked.AlertButtonAppearance, Is.EqualTo(AlertButtonAppearance.LockedByAnotherUser));
            Assert.That(locked.AlertProcessingPanelAppearance, Is.EqualTo(AlertProcessingPanelAppearance.VisibleShortPanel));
            Assert.That(locked.ResolvingMessage, Is.Not.Empty);

            Assert.That(appearance(own: alert(true), another: alert(true)).AlertProcessingPanelAppearance,
                Is.EqualTo(AlertProcessingPanelAppearance.VisibleFullPanel), "the operator's own review wins");
            Assert.That(appearance(own: alert(false)).AlertProcessingPanelAppearance,
                Is.EqualTo(AlertProcessingPanelAppearance.Hidden), "an own alert not under review shows no panel");
        }
    }
}
