using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using CommonNotification;
using garvito.ngp.Application;
using garvito.ru.InfraServer;
using NUnit.Framework;

namespace Corba.Tests
{
    /// <summary>
    /// The naming and notification jobs across two processes: a naming service stand-in and Corba.Peer
    /// serve, this process resolves and consumes through 006's CorbaUtils and 068's ActiveConsumer.
    /// </summary>
    [TestFixture]
    public class CorbaJobsTests
    {
        private Process _nameService;
        private int _port;

        [OneTimeSetUp]
        public void StartNameService()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            _port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            _nameService = Start("IIOPChannel.exe", _port.ToString());
            _nameService.StandardOutput.ReadLine();
        }

        [OneTimeTearDown]
        public void StopNameService()
        {
            _nameService.Kill();
            _nameService.Dispose();
        }

        [TearDown]
        public void Deinit()
        {
            CorbaUtils.DeinitCorba();
        }

        private static Process Start(string exe, string arguments)
        {
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + Path.Combine(TestContext.CurrentContext.TestDirectory, exe) + "\" " + arguments)
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            };
            return Process.Start(info);
        }

        private Process StartPeer(string arguments)
        {
            Process peer = Start("Corba.Peer.exe", arguments);
            Assert.AreEqual("ready", peer.StandardOutput.ReadLine());
            return peer;
        }

        private static void Stop(Process peer)
        {
            peer.StandardInput.Close();
            if (!peer.WaitForExit(10000))
            {
                peer.Kill();
            }
            peer.Dispose();
        }

        [Test]
        public void ServantBoundInOneProcessIsResolvedAndCalledFromAnother()
        {
            Process peer = StartPeer("blob " + _port + " NamingTest.1 \"served by the peer\"");
            try
            {
                IContainer root = CorbaUtils.InitCorbaClient("localhost", _port);
                BlobIterator blob = (BlobIterator)root.FindExternalObject("NamingTest.1/Blob.main");
                string contentType, charset;
                byte[] content = BlobIteratorClient.ToBytes(blob, out contentType, out charset);
                Assert.AreEqual("served by the peer", System.Text.Encoding.UTF8.GetString(content));
                Assert.AreEqual("text/plain", contentType);
            }
            finally
            {
                Stop(peer);
            }
        }

        [Test]
        public void EventOfDynamicSupplierReachesActiveConsumerInAnotherProcess()
        {
            Process peer = StartPeer("supplier " + _port + " NotifyTest.1");
            try
            {
                IContainer root = CorbaUtils.InitCorbaClient("localhost", _port);
                ManualResetEvent received = new ManualResetEvent(false);
                object[] bodies = null;
                using (ActiveConsumer consumer = new ActiveConsumer())
                {
                    consumer.Receive += (sender, events) =>
                    {
                        if (events.Length > 0)
                        {
                            bodies = events;
                            received.Set();
                        }
                    };
                    consumer.Run(root, "NotifyTest.1/EventSupplier");
                    peer.StandardInput.WriteLine("alarm on camera 1");
                    peer.StandardInput.Flush();
                    Assert.IsTrue(received.WaitOne(15000), "no event arrived");
                }
                CollectionAssert.AreEqual(new object[] { "alarm on camera 1" }, bodies);
            }
            finally
            {
                Stop(peer);
            }
        }
    }
}
