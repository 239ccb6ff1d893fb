/*
 * Supplies the drop-down values for the host property. GetStandardValues reads the host names from
 * the DiscoveredIpDeviceHostPropertyDescriptor in the context and puts an empty entry first. The
 * values are exclusive, so only listed entries can be picked. Conversion from a string returns the
 * text unchanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

namespace DRAREREX.System.Configuration.Controllers.Devices.Descriptors
{
    /// <summary>
    /// Классс для использования в переопределенном PropertyDescriptor для поддержки выбора возможных значений
    /// на основе коллекции, предусмотренной в PropertyDescriptor
    /// </summary>
    public class HostTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // The text is passed through as is, and the descriptor's SetValue does the name
            // lookup.
            return value;
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // The context must not be null; if its descriptor is of another type, the result is
            // null standard values.
            var descriptor = context.PropertyDescriptor as DiscoveredIpDeviceHostPropertyDescriptor;

            if (descriptor == null)
            {
                return null;
            }

            // The leading empty entry lets the user clear the choice, which SetValue maps to no
            // host. For example, hosts A and B give "", A, B.
            var tmp = new List<string>(){string.Empty};
            tmp.AddRange(descriptor.HostNameCollection);

            return new StandardValuesCollection(tmp);
        }
    }
}
