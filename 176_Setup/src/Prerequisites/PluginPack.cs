/*
 * Represents the PluginPack MSI prerequisite, which is installed by running msiexec quietly
 * against the bundled package. Detection requires the add-on key to hold an InstallPath value,
 * otherwise the shared check decides. A recorded Version is compared with the version parsed from
 * the package's summary Subject, or with 1.0 when that cannot be read.
 */
using System;
using System.IO;
using System.ServiceProcess;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils.Logging;
using Microsoft.Deployment.WindowsInstaller;
using Microsoft.Win32;
using Setup.Helpers;

namespace Setup.Prerequisites
{
    public class PluginPack : IPrerequisite
    {
        private const string PluginPackInstallRegKey = @"Software\NorviVio\Addons\PluginPack";

        /// <summary>
        /// Fallback for the bundled version, used when the MSI summary cannot be read or parsed.
        /// </summary>
        private Version _version = new Version("1.0");
        public string Id => "PluginPack";
        public string StartExecutablePath => @"msiexec.exe";
        public string DistrPath => Path.Combine(Constants.RedistExePath, @"Redist\PluginPack\PluginPack.msi");
        public SetupOSInfo.Platform Platform => SetupOSInfo.Platform.amd64;
        /// <summary>
        /// The package path is quoted so spaces in RedistExePath survive on the msiexec command
        /// line.
        /// </summary>
        public string InstallCommandLine => @"/i """ + DistrPath + @""" /quiet";
        public string RepairCommandLine => InstallCommandLine;
        public string UninstallCommandLine => "";

        public Constants.InstallStatus IsInstalled(string pathToExe)
        {
            if (!RegistryHelper.IsRegKeyExists(PluginPackInstallRegKey, "InstallPath", Platform))
                return IsInstalledFunctions.IsInstalledFunc(pathToExe);

            string valueFromReg = RegistryHelper.GetRegStringValue(PluginPackInstallRegKey, "Version", Platform);
            // A key without a Version value is treated as installed, with no version comparison.
            if (String.IsNullOrEmpty(valueFromReg))
                return Constants.InstallStatus.Installed;

            // Parsed outside the try block, so a malformed registry version throws from
            // IsInstalled instead of being logged.
            var vInstalled = new Version(valueFromReg);
            var vDistrib = _version;
            try
            {
                var database = new Database(pathToExe);
                var needVersion = database.SummaryInfo.Subject;
                // Takes the text after "v.", e.g. Subject "PluginPack v.2.3" gives "2.3". Without
                // "v.", IndexOf returns -1 and the substring starts at index 1.
                needVersion = needVersion.Substring(needVersion.IndexOf("v.") + 2);
                if (!String.IsNullOrEmpty(needVersion))
                {
                    vDistrib = new Version(needVersion);
                }
            }
            catch (Exception ex)
            {
                DRAREREX.Framework.BaseUtils.Logging.Log.Error(ex, "Unable to get need version.");
            }

            // A negative result means the installed version is below the package's version.
            int cmpResult = vInstalled.CompareTo(vDistrib);
            if (cmpResult < 0)
                return Constants.InstallStatus.Oldversion;
            if (cmpResult > 0)
                return Constants.InstallStatus.Newerversion;
            return Constants.InstallStatus.Installed;
        }

        public Constants.InstallResult Install(string path, string cmdLine)
        {
            return InstallFunctions.InstallSingleProcess(path, cmdLine);
        }

        public Constants.InstallResult Uninstall()
        {
            return Constants.InstallResult.Succsess;
        }
    }
}
