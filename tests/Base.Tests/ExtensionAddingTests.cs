using System.Diagnostics;
using System.IO;
using Microsoft.Win32;
using NUnit.Framework;

namespace Base.Tests
{
    public class ExtensionAddingTests
    {
        [Test]
        public void ExitsQuietlyWithoutIis()
        {
            using (var iisKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\InetStp"))
            {
                Assume.That(iisKey, Is.Null);
            }
            string exe = Path.Combine(TestContext.CurrentContext.TestDirectory, "ExtensionAdding.exe");
            var startInfo = new ProcessStartInfo("mono", "\"" + exe + "\"") { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true };
            using (var process = Process.Start(startInfo))
            {
                string output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
                process.WaitForExit();

                Assert.That(process.ExitCode, Is.EqualTo(0));
                Assert.That(output, Is.Empty);
            }
        }
    }
}
