/*
 * Copies every report file into every target folder. Relative folder paths are skipped with a
 * warning, missing folders are created, and a folder that cannot be created is skipped. Each copy
 * failure is logged on its own, so one bad file or folder does not stop the others.
 */
using System;
using System.IO;
using DRAREREX.Intellect.DataTypes;
using DRAREREX.Logging;
using DRAREREX.Reporting.WebUI.ReportViewer.Scheduling;

namespace DRAREREX.Reporting.WebUI.ReportViewer.Scheduling
{
    public class ReportToFolderPublisher : IReportToFolderPublisher
    {
        public void Publish(string[] reportFiles, string[] targetFolders)
        {
            // Both arrays are checked before any copying starts.
            Guard.ArgumentNotNullOrEmpty(reportFiles, "reportFiles");
            Guard.ArgumentNotNullOrEmpty(targetFolders, "targetFolders");

            foreach (var folder in targetFolders)
            {
                // Only absolute paths are accepted, since a relative path would resolve against
                // the process's current directory.
                if (!Path.IsPathRooted(folder))
                {
                    Log.Warn("The target folder for report publishing must be absolute.");
                    continue;
                }
                if (!createFolderIfNotExist(folder))
                    continue;

                foreach (var reportFile in reportFiles)
                {
                    copyReportFileSafely(folder, reportFile);
                }
            }
        }

        private static void copyReportFileSafely(string targetFolder, string reportFile)
        {
            try
            {
                var fileName = Path.GetFileName(reportFile);
                // File.Copy is called without overwrite, so a same-named file already in the
                // folder raises an exception that is caught and logged below.
                File.Copy(reportFile, Path.Combine(targetFolder, fileName));
            }
            catch (Exception exception)
            {
                Log.Error(exception.Message);
            }
        }

        private static bool createFolderIfNotExist(string targetFolder)
        {
            // An existing folder is used as it is; creation is attempted only when the folder is
            // missing.
            if (Directory.Exists(targetFolder)) return true;

            try
            {
                Directory.CreateDirectory(targetFolder);
            }
            catch (Exception exception)
            {
                Log.Error(exception.Message);
                // Returning false makes Publish skip this folder and move on to the next one.
                return false;
            }

            return true;
        }
    }
}
