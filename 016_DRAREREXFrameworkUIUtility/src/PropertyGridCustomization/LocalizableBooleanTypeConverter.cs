using System;
using System.ComponentModel;
using System.Globalization;

using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
    /// <summary>
    /// Changes boolean values of PropertyGrid to localized values.
    /// </summary>
    public class LocalizableBooleanTypeConverter : BooleanConverter
    {
        /// <summary>
        /// Converts from Bool to string value.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="culture"></param>
        /// <param name="value"></param>
        /// <param name="destType"></param>
        /// <returns></returns>
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
        {
            // A null value throws here because GetType is called before any check. Values that are
            // not bool go to the base converter unchanged.
            if (value.GetType() != typeof(bool))
            {
                return base.ConvertTo(context, culture, value, destType);
            }

            // The text comes from the localized resources, so it follows the UI culture and not
            // the culture argument.
            return (bool)value == false ? StringResources.LocalizableBooleanTypeConverter_False : StringResources.LocalizableBooleanTypeConverter_True;
        }

        /// <summary>
        /// Converts from string values to Bool.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="culture"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) => (string)value == StringResources.LocalizableBooleanTypeConverter_True;
    }
}
