namespace Setup.Prerequisites
{
    /// <summary>
    /// A component the setup finds, installs, repairs or removes; ComponentsInfo maps the IDs of the
    /// installation table's rows to them.
    /// </summary>
    public interface IPrerequisite
    {
        string Id { get; }
        /// <summary>The package or installer the setup carries for it.</summary>
        string DistrPath { get; }
        /// <summary>The program that installs it, run with InstallCommandLine or RepairCommandLine.</summary>
        string StartExecutablePath { get; }
        string InstallCommandLine { get; }
        string RepairCommandLine { get; }
        Constants.InstallStatus IsInstalled(string pathToExe);
        Constants.InstallResult Install(string path, string cmdLine);
        Constants.InstallResult Uninstall();
    }
}
