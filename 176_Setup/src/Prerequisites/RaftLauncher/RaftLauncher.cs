/*
 * Base class for the launcher prerequisites, with the same shape as the driver pack one.
 * Subclasses give the MSI path, id and platform, and this class builds the msiexec command lines.
 * It works out the install status by comparing the package version with the one
 * RegistryHelper.GetRaftVersion reports. Unlike the driver pack, it stops no service or process
 * before installing or removing, logs to its own file, and always installs silently.
 */
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.BaseUtils.WindowsRegistry;
using Microsoft.Deployment.WindowsInstaller;
using System;
using System.IO;
using System.Windows.Forms;

namespace Setup.Prerequisites.RaftLauncher
{
    public abstract class RaftLauncher : IPrerequisite
    {
        /// <summary>
        /// Fallback target version for when the MSI subject gives none.
        /// </summary>
        private const string RaftCurrentVer = "1.1.0.0";

        public abstract string DistrPath { get; }

        public abstract string Id { get; }

        public abstract SetupOSInfo.Platform Platform { get; }

        public string MsiexecCommandParams
        {
            get
            {
                // Same layout as the driver pack parameters, but logging to
                // InstallRaftLauncherLogFilePath; the trailing space lets "/quiet" be appended
                // directly.
                return " \"" + Path.Combine(Application.StartupPath, DistrPath) + "\" " + Program.LogOptions + " \"" + Constants.InstallRaftLauncherLogFilePath + "\" /norestart ";
            }
        }

        public Constants.InstallStatus IsInstalled(string pathToExe)
        {
            string actualVersion = RaftCurrentVer;
            try
            {
                var db = new Database(pathToExe);
                var packageSubject = db.SummaryInfo.Subject; //0.9.41v.5.4.2.40
                packageSubject = packageSubject.Substring(packageSubject.IndexOf("v.") + 2); //5.4.2.40
                // Logs the parsed subject before the empty check, so an empty value is logged too.
                Log.Warn("RaftLauncher new version, ver.=" + packageSubject + ".");
                if (!string.IsNullOrEmpty(packageSubject))
                    actualVersion = packageSubject;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Unable to get need Raft Launcher version.");
            }
            try
            {
                string version = GetInstalledVersion();
                if (!string.IsNullOrEmpty(version))
                {
                    Version installed = new Version(version);
                    Version need = new Version(actualVersion);
                    int compareResult = installed.CompareTo(need);
                    if (compareResult < 0)
                        return Constants.InstallStatus.Oldversion;
                    else if (compareResult > 0)
                        return Constants.InstallStatus.Newerversion;
                    else
                        return Constants.InstallStatus.Installed;
                }
            }
            catch (Exception exc)
            {
                Log.Warn(exc, "Error comparing installed and need Raft Launcher version.");
            }

            // Reached when the registry has no version or either string is not a valid Version.
            return IsInstalledFunctions.IsInstalledFunc(pathToExe);
        }
        public Constants.InstallResult Uninstall()
        {
            return InstallFunctions.InstallSingleProcess("msiexec.exe", "/x" + MsiexecCommandParams + "/quiet");
        }

        public Constants.InstallResult Install(string path, string cmdLine)
        {
            return InstallFunctions.InstallSingleProcess(path, cmdLine);
        }

        /// <summary>
        /// Returns the empty string when nothing is found, which makes IsInstalled fall back to
        /// IsInstalledFunc.
        /// </summary>
        private string GetInstalledVersion()
        {
            string version = RegistryHelper.GetRaftVersion();
            if (version == string.Empty)
                Log.Warn("Can't find installed Raft Launcher.");
            else
                Log.Info("Raft Launcher is installed, ver.=" + version + ".");
            return version;
        }

        public string StartExecutablePath
        {
            get
            {
                return "msiexec.exe";
            }
        }

        public string InstallCommandLine
        {
            get
            {
                // Quiet even when setup is interactive.
                return "/i" + MsiexecCommandParams + " /quiet";
            }
        }

        public string RepairCommandLine
        {
            get
            {
                return "/famus" + MsiexecCommandParams + " /quiet";
            }
        }

        public string UninstallCommandLine
        {
            get
            {
                // Empty; Uninstall composes its own /x command.
                return "";
            }
        }
    }
}
