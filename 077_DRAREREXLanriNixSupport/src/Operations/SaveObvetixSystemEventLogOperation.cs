/*
 * Dumps an event database with PostgreSQL's pg_dump, found in the bin folder of the install path
 * read from the registry. The dump is written as plain SQL into the report folder. The current
 * port is tried first, and the older one only if that attempt fails or leaves no file. When both
 * fail, the step throws instead of returning false.
 */
using Support;
using System;
using DRAREREX.LanriNix.Support.Const;
using System.Diagnostics;
using DRAREREX.Framework.BaseUtils.WindowsRegistry;
using System.IO;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.LanriNix.Support.Operations
{
    public class SaveObvetixSystemEventLogOperation : AbstractOperation
    {
        private const string POSTGRESS_NGP_PASSWORD = "ngp";
        private const string POSTGRESS_BINARY_FOLDER_NAME = "bin";
        private const string POSTGRESS_PASSWORD_ENVIRONMENT_VARIABLE = "PGPASSWORD";
        private const string POSTGRESS_NGP_USER = "ngp";
        private const string POSTGRESS_DUMPER_FILE_NAME = "pg_dump.exe";
        private const string OBVETIX_EVENT_LOG_BACKUP_FILE_NAME = "EventDBDump.dmp";
        private const string OLD_POSTGRESS_NGP_PORT = "49998";
        private const string CURRENT_POSTGRESS_NGP_PORT = "20110";

        public SaveObvetixSystemEventLogOperation()
        {
            Description = StringResources.SaveObvetixSystemEventLogOperation_DescFormat("IntellectX");
        }

        protected override bool ExecuteOperation()
        {
            string backupPath = Path.Combine(Locations.ReportFolder, OBVETIX_EVENT_LOG_BACKUP_FILE_NAME);

            if (tryCreateDumpFile(CURRENT_POSTGRESS_NGP_PORT, backupPath))
                return true;

            Log.Warn("Retry with port 49998");
            if (tryCreateDumpFile(OLD_POSTGRESS_NGP_PORT, backupPath))
                return true;

            throw new Exception("Failed to create EventDBDump.dmp");
        }

        /// <summary>
        /// Returns true only if StartEx succeeds within 600 000 ms and the dump file exists. Any
        /// exception is logged and turned into false, so the caller can go on to the other port.
        /// </summary>
        private bool tryCreateDumpFile(string port, string backupPath)
        {
            try
            {
                var processStartInfo = new ProcessStartInfo(getPostgressDumperFilePath(),
                    getPostgressDumperArguments(port, backupPath));
                using (CurrentProcess = new ProcessEx(processStartInfo))
                {
                    customizeForExecutePostgressDumper(CurrentProcess.StartInfo);
                    return CurrentProcess.StartEx(600000) && File.Exists(backupPath);
                }
            }
            catch (Exception exception)
            {
                Log.Error("The current process failed: " + exception.Message);
            }

            return false;
        }

        private static string getPostgressDumperFilePath()
        {
            // Joins the registry install path with bin\pg_dump.exe and quotes the result if
            // needed, because it is used directly as the process file name.
            return DecoratePathByQuoteIfNeeded(Path.Combine(RegistryHelper.GetPostgreInstallationPath(),
                Path.Combine(POSTGRESS_BINARY_FOLDER_NAME, POSTGRESS_DUMPER_FILE_NAME)));
        }

        private static string getPostgressDumperArguments(string port, string backupPath)
        {
            // Passes the output file, plain format, user and port. No host or database name is
            // given, so pg_dump uses its defaults for those.
            return " --file=" + DecoratePathByQuoteIfNeeded(backupPath) +
                   " --format=p --username=" + POSTGRESS_NGP_USER +
                   " --port=" + port;
        }

        private static void customizeForExecutePostgressDumper(ProcessStartInfo processStartInfo)
        {
            // EnvironmentVariables only affect the child when UseShellExecute is false. pg_dump
            // reads the password from PGPASSWORD, so it never prompts.
            processStartInfo.UseShellExecute = false;
            processStartInfo.EnvironmentVariables.Add(POSTGRESS_PASSWORD_ENVIRONMENT_VARIABLE,
                POSTGRESS_NGP_PASSWORD);
        }
    }
}
