using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using CommonNotification;
using garvito.ru.Lifecycle;
using garvito.ru.Lifecycle.ServiceControl_package;
using garvito.ru.Notification;
using garvito.ru.NotificationService;
using NUnit.Framework;

namespace NetHost.Tests
{
    /// <summary>
    /// The jobs of NetHost.exe: --list, a host of every notifier service of 061 made with --create, a mail sent
    /// through 068's notification channel to the mail notifier it hosts, and --deactivate.
    /// </summary>
    [TestFixture]
    public class NetHostJobsTests
    {
        private static readonly string[] Notifiers = { "GSMModule", "MailNotifier", "SnmpNotifier", "SnapshotProvider", "NAC400", "SwitchNotifier" };
        private TcpListener _smtp;
        private Process _host;

        private static string Assembly
        {
            get { return Path.Combine(TestContext.CurrentContext.TestDirectory, "NotificationManager.dll"); }
        }

        [OneTimeSetUp]
        public void HostTheNotifiers()
        {
            _smtp = new TcpListener(IPAddress.Loopback, 0);
            _smtp.Start();
            // No modem and no NAC400 controller is attached: their ports don't open.
            string serial = "<Serial><PortName>/dev/no-such-port</PortName><BaudRate>9600</BaudRate><DataBits>8</DataBits>" +
                            "<StopBits>One</StopBits><Parity>None</Parity><Handshake>None</Handshake></Serial><OutputChannel></OutputChannel>";
            Platform.WriteConfig("GSMModule.1", Platform.Boost(serial));
            Platform.WriteConfig("MailNotifier.1", Platform.Boost("<host>127.0.0.1</host><port>" + ((IPEndPoint)_smtp.LocalEndpoint).Port +
                                                                  "</port><from>ngp@localhost</from><to>duty@localhost</to>"));
            Platform.WriteConfig("SnmpNotifier.1", "<configuration><host>127.0.0.1</host><port>9</port><community>public</community><snmp>2</snmp></configuration>");
            Platform.WriteConfig("SnapshotProvider.1", "<configuration />");
            Platform.WriteConfig("NAC400.1", "<configuration>" + serial + "<ControlerIds>1</ControlerIds><ControllerNames>Gate</ControllerNames></configuration>");
            Platform.WriteConfig("SwitchNotifier.1", "<configuration />");
            _host = Platform.Run("NetHost.exe", "--object-id=NET_HOST.notifiers" +
                                                string.Concat(Notifiers.Select(name => " \"--create=" + name + ".1@" + Assembly + "\"")));
            Platform.WaitStarted("NET_HOST.notifiers");
        }

        [OneTimeTearDown]
        public void StopTheHost()
        {
            _smtp.Stop();
            ((HostProcess)Platform.Root.FindExternalObject("NET_HOST.notifiers/HostProcess")).Shutdown();
            _host.WaitForExit(20000);
            Platform.Kill(_host);
        }

        [Test]
        public void ListNamesTheServicesOfAnAssembly()
        {
            using (Process list = Platform.Run("NetHost.exe", "\"--list=" + Assembly + "\""))
            {
                string[] lines = list.StandardOutput.ReadToEnd().Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                Assert.IsTrue(list.WaitForExit(20000));
                CollectionAssert.AreEquivalent(Notifiers.Select(name => "* " + name), lines);
            }
        }

        [Test]
        public void CreateHostsEachNotifierServiceInTheNamingService()
        {
            foreach (string name in Notifiers)
            {
                ServiceControl control = (ServiceControl)Platform.Root.FindExternalObject(name + ".1/ServiceControl");
                Assert.AreEqual(EStatus.ESRunning, control.GetStatus(), name);
                Assert.IsInstanceOf<EventConsumer>(Platform.Root.FindExternalObject(name + ".1/EventConsumer"), name);
            }
        }

        [Test]
        public void MailNotifierMailsAnEventOfTheNotificationChannel()
        {
            Task<TcpClient> accept = _smtp.AcceptTcpClientAsync();
            using (SinkConnection channel = new SinkConnection(Platform.Root, "MailNotifier.1/EventConsumer"))
            {
                channel.SendEvents(new EMail(new garvito.ru.Notification.DateTime("20240131T100000"), "Motion in hall 2", "Alarm", new[] { "guard@localhost" }));
                Assert.IsTrue(accept.Wait(20000), "no mail arrived");
            }
            string session = Converse(accept.Result);
            StringAssert.Contains("RCPT TO:<guard@localhost>", session);
            StringAssert.Contains("RCPT TO:<duty@localhost>", session);
            StringAssert.Contains(Convert.ToBase64String(Encoding.UTF8.GetBytes("Motion in hall 2")), session);
        }

        /// <summary>The server side of one SMTP session, without extensions; returns what the client said.</summary>
        private static string Converse(TcpClient client)
        {
            using (client)
            {
                client.ReceiveTimeout = 20000;
                StreamReader reader = new StreamReader(client.GetStream());
                StreamWriter writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\r\n" };
                StringBuilder session = new StringBuilder();
                writer.WriteLine("220 localhost");
                bool data = false;
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    session.AppendLine(line);
                    if (data)
                    {
                        data = line != ".";
                        if (!data)
                        {
                            writer.WriteLine("250 queued");
                        }
                    }
                    else if (line.StartsWith("DATA"))
                    {
                        data = true;
                        writer.WriteLine("354 go on");
                    }
                    else if (line.StartsWith("QUIT"))
                    {
                        writer.WriteLine("221 bye");
                        break;
                    }
                    else
                    {
                        writer.WriteLine("250 ok");
                    }
                }
                return session.ToString();
            }
        }

        [Test]
        public void DeactivateEndsTheRunningHostOfTheSameIdAndTakesItsPlace()
        {
            Process first = Platform.Run("NetHost.exe", "--object-id=NET_HOST.relay");
            Process second = null;
            try
            {
                Platform.WaitStarted("NET_HOST.relay");
                second = Platform.Run("NetHost.exe", "--object-id=NET_HOST.relay --deactivate");
                Assert.IsTrue(first.WaitForExit(20000), "the first host still runs");
                Platform.WaitStarted("NET_HOST.relay");
                ((HostProcess)Platform.Root.FindExternalObject("NET_HOST.relay/HostProcess")).Shutdown();
                Assert.IsTrue(second.WaitForExit(20000), "the second host still runs");
            }
            finally
            {
                Platform.Kill(first);
                if (second != null)
                {
                    Platform.Kill(second);
                }
            }
        }
    }
}
