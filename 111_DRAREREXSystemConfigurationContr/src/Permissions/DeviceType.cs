namespace DRAREREX.System.Configuration.Controllers.Permissions
{
    /// <summary>Перечисление типов устройств</summary>
    public enum DeviceType
    {
        /// <summary>Камера</summary>
        Camera = 0,
        /// <summary>Микрофон</summary>
        Microphone = 1,
        /// <summary>Поворотное устройство</summary>
        Telemetry = 2,
        /// <summary>Датчик</summary>
        Sensor = 3,
        /// <summary>Реле</summary>
        Relay = 4,
        /// <summary>Динамик</summary>
        Speaker = 5
    }
}
