using System.Collections.Concurrent;
using System.Reflection;
using System.Runtime.Serialization;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Controllers.Monitor;
using Moq;
using NUnit.Framework;

namespace VideoControllers.Tests
{
    // The archive model's record status (a time with no recording) reaches 119 MonitorController, which hands
    // it to the channel playing that viewport's archive, whose frame then shows its 'no archive' state.
    public class ArchiveRecordStatusChannelTests
    {
        private const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        [Test]
        public void AnAbsentRecordReachesTheChannelPlayingTheArchive()
        {
            var controller = (MonitorController)FormatterServices.GetUninitializedObject(typeof(MonitorController));
            var channel = new Mock<IVideoChannel>();
            channel.SetupGet(c => c.ChannelId).Returns(7);
            channel.SetupGet(c => c.State).Returns(VideoChannelStateType.Archive);
            var view = new Mock<IVideoMonitorView> { DefaultValue = DefaultValue.Mock };
            view.Setup(v => v.ChannelCollection.Channels).Returns(new[] { channel.Object });
            typeof(LayoutMonitorController).GetField("<View>k__BackingField", Any).SetValue(controller, view.Object);
            typeof(LayoutMonitorController).GetField("<InnerViewportToChannelMapping>k__BackingField", Any)
                .SetValue(controller, new ConcurrentDictionary<int, int> { [3] = 7 });

            controller.UpdateArchiveRecordStatus(new[] { new ArchiveRecordStatus(3, true, false) });

            channel.Verify(c => c.UpdateArchiveRecordStatus(true, false), Times.Once);
        }
    }
}
