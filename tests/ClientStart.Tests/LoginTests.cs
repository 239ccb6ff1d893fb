using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using NUnit.Framework;

namespace ClientStart.Tests
{
    // Jobs 1.1/1.2: started with --server/--login/--password, the client logs in to the server stand-in through
    // AppContext's ConnectionController without the connection window; the stand-in's licence answer brings the licence
    // notice, and its Continue completes the connection (ClientRun).
    public class LoginTests
    {
        [Test]
        public void CommandLineLoginReachesTheLicenceNoticeAndConnects()
        {
            var folder = TestContext.CurrentContext.TestDirectory;
            var server = NgpServer.Program.Start(0, 0, Path.Combine(folder, "seed"), Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
            try
            {
                var start = new ProcessStartInfo("mono", $"\"{Assembly.GetExecutingAssembly().Location}\" --server 127.0.0.1:{server.Port} --login root --password root")
                {
                    UseShellExecute = false,
                    WorkingDirectory = folder
                };
                start.EnvironmentVariables["NGP_SERVER_ROOT_CERTIFICATE_PATH"] = server.CertificatePath;
                using (var client = Process.Start(start))
                {
                    if (!client.WaitForExit(120000))
                    {
                        client.Kill();
                        Assert.Fail("the client did not end");
                    }

                    Assert.That(client.ExitCode, Is.EqualTo(0));
                }
            }
            finally
            {
                server.StopAsync().Wait();
            }
        }
    }
}
