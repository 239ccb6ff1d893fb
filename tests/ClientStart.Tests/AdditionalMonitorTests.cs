using System.Diagnostics;
using System.IO;
using System.Reflection;
using NUnit.Framework;

namespace ClientStart.Tests
{
    // Started with --monitor 1, the client takes that monitor's instance lock and screen (046's
    // ApplicationRequirements over 098's MultiMonitorController), logs in and opens its main window titled with the
    // monitor's number (098's ApplicationEnvironment).
    public class AdditionalMonitorTests
    {
        [Test]
        public void MonitorOptionOpensTheWindowOfThatMonitor()
        {
            var folder = TestContext.CurrentContext.TestDirectory;
            var server = NgpServer.Program.Start(0, 0, Path.Combine(folder, "seed"), Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
            try
            {
                var start = new ProcessStartInfo("mono", $"\"{Assembly.GetExecutingAssembly().Location}\" --server 127.0.0.1:{server.Port} --login root --password root --monitor 1")
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    WorkingDirectory = folder
                };
                start.EnvironmentVariables["NGP_SERVER_ROOT_CERTIFICATE_PATH"] = server.CertificatePath;
                using (var client = Process.Start(start))
                {
                    var title = System.Threading.Tasks.Task.Run(() =>
                    {
                        string line;
                        while ((line = client.StandardOutput.ReadLine()) != null && line != "MainWindow") { }
                        return line == null ? null : client.StandardOutput.ReadLine();
                    });
                    try
                    {
                        Assert.That(title.Wait(120000) ? title.Result : null, Is.EqualTo("IntellectX 1"));
                    }
                    finally
                    {
                        client.Kill();
                        client.WaitForExit();
                    }
                }
            }
            finally
            {
                server.StopAsync().Wait();
            }
        }
    }
}
