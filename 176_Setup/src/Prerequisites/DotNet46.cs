using System.IO;
using Microsoft.Win32;
using Setup.Helpers;

namespace Setup.Prerequisites
{	
	/// <summary>
	/// Установочный файл компоненты Dotnet 4.6 от Microsoft
	/// </summary>
	public class DotNet46 : IPrerequisite
	{
        private const string Dotnet46InstallRegKey = @"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full";

		public string Id
		{
			get { return "Dotnet46"; }
		}

		public string StartExecutablePath
		{
			get { return DistrPath; }
		}

		public string InstallCommandLine
		{
			get { return "/q /norestart"; }
		}

		public string DistrPath
		{
			// The bundled offline installer lives under "<RedistExePath>\Redist\Dotnet4.6".
			get { return Path.Combine(Constants.RedistExePath, "Redist", "Dotnet4.6", "NDP461-KB3102436-x86-x64-AllOS-ENU.exe"); }
		}

		public string RepairCommandLine
		{
			get { return "/q /norestart /repair";}
		}

		public string UninstallCommandLine
		{
			get { return "";}
		}
		
		public SetupOSInfo.Platform Platform
		{
			get { return SetupOSInfo.Platform.all;}
		}
		
		/// <summary>
		/// Проверка установленной версии
		/// </summary>
		public Constants.InstallStatus IsInstalled(string pathToExe)
		{
            // The "Install" value is read under the v4\Full key in the view of the current OS
            // platform. Only "1" together with a "Release" of at least 393295 (4.6) counts as installed.
            string dotnetInstalled = RegistryHelper.GetRegStringValue(Dotnet46InstallRegKey, "Install", Program.CurrentOsInfo.CurrentPlatform);
            string dotnetRelease = RegistryHelper.GetRegStringValue(Dotnet46InstallRegKey, "Release", Program.CurrentOsInfo.CurrentPlatform);
            int release;
			if (dotnetInstalled == "1" && int.TryParse(dotnetRelease, out release) && release >= 393295)
			{
				return Constants.InstallStatus.Installed;
			}

			// A missing key, a value other than "1" or an older release falls back to the file-based check.
			return IsInstalledFunctions.IsInstalledFunc(pathToExe);
		}

        /// <summary>
        /// Установка компоненты, находящейся по указанному пути
        /// </summary>
		/// <param name="path">Путь к файлу</param>
        /// <param name="cmdLine">Параметры командной строки</param>
        /// <returns>Результат установки</returns>
        public Constants.InstallResult Install(string path, string cmdLine)
		{
			return InstallFunctions.InstallPathProcess(path, cmdLine);
		}

        /// <summary>
        /// Удаление компоненты
        /// </summary>
        public Constants.InstallResult Uninstall()
		{
			return Constants.InstallResult.Succsess;
		}
	}
}
