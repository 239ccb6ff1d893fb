/*
 * Represents the x64 Visual C++ runtime prerequisite. It compares the Version value under the VC
 * 14.0 RuntimeAdditional key in HKLM with the installer's file version, and falls back to the
 * shared check when either is missing. Install runs the bundled vc_redist quietly and treats exit
 * code 1638 as success.
 */
using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;

namespace Setup.Prerequisites
{
    public class VcRedistLatest : IPrerequisite
    {
        private const string Vcredist2015_2022InstallRegKey = @"SOFTWARE\Microsoft\DevDiv\VC\Servicing\14.0\RuntimeAdditional";

        public string Id => "vcredist2017_2026_x64";

        public string DistrPath => Path.Combine(Constants.RedistExePath, "Redist", "VC2017-VC2026", "x64", "vc_redist.x64.exe");

        public string InstallCommandLine => "/q /norestart";

        public Constants.InstallStatus IsInstalled(string pathToExe)
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(Vcredist2015_2022InstallRegKey))
            {
                if (key != null)
                {
                    // Get the installed version
                    string installedVersion = key.GetValue("Version")?.ToString();

                    if (!string.IsNullOrEmpty(installedVersion))
                    {
                        // Get the version of the distributive
                        FileVersionInfo distVersionInfo = FileVersionInfo.GetVersionInfo(pathToExe);
                        if (!string.IsNullOrEmpty(distVersionInfo.FileVersion))
                        {
                            // Comparing versions
                            Version install = new Version(distVersionInfo.FileMajorPart, distVersionInfo.FileMinorPart, distVersionInfo.FileBuildPart);
                            Version installed = new Version(installedVersion);

                            // The operands are bundled-versus-installed, so a positive result
                            // means the installed copy is older.
                            int cmpResult = install.CompareTo(installed);
                            if (cmpResult > 0)
                                return Constants.InstallStatus.Oldversion;
                            else if (cmpResult < 0)
                                return Constants.InstallStatus.Newerversion;
                            else if (cmpResult == 0)
                                return Constants.InstallStatus.Installed;

                        }
                    }
                }
            }

            // Reached when the key, its Version value or the file version is missing.
            return IsInstalledFunctions.IsInstalledFunc(pathToExe);
        }

        public Constants.InstallResult Install(string path, string cmdLine)
        {
            Constants.InstallResult retVal = InstallFunctions.InstallPathProcess(path, cmdLine);

            // LastExitCode is the static value left by the InstallPathProcess call above; code
            // 1638 overrides whatever result that call returned.
            if (InstallFunctions.LastExitCode == 1638)
                return Constants.InstallResult.Succsess;

            return retVal;
        }

        public string StartExecutablePath => DistrPath;

        public string RepairCommandLine => InstallCommandLine;
        public string UninstallCommandLine => "";
        public SetupOSInfo.Platform Platform => SetupOSInfo.Platform.amd64;

        public Constants.InstallResult Uninstall()
        {
            // Nothing is removed; the method just reports success.
            return Constants.InstallResult.Succsess;
        }
    }
}
