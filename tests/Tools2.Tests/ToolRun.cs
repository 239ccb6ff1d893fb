using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using NUnit.Framework;

namespace Tools2.Tests
{
    /// <summary>
    /// Runs a program of the build under Mono in a folder of its own (a copy of the test output), as it runs
    /// when started by hand.
    /// </summary>
    internal sealed class ToolRun : IDisposable
    {
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "tools2-" + Guid.NewGuid().ToString("N"));

        public ToolRun()
        {
            Directory.CreateDirectory(Dir);
        }

        /// <summary>Runs the programs from a copy in Dir, for those that write beside themselves.</summary>
        public void CopyPrograms()
        {
            foreach (string file in Directory.GetFiles(TestContext.CurrentContext.TestDirectory).Where(f => !Path.GetFileName(f).StartsWith("Tools2.Tests")))
                File.Copy(file, Path.Combine(Dir, Path.GetFileName(file)));
        }

        public Process Start(string exe, string environment, params string[] args)
        {
            string path = File.Exists(Path.Combine(Dir, exe)) ? Path.Combine(Dir, exe) : Path.Combine(TestContext.CurrentContext.TestDirectory, exe);
            var start = new ProcessStartInfo("mono", "\"" + path + "\" " + string.Join(" ", args.Select(a => "\"" + a + "\"")))
            {
                UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true, WorkingDirectory = Dir
            };
            foreach (string pair in environment.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                start.EnvironmentVariables[pair.Substring(0, pair.IndexOf('='))] = pair.Substring(pair.IndexOf('=') + 1);
            return Process.Start(start);
        }

        /// <summary>The exit code and standard output of a run that ends by itself within a minute.</summary>
        public Tuple<int, string> Run(string exe, string environment, params string[] args)
        {
            using (Process process = Start(exe, environment, args))
            {
                process.ErrorDataReceived += (s, e) => { };
                process.BeginErrorReadLine();
                string output = process.StandardOutput.ReadToEnd();
                Assert.That(process.WaitForExit(60000), Is.True, exe + " did not end");
                return Tuple.Create(process.ExitCode, output);
            }
        }

        public void Dispose()
        {
            try { Directory.Delete(Dir, true); } catch (IOException) { }
        }
    }
}
