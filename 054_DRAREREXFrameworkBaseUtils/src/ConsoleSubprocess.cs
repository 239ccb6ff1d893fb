using System.Diagnostics;
using System.Text;

namespace DRAREREX.Framework.BaseUtils
{
    /// <summary>
    /// Runs a console program without a window and collects its output. Execute waits until the
    /// program ends; Close, from another thread, ends it early.
    /// </summary>
    public class ConsoleSubprocess
    {
        private volatile Process _process;

        public ConsoleSubprocess(string fileName, string arguments = null)
        {
            FileName = fileName;
            Arguments = arguments ?? string.Empty;
        }

        public string FileName { get; private set; }

        public string Arguments { get; private set; }

        public int ExitCode { get; private set; }

        public string StdOut { get; private set; }

        public string StdErr { get; private set; }

        public void Execute()
        {
            var stdOut = new StringBuilder();
            var stdErr = new StringBuilder();
            var startInfo = new ProcessStartInfo(FileName, Arguments)
            {
                UseShellExecute = false,
                CreateNoWindow = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true
            };
            using (var process = new Process { StartInfo = startInfo })
            {
                process.OutputDataReceived += (sender, args) => { if (args.Data != null) stdOut.AppendLine(args.Data); };
                process.ErrorDataReceived += (sender, args) => { if (args.Data != null) stdErr.AppendLine(args.Data); };
                process.Start();
                _process = process;
                process.BeginOutputReadLine();
                process.BeginErrorReadLine();
                // The parameterless wait also waits for both output readers to finish.
                process.WaitForExit();
                _process = null;

                ExitCode = process.ExitCode;
                StdOut = stdOut.ToString();
                StdErr = stdErr.ToString();
            }
        }

        /// <summary>
        /// Ends the program if it still runs; Execute then returns.
        /// </summary>
        public void Close()
        {
            var process = _process;
            try
            {
                if (process != null && !process.HasExited)
                {
                    process.Kill();
                }
            }
            catch (System.InvalidOperationException)
            {
                // it has exited meanwhile
            }
        }
    }
}
