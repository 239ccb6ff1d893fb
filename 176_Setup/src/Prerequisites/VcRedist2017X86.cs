/*
 * Describes the 32-bit Visual C++ runtime shipped in the VC2017 folder as an IPrerequisite whose
 * declared platform is x86. It runs the bundled vc_redist.x86.exe with /q for both install and
 * repair.
 */
using System.IO;
using System.Windows.Forms;
using Setup.Properties;

namespace Setup.Prerequisites
{
    public class VcRedist2017X86 : IPrerequisite
    {
        private const string Vcredist2017InstallRegKey = @"SOFTWARE\Microsoft\VisualStudio\14.0\VC\Runtimes\x86";

        #region IPrerequisites Members

        public string Id
        {
            get { return "vcredist2017_x86"; }
        }

        public string DistrPath
        {
            get
            {
                return Path.Combine(Constants.RedistExePath, "Redist", "VC2017", "x86", "vc_redist.x86.exe");
            }
        }

        public string InstallCommandLine
        {
            get { return "/q"; }
        }

        public Constants.InstallStatus IsInstalled(string pathToExe)
        {
            // Detection reads the Version value under the 14.0 x86 Runtimes key through
            // IsInstalledFunctions.IsInstalledByRegKey, passing the given path.
            return IsInstalledFunctions.IsInstalledByRegKey(Vcredist2017InstallRegKey, "Version", pathToExe, SetupOSInfo.Platform.x86);
        }

        public Constants.InstallResult Install(string path, string cmdLine)
        {
            // The redistributable runs from the given path with the given switches.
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
            // Nothing is removed; uninstall always reports success.
            return Constants.InstallResult.Succsess;
        }
        #endregion
    }
}
