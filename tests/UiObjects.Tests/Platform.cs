using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using NUnit.Framework;

namespace UiObjects.Tests
{
    /// <summary>
    /// The server the console connects to: the naming service stand-in and the infrastructure server stand-in of the
    /// host LOCALHOST, whose dictionary has the object types of the UI objects.
    /// </summary>
    [SetUpFixture]
    public class Platform
    {
        public const string Node = "LOCALHOST";
        public static int Port;
        public static string Folder;
        private static Process _naming;
        private static Process _infra;

        [OneTimeSetUp]
        public void Start()
        {
            Folder = Path.Combine(Path.GetTempPath(), "UiObjects.Tests." + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            File.WriteAllText(Path.Combine(Folder, "Dictionary.txt"),
                "Media\tMedia\tMONITOR\tMonitor\texe\t\nMedia\tMedia\tLAYOUT\tLayout\texe\t\nMedia\tMedia\tVMDA_MON\tVMDA monitor\texe\t\n");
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
