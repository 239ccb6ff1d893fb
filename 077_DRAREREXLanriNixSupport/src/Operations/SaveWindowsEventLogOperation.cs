/*
 * Exports the System and Application Windows event logs to .evtx files in the report folder, plus
 * the Security log when the constructor allows it. Each log is tried first through
 * EventLogSession. If that throws or leaves a missing or empty file, wevtutil export-log is tried.
 * The step fails if System or Application fails, or if a requested Security export fails; a cancel
 * between exports returns false early.
 */
using Support;
using System;
using System.Diagnostics;
using System.Diagnostics.Eventing.Reader;
using System.IO;
using DRAREREX.LanriNix.Support.Const;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.LanriNix.Support.Operations
{
    public class SaveWindowsEventLogOperation : AbstractOperation
    {
        /// <summary>
        /// The query "*" selects every event in the log.
        /// </summary>
        private const string EXPORT_QUERY = "*";
        private readonly bool _allowSecurityLogCollection;

        public SaveWindowsEventLogOperation(bool allowSecurityLogCollection)
        {
            _allowSecurityLogCollection = allowSecurityLogCollection;
            Description = StringResources.SaveWindowsEventLogOperation_Desc;
        }

        protected override bool ExecuteOperation()
        {
            bool systemLogCollected = exportLog("System", "System.evtx");
            // Checked between exports so that a cancel prevents the next export from starting.
            if (Canceled) return false;

            bool applicationLogCollected = exportLog("Application", "Application.evtx");
            if (Canceled) return false;

            // Starts as true so that a disabled Security export never counts as a failure.
            bool securityLogCollected = true;
            if (_allowSecurityLogCollection)
                securityLogCollected = exportLog("Security", "Security.evtx");

            if (!systemLogCollected || !applicationLogCollected)
            {
                Log.Warn("Failed to export required Windows event logs (System and/or Application).");
                return false;
            }

            if (_allowSecurityLogCollection && !securityLogCollected)
            {
                Log.Warn("Failed to export Windows Security event log. Run Support tool as administrator to include it.");
                return false;
            }

            return true;
        }

        private bool exportLog(string logName, string outputFileName)
        {
            string outputPath = Path.Combine(Locations.ReportFolder, outputFileName);
            // The || short-circuits: wevtutil runs only when the session export fails, and it
            // writes to the same path.
            return tryExportEventLogSession(logName, outputPath) || tryExportWevtutil(logName, outputPath);
        }

        private bool tryExportEventLogSession(string logName, string outputPath)
        {
            try
            {
                var session = new EventLogSession();
                session.ExportLog(logName, PathType.LogName, EXPORT_QUERY, outputPath);
                return isValidExportFile(outputPath);
            }
            catch (Exception exception)
            {
                Log.Warn(exception, $"Failed to export '{logName}' event log via EventLogSession.");
                return false;
            }
        }

        private bool tryExportWevtutil(string logName, string outputPath)
        {
            try
            {
                string wevtutilPath = Path.Combine(Environment.SystemDirectory, "wevtutil.exe");
                string arguments = $"export-log \"{logName}\" \"{outputPath}\"";
                var startInfo = new ProcessStartInfo
                {
                    FileName = wevtutilPath,
                    Arguments = arguments,
                    WorkingDirectory = Locations.ReportFolder,
                    UseShellExecute = false
                };

                using (CurrentProcess = new ProcessEx(startInfo))
                {
                    // A false StartEx result within the 300 000 ms limit is logged as a timeout,
                    // and the exit code is not read.
                    if (!CurrentProcess.StartEx(300000))
                    {
                        Log.Warn($"wevtutil timed out while exporting '{logName}' event log.");
                        return false;
                    }

                    // A zero exit code alone is not accepted; the output file is still checked
                    // below.
                    if (CurrentProcess.ProcessExitCode != 0)
                    {
                        Log.Warn($"wevtutil failed to export '{logName}' event log. Exit code: {CurrentProcess.ProcessExitCode}.");
                        return false;
                    }
                }

                return isValidExportFile(outputPath);
            }
            catch (Exception exception)
            {
                Log.Error(exception, $"Can't export '{logName}' event log via wevtutil.");
                return false;
            }
        }

        /// <summary>
        /// An export counts only if the file exists and holds at least one byte, so a zero-length
        /// leftover is rejected.
        /// </summary>
        private static bool isValidExportFile(string outputPath)
        {
            return File.Exists(outputPath) && new FileInfo(outputPath).Length > 0;
        }
    }
}
