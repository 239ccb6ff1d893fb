using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
    /// <summary>
    /// Offers the values of the property's ValueListAttribute (SerializableValuePair items) in the
    /// property grid and converts between a value and its display name.
    /// </summary>
    public class SerializableValuePairTypeConverter : TypeConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context) => getPairs(context) != null;

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) => true;

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(getPairs(context)?.Select(p => p.Value).ToArray() ?? new object[0]);
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            var pair = value is string text ? getPairs(context)?.FirstOrDefault(p => p.DisplayName == text) : null;
            return pair != null ? pair.Value : base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                var pair = getPairs(context)?.FirstOrDefault(p => Equals(p.Value, value));
                if (pair != null)
                    return pair.DisplayName;
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        private static SerializableValuePair[] getPairs(ITypeDescriptorContext context)
        {
            var attribute = context?.PropertyDescriptor?.Attributes[typeof(ValueListAttribute)] as ValueListAttribute;
            return attribute?.GetValues()?.OfType<SerializableValuePair>().ToArray();
        }
    }
}
