/*
 * Describes the 32-bit Visual C++ 2008 runtime as an IPrerequisite whose declared platform is x86.
 * The bundled redistributable is itself the executable, run with /q for both install and repair.
 */
using System.IO;
using System.Windows.Forms;
using Setup.Properties;


namespace Setup.Prerequisites
{
    public class VcRedist2008X86 : IPrerequisite
    {
        #region Const

        private const string Vcredist2008InstallRegKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{9A25302D-30C0-39D9-BD6F-21E6EC160475}";

        #endregion

        #region IPrerequisites Members


        public string Id
        {
            get { return "Redist2008_x86"; }
        }

        public string StartExecutablePath { get { return DistrPath; } }

        public string InstallCommandLine
        {
            get { return "/q"; }
        }

        public string DistrPath
        {
            get { return Path.Combine(Constants.RedistExePath, "Redist", "VC2008", "x86", "vcredist_x86.EXE"); }
        }

        public string RepairCommandLine
        {
            get { return InstallCommandLine; }
        }

        public string UninstallCommandLine { get { return ""; } }
        public SetupOSInfo.Platform Platform
        {
            get { return SetupOSInfo.Platform.x86; }
        }

        public Constants.InstallStatus IsInstalled(string pathToExe)
        {
            // Detection is delegated to IsInstalledFunctions.IsInstalledByRegKey, passing this
            // package's uninstall key, its DisplayVersion value, the given path and the x86
            // platform.
            return IsInstalledFunctions.IsInstalledByRegKey(Vcredist2008InstallRegKey, "DisplayVersion", pathToExe, SetupOSInfo.Platform.x86);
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
