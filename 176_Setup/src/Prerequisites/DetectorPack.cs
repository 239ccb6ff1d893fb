using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.Deployment.WindowsInstaller;
using Microsoft.Win32;
using DRAREREX.Framework.BaseUtils.Logging;

using DRAREREX.Framework.BaseUtils.WindowsRegistry;

namespace Setup.Prerequisites
{	
	/// <summary>
	/// Пакет драйверов детекторов
	/// </summary>
	public abstract class DetectorPack : IPrerequisite
	{
		/// <summary>
		/// Параметры командной строки для запуска MSI
		/// </summary>
        public string MsiexecCommandParams
        {
            get
            {
                // Output shape: ` "<startup>\<DistrPath>" <LogOptions> "<TEMP>\DetectorPack
                // install.log" /norestart /quiet`. The leading space lets it follow "/i " or
                // "/famus" directly.
                return " \"" +
                    Path.Combine(Application.StartupPath, DistrPath) +
                    "\" " + Program.LogOptions + " \"" + _installLogFilePath + "\" /norestart /quiet";
            }
        }

        public abstract string Id { get; }

        public abstract string DistrPath { get; }

        public abstract SetupOSInfo.Platform Platform { get; }

        //Ключ реестра, по которому проверяем наличие установленных Detector Pack
        private string DetectorPackRegKey
        {
            get { return RegistryHelper.DETECTORPACK_REGKEY.SubPath; }
        }

        //Строка запуска процесса установки
        public string StartExecutablePath
        {
        	get { return "msiexec.exe";}
        }

        public string InstallCommandLine
        {
        	get { return "/i " + MsiexecCommandParams; }
        }

        public string RepairCommandLine
        {
            // No space after "/famus"; the separator comes from the leading space of
            // MsiexecCommandParams.
            get { return  "/famus" + MsiexecCommandParams; }
        }

        public string UninstallCommandLine
        {
        	get { return "";}
        }

		/// <summary>
		/// Проверка установленной версии
		/// </summary>
		public Constants.InstallStatus IsInstalled(string pathToExe)
		{
		    //Берём версию Detector Pack из msi
		    string needVersion = string.Empty;
		    try
		    {
                // The required version is the text after "v." in the MSI summary Subject, for
                // example "Pack v.2.1.0" gives "2.1.0". When "v." is absent, IndexOf gives -1 and
                // the whole Subject except its first character is taken.
                Database msi = new Database(pathToExe);
		        string subject = msi.SummaryInfo.Subject;
		        subject = subject.Substring(subject.IndexOf("v.") + 2);
		        if (!string.IsNullOrEmpty(subject))
                    needVersion = subject;
		    }
		    catch (Exception ex)
		    {
                Log.Error(ex, "Unable to get need detector pack version.");
		    }
		    
            //Получаем установленную версию Detector Pack, сравниваем с нужной
            //Ставим или нет в зависимости от результата
		    try
		    {
                string currentVersion = getInstalledVersion();
                if (!string.IsNullOrEmpty(currentVersion))
                {
                    Version currVer = new Version(currentVersion);
                    // If needVersion stayed empty, or either string is not a version, the
                    // constructor throws. The warning below is logged and the file-based check
                    // decides instead.
                    Version needVer = new Version(needVersion);
                    int compare = currVer.CompareTo(needVer);
                    if (compare < 0)
                        return Constants.InstallStatus.Oldversion;
                    else if (compare > 0)
                        return Constants.InstallStatus.Newerversion;
                    else
                        return Constants.InstallStatus.Installed;
                }
		    }
		    catch (Exception ex)
		    {
                Log.Warn(ex, "Error comparing installed and need detector Pack version.");
            }

		    // Reached when no installed version is found or when the comparison failed.
		    return IsInstalledFunctions.IsInstalledFunc(pathToExe);
		}
		
		/// <summary>
        /// Установка MSI, находящегося по указанному пути
        /// </summary>
		/// <param name="path">Путь к файлу</param>
        /// <param name="cmdLine">Параметры командной строки</param>
        /// <returns>Результат установки</returns>
        public Constants.InstallResult Install(string path, string cmdLine)
		{
			return InstallFunctions.InstallSingleProcess(path, cmdLine);
		}

        /// <summary>
        /// Пытаемся получить версию установленного Detector Pack
        /// </summary>
        /// <returns>
        /// Строка версии или пустая строка
        /// </returns>
        private string getInstalledVersion()
        {
            string detectorPackVersion = RegistryHelper.GetDetectorsVersion(); ;

            String keys = string.Join(", ", RegistryHelper.DetpackVendorSpecidifcKeys);
            Log.Info("We are going to look for " + keys);

            if (detectorPackVersion == string.Empty)
                Log.Warn("Can't find installed Driver Pack.");
            else
                Log.Info("Detector Pack is installed, ver.=" + detectorPackVersion + ".");

            return detectorPackVersion;
        }

        /// <summary>
        /// Удаление компоненты
        /// </summary>
        public Constants.InstallResult Uninstall()
        {
            return Constants.InstallResult.Succsess;
        }

        /// <summary>
        /// Evaluated once when the instance is created. If TEMP is unset, Path.Combine receives
        /// null and throws.
        /// </summary>
        private readonly string _installLogFilePath = Path.Combine(Environment.GetEnvironmentVariable("TEMP"), "DetectorPack install.log");
    }
}
