/*
 * Runs a shell command line through cmd /C, then writes the command, exit code and both output
 * streams to the log at info level. It reports success only when the exit code is zero. The
 * display name only labels the log entry.
 */
using System;
using System.Text;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;

namespace DRAREREX.Application.LogRotateService
{
    public class ProcessRunner : ICmdAction
    {
        private readonly string _displayName;
        private readonly ConsoleSubprocess _subprocess;

        public ProcessRunner(string displayName, string cmd)
        {
            _displayName = displayName;
            _subprocess = new ConsoleSubprocess("cmd", "/C " + cmd); // to support 'del' and 'echo'.
        }

        public bool Exec()
        {
            // The process runs before the report is built, so the logged exit code and streams
            // come from this run.
            _subprocess.Execute();

            try
            {
                var msg = new StringBuilder();
                msg.AppendLine("ProcessRunner.Exec '" + _displayName + "' called:");
                msg.AppendLine("Command:    '" + _subprocess.FileName + " " + _subprocess.Arguments + "'");
                msg.AppendLine(string.Format("Exit code:  {0}", _subprocess.ExitCode));
                msg.AppendLine("Std output: " + _subprocess.StdOut);
                msg.AppendLine("Std error:  " + _subprocess.StdErr);
                Log.Info(msg.ToString());
            }
            catch (FormatException)
            {
                // A FormatException while building or logging the report is caught and a shorter
                // error is logged instead, so Exec still returns the exit-code result.
                Log.Error("Format error for command: {0} {1}, exit code {2}. Probably can't log out or error stream",
                    _subprocess.FileName, _subprocess.Arguments, _subprocess.ExitCode);
            }

            return _subprocess.ExitCode == 0;
        }
    }
}
