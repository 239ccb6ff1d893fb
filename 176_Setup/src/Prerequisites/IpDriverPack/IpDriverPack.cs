/*
 * Base class for driver pack prerequisites. Subclasses supply the MSI path, id and platform, and
 * this class builds the msiexec command lines, decides the install status and runs the installer.
 * IsInstalled reads the target version from the package's summary subject, reads the installed
 * version from the registry through RegistryHelper, and compares the two. Install and Uninstall
 * first stop a Windows service and matching processes, then hand off to
 * InstallFunctions.InstallSingleProcess.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.BaseUtils.WindowsRegistry;
using Microsoft.Deployment.WindowsInstaller;
using System.ServiceProcess;

namespace Setup.Prerequisites.IpDriverPack
{
    public abstract class IpDriverPack : IPrerequisite
    {
        /// <summary>
        /// Target version used when the package subject cannot be read or yields nothing.
        /// </summary>
        private const string IpDriverPackCurrentVer = "3.2.3.0";

        public abstract string DistrPath { get; }

        public abstract string Id { get; }

        public abstract SetupOSInfo.Platform Platform { get; }

        public string MsiexecCommandParams
        {
            get
            {
                // Built from the quoted MSI path under the startup folder, the log options
                // followed by the quoted log path, and /norestart. The trailing space lets callers
                // append further switches directly, as Uninstall does with "/quiet".
                return " \"" + Path.Combine(Application.StartupPath, DistrPath) + "\" " + Program.LogOptions + " \"" + Constants.InstallLogFilePath + "\" /norestart ";
            }
        }

        private string IPDriverPackRegKey
        {
            get
            {
                return RegistryHelper.DRIVERPACK_REGKEY.SubPath;
            }
        }

        /// <summary>
        /// Returns Oldversion, Newerversion or Installed from the comparison; when the registry has
        /// no version or parsing fails, the result comes from IsInstalledFunctions.IsInstalledFunc
        /// instead.
        /// </summary>
        public Constants.InstallStatus IsInstalled(string pathToExe)
        {
            string actualVersion = IpDriverPackCurrentVer;

            try
            {
                var db = new Database(pathToExe);
                var packageSubject = db.SummaryInfo.Subject; //0.9.41v.5.4.2.40
                // A null subject throws here and is caught below, which leaves the constant in
                // place.
                packageSubject = packageSubject.Substring(packageSubject.IndexOf("v.") + 2); //5.4.2.40

                if (!string.IsNullOrEmpty(packageSubject))
                    actualVersion = packageSubject;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Unable to get need driver pack version.");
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
                Log.Warn(exc, "Error comparing installed and need Driver Pack version.");
            }

            return IsInstalledFunctions.IsInstalledFunc(pathToExe);
        }

        public Constants.InstallResult Uninstall()
        {
            StopNgpService();
            StopProcess("Zoobla");
            // Uninstall is always silent and writes to the same log file as installing.
            return InstallFunctions.InstallSingleProcess("msiexec.exe", "/x" + MsiexecCommandParams + "/quiet");
        }

        public Constants.InstallResult Install(string path, string cmdLine)
        {
            StopNgpService();
            StopProcess("Zoobla");
            return InstallFunctions.InstallSingleProcess(path, cmdLine);
        }

        private string GetInstalledVersion()
        {
            string driverpackInstalled = RegistryHelper.GetDriversVersion();
            // Used only for the log line that follows.
            var driverpackInstalledVersions = RegistryHelper.DrvpackVendorSpecidifcKeys;
            var row =
                $@"We are going to look for { string.Join(", ", driverpackInstalledVersions) }";
            Log.Info(row);

            // An empty string means not found, which IsInstalled treats as having no registry
            // version.
            if (driverpackInstalled == string.Empty)
                Log.Warn("Can't find installed Driver Pack.");
            else
                Log.Info("Driver Pack is installed, ver.=" + driverpackInstalled + ".");

            return driverpackInstalled;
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
                // Shows the installer UI unless setup runs silently.
                return "/i" + MsiexecCommandParams + (Program.IsSilentInstall ? " /quiet" : "");
            }
        }

        public string RepairCommandLine
        {
            get
            {
                // Repairs with msiexec /f and options a, m, u and s: it reinstalls all files and
                // rewrites machine and user registry entries and shortcuts, always without UI.
                return "/famus" + MsiexecCommandParams + " /quiet";
            }
        }

        public string UninstallCommandLine
        {
            get
            {
                // Empty; Uninstall builds its own /x command line instead of using this.
                return "";
            }
        }

        /// <summary>
        /// Any failure, including a missing service or the 60-second wait running out, is caught
        /// and logged at Info level, and the method returns normally.
        /// </summary>
        public void StopNgpService()
        {
            try
            {
                var sc = new ServiceController("NGP_Host_Service");
                Log.Info("Service NGP_Host_Service found. Trying to stop it...");
                if (!sc.Status.Equals(ServiceControllerStatus.Stopped))
                {
                    Log.Info("Service is running.");
                    sc.Stop();
                    Log.Info("Service stop started.");
                    TimeSpan timeout = TimeSpan.FromMilliseconds(60000);
                    sc.WaitForStatus(ServiceControllerStatus.Stopped, timeout);
                    Log.Info("Service stopped successfully.");
                }
                else
                {
                    Log.Info("Service is not running.");
                }
            }
            catch (Exception ex)
            {
                Log.Info("Unable to stop service due to exception: " + ex.Message);
            }
        }

        /// <summary>
        /// Kills every process with this name and waits up to 5 seconds for each one; a
        /// Win32Exception, such as one from lacking rights, is logged and the loop moves on.
        /// </summary>
        private void StopProcess(string processName)
        {
            Process[] RunningProcesses = Process.GetProcessesByName(processName);
            foreach (var process in RunningProcesses)
            {
                try
                {
                    process.Kill();
                    process.WaitForExit(5000);
                }
                catch (Win32Exception)
                {
                    Log.Error("Process " + processName + " is running, but can't be terminated");
                }
                catch (InvalidOperationException)
                {
                    //already terminated
                }
            }
        }
    }
}
