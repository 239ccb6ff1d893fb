using System;
using DRAREREX.BusinessLayer.Contracts.MonitorContainer;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility.DependencyInjector;
using Moq;
using NUnit.Framework;

namespace Contracts.Tests
{
    /// <summary>
    /// The archive start time handed to the native monitor: PortEndpointSetting keeps the posix time text as the
    /// native timestamp (microseconds since 1970-01-01 UTC) and gives it back unchanged. The native root that the
    /// CorbaRoot instances share is released with the last one initialized.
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

        [Test]
        public void TheRootIsReleasedWhenTheLastInitializedInstanceIsDisposed()
        {
            var monitor = new Mock<IMonitor>();
            ServiceLocator.RegisterInstance(monitor.Object);
            try
            {
                var used = new CorbaRoot(string.Empty, LogLevel.INFO);
                used.Initialize();
                new CorbaRoot(string.Empty, LogLevel.INFO).Dispose();
                used.Initialize();
                monitor.Verify(m => m.ReleaseRoot(It.IsAny<Guid>()), Times.Never);

                used.Dispose();
                monitor.Verify(m => m.ReleaseRoot(used.Id), Times.Once);
            }
            finally
            {
                ServiceLocator.UnregisterInstance<IMonitor>();
            }
        }
    }
}
