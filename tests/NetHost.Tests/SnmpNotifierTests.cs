using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using CommonNotification;
using garvito.ngp.Application;
using garvito.ru.Notification;
using garvito.ru.NotificationService;
using NotificationManager;
using NUnit.Framework;

namespace NetHost.Tests
{
    /// <summary>The SNMP notifier: each mail event of its sink becomes one trap to the configured manager.</summary>
    [TestFixture]
    public class SnmpNotifierTests
    {
        private static readonly garvito.ru.Notification.DateTime Time = new garvito.ru.Notification.DateTime("20240131T100000");
        private IContainerNamed _container;
        private UdpClient _manager;

        [SetUp]
        public void Listen()
        {
            _container = Platform.Root.CreateContainer("SnmpNotifier." + TestContext.CurrentContext.Test.Name, true);
            _manager = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0));
            _manager.Client.ReceiveTimeout = 10000;
        }

        [TearDown]
        public void Close()
        {
            _manager.Close();
            Platform.Root.Remove(_container);
        }

        private EventSink Sink(int version)
        {
            SnmpNotifierConfig config = new SnmpNotifierConfig
            {
                sHost = "127.0.0.1", nPort = ((IPEndPoint)_manager.Client.LocalEndPoint).Port, sCommunity = "public", nVer = version
            };
            return new SnmpNotifier(_container, "1", config).CreateSink();
        }

        [Test]
        public void MailEventBecomesAVersion2TrapAndOtherEventsAreIgnored()
        {
            Sink(2).PutEvents(Utility.MakeEvents(new object[] { new SMS("+100", Time, "not for SNMP"), new EMail(Time, "Motion in hall 2", "Alarm", new string[0]) }));
            IPEndPoint from = null;
            byte[] trap = _manager.Receive(ref from);
            Assert.AreEqual(0x30, trap[0]);
            int content = trap[1] < 0x80 ? 2 : 2 + (trap[1] & 0x7F);
            // Version 1 (SNMPv2c), community "public", then the SNMPv2 trap PDU.
            Assert.AreEqual("02-01-01-04-06-70-75-62-6C-69-63-A7", BitConverter.ToString(trap, content, 12));
            // The subject's variable binding: 1.3.6.1.4.1.49999.1.4 and the octet string "Alarm".
            StringAssert.Contains("06-0A-2B-06-01-04-01-83-86-4F-01-04-04-05-" + BitConverter.ToString(Encoding.ASCII.GetBytes("Alarm")), BitConverter.ToString(trap));
            _manager.Client.ReceiveTimeout = 1000;
            Assert.Throws<SocketException>(() => _manager.Receive(ref from));
        }

        [Test]
        public void UnknownSnmpVersionIsRefused()
        {
            Exception refused = Assert.Throws<Exception>(() => Sink(3).PutEvents(Utility.MakeEvents(new object[] { new EMail(Time, "m", "s", new string[0]) })));
            Assert.AreEqual("Bad SNMP version", refused.Message);
        }
    }
}
