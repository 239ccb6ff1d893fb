using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Controllers.Monitor;
using Moq;
using NUnit.Framework;

namespace VideoControllers.Tests
{
    // Job 1.8: a new alert review first cancels the operator's review on every channel that shows a camera, also on a
    // channel still in rollback for an earlier alert.
    public class AlertReviewCancelTests
    {
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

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

        private static void set(object target, System.Type type, string field, object value)
            => type.GetField(field, Any).SetValue(target, value);
    }
}
