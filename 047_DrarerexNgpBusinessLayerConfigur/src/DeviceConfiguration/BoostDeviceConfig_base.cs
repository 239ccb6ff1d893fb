/*
 * Holds the device-level settings that every versioned device configuration shares, laid out for
 * XmlSerializer. The lower-case public fields carry XmlElement names and are what gets written and
 * read. The PascalCase properties are XmlIgnore wrappers over those fields. String settings go
 * through BoostConfigHelper.SmartGet and SmartSet, the port passes straight through, and the two
 * flags are kept as 0/1 integers but exposed as bools. Each collection field starts as a new
 * BoostVector rather than null. Subclasses add their own textEventSources element, and that
 * element is what separates BoostDeviceConfig_v5 from BoostDeviceConfigLatest.
 */
using Drarerex.Ngp.BusinessLayer.Configuration.NGPConfiguration;
using garvito.ngp.Common.Config;
using System.Xml.Serialization;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.DeviceConfiguration
{
    /// <summary>
    /// Abstract, so only a versioned subclass is ever created. The XML element names declared here
    /// are shared by every version, so renaming one changes the format of all of them.
    /// </summary>
    public abstract class BoostDeviceConfig_base : BoostConfig
    {
        #region Настройки

        /// <summary>
        /// Канал событий
        /// </summary>
        [XmlIgnore]
        public string EventChannel
        {
            // Both accessors pass the field by ref, so whatever the helper reads or stores acts on
            // the same field that XmlSerializer writes.
            get => BoostConfigHelper.SmartGet(ref eventChannel);
            set => BoostConfigHelper.SmartSet(ref eventChannel, value);
        }
        /// <summary>
        /// Every string setting starts as "-" rather than null. An XML document that omits the
        /// element leaves that default in place.
        /// </summary>
        [XmlElement("eventChannel")]
        public string eventChannel = "-";

        /// <summary>
        /// Название драйвера 
        /// </summary>
        [XmlIgnore]
        public string DriverName
        {
            get => BoostConfigHelper.SmartGet(ref driverName);
            set => BoostConfigHelper.SmartSet(ref driverName, value);
        }
        [XmlElement("driverName")]
        public string driverName = "-";

        /// <summary>
        /// Версия драйвера 
        /// </summary>
        [XmlIgnore]
        public string Version
        {
            // Version is backed by the field ver under the XML element "version". It is separate
            // from the inherited version field that subclass constructors stamp.
            get => BoostConfigHelper.SmartGet(ref ver);
            set => BoostConfigHelper.SmartSet(ref ver, value);
        }
        [XmlElement("version")]
        public string ver = "-";

        /// <summary>
        /// Вендор 
        /// </summary>
        [XmlIgnore]
        public string Vendor
        {
            get => BoostConfigHelper.SmartGet(ref vendor);
            set => BoostConfigHelper.SmartSet(ref vendor, value);
        }
        [XmlElement("vendor")]
        public string vendor = "-";

        /// <summary>
        /// Модель 
        /// </summary>
        [XmlIgnore]
        public string Model
        {
            get => BoostConfigHelper.SmartGet(ref model);
            set => BoostConfigHelper.SmartSet(ref model, value);
        }
        [XmlElement("model")]
        public string model = "-";

        /// <summary>
        /// Прошивка 
        /// </summary>
        [XmlIgnore]
        public string Firmware
        {
            get => BoostConfigHelper.SmartGet(ref firmware);
            set => BoostConfigHelper.SmartSet(ref firmware, value);
        }
        [XmlElement("firmware")]
        public string firmware = "-";

        /// <summary>
        /// IP адрес 
        /// </summary>
        [XmlIgnore]
        public string IPAddress
        {
            get => BoostConfigHelper.SmartGet(ref ip_address);
            set => BoostConfigHelper.SmartSet(ref ip_address, value);
        }
        [XmlElement("ipAddress")]
        public string ip_address = "-";

        /// <summary>
        /// IP порт 
        /// </summary>
        [XmlIgnore]
        public int IPPort
        {
            // Unlike the string settings, the port is an int and bypasses the helper. Any value,
            // including 0 or a negative number, is stored exactly as given.
            get => ip_port;
            set => ip_port = value;
        }
        /// <summary>
        /// Defaults to 80 when neither code nor XML sets it.
        /// </summary>
        [XmlElement("port")]
        public int ip_port = 80;

        /// <summary>
        /// MAC адрес 
        /// </summary>
        [XmlIgnore]
        public string MACAddress
        {
            get => BoostConfigHelper.SmartGet(ref mac_address);
            set => BoostConfigHelper.SmartSet(ref mac_address, value);
        }
        [XmlElement("macAddress")]
        public string mac_address = "-";

        /// <summary>
        /// Логин 
        /// </summary>
        [XmlIgnore]
        public string Login
        {
            get => BoostConfigHelper.SmartGet(ref login);
            set => BoostConfigHelper.SmartSet(ref login, value);
        }
        [XmlElement("login")]
        public string login = "-";

        /// <summary>
        /// Пароль 
        /// </summary>
        [XmlIgnore]
        public string Password
        {
            get => BoostConfigHelper.SmartGet(ref password);
            set => BoostConfigHelper.SmartSet(ref password, value);
        }
        [XmlElement("password")]
        public string password = "-";

        /// <summary>
        /// Stored as an int for XML, and the getter counts only exactly 1 as true. A file holding 2
        /// therefore reads as false here, whereas the enabled flags in the channel classes treat
        /// any non-zero value as on.
        /// </summary>
        [XmlElement("useDefaultAuthentication")]
        public int useDefaultAuthentication;
        [XmlIgnore]
        public bool UseDefaultAuthentication
        {
            get => useDefaultAuthentication == 1;
            set => useDefaultAuthentication = value ? 1 : 0;
        }

        /// <summary>
        /// Параметры устройства (ID, Hardware ком плекта и т.д.)
        /// </summary>
        [XmlElement("deviceParams")]
        public BoostVector<DetectorParams> deviceParams = new BoostVector<DetectorParams>();

        /// <summary>
        /// Видеоканалы 
        /// </summary>
        [XmlElement("videoChannels")]
        public BoostVector<VideoChannelConfig> videoChannels = new BoostVector<VideoChannelConfig>();

        /// <summary>
        /// Микрофоны 
        /// </summary>
        [XmlElement("microphones")]
        public BoostVector<MicrophoneConfig> microphones = new BoostVector<MicrophoneConfig>();

        /// <summary>
        /// Телеметрия 
        /// </summary>
        [XmlElement("telemetry")]
        public BoostVector<TelemetryConfig> telemetries = new BoostVector<TelemetryConfig>();

        /// <summary>
        /// Цифровые входы 
        /// </summary>
        [XmlElement("ioDevices")]
        public BoostVector<IoDeviceConfig> ioDevices = new BoostVector<IoDeviceConfig>();

        /// <summary>
        /// Громкоговорители
        /// </summary>
        [XmlElement("speakers")]
        public BoostVector<SpeakerConfig> speakers = new BoostVector<SpeakerConfig>();
        #endregion

        #region ovip_conf_0008
        /// <summary>
        /// Требуется блокировка на запись о фиксированный интервал времени
        /// </summary>
        [XmlElement("blockingConfiguration")]
        public int blockingConfiguration;

        /// <summary>
        /// Follows the same 0/1 rule as UseDefaultAuthentication: the getter tests == 1, and the
        /// setter writes only 1 or 0.
        /// </summary>
        [XmlIgnore]
        public bool BlockingConfiguration
        {
            get => blockingConfiguration == 1;
            set => blockingConfiguration = value ? 1 : 0;
        }
        #endregion

        #region def 3.0.1
        /// <summary>
        /// Встроенное хранилище
        /// </summary>
        [XmlElement("embeddedStorages")]
        public BoostVector<EmbeddedStorageConfig> embeddedStorages = new BoostVector<EmbeddedStorageConfig>();

        #endregion
        /// <summary>
        /// Идентификатор устройства
        /// </summary>
        [XmlElement("displayId")]
        public uint displayId;
    }
}
