/*
 * Converts UnitTypeWrapper values to their display string, or back to the wrapped UnitType object.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl
{
    public class UnitTypeWrapperTypeConverter : TypeConverter
    {
        #region TypeConverter Members

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if(destinationType == typeof(string))
                return true;

            // Apart from string, conversion needs a context whose Instance is a wrapper holding a
            // Value of exactly destinationType, unless the base converter allows it.
            if (context == null)
                return base.CanConvertTo(context, destinationType);

            UnitTypeWrapper utw = context.Instance as UnitTypeWrapper;
            return utw != null && utw.Value != null && utw.Value.GetType() == destinationType || base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            UnitTypeWrapper utw = value as UnitTypeWrapper;
            // The raw Value is returned only when no culture is given; with a culture, a
            // non-string target falls through to the base converter.
            if (utw != null && utw.Value != null && utw.Value.GetType() == destinationType && culture == null)
                return utw.Value;

            if(utw != null && destinationType == typeof(string))
                return utw.DisplayValue;

            return base.ConvertTo(context, culture, value, destinationType);
        }
        #endregion
    }
}
