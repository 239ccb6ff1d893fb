/*
 * Collects log files, crash dumps and installer logs from many known folders into the support
 * logs, archive and dumps folders. Each group of sources gets its own DirectoryScan, so the masks
 * added in one block never apply to another. ExecuteOperation first copies logs, then the
 * statistics folder, then log-rotate archives, then installer logs. It then calls
 * CollectSupervisorUpdateLogs and CollectCrashDumps. It returns true unless one of these calls
 * throws, in which case the exception propagates.
 */
using System.IO;
using DRAREREX.LanriNix.Support.Const;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.OEM;
using DRAREREX.Framework.Utility;

namespace DRAREREX.LanriNix.Support.Operations
{
    public class CopyLogAndDumpFilesOperation : AbstractOperation
    {
        private const string DETECTOR_PACK_INSTALL_LOG = "DetectorPack install.log";
        private const string POSTGRESQL_INSTALL_LOG = "PostgreSQL NGP install.log";
        private const string BOOTSTRAP_INSTALL_LOG = "BootStrap.log";
        /// <summary>
        /// This class declares its own context-bound logger, so Log here refers to this field and
        /// not to the Log used by the other operations.
        /// </summary>
        private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<CopyLogAndDumpFilesOperation>();
        
        /// <summary>
        /// The extension masks are computed once per type and combined with name prefixes below.
        /// </summary>
        private static readonly string _logFileMask = FileFilterHelper.GetFilesMask(new[] { "log" });
        private static readonly string _zipFileMask = FileFilterHelper.GetFilesMask(new[] { "zip" });
        private static readonly string _dmpFileMask = FileFilterHelper.GetFilesMask(new[] { "dmp" });
        private static readonly string _tarFileMask = FileFilterHelper.GetFilesMask(new[] { "tar" });

        public CopyLogAndDumpFilesOperation()
        {
            Description = StringResources.CopyLogAndDumpFilesOperation_Desc;
        }

        protected override bool ExecuteOperation()
        {
            using (var dirView = new DirectoryScan())
            {
                dirView.AddMask(_logFileMask);
                // A second mask, the log mask followed by ".*", is registered alongside the plain
                // one.
                dirView.AddMask(_logFileMask + ".*");

                Log.Debug("Copying server logs.");
                dirView.GetAllFilesAndCopy(
                    Locations.ServerLogsPath,
                    Locations.SupportLogsFolder,
                    SearchOption.AllDirectories);

                dirView.GetAllFilesAndCopy(
                    Locations.ConfiguratorBinInInstallPath,
                    Locations.SupportLogsFolder,
                    SearchOption.AllDirectories);

                dirView.GetAllFilesAndCopy(
                    Locations.VmsBinInInstallPath,
                    Locations.SupportLogsFolder,
                    SearchOption.AllDirectories);

                Log.Debug("Copying client logs.");
                dirView.GetAllFilesAndCopy(
                    Locations.ObvetixLocalApplicationData,
                    Locations.SupportLogsFolder,
                    SearchOption.AllDirectories);

                Log.Debug("Copying drive pack logs.");
                dirView.GetAllFilesAndCopy(
                  Locations.IPDriverPackPath,
                  Locations.SupportLogsFolder,
                  SearchOption.AllDirectories);

                Log.Debug("Copying supervisor logs.");
                // The supervisor logs are copied with CopyDirectoryWithContent instead of
                // GetAllFilesAndCopy, using the same two masks.
                dirView.CopyDirectoryWithContent(
                    Locations.SupervisorLogsPath,
                    Locations.SupportLogsFolder);
            }

            using (var dirView = new DirectoryScan())
            {
                // The "*" mask copies everything in the statistics folder into a "statistics"
                // subfolder of the support logs folder.
                dirView.AddMask("*");

                dirView.CopyDirectoryWithContent(
                    Locations.ClientStatisticsFolder,
                    Path.Combine(Locations.SupportLogsFolder, "statistics"));
            }

            using (var dirView = new DirectoryScan())
            {
                dirView.AddMask(_zipFileMask);
                dirView.AddMask(_logFileMask);

                // Log-rotate archives are copied with both the zip and log masks into their own
                // archive folder.
                dirView.CopyDirectoryWithContent(
                    Locations.LogRotateArchivePath,
                    Locations.SupportLogsArchiveFolder);
            }

            using (var dirView = new DirectoryScan())
            {
                // Installer logs are matched by a prefix on the log mask, an OEM
                // product-name-based CustomActions.log, and three fixed file names.
                dirView.AddMask("IntellectX" + _logFileMask);
                dirView.AddMask(OemParameters.FilepathSafeProductName + "CustomActions.log");
                dirView.AddMask(DETECTOR_PACK_INSTALL_LOG);
                dirView.AddMask(POSTGRESQL_INSTALL_LOG);
                dirView.AddMask(BOOTSTRAP_INSTALL_LOG);

                // TopDirectoryOnly limits the installation log folder scan to files directly
                // inside it.
                dirView.GetAllFilesAndCopy(
                    Locations.InstallationLogFolderPath,
                    Locations.SupportLogsFolder,
                    SearchOption.TopDirectoryOnly);
            }

            CollectSupervisorUpdateLogs();
            CollectCrashDumps();

            return true;
        }

        /// <summary>
        /// Copies dump files in three passes. The first takes dmp files with three name prefixes
        /// from the current user's LocalApplicationData\CrashDumps. The second takes every dmp file
        /// from the application data, server log and supervisor log folders. The third takes tar
        /// files from the top level of the client and server log folders. All go into the support
        /// dumps folder.
        /// </summary>
        private static void CollectCrashDumps()
        {
            Log.Debug("Copying .dmp crash dumps.");
            using (var dirView = new DirectoryScan())
            {
                dirView.AddMask("IntellectX" + _dmpFileMask);
                dirView.AddMask("Configurator" + _dmpFileMask);
                dirView.AddMask("LicenseTool" + _dmpFileMask);

                // GetFolderPath resolves LocalApplicationData for the user running this process,
                // so only that user's CrashDumps folder is searched.
                var localAppDataHive = System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData);
                var crashDumpsFolderPath = Path.Combine(localAppDataHive, "CrashDumps");
                
                dirView.CopyDirectoryWithContent(crashDumpsFolderPath, Locations.SupportDumpsFolder);
            }

            using (var dirView = new DirectoryScan())
            {
                // This scanner has only the bare dmp mask, so any dmp file qualifies, not just the
                // prefixed ones above.
                dirView.AddMask(_dmpFileMask);
                dirView.GetAllFilesAndCopy(
                    Locations.ObvetixLocalApplicationData,
                    Locations.SupportDumpsFolder,
                    SearchOption.AllDirectories);

                dirView.GetAllFilesAndCopy(
                    Locations.ServerLogsPath,
                    Locations.SupportDumpsFolder,
                    SearchOption.AllDirectories);

                dirView.CopyDirectoryWithContent(
                    Locations.SupervisorLogsPath,
                    Locations.SupportDumpsFolder);
            }

            Log.Debug("Copying .tar crash dumps.");
            using (var dirView = new DirectoryScan())
            {
                // The tar files are searched only at the top level, not in subfolders.
                dirView.AddMask(_tarFileMask);

                dirView.GetAllFilesAndCopy(
                    Locations.ClientLogsFolder,
                    Locations.SupportDumpsFolder,
                    SearchOption.TopDirectoryOnly);

                dirView.GetAllFilesAndCopy(
                    Locations.ServerLogsPath,
                    Locations.SupportDumpsFolder,
                    SearchOption.TopDirectoryOnly);
            }
        }

        /// <summary>
        /// Copies installer and custom-action logs from the top level of the system temp folder
        /// into the supervisor logs folder, using the same prefix masks as the installer-log block.
        /// </summary>
        private static void CollectSupervisorUpdateLogs()
        {
            Log.Debug("Copying Supervisor update logs.");
            using (var dirView = new DirectoryScan())
            {
                dirView.AddMask("IntellectX" + _logFileMask);
                dirView.AddMask(OemParameters.FilepathSafeProductName + "CustomActions.log");
                dirView.GetAllFilesAndCopy(
                    Locations.SystemTempFolder,
                    Locations.SupervisorLogsFolder,
                    SearchOption.TopDirectoryOnly);
            }
        }
    }
}
