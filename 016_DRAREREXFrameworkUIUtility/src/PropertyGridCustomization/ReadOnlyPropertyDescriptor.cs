using System;
using System.ComponentModel;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
    /// <summary>
    /// Shows another property unchanged but refuses every write: the grid offers no editor, and
    /// SetValue and ResetValue leave the value alone.
    /// </summary>
    public class ReadOnlyPropertyDescriptor : PropertyDescriptor
    {
        private readonly PropertyDescriptor _originalProperty;

        public ReadOnlyPropertyDescriptor(PropertyDescriptor originalProperty)
            : base(originalProperty.ArgumentNotNull(nameof(originalProperty)))
        {
            _originalProperty = originalProperty;
        }

        public override Type ComponentType => _originalProperty.ComponentType;

        public override bool IsReadOnly => true;

        public override Type PropertyType => _originalProperty.PropertyType;

        public override TypeConverter Converter => _originalProperty.Converter;

        public override object GetValue(object component)
        {
            return _originalProperty.GetValue(component);
        }

        public override bool CanResetValue(object component)
        {
            return false;
        }

        public override void ResetValue(object component)
        {
        }

        public override void SetValue(object component, object value)
        {
        }

        public override bool ShouldSerializeValue(object component)
        {
            return false;
        }
    }
}
