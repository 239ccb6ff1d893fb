/*
 * Runs an external program with no window and collects its standard output and error as text for
 * derived classes. Both streams are read asynchronously line by line into builders, and the call
 * blocks until the process exits. Success means only that no exception was thrown; the exit code
 * is never examined. The string overload runs the same path, drops the success flag and returns
 * one of the two streams.
 */
using System;
using System.Diagnostics;
using System.Text;
using DRAREREX.Framework.BaseUtils.Logging;

namespace DRAREREX.Application.Common
{
    public abstract class ShellExecutor
    {
        protected ILogger Log => DRAREREX.Framework.BaseUtils.Logging.Log.WithContext(this);

        /// <summary>
        /// Returns true even when the program exits with a failure code. It returns false only when
        /// starting or waiting throws, and then error holds the exception message and output is
        /// empty.
        /// </summary>
        protected bool RunCommand(string command, string param, out string output, out string error, string node = null)
        {
            Log.Info("RunCommand {0} {1}", command, param);
            try
            {
                var startInfo = new ProcessStartInfo(command, param);
                if(node != null)
                    startInfo.EnvironmentVariables["NGP_NODE_NAME"] = node;
                // UseShellExecute must be false for stream redirection and custom environment
                // variables to take effect.
                startInfo.UseShellExecute = false;
                startInfo.RedirectStandardOutput = true;
                startInfo.RedirectStandardError = true;
                startInfo.CreateNoWindow = true;
                using (var process = new Process())
                {
                    process.StartInfo = startInfo;
                    var outputBuilder = new StringBuilder();
                    // Empty and null lines are skipped, so blank lines in the program's output are
                    // lost, and each kept line ends with a newline.
                    process.OutputDataReceived += (sender, args) => { if (!string.IsNullOrEmpty(args.Data)) outputBuilder.AppendLine(args.Data); };
                    var errorBuilder = new StringBuilder();
                    process.ErrorDataReceived += (sender, args) => { if (!string.IsNullOrEmpty(args.Data)) errorBuilder.AppendLine(args.Data); };
                    process.Start();
                    // Reading both pipes asynchronously keeps the child from blocking on a full
                    // stderr buffer while stdout is being read, or the other way round.
                    process.BeginOutputReadLine();
                    process.BeginErrorReadLine();
                    // The parameterless WaitForExit also waits for the asynchronous readers to
                    // reach end of stream, so the builders are complete here.
                    process.WaitForExit();
                    error = errorBuilder.ToString();
                    output = outputBuilder.ToString();
                }
            }
            catch (Exception e)
            {
                error = e.Message;
                output = string.Empty;
                return false;
            }
            return true;
        }

        /// <summary>
        /// A failure cannot be told apart from empty output here: with read_error false it returns
        /// an empty string, and with read_error true it returns the exception message.
        /// </summary>
        protected string RunCommand(string command, string param, bool read_error = false, string node = null)
        {
            string output, error;
            RunCommand(command, param, out output, out error, node);
            return read_error ? error : output;
        }
    }
}
