using DRAREREX.Framework.BaseUtils.Statistics;
using DRAREREX.Framework.StatisticsServer;
using NUnit.Framework;

namespace Base.Tests
{
    public class StatisticsServerTests
    {
        [Test]
        public void StartsTakesPointsAndStopsOnThisMachine()
        {
            // As the client does with NGP_CLIENT_STATISTICS_ENABLED and a port; on Unix no metric
            // server is started, so stopping must not touch one.
            var server = new StatisticsServer { Enabled = true };
            server.Start(19100, TestContext.CurrentContext.WorkDirectory);
            Stats.Insert(StatKeys.THREADS_COUNT, 1);

            Assert.DoesNotThrow(server.Dispose);
        }
    }
}
