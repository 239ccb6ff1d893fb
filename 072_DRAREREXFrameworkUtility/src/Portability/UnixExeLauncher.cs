using System.Diagnostics;
using System.Text;
using DRAREREX.Framework.BaseUtils.Logging;
using Mono.Unix.Native;

namespace DRAREREX.Framework.Utility.Portability
{
    /// <summary>
    /// The outcome of a program run to its end (or to its timeout) by UnixExeLauncher.StartAndWait.
    /// </summary>
    public sealed class ExeRunResult
    {
        public int ExitCode { get; internal set; }

        public string StandardError { get; internal set; }

        public string StandardOutput { get; internal set; }

        /// <summary>
        /// The program did not end within the timeout and was killed; ExitCode is then meaningless.
        /// </summary>
        public bool TimedOut { get; internal set; }
    }

    /// <summary>
    /// Starts the application's own .exe programs under Unix, where they run on the Mono runtime.
    /// </summary>
    public static class UnixExeLauncher
    {
        private const string MONO = "mono";

        private static readonly ILogger Log = BaseUtils.Logging.Log.WithContext(typeof(UnixExeLauncher));

        /// <summary>
        /// Starts a program and returns its process.
        /// </summary>
        /// <param name="createNewWindow">false starts a console program without a window of its own.</param>
        /// <param name="waitStart">true returns only once the started process is seen running (or ended).</param>
        /// <param name="processNotifyCancel">true passes Ctrl+C of this console on to the started program.</param>
        /// <param name="workingDirectoryToAppBase">true runs the program in the application's folder.</param>
        public static Process Start(string exePath, string arguments, bool createNewWindow = true, bool waitStart = false,
                                    bool processNotifyCancel = true, bool workingDirectoryToAppBase = false)
        {
            var startInfo = createStartInfo(exePath, arguments);
            startInfo.CreateNoWindow = !createNewWindow;
            if (workingDirectoryToAppBase)
            {
                startInfo.WorkingDirectory = PathUtility.AppBaseDirectory;
            }

            Log.Info($"Starting '{startInfo.FileName} {startInfo.Arguments}'");
            var process = Process.Start(startInfo);
            if (process == null)
            {
                return null;
            }

            if (processNotifyCancel)
            {
                Console.CancelKeyPress += (sender, e) => notifyCancel(process);
            }

            if (waitStart)
            {
                waitUntilRunning(process);
            }
            return process;
        }

        /// <summary>
        /// Runs a program to its end, collecting its error output; a program still running after
        /// timeoutMs is killed and the result reports the timeout.
        /// </summary>
        public static ExeRunResult StartAndWait(string exePath, string arguments, int timeoutMs)
        {
            var startInfo = createStartInfo(exePath, arguments);
            startInfo.CreateNoWindow = true;
            startInfo.RedirectStandardOutput = true;
            startInfo.RedirectStandardError = true;

            var standardError = new StringBuilder();
            var standardOutput = new StringBuilder();
            using (var process = new Process { StartInfo = startInfo })
            {
                process.ErrorDataReceived += (sender, e) =>
                {
                    if (e.Data != null)
                    {
                        lock (standardError)
                        {
                            standardError.AppendLine(e.Data);
                        }
                    }
                };
                // The output is read as it comes, so a talkative program never blocks on a full pipe.
                process.OutputDataReceived += (sender, e) =>
                {
                    if (e.Data != null)
                    {
                        lock (standardOutput)
                        {
                            standardOutput.AppendLine(e.Data);
                        }
                    }
                };

                Log.Info($"Running '{startInfo.FileName} {startInfo.Arguments}'");
                process.Start();
                process.BeginErrorReadLine();
                process.BeginOutputReadLine();

                var result = new ExeRunResult();
                if (!process.WaitForExit(timeoutMs))
                {
                    Log.Warn($"'{exePath}' did not end within {timeoutMs} ms and is killed");
                    result.TimedOut = true;
                    process.Kill();
                    process.WaitForExit();
                }
                else
                {
                    // The parameterless wait also waits for the redirected streams to be read to their end.
                    process.WaitForExit();
                    result.ExitCode = process.ExitCode;
                }

                lock (standardError)
                {
                    result.StandardError = standardError.ToString();
                }
                lock (standardOutput)
                {
                    result.StandardOutput = standardOutput.ToString();
                }
                return result;
            }
        }

        /// <summary>
        /// An .exe is handed to the Mono runtime; any other file is started itself.
        /// </summary>
        private static ProcessStartInfo createStartInfo(string exePath, string arguments)
        {
            var isManagedExe = exePath.EndsWith(".exe", StringComparison.OrdinalIgnoreCase);
            return new ProcessStartInfo
            {
                FileName = isManagedExe ? MONO : exePath,
                Arguments = isManagedExe ? LinuxShell.Quote(exePath) + " " + arguments : arguments,
                UseShellExecute = false
            };
        }

        private static void waitUntilRunning(Process process)
        {
            const int POLL_INTERVAL_MS = 50;
            const int MAX_WAIT_MS = 10000;
            for (var waited = 0; waited < MAX_WAIT_MS && !process.HasExited; waited += POLL_INTERVAL_MS)
            {
                // Signal 0 checks only that the process exists and can be signalled.
                if (Syscall.kill(process.Id, 0) == 0)
                {
                    return;
                }
                Thread.Sleep(POLL_INTERVAL_MS);
            }
        }

        private static void notifyCancel(Process process)
        {
            try
            {
                if (!process.HasExited)
                {
                    Syscall.kill(process.Id, Signum.SIGINT);
                }
            }
            catch (Exception e)
            {
                Log.Warn($"Can't pass Ctrl+C on to the started program: {e.Message}");
            }
        }
    }
}
