using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using NUnit.Framework;

namespace BusinessLayerRoot.Tests
{
    /// <summary>
    /// The server the business-layer root connects to: the naming service stand-in and the infrastructure server
    /// stand-in of the host LOCALHOST in the domain DOMAIN, with the cameras CAM1 and CAM2 (whose detectors fire
    /// every second) and the VMDA database VMDA1.
    /// </summary>
    [SetUpFixture]
    public class Platform
    {
        public static int Port;
        public static string Folder;
        private static Process _naming;
        private static Process _infra;

        [OneTimeSetUp]
        public void Start()
        {
            Folder = Path.Combine(Path.GetTempPath(), "BusinessLayerRoot.Tests." + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            File.WriteAllText(Path.Combine(Folder, "Cameras.txt"), "CAM1\nCAM2\n");
            File.WriteAllText(Path.Combine(Folder, "VmdaDatabases.txt"), "VMDA1\n");
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            _naming = Run("mono", "\"" + Path.Combine(TestContext.CurrentContext.TestDirectory, "IIOPChannel.exe") + "\" " + Port);
            _naming.StandardOutput.ReadLine();
            _infra = Run("mono", "\"" + Path.Combine(TestContext.CurrentContext.TestDirectory, "InfraServer.exe") + "\" " + Port + " \"" + Folder + "\" LOCALHOST DOMAIN");
            Assert.AreEqual("ready", _infra.StandardOutput.ReadLine());
        }

        [OneTimeTearDown]
        public void Stop()
        {
            Kill(_infra);
            Kill(_naming);
            Directory.Delete(Folder, true);
        }

        /// <summary>Starts a program with NGP_PORT_BASE set to the naming port, its input and output redirected.</summary>
        public static Process Run(string file, string arguments)
        {
            ProcessStartInfo info = new ProcessStartInfo(file, arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardInput = true,
                WorkingDirectory = Folder
            };
            info.EnvironmentVariables["NGP_PORT_BASE"] = Port.ToString();
            info.EnvironmentVariables["VIDEO_EVENT_PERIOD_MS"] = "1000";
            return Process.Start(info);
        }

        public static void Kill(Process process)
        {
            if (!process.HasExited)
            {
                process.Kill();
            }
            process.Dispose();
        }
    }
}
