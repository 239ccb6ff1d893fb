using DRAREREX.BusinessLayer.Contracts.MonitorContainer;
using NUnit.Framework;

namespace Contracts.Tests
{
    /// <summary>
    /// The archive start time handed to the native monitor: PortEndpointSetting keeps the posix time text as the
    /// native timestamp (microseconds since 1970-01-01 UTC) and gives it back unchanged.
    /// </summary>
    [TestFixture]
    public class MonitorContainerTests
    {
        // A moment to the microsecond, and the earliest moment, which the archive iterator sends for "from the start".
        [TestCase("20240301T140509.123456")]
        [TestCase("00010101T000000.000000")]
        public void PortEndpointSettingKeepsTheStartTime(string startTime)
        {
            var setting = new PortEndpointSetting(3, 7, startTime, EStartPosition.AtKeyFrame);

            Assert.That(setting.StartTime, Is.EqualTo(startTime));
            setting.StartTime = startTime;
            Assert.That(setting.StartTime, Is.EqualTo(startTime));
        }
    }
}
