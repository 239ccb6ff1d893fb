/*
 * Lets a property grid edit a time zone as a drop-down of short names. The constructor resolves
 * the time-zone manager through the service locator. ConvertTo turns a Timezone into its short
 * name, and ConvertFrom maps a short name back by scanning the manager's zones. GetStandardValues
 * supplies the list the drop-down offers. Because the standard values are exclusive, the grid
 * offers only that list and no free text.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility.DependencyInjector;

using garvito.ngp.BusinessLayer.Global;

namespace DRAREREX.System.Configuration.Controllers.Archives.Descriptors
{
    public class TimeZoneConverter : TypeConverter
    {
        private readonly ITimezoneManager _timezonesManager;

        public TimeZoneConverter()
        {
            var businessLayerProvider = Guard.ArgumentNotNull(ServiceLocator.GetInstance<IBusinessLayerProvider>(), "BusinessLayerProvider");
            _timezonesManager = Guard.ArgumentNotNull(businessLayerProvider.TimezoneManager, "TimeZoneManager");
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            return destinationType == typeof(string);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is Timezone)
                return ((Timezone)value).Name.Short;

            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            
            var strValue = value as string;
            if (strValue == null)
                return base.ConvertFrom(context, culture, value);

            // The first zone whose short name is an exact string match is returned. If none
            // matches, the call falls through to the base TypeConverter, which raises
            // NotSupportedException for a value it cannot convert.
            foreach (var zone in _timezonesManager.GetZones())
                if (zone.Name.Short == strValue)
                    return zone;

            return base.ConvertFrom(context, culture, value);
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            
            // A new collection is built on each call, so the drop-down lists the zones the manager
            // returns at the moment it opens.
            var zones = new global::System.Collections.ObjectModel.Collection<Timezone>(_timezonesManager.GetZones().ToList());
            return new StandardValuesCollection(zones);
        }
    }
}
