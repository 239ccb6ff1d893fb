/*
 * Describes the 64-bit Visual C++ 2010 runtime as an IPrerequisite, run from the bundled
 * redistributable with /q for both install and repair. IsInstalled judges the installed runtime by
 * the Version value under the x64 VCRedist registry key.
 */
using System.IO;
using System.Windows.Forms;
using Setup.Properties;


namespace Setup.Prerequisites
{
    public class VcRedist2010X64 : IPrerequisite
    {
        public const string Vcredist2010InstallRegKey = @"SOFTWARE\Microsoft\VisualStudio\10.0\VC\VCRedist\";

        #region IPrerequisites Members


        public string Id
        {
            get { return "Redist2010_x64"; }
        }

        public string StartExecutablePath { get { return DistrPath; } }

        public string InstallCommandLine
        {
            get { return "/q"; }
        }

        public string DistrPath
        {
            get { return Path.Combine(Constants.RedistExePath, "Redist", "VC2010", "x64", "vcredist_x64.exe"); }
        }

        public string RepairCommandLine
        {
            get { return InstallCommandLine; }
        }

        public string UninstallCommandLine { get { return ""; } }
        public SetupOSInfo.Platform Platform
        {
            get { return SetupOSInfo.Platform.amd64; }
        }

        public Constants.InstallStatus IsInstalled(string pathToExe)
        {
            const string check10Path = @"SOFTWARE\Microsoft\VisualStudio\10.0\VC\VCRedist\x64";
            string version = Helpers.RegistryHelper.GetRegStringValue(check10Path, "Version", SetupOSInfo.Platform.x86);

            if (string.IsNullOrEmpty(version))
            {
                // Without a Version value, the check falls back to
                // IsInstalledFunctions.IsInstalledFunc on the given path.
                return IsInstalledFunctions.IsInstalledFunc(pathToExe);
            }
            // Leading and trailing v characters are stripped before parsing, and only the build
            // part is compared with 30319. Example: v10.0.30319.01 parses as 10.0.30319.1, whose
            // build is 30319, so the result is Installed. A build of 40000 gives Newerversion, and
            // a lower one gives Oldversion. A value that still fails to parse throws to the
            // caller.
            var vczxRedistVersion = new System.Version(version.Trim('v'));

            if (vczxRedistVersion.Build > 30319)
            {
                return Constants.InstallStatus.Newerversion;
            }
            if (vczxRedistVersion.Build == 30319)
            {
                return Constants.InstallStatus.Installed;
            }
            return Constants.InstallStatus.Oldversion;
        }

        public Constants.InstallResult Install(string path, string cmdLine)
        {
            // The redistributable runs from the given path with the given switches through
            // InstallFunctions.InstallPathProcess.
            return InstallFunctions.InstallPathProcess(path, cmdLine);
        }

        public Constants.InstallResult Uninstall()
        {
            // Nothing is removed; uninstall always reports success.
            return Constants.InstallResult.Succsess;
        }
        #endregion
    }
}
