using System.ComponentModel;
using System.Reflection;

namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Globalization;
    using Drarerex.Ngp.BusinessLayer.Configuration;
    using Drarerex.Ngp.BusinessLayer.Configuration.Parser;
    using DeviceInfo = Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo;

	/// <summary>
	/// Represents a type converter for the Settings class.
	/// </summary>
	public class SettingsTypeConverter : TypeConverter
	{
        /// <summary>
		/// Determines whether conversion between the Settings's type and the specified type is supported.
		/// </summary>
		/// <param name="context">The provider of the context-specific information, if any.</param>
        /// <param name="destinationType">The type to test if conversion is possible.</param>
		/// <returns>true if conversion between the Settings type and the specified type is possible; otherwise, false.</returns>
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return destinationType == typeof(string) || base.CanConvertTo(context, destinationType);
		}
		/// <summary>
		/// Attempts to convert a Settings object to the specified type, using the specified
		/// context and culture information.
		/// </summary>
		/// <param name="context">The provider of the context-specific information, if any.</param>
		/// <param name="culture">A CultureInfo that specifies the culture to represent the value.</param>
		/// <param name="value">The value to convert to the specified type.</param>
		/// <param name="destinationType">Specifies the type to convert the value to.</param>
		/// <returns>The converted value of the specified object.</returns>
		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			// A null value shows as an empty string in the grid, whatever the destination type.
			if (value == null)
			{
			    return string.Empty;
			}
		    if (destinationType == typeof(string))
		    {
		        // First lookup the value in the context
		        if (context != null)
		        {
		            var standardValues = GetStandardValues(context);
		            if (standardValues != null)
		            {
		                // Standard values found, search for the value
		                foreach (object entry in standardValues)
		                {
		                    // When the incoming value is a raw string, a PropertyValue entry is
		                    // matched on its Value; otherwise the entry itself is compared, so
		                    // typed values and plain strings both find their standard entry.
		                    if (entry is DeviceInfo.PropertyValue && value is string
                                ? ((DeviceInfo.PropertyValue)entry).Value.Equals(value) : entry.Equals(value))
		                    {
		                        // The text shown comes from the matched entry's own converter, so
		                        // a PropertyValue entry controls its own display text.
		                        return TypeDescriptor.GetConverter(entry).ConvertToString(context, culture, entry);
		                    }
		                }
		            }
		        }
		        // Could not find standard value, try to convert to string
		        return TypeDescriptor.GetConverter(value).ConvertToString(value);
		    }
		    return base.ConvertTo(context, culture, value, destinationType);
		}
        /// <summary>
		/// Determines whether conversion between the specified type and the Settings's type is supported.
		/// </summary>
		/// <param name="context">The provider of the context-specific information, if any.</param>
        /// <param name="sourceType">The type to test if conversion is possible.</param>
		/// <returns>true if conversion between the Settings type and the specified type is possible; otherwise, false.</returns>
		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}
		/// <summary>
		/// Attempts to convert a specified object to a Settings object, using the specified
		/// context and culture information.
		/// </summary>
		/// <param name="context">The provider of the context-specific information, if any.</param>
		/// <param name="culture">A CultureInfo that specifies the culture to represent the value.</param>
		/// <param name="value">The object to convert to a Settings object.</param>
		/// <returns>The converted value of the specified object.</returns>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			if (value == null)
			{
				// A null value converts to an empty string, not to null.
				return string.Empty;
			}
			if (value is string)
			{
                //Try to find the string in the context values
			    TypeConverter.StandardValuesCollection standardValues = GetStandardValues(context);
			    if (standardValues != null)
			    {
			        foreach (object entry in standardValues)
			        {
			            DeviceInfo.PropertyValue prop = entry as DeviceInfo.PropertyValue;
                        // Strings typed or picked in the grid are matched against DisplayValue,
                        // the inverse of the lookup in ConvertTo, so display text round-trips back
                        // to the stored value.
                        if (prop != null ? prop.DisplayValue.Equals(value) : entry.Equals(value))
			            {
			                // The matched entry is converted to the edited property's type; this
			                // reads context.PropertyDescriptor, so a standard value match needs a
			                // non-null context.
			                return TypeDescriptor.GetConverter(entry).ConvertTo(null, null, entry, context.PropertyDescriptor.PropertyType);
			            }
			        }
			    }
			    // A string with no matching standard value is passed through unchanged rather than
			    // rejected.
			    return value;
			}
		    return base.ConvertFrom(context, culture, value);
		}
        /// <summary>
        /// Returns whether this object supports properties. By default, this is true.
        /// </summary>
        /// <param name="context">The provider of the context-specific information, if any.</param>
        /// <returns>true if GetProperties() should be called to find the properties of this converter's data type, otherwise false.</returns>
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            // This reads context.PropertyDescriptor without a null check, so the grid must always
            // supply a context here.
            var descriptor = context.PropertyDescriptor as SettingsPropertyDescriptor;
            if (descriptor != null)
            {
                // A descriptor that carries its own expandable descriptor always expands, before
                // any variable attribute is consulted.
                if (descriptor.ExpandableSettingsTypeDescriptor != null)
                {
                    return true;
                }
                //If pointed to a variable
                var varProperties = descriptor.GetAttributeIfExistInPropertyDescriptor<VariableExpandedPropertiesAttribute>();
                if (varProperties != null)
                {
                    return true;
                }
            }
            // Properties that are not settings descriptors, or carry neither source of nested
            // settings, keep the default behaviour.
            return base.GetPropertiesSupported(context);
        }
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            var descriptor = context.PropertyDescriptor as SettingsPropertyDescriptor;
            if (descriptor != null)
            {
                if (descriptor.ExpandableSettingsTypeDescriptor != null)
                {
                    // The order here matches GetPropertiesSupported, so a property reported as
                    // expandable gets properties from the same source.
                    return descriptor.ExpandableSettingsTypeDescriptor.GetProperties();
                }
                //If pointed to a variable
                var varProperties = descriptor.GetAttributeIfExistInPropertyDescriptor<VariableExpandedPropertiesAttribute>();
                if (varProperties != null)
                {
                    // The attribute's PropertyName selects a sibling setting of the same Settings
                    // object; its current value supplies the child properties.
                    // A missing setting or value entry leaves settings null (the indexers throw).
                    ISettingsProperty prop;
                    ISettingsPropertyValue propertyValue;
                    var settings = descriptor.SettingsProperty.SettingsDescriptor.Properties.TryGetValue(varProperties.PropertyName, out prop)
                                   && descriptor.Settings.PropertiesValue.TryGetValue(prop, out propertyValue)
                                   ? propertyValue.Value as ISettings : null;
                    // When the referenced setting does not currently hold an ISettings value, the
                    // default properties are used, so the expansion follows whatever that setting
                    // holds at the time.
                    if (settings != null)
                    {
                        return SettingsTypeDescriptor.Create(settings).GetProperties();
                    }
                }
            }
            return base.GetProperties(context, value, attributes);
        }



        /// <summary>
        /// Returns whether this object supports a standard set of values.
        /// </summary>
        /// <returns>true if GetStandardValues() should be called to find a common set of values the object supports; otherwise, false.</returns>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            // The drop-down list appears only for settings marked with VariableValueEnumAttribute.
            if (getVariableValueEnumAttribute(context) != null)
            {
                return true;
            }
            return base.GetStandardValuesSupported(context);
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            // Marked settings accept only values from the list; free text cannot be typed in the
            // grid.
            if (getVariableValueEnumAttribute(context) != null)
            {
                return true;
            }
            return base.GetStandardValuesExclusive(context);
        }
        /// <summary> 
        /// Returns a collection of standard values valid for the data type.
        /// </summary>
        /// <param name="context">The provider of the context-specific information, if any.</param>
        /// <returns>
        ///    A System.ComponentModel.TypeConverter.StandardValuesCollection that holds a standard set of valid values. This will return null if StandardValuesSupported is false
        /// </returns>
        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            var enumAttr = getVariableValueEnumAttribute(context);
            if (enumAttr != null)
            {
                var descriptor = context.PropertyDescriptor as SettingsPropertyDescriptor;
                if(descriptor == null) return base.GetStandardValues(context);
                // The list comes from the current value of the setting named by the attribute, so
                // it changes when that setting changes.
                var prop = descriptor.SettingsProperty.SettingsDescriptor.Properties[enumAttr.PropertyName];
                if (prop != null)
                {
                    var propertyValue = descriptor.Settings.PropertiesValue[prop];
                    // The named setting must hold a collection; a missing setting, a null entry or
                    // a non-collection value falls back to the default, which may be null.
                    if (propertyValue != null && propertyValue.Value is ICollection)
                    {
                        return new StandardValuesCollection((ICollection)propertyValue.Value);
                    }
                }
            }
            return base.GetStandardValues(context);
        }

        private static VariableValueEnumAttribute getVariableValueEnumAttribute(ITypeDescriptorContext context)
        {
            // A null context means there is no property descriptor to read attributes from, so no
            // list is offered.
            if (context == null)
            {
                return null;
            }
            //Find the VariableValueEnumAttribute
            var descriptor = context.PropertyDescriptor as SettingsPropertyDescriptor;
            if (descriptor != null)
            {
                // Here the attribute is read from the settings definition, while the expansion
                // attribute in GetProperties is read from the property descriptor.
                return descriptor.GetAttributeIfExistInSettings<VariableValueEnumAttribute>();
            }
            return null;
        }
	}
}
