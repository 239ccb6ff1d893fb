/*
 * Gathers configuration into the report area. Whole directory trees are copied from the server and
 * install paths, with two RaFT subfolders excluded from the supervisor configuration copy. Files
 * matching the config and xml masks are then collected from three folders into the report folder.
 * If the registry yields a supervisor binary path, consul.exe is run to save a snapshot. The
 * return value reflects only that snapshot step.
 */
using System.Diagnostics;
using System.IO;
using DRAREREX.LanriNix.Support.Const;
using DRAREREX.Framework.BaseUtils.WindowsRegistry;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using Support;

namespace DRAREREX.LanriNix.Support.Operations
{
    public class CopyConfigFileOperation : AbstractOperation
    {
        /// <summary>
        /// The masks are built once per type from FileFilterHelper for the "config" and "xml"
        /// extensions and shared by every run.
        /// </summary>
        private static readonly string _configFileMask = FileFilterHelper.GetFilesMask(new[] { "config" });
        private static readonly string _xmlFileMask = FileFilterHelper.GetFilesMask(new[] { "xml" });

        public CopyConfigFileOperation()
        {
            Description = StringResources.CopyConfigFileOperation_Desc;
        }

        protected override bool ExecuteOperation()
        {
            // copy config local
            DirectoryScan.CopyDirectoryStructure(Path.Combine(Locations.ServerConfigPath, "Config.local"), Locations.ConfigFolder, true, null);

            // copy dictionary local
            DirectoryScan.CopyDirectoryStructure(
                Path.Combine(Locations.InstallPath, "Dictionary.local"), Locations.DictionaryLocalFolder, true, null);

            // copy dictionary shared
            DirectoryScan.CopyDirectoryStructure(
                Path.Combine(Locations.InstallPath, "Dictionary.shared"), Locations.DictionarySharedFolder, true, null);

            // copy database shared
            DirectoryScan.CopyDirectoryStructure(Path.Combine(Locations.ServerConfigPath, "Config.shared"), Locations.SupportSharedDatabaseFolder, true, null);

            // copy tickets
            DirectoryScan.CopyDirectoryStructure(
                    Path.Combine(Locations.ServerConfigPath, "Tickets"), Locations.SupportTicketsFolder, true, null);

            // copy ConfigFiles
            DirectoryScan.CopyDirectoryStructure(
                Locations.SupervisorConfigPath, 
                Locations.SupervisorConfigFolder,
                true,
                new[] { @"RaFT\Metadata", @"RaFT\Update" });

            // One scanner carries both masks, so each GetAllFilesAndCopy below copies files
            // matching either extension, searching all subdirectories.
            using (var dirView = new DirectoryScan())
            {
                dirView.AddMask(_configFileMask);
                dirView.AddMask(_xmlFileMask);

                dirView.GetAllFilesAndCopy(
                    Locations.ConfiguratorBinInInstallPath,
                    Locations.ReportFolder,
                    SearchOption.AllDirectories);

                dirView.GetAllFilesAndCopy(
                    Locations.VmsBinInInstallPath,
                    Locations.ReportFolder,
                    SearchOption.AllDirectories);
                
                dirView.GetAllFilesAndCopy(
                    Locations.ObvetixLocalApplicationData,
                    Locations.ReportFolder,
                    SearchOption.AllDirectories);
            }

            // When this lookup gives null or empty, the snapshot step is skipped entirely.
            var supervisorBinaryPath = RegistryHelper.GetSupervisorBinaryPath();
            // Starting at true means a machine without a supervisor path still succeeds. None of
            // the directory copies above affect the return value.
            var result = true;
            if (!string.IsNullOrEmpty(supervisorBinaryPath))
            {
                var snapshotPath = Path.Combine(Locations.ReportFolder, "svisor.backup2");
                var consulPath = Path.Combine(supervisorBinaryPath, "consul.exe");

                // Runs consul.exe from the supervisor binary folder with "snapshot save" and the
                // quoted path of svisor.backup2 in the report folder.
                var processStartInfo = new ProcessStartInfo
                {
                    WorkingDirectory = Locations.ReportFolder,
                    Arguments = $"snapshot save \"{snapshotPath}\"",
                    FileName = consulPath
                };

                using (var process = CurrentProcess = new ProcessEx(processStartInfo))
                {
                    result = CurrentProcess.StartEx(60000);
                }
            }

            return result;
        }
    }
}
