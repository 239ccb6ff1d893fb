using DRAREREX.Framework.Utility.Portability;
using NUnit.Framework;

namespace Utility.Tests
{
    [TestFixture]
    public class UnixExeLauncherTests
    {
        [Test]
        public void StartAndWaitReportsExitCodeAndErrorOutput()
        {
            var result = UnixExeLauncher.StartAndWait("/bin/sh", "-c \"echo checked; echo broken >&2; exit 3\"", 10000);

            Assert.That(result.TimedOut, Is.False);
            Assert.That(result.ExitCode, Is.EqualTo(3));
            Assert.That(result.StandardError.Trim(), Is.EqualTo("broken"));
        }

        [Test]
        public void StartAndWaitKillsAProgramPastTheTimeout()
        {
            var started = System.Diagnostics.Stopwatch.StartNew();

            var result = UnixExeLauncher.StartAndWait("/bin/sleep", "30", 300);

            Assert.That(result.TimedOut, Is.True);
            Assert.That(started.Elapsed.TotalSeconds, Is.LessThan(10));
        }
    }
}
