/*
 * Internal value key for a detector type, built from driver name, driver version and detector id.
 * Equals and GetHashCode use the same fields, so it works as a dictionary or set key. A key that
 * is the same object as the other skips the field comparison in Equals.
 */
using System;
using garvito.ngp.Common;


namespace Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo
{
    internal class DetectorTypeKey
    {
        private readonly string _driverName;
        private readonly Version _version;
        private readonly string _name;

        public DetectorTypeKey(DetectorType type) : this(type.Driver, type.Id) { }

        public DetectorTypeKey(Driver driver, string name) : this(driver.Name, driver.Version, name) { }

        public DetectorTypeKey(string driverName, Version driverVer, string name)
        {
            // Null or empty names and a null version are rejected, so every key has all three
            // fields set.
            _driverName = GuardBl.ArgumentNotNullOrEmpty(driverName, "driverName");
            _version = GuardBl.ArgumentNotNull(driverVer, "driverVer");
            _name = GuardBl.ArgumentNotNullOrEmpty(name, "name");
        }

        public override bool Equals(object obj)
        {
            DetectorTypeKey key = obj as DetectorTypeKey;
            if (key is null)
            {
                return false;
            }
            if (base.Equals(obj))
            {
                return true;
            }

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

        /// <summary>
        /// Produces driverName.vVersion/name; for example, driver "D" at version 2.1 with id "x"
        /// gives "D.v2.1/x".
        /// </summary>
        public override string ToString()
        {
            return $"{_driverName}.v{_version}/{_name}";
        }
    }
}
