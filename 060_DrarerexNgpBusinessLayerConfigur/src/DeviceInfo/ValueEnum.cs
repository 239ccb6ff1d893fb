/*
 * Snapshot of the raw values of a list of PropertyValue objects, kept in list order and compared
 * by content.
 */
using System.Collections.Generic;
using garvito.ngp.Common;

namespace Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo
{
    public class ValueEnum
    {
        private object[] _values;

        public ValueEnum(List<PropertyValue> values)
        {
            GuardBl.ArgumentNotNull(values, "values");
            _values = new object[values.Count];
            for (int i = 0; i < values.Count; i++)
            {
                // Only Value is kept, so localization keys, default flags and drivers are lost.
                _values[i] = values[i].Value;
            }
        }

        public override bool Equals(object obj)
        {
            ValueEnum ve = obj as ValueEnum;
            if (ve == null)
                return false;

            if (base.Equals(obj))
                return true;

            if (ve._values.Length != _values.Length)
                return false;

            for (int i = 0; i < _values.Length; i++)
            {
                // Uses element-wise object.Equals, so enums built from values 1 and 2 match
                // regardless of their display text, while a reordered list does not.
                if (!object.Equals(_values[i], ve._values[i]))
                    return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            int hashCode = HashCodeUtilityBl.SEED;

            hashCode = HashCodeUtilityBl.Hash<object[]>(hashCode, _values);

            return hashCode;
        }

        public object[] Values
        {
            get
            {
                return _values;
            }
        }
    }
}
