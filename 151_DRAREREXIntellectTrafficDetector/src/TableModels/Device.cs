namespace DRAREREX.Intellect.TrafficDetectorDataSource.TableModels
{
    using System;

    /// <summary>
    /// Устройство
    /// </summary>
    public class Device
    {
        /// <summary>
        /// Идентификатор устройства
        /// </summary>
        public Guid DeviceID { get; set; }

        /// <summary>
        /// Идентификатор участка дороги
        /// </summary>
        public Guid RoadZoneID { get; set; }

        /// <summary>
        /// Идентификатор устройства в системе Интеллект
        /// </summary>
        public string IntellectDeviceID { get; set; }
    }
}
