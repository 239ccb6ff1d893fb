using System;
using System.ComponentModel;

namespace DRAREREX.Application.LogRotate
{
    /// <summary>
    /// An object for a PropertyGrid whose properties are added at run time. Each property keeps its
    /// own value, so GetValue and SetValue ignore the component.
    /// </summary>
    public class CustomContainer : ICustomTypeDescriptor
    {
        private readonly PropertyDescriptorCollection _properties = new PropertyDescriptorCollection(null);

        public void AddProperty<T>(string name, string displayName, T value, bool isReadOnly)
        {
            _properties.Add(new CustomProperty(name, displayName, typeof(T), value, isReadOnly));
        }

        public PropertyDescriptorCollection GetProperties()
        {
            return _properties;
        }

        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            return _properties;
        }

        public AttributeCollection GetAttributes() { return TypeDescriptor.GetAttributes(this, true); }
        public string GetClassName() { return TypeDescriptor.GetClassName(this, true); }
        public string GetComponentName() { return TypeDescriptor.GetComponentName(this, true); }
        public TypeConverter GetConverter() { return TypeDescriptor.GetConverter(this, true); }
        public EventDescriptor GetDefaultEvent() { return TypeDescriptor.GetDefaultEvent(this, true); }
        public PropertyDescriptor GetDefaultProperty() { return null; }
        public object GetEditor(Type editorBaseType) { return TypeDescriptor.GetEditor(this, editorBaseType, true); }
        public EventDescriptorCollection GetEvents() { return TypeDescriptor.GetEvents(this, true); }
        public EventDescriptorCollection GetEvents(Attribute[] attributes) { return TypeDescriptor.GetEvents(this, attributes, true); }
        public object GetPropertyOwner(PropertyDescriptor pd) { return this; }

        private class CustomProperty : PropertyDescriptor
        {
            private readonly string _displayName;
            private readonly Type _type;
            private readonly bool _isReadOnly;
            private object _value;

            public CustomProperty(string name, string displayName, Type type, object value, bool isReadOnly)
                : base(name, null)
            {
                _displayName = displayName;
                _type = type;
                _value = value;
                _isReadOnly = isReadOnly;
            }

            public override string DisplayName { get { return _displayName; } }
            public override Type ComponentType { get { return typeof(CustomContainer); } }
            public override Type PropertyType { get { return _type; } }
            public override bool IsReadOnly { get { return _isReadOnly; } }
            public override bool CanResetValue(object component) { return false; }
            public override void ResetValue(object component) { }
            public override bool ShouldSerializeValue(object component) { return false; }
            public override object GetValue(object component) { return _value; }

            public override void SetValue(object component, object value)
            {
                _value = value;
                OnValueChanged(component, EventArgs.Empty);
            }
        }
    }
}
