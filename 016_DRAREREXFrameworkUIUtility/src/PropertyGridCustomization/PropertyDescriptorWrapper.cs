using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Diagnostics;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
    /// <summary>
    /// Limits what the debugger shows for a wrapper to four plain members.
    /// </summary>
    internal sealed class PropertyDescriptorWrapperDebugView
    {
        private readonly PropertyDescriptorWrapper _container;

        public PropertyDescriptorWrapperDebugView(PropertyDescriptorWrapper container)
        {
            _container = container;
        }

        public string Name => _container.Name;

        public object Value => _container.Value;

        public string DisplayName => _container.DisplayName;

        public Type PropertyType => _container.PropertyType;
    }

    /// <summary>
    /// Property with editing status.
    /// </summary>
    [DebuggerTypeProxy(typeof(PropertyDescriptorWrapperDebugView))]
    [DebuggerDisplay("Name={Name}, Value={Value}, DisplayName={DisplayName}, PropertyType={PropertyType.FullName}")]
    public sealed class PropertyDescriptorWrapper : PropertyDescriptor, ISupportEditingStatus, IPropertyDescriptorWrapper, IDisposable
    {
        private readonly PropertyDescriptor _wrappedProperty;
        private object _errorValue;
        private string _errorMessage;
        private EditingStatus _editingStatus;
        /// <summary>
        /// This is set while our own SetValue writes, so the inner descriptor's change echo does
        /// not raise a second event.
        /// </summary>
        private bool _suppressPropertyChangedEvent = false;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="wrappedProperty">wrapped property.</param>
        public PropertyDescriptorWrapper(PropertyDescriptor wrappedProperty) : base(wrappedProperty)
        {
            _wrappedProperty = wrappedProperty;
            if (_wrappedProperty is INotifyPropertyChanged observable)
            {
                // The handler is never detached, so the inner descriptor keeps this wrapper
                // reachable.
                observable.PropertyChanged += wrappedProperty_PropertyChanged;
            }
        }

        /// <summary>
        /// Used by Replace to carry the status and error across to a new inner descriptor. No event
        /// is raised.
        /// </summary>
        private PropertyDescriptorWrapper(PropertyDescriptor wrappedProperty, EditingStatus editingStatus, object errorValue, string errorMessage) : this(wrappedProperty)
        {
            _errorValue = errorValue;
            _errorMessage = errorMessage;
            _editingStatus = editingStatus;
        }

        /// <summary>
        /// Dispose the current wrapper.
        /// </summary>
        public void Dispose()
        {
            // Dispose also disposes the wrapped descriptor, so that descriptor must not be shared
            // with other users.
            if (_wrappedProperty is IDisposable disposable)
            {
                disposable.Dispose();
            }
        }

        /// <summary>
        /// Gets wrapped property.
        /// </summary>
        public PropertyDescriptor WrappedProperty => _wrappedProperty;

        /// <summary>
        /// Gets the name of the category where property should be shown in browser.
        /// </summary>
        public override string Category
        {
            get
            {
                string text;
                // A category equal to the attribute default counts as no category and gets the
                // localized default category.
                if (_wrappedProperty.Attributes[typeof(CategoryAttribute)] is CategoryAttribute categoryAttr && _wrappedProperty.Attributes.Matches(categoryAttr))
                {
                    text = getTextFromAttribute(categoryAttr.Category, _wrappedProperty.Category);
                }
                else
                {
                    text = StringResources.PropertDescriptorWrapper_CategoryByDefault;
                }

                if (text == null)
                {
                    // A null text is logged and shown as empty, because the padding call needs a
                    // value.
                    Log.Warn($"Category value is null for property '{_wrappedProperty.Name}'");
                    return string.Empty;
                }

                // Removes the order marker and pads the name, so categories sort by order and not
                // alphabetically.
                return CategoryManager.PadAndRemoveOrder(text);
            }
        }

        /// <summary>
        /// This cache is shared by all wrappers and threads, and it also stores misses as null, so
        /// each key reaches the resource manager only once.
        /// </summary>
        private static readonly ConcurrentDictionary<string, string> _cacheDictionary = new ConcurrentDictionary<string, string>();

        /// <summary>
        /// Gets property description.
        /// </summary>
        public override string Description
        {
            get
            {
                // While the property is in error, the error text replaces the description so the
                // grid's help pane shows it.
                if (_errorMessage != null)
                {
                    return _errorMessage;
                }

                var attr = _wrappedProperty.Attributes[typeof(DescriptionAttribute)] as DescriptionAttribute;
                string description = null;

                try
                {
                    description = attr?.Description;
                }
                catch (ArgumentNullException e)
                {
                    Log.Error(e, "[PropertyDescriptorWrapper]: Cannot get property description -> an empty string will be used.");
                    return string.Empty;
                }

                return getTextFromAttribute(description, _wrappedProperty.Description);
            }
        }

        private static string getTextFromAttribute(string attributeValue, string originalValue)
        {
            string result = string.Empty;

            // A null key skips the lookup and returns the original value. Cached null or empty
            // entries also fall back to the original.
            if (attributeValue != null && !_cacheDictionary.TryGetValue(attributeValue, out result))
            {
                result = StringResources.ResourceManager.GetString(attributeValue);
                _cacheDictionary[attributeValue] = result;
            }

            if (!string.IsNullOrEmpty(result))
            {
                return result;
            }

            return originalValue;
        }

        /// <summary>
        /// Get display name for property. (E.g for PropertyGrid showing Name)
        /// </summary>
        public override string DisplayName
        {
            get
            {
                var attr = _wrappedProperty.Attributes[typeof(DisplayNameAttribute)] as DisplayNameAttribute;
                string displayName = null;
                try
                {
                    displayName = attr?.DisplayName;
                }
                catch (ArgumentNullException e)
                {
                    Log.Error(e, "[PropertyDescriptorWrapper]: Cannot get property display name -> an empty string will be used.");
                    return string.Empty;
                }

                return getTextFromAttribute(displayName, _wrappedProperty.DisplayName);
            }
        }
        
        /// <summary>
        /// Gets component type.
        /// </summary>
        public override Type ComponentType => _wrappedProperty.ComponentType;
        
        /// <summary>
        /// Gets a value indicating whether this <see cref="PropertyDescriptorWrapper"></see> should be browsable by other applications.
        /// </summary>
        public override bool IsBrowsable => _wrappedProperty.IsBrowsable;
        
        /// <summary>
        /// Gets a value indicating whether this property is read-only.
        /// </summary>
        public override bool IsReadOnly => _wrappedProperty.IsReadOnly;

        /// <summary>
        /// Gets the type of the property.
        /// </summary>
        public override Type PropertyType => _wrappedProperty.PropertyType;

        /// <summary>
        /// Gets or sets error message. If the property is in error state.
        /// </summary>
        public string ErrorMessage
        {
            get => _errorMessage;
            internal set => _errorMessage = value;
        }

        /// <summary>
        /// Gets or sets property's editing status.
        /// </summary>
        public EditingStatus EditingStatus
        {
            get => _editingStatus;
            set
            {
                if (_editingStatus != value)
                {
                    _editingStatus = value;
                    onEditingStatusChanged();
                }
            }
        }
        
        /// <summary>
        /// Gets or sets current value.
        /// </summary>
        public Object Value
        {
            // The null component works only when the inner descriptor keeps its own value, such as
            // ValuePropertyDescriptor.
            get => GetValue(null);
            set => SetValue(null, value);
        }

        /// <summary>
        /// Gets the converter to be used.
        /// </summary>
        public override TypeConverter Converter => _wrappedProperty.Converter is BooleanConverter ? new ConverterWrapper(new LocalizableBooleanTypeConverter()) : new ConverterWrapper(_wrappedProperty.Converter);

        /// <summary>
        /// Occurs when editing status has changed.
        /// </summary>
        public event EventHandler EditingStatusChanged;

        /// <summary>
        /// Event raised when property was changed.
        /// </summary>
        public event EventHandler<ObjectPropertyChangedEventArgs> ObjectPropertyChanged;

        /// <summary>
        /// Crates replaced copy of itself.
        /// </summary>
        /// <param name="wrappedProperty">Naew wrapped property.</param>
        /// <returns></returns>
        public PropertyDescriptorWrapper Replace(PropertyDescriptor wrappedProperty)
        {
            wrappedProperty.ArgumentNotNull(nameof(wrappedProperty));
            // The event subscriptions are not copied, and only state moves to the new wrapper.
            return new PropertyDescriptorWrapper(wrappedProperty, EditingStatus, _errorValue, _errorMessage);
        }


        /// <summary>
        /// Gets property's value.
        /// </summary>
        /// <param name="component">The component with the property for which to retrieve the value.</param>
        public override object GetValue(object component)
        {
            // While in error, the rejected input is returned in place of the real value, so the
            // grid redisplays it.
            if (_errorMessage != null)
            {
                return _errorValue;
            }

            if (component is IBaseObjectDescriptor objDesc)
            {
                return _wrappedProperty.GetValue(objDesc.WrappedObject);
            }

            // In multi-select, the component is an array and the value is shown as empty.
            if (component is Array) return null;
            
            return _wrappedProperty.GetValue(component);
        }

        /// <summary>
        /// Determines whether resetting an object changes its value.
        /// </summary>
        /// <param name="component">The component to test for reset capability.</param>
        /// <returns></returns>
        public override bool CanResetValue(object component)
        {
            if (component is IBaseObjectDescriptor objDesc)
            {
                return _wrappedProperty.CanResetValue(objDesc.WrappedObject);
            }

            return _wrappedProperty.CanResetValue(component);
        }

        /// <summary>
        /// Resets the value for this property of the component to the default value.
        /// </summary>
        /// <param name="component">The component with the property value that is to be reset to the default value.</param>
        public override void ResetValue(object component)
        {
            if (component is IBaseObjectDescriptor objDesc)
            {
                _wrappedProperty.ResetValue(objDesc.WrappedObject);
            }
            else
            {
                _wrappedProperty.ResetValue(component);
            }
        }
        
        /// <summary>
        /// Sets the value of the component to a different value.
        /// </summary>
        /// <param name="component">The component with the property value that is to be set.</param>
        /// <param name="value">The new value.</param>
        public override void SetValue(object component, object value)
        {
            try
            {
                // The flag is cleared in finally, so a throwing setter cannot leave change events
                // muted.
                _suppressPropertyChangedEvent = true;
                if (component is IBaseObjectDescriptor objDesc)
                {
                    _wrappedProperty.SetValue(objDesc.WrappedObject, value);
                }
                else
                {
                    _wrappedProperty.SetValue(component, value);
                }
                // This runs only after a successful write, which clears any earlier error.
                SetModified();
            }
            catch (Exception exception)
            {
                // A failed write is not thrown. The property moves to the Invalid state, and the
                // value becomes the shown error value.
                SetError(StringResources.ConverterWrapper_InvalidValueToConvert + exception.Message, value);
            }
            finally
            {
                _suppressPropertyChangedEvent = false;
            }

            // This is raised after success and after failure alike. A failed write reports the
            // stored error value.
            onObjectPropertyChanged(component);
        }
        
        /// <summary>
        /// Announces the current editing status again, e.g. after it was restored directly.
        /// </summary>
        public void ChangedValueEditingStatusUpdated()
        {
            onEditingStatusChanged();
        }

        /// <summary>
        /// Sets property into modified state.
        /// </summary>
        public void SetModified()
        {
            _errorMessage = null;
            _errorValue = null;
            EditingStatus = EditingStatus.Changed;
        }

        /// <summary>
        /// Determines a value indicating whether the value of this property needs to be persisted.
        /// </summary>
        /// <param name="component">The component with the property to be examined for persistence.</param>
        public override bool ShouldSerializeValue(object component) => this.IsModified();

        
        /// <summary>
        /// Gets an editor of the specified type.
        /// </summary>
        /// <param name="editorBaseType">The base type of the editor.</param>
        public override object GetEditor(Type editorBaseType)
        {
            return _wrappedProperty.GetEditor(editorBaseType);
        }

        /// <summary>
        /// Sets Invalid Editing status and error message.
        /// </summary>
        /// <param name="errorMessage">Message describing an error.</param>
        /// <param name="errorValue">Value that is causing the error.</param>
        public void SetError(string errorMessage, object errorValue)
        {
            _errorValue = errorValue;
            // Status changes only when the message changes. A repeated identical error updates
            // just the value.
            if(_errorMessage != errorMessage)
            {
                _errorMessage = errorMessage;
                // Clearing the error gives Unchanged for read-only properties and Changed for the
                // rest.
                EditingStatus = string.IsNullOrEmpty(_errorMessage) ? IsReadOnly ? EditingStatus.Unchanged : EditingStatus.Changed : EditingStatus.Invalid;
            }
        }

        /// <summary>
        /// Resets Editing status and error message.
        /// </summary>
        public void ResetError()
        {
            // This exits early so that clearing without an error does not touch the editing
            // status.
            if(_errorMessage == null)
            {
                return;
            }
            
            SetError(null, null);
        }

        /// <summary>
        /// Adds the event handler for the ValueChanged event for the specified component. If the event handler is already registered, the handler is invoked twice when the event occurs.
        /// </summary>
        /// <param name="component">The component to add the handler for.</param>
        /// <param name="handler">The event handler to add.</param>
        public override void AddValueChanged(object component, EventHandler handler)
        {
            base.AddValueChanged(component, handler);
        }

        private void onObjectPropertyChanged(object component)
        {
            // Component-level handlers are raised only when there is a component. The object event
            // is always raised.
            if (component != null)
            {
                OnValueChanged(component, EventArgs.Empty);
            }

            ObjectPropertyChanged.Call(this, new ObjectPropertyChangedEventArgs(this, GetValue(component), false));
        }

        private void onEditingStatusChanged()
        {
            EditingStatusChanged.Call(this);
        }

        private void wrappedProperty_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_suppressPropertyChangedEvent)
            {
                return;
            }

            onObjectPropertyChanged(null);
        }
    }
}
