using System;
using System.IO;
using System.Windows.Forms;
using Setup.Helpers;

namespace Setup
{
	public class IsInstalledFunctions
	{
        /// <summary>
        /// IsInstalledFunc - проверяет наличие дистрибутива компонента
        /// </summary>
        /// <param name="pathToExe">Полное имя файла</param>
        /// <returns>Nodistr, если файла нет в дистрибутиве, в противном случае Absent</returns>
        public static Constants.InstallStatus IsInstalledFunc(String pathToExe)
        {
            if (!(String.IsNullOrEmpty(pathToExe)))
            {
                if (!File.Exists(Path.Combine(Application.StartupPath, pathToExe)))
                    return Constants.InstallStatus.Nodistr;//Дистрибутива нет в сетапе
            }

            return Constants.InstallStatus.Absent;//пакет не установлен
        }

        /// <summary>
        /// The registry check comes first, so an installed component reports Installed even when
        /// its distribution file is missing.
        /// </summary>
        public static Constants.InstallStatus IsInstalledByRegKey(string regKeyName, string regKeyValueName, string pathToExe, SetupOSInfo.Platform platform)
        {
            if (RegistryHelper.IsRegKeyExists(regKeyName, regKeyValueName, platform))
            {
                return Constants.InstallStatus.Installed;
            }
            else
            {
                return IsInstalledFunc(pathToExe);
            }
        }
	}
}
