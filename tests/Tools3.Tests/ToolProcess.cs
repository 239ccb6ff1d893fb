using System;
using System.Diagnostics;
using System.IO;

namespace Tools3.Tests
{
    /// <summary>
    /// Runs one of the tools (an exe copied beside the tests) under Mono, as a user starts it, with its own
    /// per-user folders in a temporary folder.
    /// </summary>
    internal sealed class ToolProcess : IDisposable
    {
        public readonly string Dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "Tools3." + Guid.NewGuid().ToString("N"))).FullName;

        public int Run(Type programType, out string output, params string[] args)
        {
            var startInfo = new ProcessStartInfo("mono", "\"" + programType.Assembly.Location + "\" " + string.Join(" ", args))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                CreateNoWindow = true,
            };
            startInfo.EnvironmentVariables["XDG_DATA_HOME"] = Dir;
            startInfo.EnvironmentVariables["XDG_CONFIG_HOME"] = Dir;
            using (var process = Process.Start(startInfo))
            {
                output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return process.ExitCode;
            }
        }

        public void Dispose() => Directory.Delete(Dir, true);
    }
}
