using System;
using System.ComponentModel;
using System.Globalization;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.BusinessLayer.Security.Converters
{
    /// <summary>
    /// Shows a personal-data switch of a role (true: the recognition is allowed) as full access or no access, and
    /// converts the shown text back.
    /// </summary>
    public class PersonalDataRestrictionsConverter : BooleanConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is bool allowed)
            {
                return allowed ? StringResources.PersonalDataRestrictions_Full : StringResources.PersonalDataRestrictions_NoAccess;
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            return value is string text ? text == StringResources.PersonalDataRestrictions_Full : base.ConvertFrom(context, culture, value);
        }
    }
}
