/*
 * Wraps one allowed value of a unit property together with the unit type it depends on, a default
 * flag, a localization key and the owning driver. DisplayValue turns the wrapper into text, using
 * either the raw value or a localized string looked up through DynamicLocalizationManager. Equals
 * uses that text, so a PropertyValue compares equal to either its raw value or its displayed
 * string. The paired TypeConverter gives component-model code the same two views: the raw value
 * when the requested type matches it exactly, otherwise the display string.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DynamicLocalization;

namespace Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo
{
    [TypeConverter(typeof(PropertyValueTypeConverter))]
    public class PropertyValue
    {
        readonly object _value;
        bool _isDefaultValue;
        readonly UnitType _dependentUnitType;
        readonly string _localizationKey;
        readonly Driver _driver;

        /// <summary>
        /// The shorter constructors fill the trailing arguments with null or false, so a bare value
        /// has no dependent unit, is not a default, and has no localization key or driver.
        /// </summary>
        public PropertyValue(object value)
            : this(value, null, false)
        { }

        public PropertyValue(object value, UnitType dependentUnitType)
            : this(value, dependentUnitType, false)
        { }

        public PropertyValue(object value, UnitType dependentUnitType, bool defaultValue)
            : this(value, dependentUnitType, defaultValue, null)
        { }

        public PropertyValue(object value, UnitType dependentUnitType, bool defaultValue, string localizationKey)
            : this(value, dependentUnitType, defaultValue, localizationKey, null)
        { }

        public PropertyValue(object value, UnitType dependentUnitType, bool defaultValue, string localizationKey, Driver driver)
        {
            _value = value;
            _dependentUnitType = dependentUnitType;
            _isDefaultValue = defaultValue;
            _localizationKey = localizationKey;
            _driver = driver;
        }

        public object Value
        {
            get { return _value; }
        }

        public string DisplayValue
        {
            get
            {
                // Without a key the raw value's ToString is shown. With a key the localized text
                // is used, and when the lookup yields nothing the key itself is shown rather than
                // an empty string.
                if (string.IsNullOrEmpty(_localizationKey))
                {
                    return _value.ToString();
                }
                var result = DynamicLocalizationManager.Instance.GetLocalizationText(_driver, _localizationKey);
                return string.IsNullOrEmpty(result) 
                    ? _localizationKey 
                    : result;
            }
        }

        /// <summary>
        /// Settable after construction so the default flag can be moved from one value to another,
        /// as TvStandardCorrector does.
        /// </summary>
        public bool IsDefaultValue
        {
            get { return _isDefaultValue; }
            set { _isDefaultValue = value; }
        }

        public string LocalizationKey
        {
            get { return _localizationKey; }
        }

        public Driver Driver
        {
            get { return _driver; }
        }

        public UnitType DependentUnitType
        {
            get { return _dependentUnitType; }
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return Value == null;

            // A string argument matches on display text first: value 25 with no key equals "25".
            // Value 25 also equals int 25 on the next check, but not double 25.0, which falls
            // through to reference equality.
            if (obj.GetType() == typeof(string) && object.Equals(DisplayValue, obj))
                return true;

            if (Value != null && obj.GetType() == Value.GetType())
                return Value.Equals(obj);

            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }        
    }

    public class PropertyValueTypeConverter : TypeConverter
    {
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string))
                return true;

            if (context == null)
                return base.CanConvertTo(context, destinationType);

            var pv = context.Instance as PropertyValue;
            return (pv != null && pv.Value != null && pv.Value.GetType() == destinationType 
                || base.CanConvertTo(context, destinationType));
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            PropertyValue pv = value as PropertyValue;
            // The raw value is returned only when culture is null and the type matches exactly;
            // any other request for a string gets the display text.
            if (pv != null && pv.Value != null && pv.Value.GetType() == destinationType && culture == null)
            {
                return pv.Value;
            }
            else if (pv != null && destinationType == typeof (string)) //return localized value
            {
                return pv.DisplayValue;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}
