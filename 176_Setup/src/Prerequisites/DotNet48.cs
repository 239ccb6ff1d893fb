/*
 * Represents the .NET Framework 4.8 prerequisite. It checks whether 4.8 is present by reading the
 * Install and Release values under the NDP v4 Full registry key, and falls back to the shared
 * file-based check when that test fails. It installs by running the bundled redistributable with
 * quiet, no-restart switches.
 */
using System.IO;
using Microsoft.Win32;
using Setup.Helpers;

namespace Setup.Prerequisites
{
    public class DotNet48 : IPrerequisite
    {
        private const string Dotnet48InstallRegKey =
            @"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full";

        public string Id => "Dotnet48";
        public string StartExecutablePath => DistrPath;
        public string InstallCommandLine => @"/q /norestart";

        public string DistrPath =>
            Path.Combine(Constants.RedistExePath, "Redist", "Dotnet4.8",
                         "NDP48-x86-x64-AllOS-ENU.exe");

        public string RepairCommandLine => @"/q /norestart /repair";
        public string UninstallCommandLine => "";
        public SetupOSInfo.Platform Platform => SetupOSInfo.Platform.all;

        public Constants.InstallStatus IsInstalled(string pathToExe)
        {
            string installValue = RegistryHelper.GetRegStringValue(
                    Dotnet48InstallRegKey, "Install",
                    Program.CurrentOsInfo.CurrentPlatform);

            // Release is read straight from HKLM through Registry.GetValue, while Install goes
            // through the platform-aware helper. A missing key or value comes back as null, which
            // the `is int` test below rejects.
            object releaseValue = Registry.GetValue(
                    @"HKEY_LOCAL_MACHINE\" + Dotnet48InstallRegKey, "Release", null);

            // Installed only when the flag is the exact string "1" and the Release value is that
            // of 4.8 (528040) or later; anything else falls through to the fallback check.
            if (installValue == "1" && releaseValue is int && (int)releaseValue >= 528040)
            {
                return Constants.InstallStatus.Installed;
            }
            
            // Any failed registry test hands the decision to the shared IsInstalledFunc check on
            // pathToExe.
            return IsInstalledFunctions.IsInstalledFunc(pathToExe);
        }

        public Constants.InstallResult Install(string path, string cmdLine)
        {
            return InstallFunctions.InstallPathProcess(path, cmdLine);
        }

        public Constants.InstallResult Uninstall()
        {
            // Nothing is removed; the method just reports success.
            return Constants.InstallResult.Succsess;
        }
    }
}
