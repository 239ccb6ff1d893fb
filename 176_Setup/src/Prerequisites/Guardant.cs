/*
 * Checks for and installs a vendor driver package as an IPrerequisite through msiexec, and leaves
 * the package path, Id and target platform to subclasses. IsInstalled reads the creation date from
 * the MSI's summary information and looks up the driver version tied to that date. It then
 * compares that version with the major and build numbers read from the registry. If either read
 * fails, it falls back to IsInstalledFunctions.IsInstalledFunc. Uninstall does nothing and reports
 * success.
 */
using System;
using System.Collections.Generic;
using Setup.Properties;

namespace Setup.Prerequisites
{
    public abstract class Guardant : IPrerequisite
    {
        #region Static

        private const string GuardantInstallRegKey = @"SOFTWARE\Aktiv\Guardant\Drivers";

        /// <summary>
        /// Maps an MSI creation date to the driver version that package carries. IsInstalled looks
        /// keys up by date alone, so each key must have a zero time of day.
        /// </summary>
        private static Dictionary<DateTime, Version> _guardantDict = new Dictionary<DateTime, Version>
        {
            { new DateTime(1999, 6, 21), new Version("1360.85") },
            { new DateTime(2018, 7, 13), new Version("1792.206") },
            { new DateTime(2021, 12, 24), new Version("1792.215") }
        };

        #endregion

        #region IPrerequisites Members

        public abstract string Id { get; }

        public abstract string DistrPath { get; }
        public abstract SetupOSInfo.Platform Platform { get; }
        public string StartExecutablePath { get { return "msiexec.exe"; } }

        public string InstallCommandLine
        {
            // The package path is resolved against the setup's start folder, or kept unchanged if
            // DistrPath is already absolute. It is quoted so spaces survive, and the package
            // installs silently without a reboot.
            get { return "/i \"" + System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, DistrPath) + "\" /quiet /norestart"; }
        }

        public string RepairCommandLine
        {
            // The /f switch with flags a, m, u and s reinstalls the same package: it forces all
            // files and rewrites machine and user registry entries and shortcuts.
            get { return "/famus \"" + System.IO.Path.Combine(System.Windows.Forms.Application.StartupPath, DistrPath) + "\" /quiet /norestart"; }
        }

        public string UninstallCommandLine { get { return ""; } }

        public Constants.InstallStatus IsInstalled(string pathToMsi)
        {
            var installCreateTime = new DateTime();
            try
            {
                // Only the date part is kept, so it can match the midnight keys of _guardantDict.
                // An unreadable or missing package lands in the catch and uses the generic check.
                installCreateTime = new Microsoft.Deployment.WindowsInstaller.Database(pathToMsi).SummaryInfo.CreateTime.Date;
            }
            catch (Exception ex)
            {
                DRAREREX.Framework.BaseUtils.Logging.Log.Error(ex, "Unable to get need guardant version.");
                return IsInstalledFunctions.IsInstalledFunc(pathToMsi);
            }

            Version installedVer;
            if (tryGetInstalledVersion(out installedVer))
            {
                int needCmp;
                Version needVer;
                // A date with no table entry counts as -1, so any installed driver is then
                // reported as Oldversion. Example: the registry gives 1792.206 and the table wants
                // 1792.215, so CompareTo is negative and the result is Oldversion. An exact match
                // gives Installed.
                needCmp = _guardantDict.TryGetValue(installCreateTime, out needVer) ? installedVer.CompareTo(needVer) : -1;
                if (needCmp < 0) 
                {
                    return Constants.InstallStatus.Oldversion;
                }
                if (needCmp > 0)
                {
                    return Constants.InstallStatus.Newerversion;
                }
                return Constants.InstallStatus.Installed;
            }
            return IsInstalledFunctions.IsInstalledFunc(pathToMsi);
        }

        public Constants.InstallResult Install(string path, string cmdLine)
        {
            return InstallFunctions.InstallSingleProcess(path, cmdLine);
        }

        //Определяем текущую установленную версию Guardant драйверов
        private bool tryGetInstalledVersion(out Version installedVer)
        {
            installedVer = null;
            var val = string.Join(", ", DRAREREX.Framework.BaseUtils.WindowsRegistry.RegistryHelper.GuardantVendorSpecidifcKeys);
            DRAREREX.Framework.BaseUtils.Logging.Log.Info("We found the version here " + val);
            int majorVersion;
            int minorVersion;
            // Both the version and build strings must parse as integers. A missing or non-numeric
            // value in either leaves installedVer null and returns false, so IsInstalled falls
            // back to the generic check.
            if (int.TryParse(DRAREREX.Framework.BaseUtils.WindowsRegistry.RegistryHelper.GetGuardantsVersion(), out majorVersion) &&
                int.TryParse(DRAREREX.Framework.BaseUtils.WindowsRegistry.RegistryHelper.GetGuardantsBuild(), out minorVersion))
            {
                installedVer = new Version(majorVersion, minorVersion);
                DRAREREX.Framework.BaseUtils.Logging.Log.Info(string.Format("Guardant version {0} is installed",installedVer));
                return true;
            }
            DRAREREX.Framework.BaseUtils.Logging.Log.Warn("Can't find installed Guardant.");
            return false;
        }

        public Constants.InstallResult Uninstall()
        {
            return Constants.InstallResult.Succsess;
        }

        #endregion
    }
}
