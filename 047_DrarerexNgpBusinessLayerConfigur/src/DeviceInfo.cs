/*
 * Holds descriptive and connection data about a device: vendor, model, firmware, driver,
 * addresses, port, MAC, category and description. Values come either through the constructor chain
 * or afterwards, key by key, through SetValue. The constructor chain fills unspecified strings
 * with empty strings and the port with 80. SetValue maps fixed key strings to fields and parses
 * the port, category and description. Equality, hashing and ToString use the effective LAN
 * address, which falls back to the WAN address when the LAN address is empty.
 */
using garvito.ngp.Common;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl
{
    /// <summary>
    /// Содержит в себе информацию о производителе, модели, версии драйвера и т.д
    /// </summary>
    public class DeviceInfo : IDeviceInfo, IConnectionInfo
    {
        // ключи свойств
        private const string DEVICEINFOCATEGORY = "device_info_category";
        private const string DRIVER = "driver";
        private const string DRIVERVERSION = "driver_version";
        private const string MAC = "mac_address";
        private const string IP = "ip_address";
        private const string WAN = "wan_address";
        private const string PORT = "ip_port";
        /// <summary>
        /// Port given by the seven-argument constructor, and through the chain by the shorter
        /// constructors.
        /// </summary>
        public const ushort DEFAULT_PORT = 80;
        private const string VENDOR = "vendor";
        private const string MODEL = "model";
        private const string FIRMWARE = "firmware_version";
        private const string DEVICE_DESCRIPTION = "device_description";

        private string _vendor;
        private string _model;
        private string _firmware;
        private string _driverName;
        private string _driverVersion;
        private string _lanAddress;
        private ushort _lanPort;
        private string _macAddress;
        private string _deviceDescription;
        /// <summary>
        /// Set by SetValue or the property; independent of the DeviceInfoCategories array.
        /// </summary>
        private EDeviceInfoCategory _deviceInfoCategory;

        /// <summary>
        /// The constructors chain: no arguments to five, five to seven, seven to eight, adding
        /// empty strings and then DEFAULT_PORT.
        /// </summary>
        public DeviceInfo(string vendor, string model, string firmware, string driverName, string driverVersion, string lanAddress, string macAddress)
            : this(vendor, model, firmware, driverName, driverVersion, lanAddress, DEFAULT_PORT, macAddress)
        {
        }

        /// <summary>
        /// The field initializer runs before any constructor body, so the WAN address is an empty
        /// string until the WAN key is set.
        /// </summary>
        private string _wanAddress = string.Empty;
        public DeviceInfo(
            string vendor, string model, string firmware, string driverName, string driverVersion, 
            string lanAddress, ushort lanPort, string macAddress)
        {
            _vendor = vendor;
            _model = model;
            _firmware = firmware;
            _driverName = driverName;
            _driverVersion = driverVersion;
            _lanAddress = lanAddress;
            _macAddress = macAddress;
            _lanPort = lanPort;
            // A one-element array holding the enum's default value; SetValue never changes it.
            DeviceInfoCategories = new EDeviceInfoCategory[1];
        }

        public DeviceInfo(string vendor, string model, string firmware, string driverName, string driverVersion)
            : this(vendor, model, firmware, driverName, driverVersion, string.Empty, string.Empty)
        {
        }

        public DeviceInfo()
            : this(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty)
        {
        }

        public string Vendor
        {
            get { return _vendor; }
        }

        public string Model
        {
            get { return _model; }
        }

        public string Firmware
        {
            get { return _firmware; }
        }

        public string DriverName
        {
            get { return _driverName; }
        }

        public string DriverVersion
        {
            get { return _driverVersion; }
        }

        public string LANAddress
        {
            get
            {
                // With an empty LAN address and a WAN value set through SetValue, the WAN value is
                // returned instead.
                if (!string.IsNullOrEmpty(_lanAddress))
                {
                    return _lanAddress;
                }

                return _wanAddress;
            }
        }

        public ushort LANPort
        {
            get
            {
                return _lanPort;
            }
        }

        public string MACAddress
        {
            get { return _macAddress; }
        }

        public EDeviceInfoCategory[] DeviceInfoCategories { get; set; }

        public string DeviceDescription
        {
            get { return _deviceDescription; }
        }

        public EDeviceInfoCategory DeviceInfoCategory
        {
            get { return _deviceInfoCategory; }
            set { _deviceInfoCategory = value; }
        }

        /// <summary>
        /// Инициализация значений объекта
        /// </summary>
        public bool SetValue(string propName, string propValue)
        {
            GuardBl.ArgumentNotNullOrEmpty(propName, "propName");
            GuardBl.ArgumentNotNull(propValue, "propValue");

            // Each private key constant matches exactly one case of this switch.
            switch (propName)
            {
                case DRIVER:
                    _driverName = propValue;
                    return true;

                case DRIVERVERSION:
                    _driverVersion = propValue;
                    return true;

                case MAC:
                    _macAddress = propValue;
                    return true;

                case IP:
                    _lanAddress = propValue;
                    return true;

                case PORT:
                    // Parse runs before the assignment, so a non-numeric value (FormatException)
                    // or one above 65535 (OverflowException) leaves the port unchanged.
                    _lanPort = ushort.Parse(propValue);
                    return true;

                case VENDOR:
                    _vendor = propValue;
                    return true;

                case MODEL:
                    _model = propValue;
                    return true;

                case FIRMWARE:
                    _firmware = propValue;
                    return true;

                case WAN:
                    _wanAddress = propValue;
                    return true;
                case DEVICEINFOCATEGORY:
                    // Enum.Parse is case-sensitive and accepts a member name or a numeric string;
                    // an unknown name throws ArgumentException.
                    _deviceInfoCategory = (EDeviceInfoCategory)System.Enum.Parse(typeof(EDeviceInfoCategory), propValue);
                    return true;
                case DEVICE_DESCRIPTION:
                    // Stored in decoded form, so the key carries Base64 text while
                    // DeviceDescription returns the decoded result.
                    _deviceDescription = CryptoHelper.DecodeFromBase64(propValue, true);
                    return true;

                default:
                    // Unknown keys change nothing and return false, so callers can tell whether a
                    // key was recognized.
                    return false;
            }
        }

        #region IEquatable

        public override bool Equals(object obj)
        {
            DeviceInfo di = obj as DeviceInfo;
            if (di == null)
                return false;
            // Reference identity shortcut; the field comparison follows otherwise.
            if (base.Equals(obj))
                return true;

            // Uses the effective LAN address, so an instance with only a WAN value equals one
            // whose LAN address holds that same value. The WAN field itself, the category, the
            // category array and the description are not compared.
            return (this._vendor == di._vendor
                    && this._model == di._model
                    && this._firmware == di._firmware
                    && this._driverName == di._driverName
                    && this._driverVersion == di._driverVersion
                    && this.LANAddress == di.LANAddress
                    && this._lanPort == di._lanPort
                    && this._macAddress == di._macAddress);
        }

        public override int GetHashCode()
        {
            // Hashes the same fields as Equals, including the effective LAN address, so equal
            // instances get equal hashes.
            int hash = HashCodeUtilityBl.SEED;

            hash = HashCodeUtilityBl.Hash(hash, _vendor);
            hash = HashCodeUtilityBl.Hash(hash, _model);
            hash = HashCodeUtilityBl.Hash(hash, _firmware);
            hash = HashCodeUtilityBl.Hash(hash, _driverName);
            hash = HashCodeUtilityBl.Hash(hash, _driverVersion);
            hash = HashCodeUtilityBl.Hash(hash, this.LANAddress);
            hash = HashCodeUtilityBl.Hash(hash, _lanPort);
            hash = HashCodeUtilityBl.Hash(hash, _macAddress);

            return hash;
        }

        /// <summary>
        /// Определяет текстовое представление информации о драйвере
        /// </summary>
        /// <returns>Драйвер.vX.YY/Вендор/Модель.vA.BCC [Lan/Mac]</returns>
        public override string ToString()
        {
            // Example: driver "drv", version "2", vendor "V", model "M", firmware "1.0", LAN "L",
            // MAC "X" gives "drv.v2/V/M.v1.0 [L/X]".
            return string.Format("{0}.v{1}/{2}/{3}.v{4} [{5}/{6}]", _driverName, _driverVersion, _vendor, _model, _firmware, LANAddress, _macAddress);
        }

        #endregion
    }
}
