/*
 * A unit property whose allowed values are added one by one and then gathered into a ValueEnum by
 * Commite. The array flag is fixed at construction and is false for the constructor that takes a
 * localization key.
 */
using System;
using System.Collections.Generic;
using garvito.ngp.Common;

namespace Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo
{
    public class EnumeratedUnitProperty : UnitProperty
    {
        private ValueEnum _valueEnum;
        private bool _isArray;

        public EnumeratedUnitProperty(string propertyName, Type propertyType) : this(propertyName, propertyType, false) { }

        private List<PropertyValue> _values = new List<PropertyValue>();

        public EnumeratedUnitProperty(string propertyName, Type propertyType, bool isArray) : base(propertyName, propertyType)
        {
            _isArray = isArray;
        }

        public EnumeratedUnitProperty(string propertyName, Type propertyType, string localizationKey) : base(propertyName, propertyType, localizationKey)
        {
            _isArray = false;
        }

        public override ValueEnum ValueEnum
        {
            get { return _valueEnum; }
        }

        public override PropertyValue[] Values
        {
            // Returns a new array on each read, so changing that array does not touch the stored
            // values.
            get { return _values?.ToArray(); }
        }

        public void Commite()
        {
            // If no values have been added, ValueEnum stays null.
            if (_values.Count > 0)
            {
                _valueEnum = new ValueEnum(_values);
            }
        }

        public void AddPropertyValue(PropertyValue propertyValue)
        {
            // The first value becomes the default, and any later value flagged as default replaces
            // it. Adding A, then flagged B, then C leaves B as the default; flagging C as well
            // would leave C.
            if (_values.Count == 0 || propertyValue.IsDefaultValue)
            {
                DefaultValue = propertyValue.Value;
            }
            _values.Add(propertyValue);
        }

        public override bool IsArray
        {
            get { return _isArray; }
        }
    }
}
