/*
 * Describes the 64-bit Visual C++ 2015-2022 redistributable as an IPrerequisite: where its
 * installer lives, how to tell from the registry whether it is present, and how to run it quietly.
 * Install runs the installer and then reads the exit code that InstallFunctions keeps.
 */
namespace Setup.Prerequisites
{
    /// <summary>
    /// Класс реализует пререквизит Visual C++ 2015-2022 для архитектуры x64.
    /// </summary>
    public class VcRedist2015_2022X64 : IPrerequisite
    {
        /// <summary>
        /// Uninstall entry in the registry whose DisplayVersion value IsInstalled checks.
        /// </summary>
        private const string Vcredist2015_2022InstallRegKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\{2aaf1df0-eb13-4099-9992-962bb4e596d1}";

        /// <inheritdoc />
        public string Id { get { return "vcredist2015_2022_x641"; } }

        /// <inheritdoc />
        public string DistrPath { get { return System.IO.Path.Combine(Constants.RedistExePath, "Redist", "VC2015-VC2022", "x64", "vc_redist.x64.exe"); } }

        /// <inheritdoc />
        public string InstallCommandLine { get { return "/q /norestart"; } }

        /// <inheritdoc />
        public Constants.InstallStatus IsInstalled(string pathToExe)
        {
            // Passes the x86 registry view, not the amd64 value returned by Platform.
            return IsInstalledFunctions.IsInstalledByRegKey(Vcredist2015_2022InstallRegKey, "DisplayVersion", pathToExe, SetupOSInfo.Platform.x86);
        }

        /// <inheritdoc />
        public Constants.InstallResult Install(string path, string cmdLine)
        {
            Constants.InstallResult result = InstallFunctions.InstallPathProcess(path, cmdLine);
            // LastExitCode is read right after InstallPathProcess, so it belongs to this run; exit
            // code 1638 counts as success whatever result says.
            if (InstallFunctions.LastExitCode == 1638)
            {
                return Constants.InstallResult.Succsess;
            }

            return result;
        }

        /// <inheritdoc />
        public string StartExecutablePath { get { return this.DistrPath; } }

        /// <inheritdoc />
        public string RepairCommandLine{ get { return this.InstallCommandLine; }  }

        /// <inheritdoc />
        public string UninstallCommandLine{ get { return ""; }  }

        /// <inheritdoc />
        public SetupOSInfo.Platform Platform { get { return SetupOSInfo.Platform.amd64; } }

        /// <inheritdoc />
        public Constants.InstallResult Uninstall()
        {
            // No uninstaller is run; success is returned straight away.
            return Constants.InstallResult.Succsess;
        }
    }
}
