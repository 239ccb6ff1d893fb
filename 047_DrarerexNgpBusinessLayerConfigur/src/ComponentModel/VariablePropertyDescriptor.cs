/*
 * Supports property descriptors whose default value and attributes can change at run time.
 * VariableDefaultHelper resolves a default by following a VariableDefaultValueAttribute to the
 * control property it names. VariablePropertyDescriptor wraps an existing descriptor: it delegates
 * reads and writes, uses the helper for reset, and converts values to the property type on write.
 * ChangeAttributesTo replaces the wrapper's attributes, which the helper reads on its next lookup.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ComponentModel
{
    internal static class VariableDefaultHelper
    {
        public static object GetDefaultValue(object component, PropertyDescriptor pd)
        {
            var variableDefaultAttribute = (pd.Attributes[typeof(VariableDefaultValueAttribute)] as VariableDefaultValueAttribute);
            var staticDefaultAttribute = (pd.Attributes[typeof(DefaultValueAttribute)] as DefaultValueAttribute);

            // Precedence: the named control property's current value first, then a fixed
            // DefaultValueAttribute, then a zero-initialised instance for value types, else null.
            // For example, an int with neither attribute defaults to 0.
            if (variableDefaultAttribute != null)
            {
                return GetValue(component, variableDefaultAttribute);
            }
            
            if (staticDefaultAttribute != null)
            {
                return staticDefaultAttribute.Value;
            }

            if (pd.PropertyType.IsValueType)
            {
                return Activator.CreateInstance(pd.PropertyType);
            }

            return null;
        }

        public static object GetValue(object component, string propertyName)
        {
            // The lookup is case-sensitive, and an unknown name throws IndexOutOfRangeException.
            PropertyDescriptor property = SafeTypeDescriptor.GetProperties(component).Find(propertyName, false);
            if (property == null)
            {
                throw new IndexOutOfRangeException(string.Format("Component {0} not support property {1}.", component.ToString(), propertyName));
            }

            return property.GetValue(component);
        }

        public static object GetValue(object component, VariableAttribute variableAttribute)
        {
            return GetValue(component, variableAttribute.PropertyName);
        }
    }

    internal sealed class VariablePropertyDescriptor: PropertyDescriptor, IChangeAttributesSupport
    {
        private PropertyDescriptor _property;

        public VariablePropertyDescriptor(PropertyDescriptor property)
            : base(property)
        {
            _property = property;
        }

        public override bool CanResetValue(object component)
        {
            object value = GetValue(component);
            object defaultValue = VariableDefaultHelper.GetDefaultValue(component, this);
            
            // Reset is offered only when a non-null default differs from the current value, so a
            // reference-typed property with no default never resets.
            if (!Equals(defaultValue, value) && defaultValue != null)
            {
                return true;
            }

            return false;
        }

        public override void ResetValue(object component)
        {
            SetValue(component, VariableDefaultHelper.GetDefaultValue(component, this));
        }

        public override Type ComponentType { get { return _property.ComponentType; } }

        public override Type PropertyType { get { return _property.PropertyType; } }

        public override object GetValue(object component)
        {
            return _property.GetValue(component);
        }

        public override void SetValue(object component, object value)
        {
            var oldValue = _property.GetValue(component);

            // Writing an equal value is skipped entirely, so the wrapped descriptor's setter is
            // not called.
            if (!Equals(oldValue, value))
            {
                // Conversion is tried from the value's converter, then the property type's
                // converter, else the value is stored as given; a null value is stored as given.
                var tc = value == null ? null : TypeDescriptor.GetConverter(value);
                object newValue;

                if (tc != null && tc.CanConvertTo(PropertyType))
                {
                    newValue = tc.ConvertTo(null, null, value, PropertyType);
                }
                else if (value != null && TypeDescriptor.GetConverter(PropertyType).CanConvertFrom(value.GetType()))
                {
                    newValue = TypeDescriptor.GetConverter(PropertyType).ConvertFrom(value);
                }
                else
                {
                    newValue = value;
                }

                _property.SetValue(component, newValue);
            }
        }

        public override bool IsReadOnly
        {
            get
            {
                return _property.IsReadOnly;
            }
        }

        public override bool ShouldSerializeValue(object component)
        {
            return _property.ShouldSerializeValue(component);
        }

        public void ChangeAttributesTo(IEnumerable<Attribute> newAttributes)
        {
            // Replacing AttributeArray also changes what Attributes returns, and with it what
            // VariableDefaultHelper sees.
            AttributeArray = newAttributes.ToArray();
        }
    }
}
