/*
 * Merges the properties of one or more components into a single settings view. Construction walks
 * each component's descriptors, skips some IsModified, DisplayName and Enabled entries, and marks
 * named ones read-only. Each remaining descriptor is recorded as a property in the shared
 * descriptor, plus a value bound to its own component. Defaults, saving, reloading and
 * modification checks go to the components implementing IUnit or IPersistent, and fail when none
 * does. The two events relay component notifications, attaching to the components on the first
 * subscriber and detaching after the last.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.ComponentModel;
using garvito.ngp.Common;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Localization;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ComponentModel;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl
{
    public class Settings : ISettings
    {
        private const string NOT_SUPPORT_PERSISTENT_OPERATION = "The operation is supported only for persistent components. Check IsPersistent property.";
        private const string NOT_SUPPORT_DEFAULT_OPERATION = "The settings instance does not have default value. Check HasDefault property.";

        private readonly object _propertyValueChangedHandlersLock = new object();
        private readonly object _isModifiedChangedHandlersLock = new object();
        private EventHandler<SettingPropertyChangedEventArg> _propertyValueChangedHandlers;
        private EventHandler _isModifiedChangedHandlers;
        /// <summary>
        /// Created with the parameterless constructor, so its Properties is a
        /// SettingsPropertyCollection, which addComponent casts to.
        /// </summary>
        private readonly SettingsDescriptor _settingsDescriptor = new SettingsDescriptor();
        private readonly SettingsPropertyValueCollection _propertyValueCollection = new SettingsPropertyValueCollection();
        private readonly object[] _components;

        #region Constructors
        public Settings(object[] components) : this(components, Enumerable.Empty<string>()) { }

        /// <summary>
        /// Components are processed in array order, so for Enabled and DisplayName the earliest
        /// component that provides one keeps it.
        /// </summary>
        public Settings(object[] components, IEnumerable<string> readOnlyProperties)
        {
            _components = GuardBl.ArgumentNotNull(components, "components");
            foreach (var component in _components)
            {
                addComponent(component, readOnlyProperties);
            }
        }

        public Settings(object component)
        {
            _components = new [] { GuardBl.ArgumentNotNull(component, "components") };
            // this code will exist until web client needs old Settings
         
            addComponent(component, Enumerable.Empty<string>());
        }
        #endregion

        /// <summary>
        /// Duplicate names are kept once in the descriptor by SettingsPropertyCollection.Add. Each
        /// component's value is still added to PropertiesValue under its own property object.
        /// </summary>
        private void addComponent(object component, IEnumerable<string> readOnlyProperties)
        {
            var properties = (SettingsPropertyCollection)_settingsDescriptor.Properties;
            foreach (PropertyDescriptor pd in SafeTypeDescriptor.GetProperties(component))
            {
                if (pd.Name == "IsModified" && pd.Attributes[typeof(BrowsableAttribute)] != null)
                {// Это свойство разрешено отображать при родительском редактировании
                    continue;
                }
                if (pd.Name == "DisplayName" && pd.Attributes[typeof(BrowsableAttribute)] != null && properties.ContainsKey(pd.Name))
                {// Это свойство могло быть уже добавлено при добавлении свойств родительского юнита, если устройству присвоено редактирование.
                    continue;
                }
                // An Enabled property explicitly marked Browsable(false) is left out.
                if (pd.Name == "Enabled" && pd.Attributes.Contains(BrowsableAttribute.No))
                {// Это свойство разрешено отображать при родительском редактировании
                    continue;
                }
                if (pd.Name == "Enabled" && properties.ContainsKey("Enabled"))
                {// Это свойство могло быть уже добавлено при добавлении свойств родительского юнита
                    continue;
                }
                // Names match case-insensitively. Only descriptors implementing
                // IChangeAttributesSupport receive an extra ReadOnlyAttribute(true); others are
                // added unchanged.
                if (readOnlyProperties.Contains(pd.Name, StringComparer.OrdinalIgnoreCase))
                {
                    var attrChangeSupport = pd as IChangeAttributesSupport;
                    if (attrChangeSupport != null)
                        attrChangeSupport.ChangeAttributesTo(
                            new List<Attribute>(pd.Attributes.Cast<Attribute>())
                            { new ReadOnlyAttribute(true) }
                        );
                }
                LocalizationValidator.Validate(pd);
                var property = new SettingsProperty(_settingsDescriptor, pd);
                var propertyValue = new SettingsPropertyValue(component, property);
                properties.Add(property);
                _propertyValueCollection.AddPropertyValue(propertyValue);
            }
        }

        #region ISettings Members

        public ISettingsDescriptor SettingsDescriptor
        {
            get { return _settingsDescriptor; }
        }

        public ISettingsPropertyValueCollection PropertiesValue
        {
            get { return _propertyValueCollection; }
        }

        public bool HasDefault
        {
            get
            {
                // True when at least one component implements IUnit; ResetToDefault throws
                // InvalidOperationException otherwise.
                return Array.Find(_components, o => typeof(IUnit).IsInstanceOfType(o)) != null;
            }
        }

        public void ResetToDefault()
        {
            MethodsExecutor<IUnit>.Invoke(
                _components,
                NOT_SUPPORT_DEFAULT_OPERATION,
                o => o.ResetToDefault()
            );
        }

        public bool IsPersistent
        {
            get
            {
                return Array.Find(_components, o => typeof(IPersistent).IsInstanceOfType(o)) != null;
            }
        }

        public void Save()
        {
            MethodsExecutor<IPersistent>.Invoke(
                _components,
                NOT_SUPPORT_PERSISTENT_OPERATION,
                persistent => persistent.Save()
            );
        }        

        public void Update()
        {
            MethodsExecutor<IPersistent>.Invoke(
                _components, 
                NOT_SUPPORT_PERSISTENT_OPERATION, 
                o => o.Load()
            );
        }

        /// <summary>
        /// ORs the flag over every IPersistent component, so false and true give true. Like Save
        /// and Update, it throws when no component is persistent, so check IsPersistent first.
        /// </summary>
        public bool IsModified
        {
            get
            {
                bool isModified = false;
                MethodsExecutor<IPersistent>.Invoke(
                    _components,
                    NOT_SUPPORT_PERSISTENT_OPERATION,
                    o => isModified |= o.IsModified
                );
                return isModified;
            }
        }

        public event EventHandler IsModifiedChanged
        {
            // Components are subscribed only when the handler list goes from empty to non-empty,
            // so the relay is attached once. With no persistent component this silently does
            // nothing.
            add
            {
                lock (_isModifiedChangedHandlersLock)
                {
                    if (_isModifiedChangedHandlers == null)
                    {
                        MethodsExecutor<IPersistent>.Invoke(
                            _components,
                            o => o.IsModifiedChanged += componentIsModifiedChanged
                        );
                    }
                    _isModifiedChangedHandlers += value;
                }
            }
            // Detaches the relay from the components once the last handler is removed.
            remove
            {
                lock (_isModifiedChangedHandlersLock)
                {
                    _isModifiedChangedHandlers -= value;
                    if (_isModifiedChangedHandlers == null)
                    {
                        MethodsExecutor<IPersistent>.Invoke(
                            _components,
                            o => o.IsModifiedChanged -= componentIsModifiedChanged
                        );
                    }
                }
            }
        }
        public event EventHandler<SettingPropertyChangedEventArg> PropertyValueChanged
        {
            add
            {
                lock (_propertyValueChangedHandlersLock)
                {
                    // Same lazy attach as IsModifiedChanged, but to components implementing
                    // INotifyPropertyChanged.
                    if (_propertyValueChangedHandlers == null)
                    {
                        MethodsExecutor<INotifyPropertyChanged>.Invoke(
                            _components,
                            o => o.PropertyChanged += componentPropertyValueChanged
                        );
                    }
                    _propertyValueChangedHandlers += value;
                }
            }
            remove
            {
                lock (_propertyValueChangedHandlersLock)
                {
                    _propertyValueChangedHandlers -= value;
                    if (_propertyValueChangedHandlers == null)
                    {
                        MethodsExecutor<INotifyPropertyChanged>.Invoke(
                            _components,
                            o => o.PropertyChanged -= componentPropertyValueChanged
                        );
                    }
                }
            }
        }
        #endregion

        private void componentPropertyValueChanged(object sender, PropertyChangedEventArgs e)
        {
            onPropertyValueChanged(e.PropertyName);
        }

        /// <summary>
        /// Copies the delegate under the lock and invokes it outside, so handlers run without the
        /// lock held and may subscribe or unsubscribe.
        /// </summary>
        private void onPropertyValueChanged(string property)
        {
            EventHandler<SettingPropertyChangedEventArg> handlers;
            lock (_propertyValueChangedHandlersLock)
            {
                handlers = _propertyValueChangedHandlers;
            }
            if (handlers != null)
            {
                // The sender becomes this Settings, and only the component's property name is
                // passed on.
                handlers(this, new SettingPropertyChangedEventArg(property));
            }
        }

        private void componentIsModifiedChanged(object sender, EventArgs e)
        {
            onIsModifiedChanged();
        }

        private void onIsModifiedChanged()
        {
            EventHandler handlers;
            lock (_isModifiedChangedHandlersLock)
            {
                handlers = _isModifiedChangedHandlers;
            }
            if (handlers != null)
            {
                handlers(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Applies the action to each component castable to T, in order. With a non-empty message
        /// it throws InvalidOperationException after the loop if no component matched. The overload
        /// without a message passes null and never throws.
        /// </summary>
        private static class MethodsExecutor<T> where T : class
        {
            public static void Invoke(object[] components, string errorMessage, Action<T> action)
            {
                bool executed = false;
                foreach (var component in components)
                {
                    var casted = component as T;
                    if (casted != null)
                    {
                        action(casted);
                        executed = true;
                    }
                }
                if (!string.IsNullOrEmpty(errorMessage) && !executed)
                    throw new InvalidOperationException(errorMessage);
            }

            public static void Invoke(object[] components, Action<T> action)
            {
                Invoke(components, null, action);
            }
        }
    }
}
