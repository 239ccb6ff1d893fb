using System;
using System.ComponentModel;
using System.Globalization;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.BusinessLayer.Security.Converters
{
    /// <summary>
    /// Shows a role's force-username-watermarking switch as the localized yes/no; a role that has never set it
    /// (null) is not forced, and shows as no.
    /// </summary>
    public class ForceUsernameWatermarkingConverter : LocalizableBooleanTypeConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
        {
            return base.ConvertTo(context, culture, value ?? false, destType);
        }
    }
}
