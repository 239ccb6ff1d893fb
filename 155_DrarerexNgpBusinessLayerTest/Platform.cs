using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using NUnit.Framework;

namespace Drarerex.Ngp.BusinessLayer.Test
{
    /// <summary>
    /// The server the tests connect to ("LOCALHOST", the platform's naming port): the naming service stand-in and the
    /// infrastructure server stand-in of the host LOCALHOST in the domain DOMAIN. NGP_PORT_BASE points the root at them.
    /// </summary>
    [SetUpFixture]
    public class Platform
    {
        private string _folder;
        private Process _naming;
        private Process _infra;

        [OneTimeSetUp]
        public void Start()
        {
            _folder = Path.Combine(Path.GetTempPath(), "Drarerex.Ngp.BusinessLayer.Test." + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(_folder);
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            string port = ((IPEndPoint)probe.LocalEndpoint).Port.ToString();
            probe.Stop();
            Environment.SetEnvironmentVariable("NGP_PORT_BASE", port);
            _naming = run("IIOPChannel.exe", port);
            _naming.StandardOutput.ReadLine();
            _infra = run("InfraServer.exe", port + " \"" + _folder + "\" LOCALHOST DOMAIN");
            Assert.AreEqual("ready", _infra.StandardOutput.ReadLine());
        }

        [OneTimeTearDown]
        public void Stop()
        {
            foreach (Process process in new[] { _infra, _naming })
            {
                if (process != null && !process.HasExited)
                    process.Kill();
            }
            Directory.Delete(_folder, true);
        }

        private Process run(string program, string arguments)
        {
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + Path.Combine(TestContext.CurrentContext.TestDirectory, program) + "\" " + arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardInput = true,
                WorkingDirectory = _folder
            };
            return Process.Start(info);
        }
    }
}
