/*
 * Exposes a discovered device's vendor, model, firmware, IP address, port and MAC address as typed
 * properties, read and written in the wrapped config unit through the base class's property get
 * and set helpers. Only the Model setter adds its property entry on first assignment. Clone builds
 * a new factory around a clone of the same unit.
 */
using Norvivio.Bl.Config;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
    public class DiscoveredDeviceUnitFactory : BaseUnitFactory
    {
        /// <summary>
        /// The unit is kept here as well as in the base so that Clone can clone the same unit the
        /// properties are read from.
        /// </summary>
        readonly IConfigUnit _configUnit;
        public DiscoveredDeviceUnitFactory(IConfigUnit configUnit)
          : base(configUnit)
        {
            _configUnit = configUnit;
        }
        public string Vendor
        {
            get => GetPropertyValue<string>(PropertyName.Vendor);
            set => SetPropertyValue(PropertyName.Vendor, value);
        }
        public string Model
        {
            get => GetPropertyValue<string>(PropertyName.Model);
            set
            {
                // When the indexer reports no value for Model, a descriptor with that Id is added
                // before the value is set; the other setters add no descriptor.
                if (!this[PropertyName.Model].HasValue)
                {
                    AddProperty(new PropertyDescriptor() { Id = PropertyName.Model });
                }
                SetPropertyValue(PropertyName.Model, value);
            }
        }
        public string Firmware
        {
            get => GetPropertyValue<string>(PropertyName.Firmware);
            set => SetPropertyValue(PropertyName.Firmware, value);
        }
        public string IpAddress
        {
            get => GetPropertyValue<string>(PropertyName.IpAddress);
            set => SetPropertyValue(PropertyName.IpAddress, value);
        }
        public int Port
        {
            get => GetPropertyValue<int>(PropertyName.Port);
            set => SetPropertyValue(PropertyName.Port, value);
        }
        public string MACAddress
        {
            get => GetPropertyValue<string>(PropertyName.MacAddress);
            set => SetPropertyValue(PropertyName.MacAddress, value);
        }
        public DiscoveredDeviceUnitFactory Clone() => new DiscoveredDeviceUnitFactory(_configUnit.Clone());
    }
}
