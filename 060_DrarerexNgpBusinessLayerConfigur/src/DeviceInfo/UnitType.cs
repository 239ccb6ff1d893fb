/*
 * Describes one kind of unit within a driver: a group name, an id, a localization key and a
 * dictionary of named properties, plus an index and minimum and maximum counts set by the parser.
 * AddProperty keeps the first property stored under a name. FindProperty looks for an exact name
 * and, failing that, falls back to matching the last path segment. Every public constructor routes
 * through the private one, which checks the driver and group name and creates or receives the
 * property dictionary.
 */
using System;
using System.Collections.Generic;
using garvito.ngp.Common;
using garvito.ngp.Common.Logging;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DynamicLocalization;

namespace Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo
{
    public class UnitType : ICloneable
    {
        private readonly Driver _driver;
        private readonly Dictionary<string, UnitProperty> _properties;
        private readonly string _id;
        private readonly string _groupName;
        private readonly string _localizationKey;

        private int _index;
        private uint _minCount;
        /// <summary>
        /// Counts start unbounded, with MinCount 0 and MaxCount uint.MaxValue, until the parser
        /// sets them.
        /// </summary>
        private uint _maxCount = uint.MaxValue;

        public UnitType(Driver driver, string groupName, string id, string localizationKey)
            : this(driver, groupName, id, localizationKey, new Dictionary<string, UnitProperty>())
        {
        }

        public UnitType(Driver driver, string groupName, string id, string localizationKey, int index)
            : this(driver, groupName, id, localizationKey, new Dictionary<string, UnitProperty>())
        {
            _index = index;
        }

        /// <summary>
        /// Only the group name and the driver are required; the id and localization key may be null
        /// or empty.
        /// </summary>
        private UnitType(Driver driver, string groupName, string id, string localizationKey, Dictionary<string, UnitProperty> properties)
        {
            _groupName = GuardBl.ArgumentNotNullOrEmpty(groupName, "groupName");
            _driver = GuardBl.ArgumentNotNull(driver, "driver");
            _id = id;
            _localizationKey = localizationKey;
            _properties = properties;
        }

        /// <summary>
        /// The copy takes the original's dictionary reference, so both instances share one property
        /// set. The index, MinCount and MaxCount are not copied and keep their defaults.
        /// </summary>
        protected UnitType(UnitType originalUnitType)
            : this(originalUnitType._driver, originalUnitType._groupName, originalUnitType._id, originalUnitType._localizationKey, originalUnitType._properties)
        {
        }

        public virtual void AddProperty(UnitProperty property)
        {
            GuardBl.ArgumentNotNull(property, "property");

            // Duplicates are logged and dropped, so the first property added under a name is the
            // one that stays.
            if (_properties.ContainsKey(property.Name))
            {
                Log.Debug("[UnitType]: try to add duplicated property - {0}", property.Name);

                //We took out the assert because in a few occasions we receive two properties with the same name in BL
                // which in case of continuing the workflow we will be able to parse the configuration, otherwise, it will fail
                return;
            }

            _properties.Add(property.Name, property);
        }

        public virtual void RemProperty(string propertyName)
        {
            _properties.Remove(propertyName);
        }

        public UnitProperty FindProperty(string name)
        {
            GuardBl.ArgumentNotNullOrEmpty(name, "name");

            UnitProperty prop;
            _properties.TryGetValue(name, out prop);

            // The fallback compares last '/' segments in dictionary order, so looking up
            // "a/b/offsetPercent" when only "offsetPercent" is stored returns that property.
            if (prop == null)
            {
                foreach (var propName in _properties.Keys)
                {
                    if (UnitProperty.IsEqualsName(propName, name))
                    {
                        prop = _properties[propName];
                        break;
                    }
                }
            }
            return prop;
        }

        public Driver Driver
        {
            get { return _driver; }
        }

        public string LocalizationKey
        {
            get 
            { 
                if (!string.IsNullOrEmpty(_localizationKey))
                {
                    return _localizationKey;
                }

                return this.Id; 
            }
        }

        public string Id
        {
            get { return _id; }
        }

        public string GroupName
        {
            get { return _groupName; }
        }

        public Dictionary<string, UnitProperty> Properties
        {
            get
            {
                return _properties;
            }
        }

        public override string ToString()
        {
            // The display text comes from the driver's localization, keyed by LocalizationKey,
            // which falls back to Id.
            return DynamicLocalizationManager.Instance.GetLocalizationText(this.Driver, LocalizationKey);
        }

        public int Index
        {
            get { return _index; }
            internal set { _index = value; }
        }

        public uint MinCount
        {
            get { return _minCount; }
            internal set { _minCount = value; }
        }

        public uint MaxCount
        {
            get { return _maxCount; }
            internal set { _maxCount = value; }
        }

        public UnitType Clone()
        {
            return (UnitType)((ICloneable)this).Clone();
        }

        /// <summary>
        /// MemberwiseClone is shallow, so a clone shares the property dictionary and driver with
        /// its source.
        /// </summary>
        object ICloneable.Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
