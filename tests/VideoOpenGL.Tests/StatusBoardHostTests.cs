using DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board;
using DRAREREX.System.Video.Controls.Monitor.Board.DeviceStatusInfo;
using HostStatusInfo = DRAREREX.System.Video.Contracts.Controls.Monitor.Board.HostStatusInfo;
using NUnit.Framework;

namespace VideoOpenGL.Tests
{
    /// <summary>The state a status board shows for a server from the status the server sends.</summary>
    public class StatusBoardHostTests
    {
        private static HostStatusInfoPresenter present(bool isRealData, bool isAbsent, bool isActive, int cpu = 0, int net = 0) =>
            new HostStatusInfoPresenter(new HostStatusInfo(new StatusHostContainer("Server1"), isRealData, isAbsent)
                { IsActive = isActive, CpuUsagePercent = cpu, NetUsagePercent = net }, "Server1");

        [Test]
        public void ServerStateComesFromPresenceActivityAndLoad()
        {
            Assert.That(present(true, true, true).CommonStateSeverity, Is.EqualTo(StatusSeverity.Off));
            Assert.That(present(true, false, false).CommonStateSeverity, Is.EqualTo(StatusSeverity.Error));
            Assert.That(present(false, false, true).CommonStateSeverity, Is.EqualTo(StatusSeverity.Loading));
            Assert.That(present(true, false, true, cpu: 10, net: 10).CommonStateSeverity, Is.EqualTo(StatusSeverity.Normal));

            var busy = present(true, false, true, cpu: 90, net: 10);
            Assert.That(busy.CPUSeverity, Is.EqualTo(StatusSeverity.Warning));
            Assert.That(busy.CommonStateSeverity, Is.EqualTo(StatusSeverity.Warning));
            Assert.That(busy.CpuUsagePercentMessage, Is.EqualTo("90%"));
        }
    }
}
