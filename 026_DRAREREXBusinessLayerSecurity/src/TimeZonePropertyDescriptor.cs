/*
 * Describes a time zone property for a property grid, using a converter passed in by the caller
 * and never allowing a reset.
 */
using DRAREREX.BusinessLayer.Security.Converters;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using System.ComponentModel;

namespace DRAREREX.BusinessLayer.Security
{
    public class TimeZonePropertyDescriptor : ValuePropertyDescriptor
    {
        private readonly TimeZoneTypeConverter _converter;

        public TimeZonePropertyDescriptor(PropertyDescriptor property
                                         , string timeZone
                                         , bool isReadOnly
                                         , TimeZoneTypeConverter converter) : base(property, timeZone, isReadOnly)
        {
            _converter = converter;
        }

        /// <summary>
        /// Returns the converter given to the constructor rather than one taken from the wrapped
        /// property, so it is null if null was passed.
        /// </summary>
        public override TypeConverter Converter
        {
            get { return _converter; }
        }

        /// <summary>
        /// Always returns false, so a grid offers no reset; ResetValue below does nothing to match.
        /// </summary>
        public override bool CanResetValue(object component)
        {
            return false;
        }

        public override void ResetValue(object component)
        {
        }
    }
}
