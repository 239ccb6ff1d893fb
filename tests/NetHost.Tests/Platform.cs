using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using garvito.ngp.Application;
using NUnit.Framework;

namespace NetHost.Tests
{
    /// <summary>
    /// What every host here finds: the naming service stand-in and the infrastructure server stand-in (execution
    /// manager, configurations from the files of a folder), and this process's own CORBA root.
    /// </summary>
    [SetUpFixture]
    public class Platform
    {
        public static int Port;
        public static string Folder;
        public static IContainer Root;
        private static Process _naming;
        private static Process _infra;
        private static readonly BlockingCollection<string> _infraOutput = new BlockingCollection<string>();

        [OneTimeSetUp]
        public void Start()
        {
            Folder = Path.Combine(Path.GetTempPath(), "NetHost.Tests." + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            _naming = Run("IIOPChannel.exe", Port.ToString());
            _naming.StandardOutput.ReadLine();
            _infra = Run("InfraServer.exe", Port + " \"" + Folder + "\"");
            new Thread(() =>
            {
                string line;
                while ((line = _infra.StandardOutput.ReadLine()) != null)
                {
                    _infraOutput.Add(line);
                }
            }) { IsBackground = true }.Start();
            WaitFor("ready");
            Root = CorbaUtils.InitCorba("localhost", Port);
        }

        [OneTimeTearDown]
        public void Stop()
        {
            CorbaUtils.DeinitCorba();
            Kill(_infra);
            Kill(_naming);
            Directory.Delete(Folder, true);
        }

        /// <summary>Runs a program of the test folder under Mono, in the configuration folder, on this naming service.</summary>
        public static Process Run(string exe, string arguments)
        {
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + Path.Combine(TestContext.CurrentContext.TestDirectory, exe) + "\" " + arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                WorkingDirectory = Folder ?? TestContext.CurrentContext.TestDirectory
            };
            info.EnvironmentVariables["NGP_PORT_BASE"] = Port.ToString();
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

        /// <summary>Waits until the execution manager is told that the host process hostId has started.</summary>
        public static void WaitStarted(string hostId)
        {
            WaitFor("started " + hostId);
        }

        private static void WaitFor(string expected)
        {
            string line;
            while (_infraOutput.TryTake(out line, 30000))
            {
                if (line == expected)
                {
                    return;
                }
            }
            Assert.Fail("the infrastructure server never wrote '{0}'", expected);
        }

        public static void WriteConfig(string service, string xml)
        {
            File.WriteAllText(Path.Combine(Folder, service + ".xml"), xml);
        }

        /// <summary>A configuration in the boost archive form of BoostConfig.</summary>
        public static string Boost(string fields)
        {
            return "<boost_serialization signature=\"serialization::archive\" version=\"9\"><config class_id=\"0\" tracking_level=\"0\" version=\"0\">" +
                   fields + "</config></boost_serialization>";
        }
    }
}
