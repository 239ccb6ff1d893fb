using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using System.Threading;
using DynamicData;
using Moq;
using Norvivio.Bl.Events;
using NUnit.Framework;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using DRAREREX.BusinessLayer.Model;

namespace BusinessLayer.Model.Tests
{
    /// <summary>
    /// Job 1.8: an alert the server already holds when the client connects (its domain's event channel gives it at
    /// once) reaches the alert manager's live alerts, in its camera's zone.
    /// </summary>
    public class AlertManagerTests
    {
        [Test]
        public void AnAlertGivenAtConnection_ReachesTheLiveAlerts()
        {
            const string camera = "hosts/Node1/DeviceIpint.1/SourceEndpoint.video:0:0";
            var alert = new Alert { Guid = Guid.NewGuid().ToString(), Timestamp = "20261214T120000.000000", Camera = new ComponentRef { AccessPoint = camera } };
            alert.States.Add(new AlertState { AlertId = alert.Guid, Timestamp = alert.Timestamp, State = AlertState.Types.EState.StWantReaction });
            var notifications = new Mock<INotificationServiceProxy> { DefaultValue = DefaultValue.Mock };
            notifications.Setup(n => n.Alert.Connect(It.IsAny<IList<string>>(), It.IsAny<bool>())).Returns(Observable.Return(alert));
            notifications.Setup(n => n.AlertStateChanged.Connect(It.IsAny<IList<string>>(), It.IsAny<bool>())).Returns(Observable.Never<AlertState>());
            var root = new Mock<IRootContainer>();
            root.Setup(r => r.DomainName).Returns("Domain1");
            root.Setup(r => r.NotificationService).Returns(notifications.Object);
            var roots = new EnumerableSourceList<IRootContainer>();
            roots.Add(root.Object);
            var collection = new Mock<IRootCollection>();
            collection.Setup(c => c.Roots).Returns(roots);

            using var alerts = new AlertManager(collection.Object, Mock.Of<ISystemEventsHistoryManager>());

            for (var i = 0; i < 50 && alerts.Live.Count == 0; i++)
                Thread.Sleep(100);
            Assert.That(alerts.Live.Items, Has.One.Matches<IAlert>(a => a.Id == Guid.Parse(alert.Guid) && a.CameraName == camera));
            Assert.That(alerts.GetZone("Domain1", camera).ActiveAlerts.Count, Is.EqualTo(1));
        }
    }
}
