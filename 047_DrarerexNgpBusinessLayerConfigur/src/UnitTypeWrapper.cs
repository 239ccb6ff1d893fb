/*
 * Wraps a UnitType for display, giving it a text form and equality against both strings and the
 * wrapped type, with UnitTypeWrapperTypeConverter attached for conversions.
 */
using System;
using System.ComponentModel;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl
{
    [TypeConverter(typeof(Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.UnitTypeWrapperTypeConverter))]
    public class UnitTypeWrapper
    {
        public readonly UnitType Value;

        internal UnitTypeWrapper() { }

        internal UnitTypeWrapper(UnitType unit)
        {
            Value = unit;
        }

        public string DisplayValue
        {
            get
            {
                // Prefers ToString and falls back to Id when that is null or empty; a missing
                // Value gives an empty string.
                if (Value != null)
                {
                    string str = Value.ToString();
                    if (!string.IsNullOrEmpty(str))
                        return str;
                    else
                        return Value.Id;
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Comparisons run in order: null equals a wrapper with no Value, a string equals a
        /// matching DisplayValue, an object of Value's exact runtime type is compared by
        /// Value.Equals, and anything else falls back to reference equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return Value == null;

            if (obj.GetType() == typeof(string) && DisplayValue.Equals(obj))
                return true;

            if (Value != null && (obj.GetType() == Value.GetType()))
                return Value.Equals(obj);
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            if (Value != null)
                return Value.GetHashCode();
            return 0;
        }
    }
}
