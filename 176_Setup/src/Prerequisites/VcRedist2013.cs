/*
 * Describes the Visual C++ 2013 runtime in two IPrerequisite classes, one declaring the x86
 * platform and one declaring amd64. Each runs its bundled redistributable with /q for both install
 * and repair. Each detects an existing runtime through IsInstalledFunctions.IsInstalledByRegKey,
 * reading the Version value of its own Runtimes registry key. In both classes, Uninstall removes
 * nothing and reports success.
 */
using System.IO;
using System.Windows.Forms;
using Setup.Properties;

namespace Setup.Prerequisites
{

    public class VcRedist2013X86 : IPrerequisite
    {
        private const string Vcredist2013InstallRegKey = @"SOFTWARE\Microsoft\VisualStudio\12.0\VC\Runtimes\x86";

        #region IPrerequisites Members

        public string Id
        {
            get { return "vcredist2013_x86"; }
        }

        public string DistrPath
        {
            get
            {
                return Path.Combine(Constants.RedistExePath, "Redist", "VC2013", "x86", "vcredist_x86.exe");
            }
        }

        public string InstallCommandLine
        {
            get { return "/q"; }
        }

        public Constants.InstallStatus IsInstalled(string pathToExe)
        {
            // The x86 Runtimes key and its Version value go to the shared registry check, together
            // with the given path.
            return IsInstalledFunctions.IsInstalledByRegKey(Vcredist2013InstallRegKey, "Version", pathToExe, SetupOSInfo.Platform.x86);
        }

        public Constants.InstallResult Install(string path, string cmdLine)
        {
            // The redistributable runs from the given path with the given switches through
            // InstallFunctions.InstallPathProcess.
            return InstallFunctions.InstallPathProcess(path, cmdLine);
        }

        public string StartExecutablePath { get { return DistrPath; } }
        public string RepairCommandLine { get { return InstallCommandLine; } }
        public string UninstallCommandLine { get { return ""; } }
        public SetupOSInfo.Platform Platform
        {
            get { return SetupOSInfo.Platform.x86; }
        }

        public Constants.InstallResult Uninstall()
        {
            return Constants.InstallResult.Succsess;
        }
        #endregion
    }
    /// <summary>
    /// The 64-bit counterpart uses the same switches and check, but with its own x64 Runtimes key,
    /// its own package folder and the amd64 platform.
    /// </summary>
    public class VcRedist2013X64 : IPrerequisite
    {
        private const string Vcredist2013InstallRegKey = @"SOFTWARE\Microsoft\VisualStudio\12.0\VC\Runtimes\x64";

        #region IPrerequisites Members

        public string Id
        {
            get { return "vcredist2013_x64"; }
        }

        public string DistrPath
        {
            get
            {
                return Path.Combine(Constants.RedistExePath, "Redist", "VC2013", "x64", "vcredist_x64.exe");
            }
        }

        public string InstallCommandLine
        {
            get { return "/q"; }
        }

        public Constants.InstallStatus IsInstalled(string pathToExe)
        {
            // Reads the Version value of the x64 Runtimes key for the same shared check, passing
            // the given path along.
            return IsInstalledFunctions.IsInstalledByRegKey(Vcredist2013InstallRegKey, "Version", pathToExe, SetupOSInfo.Platform.x86);
        }

        public Constants.InstallResult Install(string path, string cmdLine)
        {
            // The redistributable runs from the given path with the given switches through
            // InstallFunctions.InstallPathProcess.
            return InstallFunctions.InstallPathProcess(path, cmdLine);
        }

        public string StartExecutablePath { get { return DistrPath; } }
        public string RepairCommandLine { get { return InstallCommandLine; } }
        public string UninstallCommandLine { get { return ""; } }
        public SetupOSInfo.Platform Platform
        {
            get { return SetupOSInfo.Platform.amd64; }
        }

        public Constants.InstallResult Uninstall()
        {
            return Constants.InstallResult.Succsess;
        }
        #endregion
    }
}
