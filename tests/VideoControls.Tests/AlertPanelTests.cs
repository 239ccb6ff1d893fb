using System;
using System.Collections.Generic;
using System.Reactive.Subjects;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.System.Video.Contracts.Controls.AlertSelector;
using DRAREREX.System.Video.Controls.AlertPanel;
using DynamicData;
using Moq;
using Norvivio.Bl.Events;
using NUnit.Framework;

namespace VideoControls.Tests
{
    /// <summary>
    /// Alerts: the alerts 119's AlertPanelController binds appear in the main window's alert panel,
    /// which counts them, tells whether one still wants a reaction and reports the one clicked.
    /// </summary>
    [TestFixture]
    public class AlertPanelTests
    {
        private static Mock<IAlertThumbnail> thumbnail(AlertState.Types.EState state)
        {
            var info = new Mock<IAlertInfo>();
            info.Setup(i => i.State).Returns(new AlertState { State = state });
            var thumbnail = new Mock<IAlertThumbnail>();
            thumbnail.Setup(t => t.AlertId).Returns(Guid.NewGuid());
            thumbnail.Setup(t => t.AlertInfo).Returns(info.Object);
            thumbnail.SetupProperty(t => t.IsVisible, true);
            return thumbnail;
        }

        [Test]
        public void BoundAlertsAreShownCountedAndSelectable()
        {
            var factory = new Mock<IUIControlsFactory>();
            factory.Setup(f => f.LayerFactory).Returns(new Mock<IGraphicControlLayerFactory>().Object);
            var panel = new AlertPanel(string.Empty, factory.Object, new Mock<IGraphicControlRenderer>().Object);
            int countChanges = 0;
            panel.CountChanged += (s, e) => countChanges++;
            IAlertThumbnail selected = null;
            panel.AlertSelected += (s, e) => selected = e.Data;

            var alerts = new SourceCache<IAlertThumbnail, Guid>(t => t.AlertId);
            panel.Bind(alerts.Connect());
            var closed = thumbnail(AlertState.Types.EState.StClosed);
            alerts.AddOrUpdate(closed.Object);
            Assert.That(panel.Count, Is.EqualTo(1));
            Assert.That(panel.IsAnyActiveAlert, Is.False);

            var raised = thumbnail(AlertState.Types.EState.StWantReaction);
            alerts.AddOrUpdate(raised.Object);
            Assert.That(panel.Count, Is.EqualTo(2));
            Assert.That(panel.IsAnyActiveAlert, Is.True, "a raised alert wants a reaction");
            Assert.That(panel.Controls, Does.Contain(raised.Object));

            raised.Raise(t => t.Click += null, raised.Object, EventArgs.Empty);
            Assert.That(selected, Is.SameAs(raised.Object));

            alerts.Remove(raised.Object);
            Assert.That(panel.Count, Is.EqualTo(1));
            Assert.That(panel.IsAnyActiveAlert, Is.False);
            Assert.That(countChanges, Is.EqualTo(3));
        }

        [Test]
        public void OneLine_ShowsAsManyThumbnailsAsFit_WithALayoutsOneControlInLine()
        {
            var factory = new Mock<IUIControlsFactory>();
            factory.Setup(f => f.LayerFactory).Returns(new Mock<IGraphicControlLayerFactory>().Object);
            var panel = new AlertPanel(string.Empty, factory.Object, new Mock<IGraphicControlRenderer>().Object);
            panel.Size = new System.Drawing.Size(1280, 150);
            panel.ControlCountInLine = 1; // a layout's AlertPanelViewConfiguration default; the panel is single-line below 200
            var alerts = new SourceCache<IAlertThumbnail, Guid>(t => t.AlertId);
            panel.Bind(alerts.Connect());
            var entrance = thumbnail(AlertState.Types.EState.StWantReaction);
            var hall = thumbnail(AlertState.Types.EState.StWantReaction);
            alerts.AddOrUpdate(new[] { entrance.Object, hall.Object });

            panel.ValidateLayout();

            Assert.That(entrance.Object.IsVisible && hall.Object.IsVisible, Is.True, "both alerts' thumbnails show");
        }

        [Test]
        public void AnAlertRaisedLater_ComesFirst_ThoughTheTransformedChangeCarriesNoIndex()
        {
            var factory = new Mock<IUIControlsFactory>();
            factory.Setup(f => f.LayerFactory).Returns(new Mock<IGraphicControlLayerFactory>().Object);
            var panel = new AlertPanel(string.Empty, factory.Object, new Mock<IGraphicControlRenderer>().Object);
            panel.Size = new System.Drawing.Size(1280, 150);
            var alerts = new SourceCache<IAlertThumbnail, Guid>(t => t.AlertId);
            panel.Bind(alerts.Connect()); // as 119's transforms give it: every change's index is -1
            Func<int, IAlertThumbnail> raisedAt = second =>
            {
                var info = new DRAREREX.System.Video.Controls.AlertSelector.AlertInfo(Guid.NewGuid(),
                    new Mock<DRAREREX.BusinessLayer.Contracts.LogicalObjects.ICameraAdapter>().Object,
                    new DRAREREX.BusinessLayer.Contracts.Domain.Archive.IArchiveDataSource[0], null,
                    new DateTime(2026, 1, 1, 12, 0, second), EAlertPriority.ApMedium, new AlertState(),
                    default(DRAREREX.BusinessLayer.Contracts.DetectorEventDetails.DetectorType), null, "root", string.Empty);
                var thumbnail = new Mock<IAlertThumbnail>();
                thumbnail.Setup(t => t.AlertId).Returns(info.AlertId);
                thumbnail.Setup(t => t.AlertInfo).Returns(info);
                thumbnail.SetupProperty(t => t.Location);
                return thumbnail.Object;
            };
            // loaded at login newest first (Entrance, Hall, Entrance), then Parking raised
            alerts.AddOrUpdate(new[] { raisedAt(5), raisedAt(3), raisedAt(1) });
            var parking = raisedAt(9);
            alerts.AddOrUpdate(parking);

            panel.ValidateLayout();

            Assert.That(parking.Location.X, Is.EqualTo(0), "the newest alert's thumbnail comes first");
        }
    }
}
