using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using NUnit.Framework;

namespace ClientStart.Tests
{
    // Started with --server/--login/--password, the client logs in to the server stand-in through
    // AppContext's ConnectionController without the connection window; the stand-in's licence answer brings the licence
    // notice, and its Continue completes the connection (ClientRun), after which the main window opens.
    public class LoginTests
    {
        // Logged off and in again in the same process (ClientRun with CLIENT_RUN_RELOGIN), the second main
        // window's texture registry (046 AppContext's main form sequence) hands it no texture of the first session's GL
        // context, which was destroyed with the first main window (its theme images drew as blank white boxes).
        [Test]
        public void ASecondLoginGetsNoTextureOfTheFirstSession()
        {
            var folder = TestContext.CurrentContext.TestDirectory;
            var server = NgpServer.Program.Start(0, 0, Path.Combine(folder, "seed"), Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
            try
            {
                var start = new ProcessStartInfo("mono", $"\"{Assembly.GetExecutingAssembly().Location}\" --server 127.0.0.1:{server.Port} --login root --password root")
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    WorkingDirectory = folder
                };
                start.EnvironmentVariables["NGP_SERVER_ROOT_CERTIFICATE_PATH"] = server.CertificatePath;
                start.EnvironmentVariables["CLIENT_RUN_RELOGIN"] = "1";
                using (var client = Process.Start(start))
                {
                    var second = System.Threading.Tasks.Task.Run(() =>
                    {
                        string line;
                        while ((line = client.StandardOutput.ReadLine()) != null && !line.StartsWith("SecondLogin ")) { }
                        return line;
                    });
                    try
                    {
                        Assert.That(second.Wait(240000), "the second login's main window did not show");
                        Assert.AreEqual("SecondLogin own texture", second.Result);
                    }
                    finally
                    {
                        client.Kill();
                    }
                }
            }
            finally
            {
                server.StopAsync().Wait();
            }
        }

        // Hosts discovered on the network are reported on a worker thread (HostNamesList); the connection
        // window's host list is filled from them on the user interface thread (046 ConnectionController), as Mono's
        // text box drew the host box, filled from the worker thread, as an empty red-crossed box after a log-off.
        [Test]
        public void DiscoveredHostsFillTheConnectionWindowOnTheUiThread()
        {
            var start = new ProcessStartInfo("mono", $"\"{Assembly.GetExecutingAssembly().Location}\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                WorkingDirectory = TestContext.CurrentContext.TestDirectory
            };
            start.EnvironmentVariables["CLIENT_RUN_DISCOVERY"] = "1";
            using (var client = Process.Start(start))
            {
                var filled = System.Threading.Tasks.Task.Run(() =>
                {
                    string line;
                    while ((line = client.StandardOutput.ReadLine()) != null && !line.StartsWith("HostsFilledOn ")) { }
                    return line;
                });
                try
                {
                    Assert.That(filled.Wait(120000), "the connection window did not show");
                    Assert.AreEqual("HostsFilledOn ui", filled.Result);
                }
                finally
                {
                    if (!client.HasExited)
                        client.Kill();
                }
            }
        }

        [Test]
        public void LoginOpensTheMainWindow()
        {
            var folder = TestContext.CurrentContext.TestDirectory;
            var server = NgpServer.Program.Start(0, 0, Path.Combine(folder, "seed"), Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
            try
            {
                var start = new ProcessStartInfo("mono", $"\"{Assembly.GetExecutingAssembly().Location}\" --server 127.0.0.1:{server.Port} --login root --password root")
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    WorkingDirectory = folder
                };
                start.EnvironmentVariables["NGP_SERVER_ROOT_CERTIFICATE_PATH"] = server.CertificatePath;
                using (var client = Process.Start(start))
                {
                    // The main form's export processor is also found under IExportStatusSubscriber, which
                    // MainFormController's close question asks for the running export.
                    var shown = System.Threading.Tasks.Task.Run(() =>
                    {
                        string line;
                        while ((line = client.StandardOutput.ReadLine()) != null && !line.StartsWith("ExportStatusSubscriber ")) { }
                        return line;
                    });
                    try
                    {
                        Assert.That(shown.Wait(120000) && shown.Result != null, "the main window did not show");
                        Assert.AreEqual("ExportStatusSubscriber True", shown.Result);
                    }
                    finally
                    {
                        client.Kill();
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
