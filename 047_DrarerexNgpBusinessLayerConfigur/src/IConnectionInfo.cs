using Drarerex.Ngp.BusinessLayer.Configuration.Parser;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Localization;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl
{
    /// <summary>
    /// Read-only identity and network location of a device. The vendor, model, firmware and driver
    /// fields identify the device, and the LAN address, port and MAC address locate it.
    /// </summary>
    public interface IConnectionInfo
    {
        /// <summary>
        /// Производитель
        /// </summary>
        string Vendor { get; }

        /// <summary>
        /// Модель
        /// </summary>
        string Model { get; }

        /// <summary>
        /// Версия встроенного ПО
        /// </summary>
        string Firmware { get; }

        /// <summary>
        /// Название драйвера устройства
        /// </summary>
        string DriverName { get; }

        /// <summary>
        /// Версия драйвера устройства
        /// </summary>
        string DriverVersion { get; }

        /// <summary>
        /// Адрес в локальной сети
        /// </summary>
        string LANAddress { get; }

        /// <summary>
        /// Порт в локальной сети
        /// </summary>
        ushort LANPort { get; }

        /// <summary>
        /// Аппаратный адрес устройства (MAC-адрес)
        /// </summary>
        string MACAddress { get; }     
    }
   
}
