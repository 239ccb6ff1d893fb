/*
 * Describes the 64-bit Visual C++ 2008 runtime as an IPrerequisite whose declared platform is
 * amd64. The bundled redistributable is itself the executable, run with /q for both install and
 * repair.
 */
using System.IO;
using System.Windows.Forms;
using Setup.Properties;


namespace Setup.Prerequisites
{
    public class VcRedist2008X64 : IPrerequisite
    {
        #region Const

        private const string Vcredist2008X64InstallRegKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{8220EEFE-38CD-377E-8595-13398D740ACE}";

        #endregion

        #region IPrerequisites Members


        public string Id
        {
            get { return "Redist2008_x64"; }
        }

        public string StartExecutablePath { get { return DistrPath; } }

        public string InstallCommandLine
        {
            get { return "/q"; }
        }

        public string DistrPath
        {
            get { return Path.Combine(Constants.RedistExePath, "Redist", "VC2008", "x64", "vcredist_x64.EXE"); }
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
            // Detection is delegated to IsInstalledFunctions.IsInstalledByRegKey, passing this
            // package's uninstall key, its DisplayVersion value, the given path and the amd64
            // platform.
            return IsInstalledFunctions.IsInstalledByRegKey(Vcredist2008X64InstallRegKey, "DisplayVersion", pathToExe, SetupOSInfo.Platform.amd64);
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
