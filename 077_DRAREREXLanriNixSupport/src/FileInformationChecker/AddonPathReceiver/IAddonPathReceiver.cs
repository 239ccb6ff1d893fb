using System.Collections.Generic;
using Microsoft.Win32;

namespace DRAREREX.LanriNix.Support.FileInformationChecker.AddonPathReceiver
{
    /// <summary>
    /// Интерфейс для получения путей к файлам от доп. платформ с помощью прохода по ключу реестра:
    /// HKEY_LOCAL_MACHINE\SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall
    /// </summary>
    public interface IAddonPathReceiver
    {
        /// <summary>
        /// Получить пути к исполняемым файлам доп. платформы из ключа реестра
        /// </summary>
        /// <param name="registryKey"> Ключ реестра </param>
        /// <returns> Пути к исполняемым файлам с расширениями exe и dll </returns>
        IEnumerable<string> ReceiverForm(RegistryKey registryKey);
    }
}
