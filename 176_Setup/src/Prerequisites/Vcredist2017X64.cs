/*
 * Describes the 64-bit Visual C++ 2017 runtime prerequisite: a package path rooted at
 * Constants.RedistExePath, a quiet "/q" install switch, and a registry-based installed check.
 * Install runs the package as a process through InstallFunctions.
 */
using System.IO;
using Microsoft.Win32;

namespace Setup.Prerequisites
{
	public class VcRedist2017X64 : IPrerequisite
	{
		private const string Vcredist2017InstallRegKey = @"SOFTWARE\Microsoft\VisualStudio\14.0\VC\Runtimes\x64";

		public string Id => "vcredist2017_x64";
		public string DistrPath => Path.Combine(Constants.RedistExePath, "Redist", "VC2017", "x64", "vc_redist.x64.exe");
		public string InstallCommandLine => "/q";

		/// <summary>
		/// Installed state comes from the "Version" value under the runtime registry key, with the
		/// given path passed along.
		/// </summary>
		public Constants.InstallStatus IsInstalled(string pathToExe) =>
			IsInstalledFunctions.IsInstalledByRegKey(Vcredist2017InstallRegKey, "Version", pathToExe, SetupOSInfo.Platform.x86);

		public Constants.InstallResult Install(string path, string cmdLine) =>
			InstallFunctions.InstallPathProcess(path, cmdLine);

		/// <summary>
		/// Repair starts the same package with the same quiet switch.
		/// </summary>
		public string StartExecutablePath => DistrPath;
		public string RepairCommandLine => InstallCommandLine;
		public string UninstallCommandLine => "";
		public SetupOSInfo.Platform Platform => SetupOSInfo.Platform.amd64;

		public Constants.InstallResult Uninstall() => Constants.InstallResult.Succsess;
	}
}
