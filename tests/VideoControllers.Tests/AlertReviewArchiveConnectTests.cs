using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.System.Video.Contracts.Controllers.Archive;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Controllers.Monitor;
using Moq;
using NUnit.Framework;

namespace VideoControllers.Tests
{
    // Alert review (119 MonitorController). Reviewing an alert connects its channel to the archive at the alert time inside the review's update;
    // that connect must not start the delayed cancel of the operator's alert processing, which a plain archive
    // connect of a camera under the operator's review does start.
    public class AlertReviewArchiveConnectTests
    {
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        [Test]
        public void ArchiveConnectStartsTheDelayedCancelOnlyOutsideAnUpdate()
        {
            var controller = (MonitorController)FormatterServices.GetUninitializedObject(typeof(MonitorController));
            var channel = new Mock<IVideoChannel> { DefaultValue = DefaultValue.Mock };
            channel.SetupGet(c => c.IsVisible).Returns(true);
            var view = new Mock<IVideoMonitorView> { DefaultValue = DefaultValue.Mock };
            view.Setup(v => v.ChannelCollection.GetVideoChannel(1)).Returns(channel.Object);
            var timer = new System.Windows.Forms.Timer { Interval = 500 };
            set(controller, typeof(LayoutMonitorController), "<View>k__BackingField", view.Object);
            set(controller, typeof(LayoutMonitorController), "<InnerViewportToChannelMapping>k__BackingField", new ConcurrentDictionary<int, int>());
            set(controller, typeof(LayoutMonitorController), "<BusinessLayerProvider>k__BackingField", Mock.Of<IBusinessLayerProvider>());
            set(controller, typeof(MonitorController), "_archiveController", Mock.Of<IArchiveController>());
            set(controller, typeof(MonitorController), "_audioSwitcher", new Mock<IAudioSwitcher>().Object);
            set(controller, typeof(MonitorController), "_cancelCurrentAlertProcessingTimer", timer);
            var connect = typeof(MonitorController).GetMethod("connectArchiveVideo", Any);
            try
            {
                set(controller, typeof(MonitorController), "_updateCount", 1);
                connect.Invoke(controller, new object[] { 1, null, null, null, false });
                Assert.That(timer.Enabled, Is.False);

                set(controller, typeof(MonitorController), "_updateCount", 0);
                connect.Invoke(controller, new object[] { 1, null, null, null, false });
                Assert.That(timer.Enabled, Is.True);
            }
            finally
            {
                timer.Dispose();
            }
        }

        // An alert opened on a channel hidden by another cell's expansion: the channel is selected (the expansion
        // then shows it) before its archive connects at the alert time; a hidden channel's connect was skipped and
        // the review showed live video.
        [Test]
        public void AlertOnAHiddenChannel_SelectsItAndConnectsItsArchive()
        {
            var controller = (MonitorController)FormatterServices.GetUninitializedObject(typeof(MonitorController));
            var visible = false;
            var channel = new Mock<IVideoChannel> { DefaultValue = DefaultValue.Mock };
            channel.SetupGet(c => c.ChannelId).Returns(1);
            channel.SetupGet(c => c.IsVisible).Returns(() => visible);
            var view = new Mock<IVideoMonitorView> { DefaultValue = DefaultValue.Mock };
            view.Setup(v => v.ChannelCollection.GetVideoChannel(1)).Returns(channel.Object);
            view.Setup(v => v.ChannelContainer.SelectControl(channel.Object.View)).Callback(() => visible = true);
            var archive = new Mock<IArchiveController> { DefaultValue = DefaultValue.Mock };
            archive.Setup(a => a.ArchiveModel.GetArchives()).Returns(new Dictionary<ICameraAdapter, IEnumerable<IArchiveDataSource>>());
            set(controller, typeof(LayoutMonitorController), "<View>k__BackingField", view.Object);
            set(controller, typeof(LayoutMonitorController), "<InnerViewportToChannelMapping>k__BackingField", new ConcurrentDictionary<int, int>());
            set(controller, typeof(MonitorController), "_archiveController", archive.Object);
            var connected = 0;
            controller.ArchiveConnectRequested += (s, e) => connected++;
            var raisedAt = new DateTime(2026, 1, 2, 3, 4, 5);
            var alert = Mock.Of<IAlert>(a => a.RaisedAt == raisedAt);

            typeof(MonitorController).GetMethod("setAlertToChannel", Any).Invoke(controller, new object[] { channel.Object, -1, alert });

            Assert.That(connected, Is.EqualTo(1));
            archive.Verify(a => a.ChangeArchivePosition(raisedAt, null, true, false));
        }

        // A new alert review first cancels the operator's review on every channel that shows a camera, also on a
        // channel still in rollback for an earlier alert.
        [Test]
        public void ReviewCancelsTheEarlierReviewOfAChannelInRollback()
        {
            var controller = (MonitorController)FormatterServices.GetUninitializedObject(typeof(MonitorController));
            var earlierZone = refusingZone();
            var earlierChannel = new Mock<IVideoChannel> { DefaultValue = DefaultValue.Mock };
            earlierChannel.SetupGet(c => c.State).Returns(VideoChannelStateType.Rollback);
            earlierChannel.SetupGet(c => c.Camera).Returns(Mock.Of<ICameraAdapter>(a => a.Zone == earlierZone.Object));
            // Both refuse, so the review stops after its cancel requests.
            var alertCamera = Mock.Of<ICameraAdapter>(a => a.Zone == refusingZone().Object);
            var channel = new Mock<IVideoChannel> { DefaultValue = DefaultValue.Mock };
            channel.SetupGet(c => c.Camera).Returns(alertCamera);
            var view = new Mock<IVideoMonitorView> { DefaultValue = DefaultValue.Mock };
            view.SetupGet(v => v.ChannelCollection.Channels).Returns(new[] { earlierChannel.Object, channel.Object });
            var timer = new System.Windows.Forms.Timer();
            set(controller, typeof(LayoutMonitorController), "<View>k__BackingField", view.Object);
            set(controller, typeof(MonitorController), "_cancelCurrentAlertProcessingTimer", timer);
            try
            {
                var review = (Task)typeof(MonitorController).GetMethod("reviewAlertAsync", Any)
                    .Invoke(controller, new object[] { channel.Object, alertCamera, Mock.Of<IAlert>() });
                review.Wait();

                earlierZone.Verify(z => z.TryCancelCurrentAlertProcessingAsync(It.IsAny<CancellationToken>()), Times.Once);
            }
            finally
            {
                timer.Dispose();
            }
        }

        private static Mock<ISecuredZoneProxy> refusingZone()
        {
            var zone = new Mock<ISecuredZoneProxy>();
            zone.SetupGet(z => z.ProcessedByCurrentUserAlert).Returns(Mock.Of<IAlert>());
            zone.Setup(z => z.TryCancelCurrentAlertProcessingAsync(It.IsAny<CancellationToken>())).Returns(Task.FromResult(false));
            return zone;
        }

        private static void set(object target, Type type, string field, object value)
            => type.GetField(field, Any).SetValue(target, value);
    }
}
