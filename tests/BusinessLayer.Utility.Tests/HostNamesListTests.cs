using System;
using System.Linq;
using System.Threading;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils.Logging;
using log4net.Appender;
using log4net.Core;
using NUnit.Framework;

namespace BusinessLayer.Utility.Tests
{
    /// <summary>
    /// Host discovery, as the connection windows start it: the native querier is polled and finds no other hosts.
    /// </summary>
    public class HostNamesListTests
    {
        [Test]
        public void DiscoveryPollsTheQuerierWithoutErrors()
        {
            Log.ConfigureWithLogger(typeof(Log4NetLoggerFactoryAdapter));
            var logged = new MemoryAppender();
            log4net.Config.BasicConfigurator.Configure(logged);
            using (var hostNames = new HostNamesList())
            {
                EventHandler updated = (sender, e) => { };
                hostNames.DiscoverHostsUpdated += updated;
                Thread.Sleep(1500);
                hostNames.DiscoverHostsUpdated -= updated;

                Assert.That(hostNames.ConnectionNodes, Is.Empty);
            }
            Log.Shutdown();

            Assert.That(logged.GetEvents().Where(e => e.Level >= Level.Error).Select(e => e.GetExceptionString()), Is.Empty);
        }
    }
}
