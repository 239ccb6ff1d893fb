using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts.Services;

namespace DRAREREX.BusinessLayer.Security.Converters
{
    /// <summary>
    /// Shows a role's time zone, which the role keeps as the zone's id, by the zone's name from the server's time
    /// zones; a name converts back to its id. A role may have no time zone (an empty id).
    /// </summary>
    public class TimeZoneTypeConverter : TypeConverter
    {
        private readonly ITimeZoneManager _timeZoneManager;

        public TimeZoneTypeConverter(ITimeZoneManager timeZoneManager)
        {
            _timeZoneManager = timeZoneManager;
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string name)
            {
                return name.Length == 0 ? string.Empty : _timeZoneManager.TimeZones.Items.FirstOrDefault(zone => zone.Name == name)?.Id ?? string.Empty;
            }

            return base.ConvertFrom(context, culture, value);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is string id)
            {
                return id.Length == 0 ? string.Empty : _timeZoneManager.TimeZones.Items.FirstOrDefault(zone => zone.Id == id)?.Name ?? id;
            }

            return base.ConvertTo(context, culture, value, destinationType);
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
            return new StandardValuesCollection(new[] { string.Empty }.Concat(_timeZoneManager.TimeZones.Items.Select(zone => zone.Id)).ToArray());
        }
    }
}
