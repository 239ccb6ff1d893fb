using System;
using System.Diagnostics;
using System.IO;
using NUnit.Framework;

namespace Tools3.Tests
{
    public class SafeModeTests
    {
        [Test]
        public void SafeModeStartsTheClientWithSafeAndThePassedOptionsAndReturnsWhenItExits()
        {
            using (var tool = new ToolProcess())
            {
                string record = Path.Combine(tool.Dir, "runs.txt");
                // The client is a managed exe, so SafeMode hands it to "mono": a recording mono on PATH stands in.
                File.WriteAllText(Path.Combine(tool.Dir, "mono"), "#!/bin/sh\necho \"$*\" >> '" + record + "'\nsleep 1\necho exited >> '" + record + "'\n");
                Process.Start("chmod", "+x \"" + Path.Combine(tool.Dir, "mono") + "\"").WaitForExit();
                string exe = Path.Combine(TestContext.CurrentContext.TestDirectory, "VmsSafeMode.exe");
                var startInfo = new ProcessStartInfo("/usr/bin/mono", "\"" + exe + "\" --monitor 2 --culture_name en-US") { UseShellExecute = false };
                startInfo.EnvironmentVariables["PATH"] = tool.Dir + ":" + Environment.GetEnvironmentVariable("PATH");
                using (var process = Process.Start(startInfo))
                {
                    Assert.That(process.WaitForExit(60000), Is.True);
                    Assert.That(process.ExitCode, Is.Zero);
                }
                Assert.That(File.ReadAllLines(record), Is.EqualTo(new[]
                {
                    Path.Combine(TestContext.CurrentContext.TestDirectory, "IntellectX.exe") + " --culture_name en-US --monitor 2 --safe --timer_interval 50",
                    "exited"
                }));
            }
        }
    }
}
