/*
 * Exposes another ICustomTypeDescriptor's properties with each one wrapped in a
 * ReadOnlyPropertyDescriptor. The wrapped collection is built once in the constructor. Attributes
 * come from the wrapped descriptor; the converter, editor, default event and default property are
 * null, and the event collection is empty.
 */
using System;
using System.ComponentModel;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization {
    /// <summary>
    /// Дескриптор типа объекта, представляемый как объект только для чтения
    /// </summary>
    public class ReadOnlyTypeDescriptor : ICustomTypeDescriptor {
        private readonly ICustomTypeDescriptor _wrappedTypeDescriptor;
        /// <summary>
        /// A snapshot taken at construction, so properties added to the wrapped descriptor later do
        /// not appear here.
        /// </summary>
        private PropertyDescriptorCollection _propertyCollection;

        /// <summary>
        /// default constructor
        /// </summary>
        /// <param name="wrappedObject">Настройки, свойства которых необходимо отображать.</param>
        public ReadOnlyTypeDescriptor(ICustomTypeDescriptor wrappedObject) {
            wrappedObject.ArgumentNotNull("wrappedObject");
            _wrappedTypeDescriptor = wrappedObject;
            initializePropertyDescriptors();
        }

        public AttributeCollection GetAttributes() {
            return _wrappedTypeDescriptor.GetAttributes();
        }

        public string GetClassName() {
            // Returns the runtime type name of the wrapped descriptor object itself.
            return _wrappedTypeDescriptor.GetType().ToString();
        }

        public string GetComponentName() {
            return _wrappedTypeDescriptor.ToString();
        }

        public TypeConverter GetConverter() {
            return null;
        }

        public EventDescriptor GetDefaultEvent() {
            return null;
        }

        public PropertyDescriptor GetDefaultProperty() {
            return null;
        }

        public object GetEditor(Type editorBaseType) {
            return null;
        }

        public EventDescriptorCollection GetEvents() {
            return new EventDescriptorCollection(null);
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes) {
            return new EventDescriptorCollection(null);
        }

        public PropertyDescriptorCollection GetProperties() {
            return GetProperties(null);
        }

        public PropertyDescriptorCollection GetProperties(Attribute[] attributes) {
            // The attribute filter is ignored; the same cached collection is returned for every
            // call.
            return _propertyCollection;
        }

        public object GetPropertyOwner(PropertyDescriptor pd) {
            // Owner is this wrapper rather than the wrapped object.
            return this;
        }

        private void initializePropertyDescriptors() {
            _propertyCollection = new PropertyDescriptorCollection(null);
            // Uses the wrapped descriptor's unfiltered property list, keeping its order.
            foreach (PropertyDescriptor originalProperty in _wrappedTypeDescriptor.GetProperties()) {
                _propertyCollection.Add(new ReadOnlyPropertyDescriptor(originalProperty));
            }
        }
    }
}
