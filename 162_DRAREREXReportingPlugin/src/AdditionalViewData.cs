using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace DRAREREX.Reporting.Plugin
{
    /// <summary>
    /// View data a report hands to its parameter editor: named values that a reader of the object's
    /// properties (such as a RouteValueDictionary built from it) sees as properties. Adding a name
    /// again replaces its value.
    /// </summary>
    public class AdditionalViewData : CustomTypeDescriptor
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public void Add(string key, object value)
        {
            _values[key] = value;
        }

        public void Delete(string key)
        {
            _values.Remove(key);
        }

        public override PropertyDescriptorCollection GetProperties()
        {
            return new PropertyDescriptorCollection(_values.Keys.Select(k => (PropertyDescriptor)new EntryDescriptor(k)).ToArray());
        }

        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            return GetProperties();
        }

        private class EntryDescriptor : PropertyDescriptor
        {
            public EntryDescriptor(string name) : base(name, null)
            {
            }

            public override object GetValue(object component)
            {
                object value;
                return ((AdditionalViewData)component)._values.TryGetValue(Name, out value) ? value : null;
            }

            public override void SetValue(object component, object value)
            {
                ((AdditionalViewData)component).Add(Name, value);
            }

            public override bool CanResetValue(object component) { return false; }

            public override void ResetValue(object component) { }

            public override bool ShouldSerializeValue(object component) { return false; }

            public override Type ComponentType { get { return typeof(AdditionalViewData); } }

            public override bool IsReadOnly { get { return false; } }

            public override Type PropertyType { get { return typeof(object); } }
        }
    }
}
