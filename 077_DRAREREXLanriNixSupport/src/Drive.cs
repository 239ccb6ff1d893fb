using System;
using System.Collections;
using System.IO;
using System.Runtime.InteropServices;

namespace DRAREREX.LanriNix.Support
{
    #region Перечисление DriveType. Тип устройства

    /// <summary>
    /// Members follow the order of the codes returned by the Windows GetDriveType function, which
    /// are read directly as this enum. Reordering or inserting members would misclassify drives.
    /// </summary>
    public enum DriveType
    {
        /// <summary>Устройство неизвестно</summary>
        Unknown,

        /// Устройства нет
        NotRootDir,

        /// Сменного типа
        Removable,

        /// Жесткий диск
        Fixed,

        /// Сетевой диск
        Remote,

        /// CD-диск
        CDROM,

        /// Диск ОЗУ
        RamDisk,
    }

    #endregion

    public class Drive
    {
        #region Импорт функций GetDriveType

        /// <summary>
        /// The native return code is mapped straight onto DriveType, so the enum values must stay
        /// aligned with it.
        /// </summary>
        [DllImport("kernel32", CharSet = CharSet.Auto)]
        public static extern DriveType GetDriveType(string rootPath);

        #endregion

        #region Член - функция GetDrives. Определяет доступные типы устройств

        public static System.String[] GetDrives()
        {
            return Directory.GetLogicalDrives();
        }


        /// <summary>
        /// Returns the logical drives whose type is any of driveTypes, in GetLogicalDrives order.
        /// An empty driveTypes array gives an empty result.
        /// </summary>
        public static System.String[] GetDrives(DriveType[] driveTypes)
        {
            // Список найденных устройств
            ArrayList arlAssignedDrives = new ArrayList();

            // Массив всех найденных устройств
            string[] arrDrives = Directory.GetLogicalDrives();

            // Тип очередного устройства
            DriveType typeDrive;

            foreach (string strDriveName in arrDrives)
            {
                // Определим тип устройства
                typeDrive = GetDriveType(strDriveName);

                // Есть искомое - добавляем его в список результатов
                foreach (DriveType findType in driveTypes)
                {
                    if (typeDrive == findType)
                    {
                        arlAssignedDrives.Add(strDriveName);
                        // Stops at the first match, so a drive is added once even if its type
                        // appears twice in driveTypes.
                        break;
                    }
                }
            }
            return (string[])arlAssignedDrives.ToArray(typeof(string));
        } 

        public static System.String[] GetDrives(DriveType driveType)
        {
            // Список найденных устройств
            ArrayList arlAssignedDrives = new ArrayList();

            // Массив всех найденных устройств
            string[] arrDrives = Directory.GetLogicalDrives();

            // Тип очередного устройства
            DriveType typeDrive;

            foreach (string strDriveName in arrDrives)
            {
                // Определим тип устройства
                typeDrive = GetDriveType(strDriveName);

                // Есть искомое - добавляем его в список результатов
                if (driveType == typeDrive)
                    arlAssignedDrives.Add(strDriveName);
            }


            return (string[])arlAssignedDrives.ToArray(typeof(string));
        } 

        #endregion
    }
}
