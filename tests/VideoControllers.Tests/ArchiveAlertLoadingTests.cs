using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Controllers.AlertPanel;
using Moq;
using Norvivio.Bl.Events;
using garvito.ngp.BusinessLayer;
using NUnit.Framework;

namespace VideoControllers.Tests
{
    // The alert panel's archive loading asks each camera's zone for the last day's alerts, six hours at a
    // time, and sorts them by their review severity; an adapter without a camera is not asked.
    public class ArchiveAlertLoadingTests
    {
        private static IAlert alert(AlertState.Types.ESeverity severity) =>
            Mock.Of<IAlert>(a => a.Id == Guid.NewGuid() && a.RaisedAt == DateTime.UtcNow && a.State == new AlertState { Severity = severity });

        [Test]
        public void AlertsAreSortedBySeverityOverFiveWindows()
        {
            var zone = new Mock<ISecuredZoneProxy>();
            var alerts = new Queue<IReadOnlyList<IAlert>>(new[]
            {
                new[] { alert(AlertState.Types.ESeverity.SvAlarm), alert(AlertState.Types.ESeverity.SvFalse) },
                new[] { alert(AlertState.Types.ESeverity.SvUnclassified) }
            });
            zone.Setup(z => z.QueryAlertsAsync(It.IsAny<TimeRange>(), It.IsAny<CancellationToken>()))
                .Returns(() => Task.FromResult(alerts.Count > 0 ? alerts.Dequeue() : (IReadOnlyList<IAlert>)new IAlert[0]));
            var camera = Mock.Of<ICameraAdapter>(c => c.Camera == Mock.Of<ICamera>() && c.Zone == zone.Object);
            var unconfigured = new Mock<ICameraAdapter>();
            unconfigured.SetupGet(c => c.Zone).Returns(zone.Object);

            var command = new LoadArchiveAlertCommand(new[] { camera, unconfigured.Object });
            bool completed = false;
            command.Completed += (s, e) => completed = true;
            command.Execute();

            Assert.That(completed);
            Assert.That(command.AlertCollection.AlarmAlerts.Count(), Is.EqualTo(1));
            Assert.That(command.AlertCollection.FalseAlerts.Count(), Is.EqualTo(1));
            Assert.That(command.AlertCollection.UndeterminedAlerts.Count(), Is.EqualTo(1));
            Assert.That(command.AlertCollection.WarningAlerts, Is.Empty);
            zone.Verify(z => z.QueryAlertsAsync(It.IsAny<TimeRange>(), It.IsAny<CancellationToken>()), Times.Exactly(5));
        }
    }
}
