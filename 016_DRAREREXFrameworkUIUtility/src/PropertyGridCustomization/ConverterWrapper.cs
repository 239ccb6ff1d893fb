using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility.PropertyGridOrderAttribute;

namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
    /// <summary>
    /// Wrapper of <see cref="TypeConverter"/>.
    /// </summary>
    internal class ConverterWrapper : TypeConverter
    {
        /// <summary>
        /// Sorting uses natural order, so for example "Item2" comes before "Item10".
        /// </summary>
        private readonly NaturalComparer _comparer = new NaturalComparer();
        private readonly TypeConverter _wrappedConverter;

        internal ConverterWrapper(TypeConverter converter)
        {
            _wrappedConverter = converter;
        }

        /// <summary>
        /// Returns <see cref="PropertyDescriptorCollection"/> for specified <see cref="ITypeDescriptorContext"/> which is resort with <see cref="NaturalComparer"/>.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="value"></param>
        /// <param name="attributes"></param>
        /// <returns></returns>
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            // The wrapped converter gets a context that exposes the inner descriptor and not this
            // wrapper.
            var properties = _wrappedConverter.GetProperties(createWrapper(context), value, attributes);
            if (properties == null)
            {
                return null;
            }
            var wrappedList = new List<PropertyDescriptor>();
            foreach (PropertyDescriptor prop in properties)
            {
                // Properties that are not browsable are dropped. Existing wrappers are reused so
                // their editing status is kept.
                if (prop.IsBrowsable)
                {
                    wrappedList.Add(prop is PropertyDescriptorWrapper ? prop : new PropertyDescriptorWrapper(prop));
                }
            }
            return PropertySorter.Sort(new PropertyDescriptorCollection(wrappedList.ToArray()), (s1, s2) => _comparer.Compare(s1, s2));
        }

        /// <summary>
        /// Determines if <see cref="TypeConverter"/> can convert from <paramref name="sourceType"/> or not
        /// </summary>
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) => _wrappedConverter.CanConvertFrom(createWrapper(context), sourceType);

        /// <summary>
        /// Determines if <see cref="TypeConverter"/> can convert to <paramref name="destinationType"/> or not
        /// </summary>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType) => _wrappedConverter.CanConvertTo(createWrapper(context), destinationType);

        /// <summary>
        /// Converts <paramref name="value"/> to the type of this converter using the specified <see cref="CultureInfo"/>.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            var parentContext = createWrapper(context);
            try
            {
                return _wrappedConverter.ConvertFrom(parentContext, culture, value);
            }
            catch (Exception)
            {
                // A failed parse on a wrapped property is not thrown. The bad input is stored as
                // the error value and returned as it is, so the grid keeps showing what the user
                // typed. Other contexts rethrow.
                if (context is { PropertyDescriptor: PropertyDescriptorWrapper desc })
                {
                    desc.SetError(StringResources.ConverterWrapper_InvalidValueToConvert, value);
                    return value;
                }
                throw;
            }
        }

        /// <summary>
        /// Converts value from <paramref name="value"/> to <paramref name="destinationType"/>.
        /// </summary>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            // Values that cannot parse as the numeric target are converted to string instead. For
            // example, "abc" for int is shown as text and does not throw. Parsing uses the current
            // culture, not the culture argument.
            if (destinationType == typeof(int) && !(int.TryParse(value?.ToString(), out _)) ||
                destinationType == typeof(double) && !(double.TryParse(value?.ToString(), out _)) ||
                destinationType == typeof(float) && !(float.TryParse(value?.ToString(), out _)))
            {
                destinationType = typeof(string);
            }

            try
            {
                return _wrappedConverter.ConvertTo(createWrapper(context), culture, value, destinationType);
            }
            catch (Exception)
            {
                // A wrapped property in the context gets the error state, and the raw value is
                // shown instead.
                if (context is { PropertyDescriptor: PropertyDescriptorWrapper desc })
                {
                    desc.SetError(StringResources.ConverterWrapper_InvalidValueToConvert, value);
                    return value;
                }
                throw;
            }
        }

        /// <summary>
        /// Creates an instance of a type that this <see cref="TypeConverter"/> is intended for.
        /// </summary>
        public override object CreateInstance(ITypeDescriptorContext context, IDictionary propertyValues) => _wrappedConverter.CreateInstance(createWrapper(context), propertyValues);

        /// <summary>
        /// Determines whether two objects are the same.
        /// </summary>
        public override bool Equals(object obj) => _wrappedConverter.Equals(obj);

        /// <summary>
        /// Determines whether changing a value on this object should require a call to <see cref="TypeConverter.CreateInstance(System.Collections.IDictionary)"/> to create a new value, using the specified <see cref="ITypeDescriptorContext"/>.
        /// </summary>
        public override bool GetCreateInstanceSupported(ITypeDescriptorContext context) => _wrappedConverter.GetCreateInstanceSupported(createWrapper(context));

        /// <summary>
        /// Returns a hash code for the current instance.
        /// </summary>
        public override int GetHashCode() => _wrappedConverter.GetHashCode();

        /// <summary>
        /// Determines whether this object supports properties, using the specified <see cref="ITypeDescriptorContext"/>.
        /// </summary>
        public override bool GetPropertiesSupported(ITypeDescriptorContext context) => _wrappedConverter.GetPropertiesSupported(createWrapper(context));

        /// <summary>
        /// Returns a collection of standard values valid for the data type where this converter is designed for when provided with a format context.
        /// </summary>
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context) => _wrappedConverter.GetStandardValues(createWrapper(context));

        /// <summary>
        /// Determines if the list of standard values returned from <see cref="TypeConverter.GetStandardValues()"/> is an exclusive list.
        /// </summary>
        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context) => _wrappedConverter.GetStandardValuesExclusive(createWrapper(context));

        /// <summary>
        /// Determines if this object supports a standard set of values that can be picked from a list, using the specified context.
        /// </summary>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context) => _wrappedConverter.GetStandardValuesSupported(createWrapper(context));

        /// <summary>
        /// Determines if the specified value is a valid value for this object, using the specified context.
        /// </summary>
        public override bool IsValid(ITypeDescriptorContext context, object value) => _wrappedConverter.IsValid(createWrapper(context), value);

        /// <summary>
        /// Returns name of wrapped converter.
        /// </summary>
        public override string ToString() => _wrappedConverter.ToString();

        /// <summary>
        /// A null context stays null, because the context wrapper rejects null.
        /// </summary>
        private ITypeDescriptorContext createWrapper(ITypeDescriptorContext context) => context != null ? new DescriptorContextWrapper(context) : null;
    }
}
