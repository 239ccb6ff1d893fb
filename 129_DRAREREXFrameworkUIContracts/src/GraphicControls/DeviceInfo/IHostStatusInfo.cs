using System.Collections.Generic;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.DeviceInfo
{
    /// <summary>
    /// Класс для хранения информации о статусе хоста системы.
    /// </summary>
    public interface IHostStatusInfo
    {
        /// <summary>
        /// Список cтруктур, содержащих информацию о статусе камер системы.
        /// </summary>
        IList<ICameraStatusInfo> CameraStatusList { get; set; }

        /// <summary>
        /// Контейнер клиентской информации для хранения на сервере.
        /// </summary>
        IStatusHostContainer HostContainer { get; }

        /// <summary>
        /// Нагрузка на CPU хоста.
        /// </summary>
        int CpuUsagePercent { get; set; }

        /// <summary>
        /// Нагрузка на сеть на хосте.
        /// </summary>
        int NetUsagePercent { get; set; }

        /// <summary>
        /// Редко изменяющаяся информация для оптимизации передачи состояний.
        /// </summary>
        IHostRarelyChangedData RarelyChangedData { get; set; }
         
        /// <summary>
        /// Активен ли хост системы.
        /// </summary>
        bool IsActive { get; set; }

        /// <summary>
        /// Существует ли еще хост, или он был просто ликвидирован (false) из дома?
        /// </summary>
        bool IsExist { get; set; }

        /// <summary>
        /// Является ли объект структурой с изначальными данными (false если был создан методом копирования или используется заранее созданный объект).
        /// </summary>
        bool IsRealData { get; }

        /// <summary>
        /// Returns a copy; per the IsRealData contract, the copy reports IsRealData as false.
        /// </summary>
        IHostStatusInfo Copy();
    }
}
