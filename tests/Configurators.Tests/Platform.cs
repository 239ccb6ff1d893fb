using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using NUnit.Framework;

namespace Configurators.Tests
{
    /// <summary>
    /// The server the console connects to: the naming service stand-in and the infrastructure server stand-in of the
    /// host LOCALHOST, whose dictionary has the object types of the plug-ins and whose folder holds one object of
    /// each type, with its configuration as a new object has it.
    /// </summary>
    [SetUpFixture]
    public class Platform
    {
        public const string Node = "LOCALHOST";
        public static int Port;
        public static string Folder;
        private static Process _naming;
        private static Process _infra;

        private static readonly string[][] Objects =
        {
            new[] { "MONITOR.1", "<configuration />" },
            new[] { "GSMModule.1", "<config />" },
            new[] { "EMailModule.1", "<config />" },
            new[] { "SnapshotProvider.1", "<configuration />" },
            new[] { "SAA7134.1", "<config />" },
            new[] { "FakeGrabber.1", "<config />" },
            new[] { "V4L2Grabber.1", "<config />" },
            new[] { "MultimediaStorage.1", "<config />" },
            new[] { "RelayControl.1", "<RelayControlConfig />" },
            // A type no plug-in edits: the console shows its configuration as text.
            new[] { "Other.1", "<config />" },
            // A card with its relay contact 0 switched on.
            new[] { "SAA7134.2", "<config><relay><count>1</count><item_version>0</item_version><item><contact>0</contact><enabled>1</enabled><default_state>0</default_state></item></relay></config>" },
        };

        [OneTimeSetUp]
        public void Start()
        {
            Folder = Path.Combine(Path.GetTempPath(), "Configurators.Tests." + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            File.WriteAllText(Path.Combine(Folder, "Dictionary.txt"),
                "Media\tMedia\tMONITOR\tMonitor\texe\t\nMedia\tMedia\tLAYOUT\tLayout\texe\t\nMedia\tMedia\tRelayControl\tRelay control\texe\t\n" +
                "Media\tMedia\tSAA7134\tSAA7134 card\texe\t\nMedia\tMedia\tFakeGrabber\tTest grabber\texe\t\nMedia\tMedia\tV4L2Grabber\tV4L2 grabber\texe\t\n" +
                "Media\tMedia\tMultimediaStorage\tStorage\texe\t\nNotifiers\tNotifiers\tGSMModule\tGSM\texe\t\n" +
                "Notifiers\tNotifiers\tEMailModule\tMail\texe\t\nNotifiers\tNotifiers\tSnapshotProvider\tSnapshots\texe\t\n");
            foreach (string[] obj in Objects)
                File.WriteAllText(Path.Combine(Folder, obj[0] + ".xml"), obj[1]);
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            _naming = Run("IIOPChannel.exe", Port.ToString());
            _naming.StandardOutput.ReadLine();
            _infra = Run("InfraServer.exe", Port + " \"" + Folder + "\" " + Node + " DOMAIN");
            Assert.AreEqual("ready", _infra.StandardOutput.ReadLine());
        }

        [OneTimeTearDown]
        public void Stop()
        {
            Kill(_infra);
            Kill(_naming);
            Directory.Delete(Folder, true);
        }

        public static string ConfigOf(string name)
        {
            return File.ReadAllText(Path.Combine(Folder, name + ".xml"));
        }

        private static Process Run(string exe, string arguments)
        {
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + Path.Combine(TestContext.CurrentContext.TestDirectory, exe) + "\" " + arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                WorkingDirectory = Folder
            };
            return Process.Start(info);
        }

        private static void Kill(Process process)
        {
            if (!process.HasExited)
                process.Kill();
            process.Dispose();
        }
    }
}
