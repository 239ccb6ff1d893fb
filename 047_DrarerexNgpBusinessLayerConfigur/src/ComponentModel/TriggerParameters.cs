/*
 * Collects, during the tree walk, the properties declared under one value of one selector
 * property, keyed by name. DynamicTypeBuilder turns each non-empty instance into a Trigger, and
 * one instance with a null name and value gathers the default path.
 */
using System.Collections.Generic;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ComponentModel
{
    internal class TriggerParameters
    {
        private readonly string _propertyName;
        private readonly object _value;
        private readonly Dictionary<string, UnitProperty> _children = new Dictionary<string, UnitProperty>();

        public TriggerParameters(string propertyName, object value)
        {
            _propertyName = propertyName;
            _value = value;
        }

        public string PropertyName
        {
            get
            {
                return _propertyName;
            }
        }

        public object Value
        {
            get
            {
                return _value;
            }
        }

        public void Add(UnitProperty property)
        {
            // A name may appear only once per instance; a second declaration throws
            // MultipleDeclarationsException instead of being merged.
            if (_children.ContainsKey(property.Name))
            {
                throw new MultipleDeclarationsException(string.Format("Property {0} already defined.", property.Name));
            }

            _children.Add(property.Name, property);
        }

        public ICollection<UnitProperty> Children
        {
            get
            {
                return _children.Values;
            }
        }

        public bool IsEmpty
        {
            get
            {
                return _children.Values.Count == 0;
            }
        }
    }
}
