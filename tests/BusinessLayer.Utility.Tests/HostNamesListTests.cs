using System;
using System.Diagnostics;
using System.IO;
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
    /// Host discovery, as the connection windows start it: the native querier is polled and finds the server stand-in
    /// running on this machine, which announces its node over multicast DNS.
    /// </summary>
    public class HostNamesListTests
    {
        [Test]
        public void DiscoveryFindsTheRunningServerWithItsEndpoint()
        {
            Log.ConfigureWithLogger(typeof(Log4NetLoggerFactoryAdapter));
            var logged = new MemoryAppender();
            log4net.Config.BasicConfigurator.Configure(logged);
            var server = NgpServer.Program.Start(0, 0, Path.Combine(TestContext.CurrentContext.TestDirectory, "seed"),
                Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
            var endpoint = "127.0.0.1:" + server.Port;
            try
            {
                using (var hostNames = new HostNamesList())
                {
                    EventHandler updated = (sender, e) => { };
                    hostNames.DiscoverHostsUpdated += updated;
                    var clock = Stopwatch.StartNew();
                    while (!hostNames.ConnectionNodes.Any(n => n.Url == endpoint) && clock.Elapsed < TimeSpan.FromSeconds(60))
                        Thread.Sleep(100);
                    hostNames.DiscoverHostsUpdated -= updated;

                    Assert.That(hostNames.ConnectionNodes.Select(n => n.HostName + " " + n.Url), Does.Contain("Node1 " + endpoint));
                }
            }
            finally
            {
                server.StopAsync().Wait();
            }
            Log.Shutdown();

            Assert.That(logged.GetEvents().Where(e => e.Level >= Level.Error).Select(e => e.GetExceptionString()), Is.Empty);
        }
    }
}
