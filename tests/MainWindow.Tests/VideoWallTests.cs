using DRAREREX.Application.Common.VideoWalls;
using NUnit.Framework;

namespace MainWindow.Tests
{
    // A video-wall command as 046's VideoWallsController puts it on the wire to another client: a version byte and
    // the command type, then the command itself; it reads back whole, and data too short for the header is no command.
    [TestFixture]
    public class VideoWallTests
    {
        [Test]
        public void CommandReadsBackWithItsTypeAndShortDataIsNone()
        {
            var data = VideoWallSerializer.SerializeCommand(VideoWallCommandType.IdentifyMonitors,
                new IdentifyMonitorsCommand(4321, "wall-host", true));

            Assert.AreEqual(0, data[0]);
            Assert.AreEqual(VideoWallCommandType.IdentifyMonitors, VideoWallSerializer.GetCommandAction(data));
            var command = VideoWallSerializer.DeserializeCommand<IdentifyMonitorsCommand>(data);
            Assert.AreEqual(4321, command.PPID);
            Assert.AreEqual("wall-host", command.HostName);
            Assert.IsTrue(command.OriginalIdentity);

            Assert.AreEqual(VideoWallCommandType.None, VideoWallSerializer.GetCommandAction(new byte[1]));
        }
    }
}
