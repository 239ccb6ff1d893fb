/*
 * Value key that identifies a detector engine type by driver name, driver version and type id.
 * Equals and GetHashCode use the same three fields, so the key works in dictionaries. The shorter
 * constructors reduce a DetectorEngineType or Driver to these fields, and the Driver's host-only
 * flag is not part of the key.
 */
using System;
using garvito.ngp.Common;


namespace Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo
{
    public class DetectorEngineTypeKey
    {
        private readonly string _driverName;
        private readonly Version _version;
        private readonly string _name;

        public DetectorEngineTypeKey(DetectorEngineType type) : this(type.Driver, type.Id) { }

        public DetectorEngineTypeKey(Driver driver, string name) : this(driver.Name, driver.Version, name) { }

        public DetectorEngineTypeKey(string driverName, Version driverVer, string name)
        {
            _driverName = GuardBl.ArgumentNotNullOrEmpty(driverName, "driverName");
            _version = GuardBl.ArgumentNotNull(driverVer, "driverVer");
            _name = GuardBl.ArgumentNotNullOrEmpty(name, "name");
        }

        public override bool Equals(object obj)
        {
            DetectorEngineTypeKey key = obj as DetectorEngineTypeKey;
            if (key is null)
            {
                return false;
            }
            if (base.Equals(obj))
            {
                return true;
            }

            // Version's == compares components, so two separately parsed "1.2" versions match.
            // "1.2" and "1.2.0" do not match, because their build parts differ.
            return _driverName == key._driverName && _version == key._version && _name == key._name;
        }

        public override int GetHashCode()
        {
            int h = HashCodeUtilityBl.SEED;
            h = HashCodeUtilityBl.Hash(h, _driverName);
            h = HashCodeUtilityBl.Hash(h, _version);
            h = HashCodeUtilityBl.Hash(h, _name);
            return h;
        }

        public override string ToString()
        {
            return $"{_driverName}.v{_version}/{_name}";
        }
    }
}
