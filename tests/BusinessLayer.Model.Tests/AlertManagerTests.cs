using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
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
using DRAREREX.Framework.Utility.DependencyInjector;

namespace BusinessLayer.Model.Tests
{
    /// <summary>
    /// An alert the server already holds when the client connects (its domain's event channel gives it at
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

        /// <summary>
        /// The camera's channels stay in alert review (the zone's rollback state) only while the current user
        /// reviews one of its alerts: after the verdict on the first of two alerts the zone leaves it, though the
        /// second still waits (the channel kept the closed alert, its review buttons acting on no alert).
        /// </summary>
        [Test]
        public void AfterAVerdict_TheZoneLeavesReview_WhileItsNextAlertWaits()
        {
            const string camera = "hosts/Node1/DeviceIpint.1/SourceEndpoint.video:0:0";
            var raised = new[] { "20261214T120000.000000", "20261214T120005.000000" }.Select(time =>
            {
                var alert = new Alert { Guid = Guid.NewGuid().ToString(), Timestamp = time, Camera = new ComponentRef { AccessPoint = camera } };
                alert.States.Add(new AlertState { AlertId = alert.Guid, Timestamp = time, State = AlertState.Types.EState.StWantReaction });
                return alert;
            }).ToArray();
            var states = new Subject<AlertState>();
            var notifications = new Mock<INotificationServiceProxy> { DefaultValue = DefaultValue.Mock };
            notifications.Setup(n => n.Alert.Connect(It.IsAny<IList<string>>(), It.IsAny<bool>())).Returns(raised.ToObservable());
            notifications.Setup(n => n.AlertStateChanged.Connect(It.IsAny<IList<string>>(), It.IsAny<bool>())).Returns(states);
            var root = new Mock<IRootContainer>();
            root.Setup(r => r.DomainName).Returns("Domain1");
            root.Setup(r => r.NotificationService).Returns(notifications.Object);
            root.Setup(r => r.SecurityManager.CurrentUser.Name).Returns("root");
            var roots = new EnumerableSourceList<IRootContainer>();
            roots.Add(root.Object);
            var collection = new Mock<IRootCollection>();
            collection.Setup(c => c.Roots).Returns(roots);
            collection.Setup(c => c.GetRoot("Domain1")).Returns(root.Object);
            var provider = new Mock<IBusinessLayerProvider>();
            provider.Setup(p => p.RootCollection).Returns(collection.Object);
            ServiceLocator.RegisterInstance(provider.Object);
            try
            {
                using var alerts = new AlertManager(collection.Object, Mock.Of<ISystemEventsHistoryManager>());
                var zone = alerts.GetZone("Domain1", camera);
                void step(AlertState.Types.EState state, string time, Func<bool> done)
                {
                    states.OnNext(new AlertState { AlertId = raised[0].Guid, Timestamp = time, State = state, Reviewer = "root" });
                    for (var i = 0; i < 50 && !done(); i++)
                        Thread.Sleep(100);
                }

                step(AlertState.Types.EState.StWantProcessing, "20261214T120010.000000", () => zone.ProcessedByCurrentUserAlert != null);
                Assert.That(zone.IsRollbackStateEnabled(), Is.True);
                step(AlertState.Types.EState.StClosed, "20261214T120020.000000", () => zone.ActiveAlerts.Count == 1);
                Assert.That(zone.ActiveAlerts.Items.Single().Pending, Is.True);
                Assert.That(zone.IsRollbackStateEnabled(), Is.False);
            }
            finally
            {
                ServiceLocator.UnregisterInstance<IBusinessLayerProvider>();
            }
        }
    }
}
