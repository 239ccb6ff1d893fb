/*
 * Adapts component-model property descriptors to the settings interfaces. SettingsProperty wraps
 * one PropertyDescriptor, reads through it and converts written values to the property type.
 * SettingsDescriptor exposes such properties through a name-keyed SettingsPropertyCollection.
 * SettingsPropertyValue binds a property to one component, and SettingsPropertyValueCollection
 * maps each property object to its bound value. SettingsAttributeCollection presents a
 * descriptor's AttributeCollection as a read-only collection of attributes.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using garvito.ngp.Common;
using garvito.ngp.Common.Logging;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser;
using Wintellect.PowerCollections;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl
{
    internal class SettingsAttributeCollection : ReadOnlyCollectionBase<Attribute>, ISettingsAttributeCollection
    {
        /// <summary>
        /// Count, enumeration and lookups all forward to this collection.
        /// </summary>
        private AttributeCollection _attributes;

        public SettingsAttributeCollection(AttributeCollection attributes)
        {
            _attributes = attributes;
        }

        public override int Count
        {
            get { return _attributes.Count; }
        }

        public override IEnumerator<Attribute> GetEnumerator()
        {
            foreach (Attribute attr in _attributes)
                yield return attr;
        }

        #region ISettingsAttributeCollection Members

        public Attribute[] ToArray()
        {
            Attribute[] attributes = new Attribute[_attributes.Count];
            _attributes.CopyTo(attributes, 0);
            return attributes;
        }

        /// <summary>
        /// Returns the first attribute that is an instance of the type, subclasses included, or
        /// null when none is.
        /// </summary>
        public Attribute GetCustomAttribute(Type type)
        {
            foreach (Attribute attribute in _attributes)
            {
                if (type.IsInstanceOfType(attribute))
                    return attribute;
            }

            return null;
        }

        #endregion
    }

    internal class SettingsDescriptor : ISettingsDescriptor
    {
        private SettingsPropertyCollection _settingsPropertyCollection;

        public SettingsDescriptor()
        {
            _settingsPropertyCollection = new SettingsPropertyCollection();
        }

        /// <summary>
        /// Uses the given collection itself, so later additions to it show through Properties.
        /// </summary>
        public SettingsDescriptor(SettingsPropertyCollection settingsPropertyCollection)
        {
            _settingsPropertyCollection = settingsPropertyCollection;
        }

        /// <summary>
        /// Dynamic properties are added first, then usual ones, each keyed by its descriptor's
        /// Name. Dictionary.Add throws if a name occurs twice, whether across or within the two
        /// sets. Every property gets a back-reference to this descriptor.
        /// </summary>
        public SettingsDescriptor(Dictionary<string, PropertyDescriptor> dynamicProperties, PropertyDescriptorCollection usualProperties)
        {
            var settingsProperties = new Dictionary<string, ISettingsProperty>(dynamicProperties.Count);
            foreach (var property in dynamicProperties.Values)
            {
                settingsProperties.Add(property.Name, new SettingsProperty(this, property));
            }
            foreach (PropertyDescriptor property in usualProperties)
            {
                settingsProperties.Add(property.Name, new SettingsProperty(this, property));
            }
            _settingsPropertyCollection = new SettingsPropertyCollection(settingsProperties);
        }

        #region ISettingsDescriptor Members

        public ISettingsPropertyCollection Properties
        {
            get { return _settingsPropertyCollection; }
        }

        #endregion
    }

    internal class SettingsProperty : ISettingsProperty
    {
        private PropertyDescriptor _propertyDesc;
        private SettingsAttributeCollection _settingsAttributeCollection;
        private ISettingsDescriptor _settingsDescriptor;

        /// <summary>
        /// The attribute wrapper is built from pd here. Assigning PropertyDesc later changes
        /// reading, writing and Name, but not Attributes.
        /// </summary>
        public SettingsProperty(ISettingsDescriptor settingsDescriptor, PropertyDescriptor pd)
        {
            _settingsDescriptor = settingsDescriptor;
            _propertyDesc = pd;
            _settingsAttributeCollection = new SettingsAttributeCollection(pd.Attributes);
        }

        public PropertyDescriptor PropertyDesc
        {
            get { return _propertyDesc; }
            set { _propertyDesc = value; }
        }

        #region ISettingsProperty Members

        public object GetValue(object component)
        {
            return _propertyDesc.GetValue(component);
        }

        /// <summary>
        /// Minimal context that carries only the value being converted, as Instance. It offers no
        /// container, descriptor or services, and OnComponentChanging always allows the change.
        /// </summary>
        internal class LocalizableValueTypeDescriptorContext : ITypeDescriptorContext
        {
            private object _instance;

            public LocalizableValueTypeDescriptorContext(object instance)
            {
                _instance = instance;
            }

            #region ITypeDescriptorContext Members

            public IContainer Container
            {
                get { return null; }
            }

            public object Instance
            {
                get { return _instance; }
            }

            public void OnComponentChanged()
            {
            }

            public bool OnComponentChanging()
            {
                return true;
            }

            public PropertyDescriptor PropertyDescriptor
            {
                get { return null; }
            }

            #endregion

            #region IServiceProvider Members

            public object GetService(Type serviceType)
            {
                return null;
            }

            #endregion
        }

        /// <summary>
        /// Conversion is tried only for a non-null value whose runtime type differs from
        /// PropertyType, a subclass included. It uses the converter of the value's own type. If
        /// that converter reports it cannot convert, the value reaches the descriptor unchanged;
        /// null is always passed straight through.
        /// </summary>
        public void SetValue(object component, object value)
        {
            if (value != null && _propertyDesc.PropertyType != value.GetType())
            {
                var converter = TypeDescriptor.GetConverter(value);
                if (converter != null && converter.CanConvertTo(new LocalizableValueTypeDescriptorContext(value), _propertyDesc.PropertyType))
                    value = converter.ConvertTo(value, _propertyDesc.PropertyType);
            }
            _propertyDesc.SetValue(component, value);
        }

        public ISettingsDescriptor SettingsDescriptor
        {
            get { return _settingsDescriptor; }
            set { _settingsDescriptor = value; }
        }

        public string Name
        {
            get { return _propertyDesc.Name; }
        }

        public Type PropertyType
        {
            get { return _propertyDesc.PropertyType; }
        }

        public ISettingsAttributeCollection Attributes
        {
            get { return _settingsAttributeCollection; }
        }

        public object DefaultValue
        {
            get { throw new Exception("The method or operation is not implemented."); }
        }

        public bool IsReadOnly
        {
            get { return _propertyDesc.IsReadOnly; }
        }

        #endregion
    }

    internal class SettingsPropertyCollection : ReadOnlyDictionaryBase<string, ISettingsProperty>, ISettingsPropertyCollection
    {
        private readonly Dictionary<string, ISettingsProperty> _collection;

        public SettingsPropertyCollection()
        {
            _collection = new Dictionary<string, ISettingsProperty>();
        }

        /// <summary>
        /// Wraps the given dictionary without copying it.
        /// </summary>
        public SettingsPropertyCollection(Dictionary<string, ISettingsProperty> properies)
        {
            _collection = properies;
        }

        /// <summary>
        /// A duplicate name is logged at debug level and ignored, so the first property added under
        /// a name is the one kept.
        /// </summary>
        public void Add(ISettingsProperty property)
        {
            if (_collection.ContainsKey(property.Name))
                Log.Debug("Try to add duplicated properties with name - {0}", property.Name);
            else
                _collection.Add(property.Name, property);
        }

        public override bool TryGetValue(string key, out ISettingsProperty value)
        {
            return _collection.TryGetValue(key, out value);
        }

        public override int Count
        {
            get { return _collection.Count; }
        }

        public override IEnumerator<KeyValuePair<string, ISettingsProperty>> GetEnumerator()
        {
            return _collection.GetEnumerator();
        }

        #region ISettingsPropertyCollection Members

        /// <summary>
        /// Returns a new array of the values in dictionary enumeration order; changing the array
        /// does not change the collection.
        /// </summary>
        public ISettingsProperty[] ToArray()
        {
            ISettingsProperty[] properties = new ISettingsProperty[_collection.Count];
            _collection.Values.CopyTo(properties, 0);
            return properties;
        }

        #endregion
    }

    internal class SettingsPropertyValue : ISettingsPropertyValue
    {
        private SettingsProperty _settingsProperty;
        private object _component;

        /// <summary>
        /// Holds no value of its own: each Value read or write goes through the property to the
        /// bound component.
        /// </summary>
        public SettingsPropertyValue(object component, SettingsProperty settingsProperty)
        {
            _component = component;
            _settingsProperty = settingsProperty;
        }

        #region ISettingsPropertyValue Members

        public ISettingsProperty SettingsProperty
        {
            get { return _settingsProperty; }
        }

        public object Value
        {
            get { return _settingsProperty.GetValue(_component); }
            set { _settingsProperty.SetValue(_component, value); }
        }

        public object Component
        {
            get { return _component; }
        }

        #endregion
    }

    internal class SettingsPropertyValueCollection : ReadOnlyDictionaryBase<ISettingsProperty, ISettingsPropertyValue>, ISettingsPropertyValueCollection
    {
        private Dictionary<ISettingsProperty, ISettingsPropertyValue> _collection;

        public SettingsPropertyValueCollection()
        {
            _collection = new Dictionary<ISettingsProperty, ISettingsPropertyValue>();
        }

        public SettingsPropertyValueCollection(Dictionary<ISettingsProperty, ISettingsPropertyValue> collection)
        {
            _collection = collection;
        }

        /// <summary>
        /// Keyed by the property object. The same SettingsProperty added twice throws, while two
        /// distinct property objects with one name are both kept.
        /// </summary>
        public void AddPropertyValue(SettingsPropertyValue value)
        {
            _collection.Add(value.SettingsProperty, value);
        }

        public override bool TryGetValue(ISettingsProperty key, out ISettingsPropertyValue value)
        {
            return _collection.TryGetValue(key, out value);
        }

        public override int Count
        {
            get { return _collection.Count; }
        }

        public override IEnumerator<KeyValuePair<ISettingsProperty, ISettingsPropertyValue>> GetEnumerator()
        {
            return _collection.GetEnumerator();
        }
    }
}
