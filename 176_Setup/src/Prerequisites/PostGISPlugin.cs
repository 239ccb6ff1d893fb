/*
 * Represents the PostGIS plugin MSI. It builds one msiexec parameter string, shared by install
 * (/i), repair (/famus) and uninstall (/x), carrying the package path, a log file in TEMP, the
 * PostgreSQL directory as POSTGIS_INSTALLDIR, and the current install command line. Detection
 * requires a Base Directory value under the plugin key, otherwise it reports Absent. The recorded
 * version is compared with the one parsed from the package Subject, or with 3.5.2.
 */
using System;
using System.IO;
using Setup.Helpers;

namespace Setup.Prerequisites
{
    public class PostGISPlugin : IPrerequisite
    {
        /// <summary>
        /// Computed once per process from the TEMP variable; every msiexec call logs to this same
        /// file.
        /// </summary>
        private static string _installLogFilePath = 
            Path.Combine(Environment.GetEnvironmentVariable("TEMP"), "PostGIS install.log");

        private const string InstallingPostGISRegKey = @"SOFTWARE\PostGISPlugin";
        /// <summary>
        /// Public and static, so other code can change the fallback bundled version for all
        /// instances.
        /// </summary>
        public static Version InstallingPostGISVersion = new Version("3.5.2");

        public string Id => "PostGISPlugin";
        public string StartExecutablePath => "msiexec.exe";

        /// <summary>
        /// Relies on MsiexecCommandParams starting and ending with a space, giving e.g. /i "…msi" …
        /// /quiet.
        /// </summary>
        public string InstallCommandLine =>
            @"/i" + MsiexecCommandParams + @"/quiet";

        /// <summary>
        /// Reads Program state each time it is evaluated, so Postgres and the log options must be
        /// set first. If DistrPath is already rooted, Path.Combine returns it unchanged.
        /// </summary>
        public string MsiexecCommandParams => 
            @" """ + Path.Combine(System.Windows.Forms.Application.StartupPath, DistrPath) +
            @""" " + Program.LogOptions +
            @" """ + _installLogFilePath + @""" /norestart"+
            @" POSTGIS_INSTALLDIR=""" + Program.Postgres.PostgrePath +
            @""" LOGOPTIONS=""" + Program.LogOptions + @""" " + Program.CurrentInstallCommandLine + @" ";

        public string DistrPath =>
            Path.Combine(Constants.RedistExePath,
                         @"Redist",
                         "PostGIS",
                         "PostGISPluginInstaller.msi");

        /// <summary>
        /// msiexec /f with a, m, u and s reinstalls all files and rewrites machine and user
        /// registry entries and shortcuts.
        /// </summary>
        public string RepairCommandLine => @"/famus" + MsiexecCommandParams + @"/quiet";
        public string UninstallCommandLine => "";
        public SetupOSInfo.Platform Platform => SetupOSInfo.Platform.all;

        private Constants.InstallStatus _installStatus = Constants.InstallStatus.Absent;

        public Constants.InstallResult Uninstall()
        {
            // Uninstall passes the same parameters as install, including the install directory and
            // log settings.
            return InstallFunctions.InstallSingleProcess(
                "msiexec.exe",
                @"/x" + MsiexecCommandParams + @"/quiet");
        }

        public Constants.InstallStatus IsInstalled(string pathToExe)
        {
            if (RegistryHelper.IsRegKeyExists(
                InstallingPostGISRegKey, "Base Directory", SetupOSInfo.Platform.all))
            {
                string valueFromReg = RegistryHelper.GetRegStringValue(
                    InstallingPostGISRegKey, "Version", Platform);
                if (String.IsNullOrEmpty(valueFromReg))
                    return Constants.InstallStatus.Installed;

                // A malformed registry version throws here, outside the try block.
                var vInstalled = new Version(valueFromReg);
                var vDistrib = InstallingPostGISVersion;
                try
                {
                    var database = new Microsoft.Deployment.WindowsInstaller.Database(pathToExe);
                    var needVersion = database.SummaryInfo.Subject;
                    needVersion = needVersion.Substring(needVersion.IndexOf("v.") + 2);
                    if (!String.IsNullOrEmpty(needVersion))
                    {
                        vDistrib = new Version(needVersion);
                    }
                }
                catch (Exception ex)
                {
                    DRAREREX.Framework.BaseUtils.Logging.Log.Error(
                        ex, "Unable to get need base product version.");
                }

                int cmpResult = vInstalled.CompareTo(vDistrib);
                if (cmpResult < 0)
                    return Constants.InstallStatus.Oldversion;
                if (cmpResult > 0)
                    return Constants.InstallStatus.Newerversion;
                return Constants.InstallStatus.Installed;
            }

            // With no registry key there is no file-based fallback, unlike the other
            // prerequisites.
            return Constants.InstallStatus.Absent;
        }

        public Constants.InstallResult Install(string path, string cmdLine)
        {
            // The cmdLine argument is ignored; InstallCommandLine is rebuilt so current Program
            // settings apply.
            return InstallFunctions.InstallSingleProcess(path, @InstallCommandLine);
        }
    }
}
