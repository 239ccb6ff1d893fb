using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Subjects;
using System.Runtime.CompilerServices;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
    /// <summary>
    /// Shows the properties of a wrapped object to a property grid. Each property is held in a
    /// PropertyDescriptorWrapper that keeps its own editing status; the descriptor's status is the
    /// most severe of them. A change of a property runs the validators the descriptor was extended
    /// with, then ObjectPropertyChanged is raised. Changes to the property set are reported once
    /// through Updated, or once per BeginUpdate/EndUpdate pair.
    /// </summary>
    public abstract partial class BaseObjectDescriptor : IBaseObjectDescriptor
    {
        private readonly List<PropertyDescriptorWrapper> _properties = new List<PropertyDescriptorWrapper>();
        private readonly List<ISupportEditingStatus> _editingStatusSources = new List<ISupportEditingStatus>();
        private readonly Subject<System.Reactive.Unit> _updated = new Subject<System.Reactive.Unit>();
        private EditingStatus _editingStatus;
        private bool _isRemoving;
        private int _updateLevel;
        private bool _updatedWhileUpdating;

        protected BaseObjectDescriptor(bool isCreating, object wrappedObject)
        {
            IsCreating = isCreating;
            WrappedObject = wrappedObject;
            Extenders = new List<IObjectDescriptorExtender>();
        }

        public object WrappedObject { get; protected set; }

        public virtual bool IsCreating { get; set; }

        /// <summary>
        /// Raises PropertyChanged, so a list bound to the descriptors drops one marked for removal (053 MapProviderListView).
        /// </summary>
        public virtual bool IsRemoving
        {
            get => _isRemoving;
            set { if (SetAndRaise(ref _isRemoving, value)) _removing.OnNext(value); }
        }

        public EditingStatus EditingStatus
        {
            get => _editingStatus;
            protected set
            {
                if (_editingStatus != value)
                {
                    _editingStatus = value;
                    EditingStatusChanged.Call(this);
                }
            }
        }

        public IObservable<System.Reactive.Unit> Updated => _updated;

        /// <summary>
        /// Validators and other extensions, in the order they were added.
        /// </summary>
        protected IList<IObjectDescriptorExtender> Extenders { get; }

        public event EventHandler EditingStatusChanged;

        public event EventHandler<ObjectPropertyChangedEventArgs> ObjectPropertyChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void Extend(params IObjectDescriptorExtender[] extenders)
        {
            foreach (var extender in extenders)
            {
                Extenders.Add(extender);
            }
        }

        #region Properties

        /// <summary>
        /// The properties of the wrapped object; none by default.
        /// </summary>
        protected virtual IList<PropertyDescriptor> GetObjectPropertiesCollection()
        {
            return new List<PropertyDescriptor>();
        }

        /// <summary>
        /// The first load: every property starts unchanged.
        /// </summary>
        protected virtual void InitializePropertyDescriptors()
        {
            foreach (var property in GetObjectPropertiesCollection())
            {
                AddObjectProperty(property, false, true);
            }
        }

        public virtual void Update(object wrappedObject)
        {
            WrappedObject = wrappedObject;
            Update(GetObjectPropertiesCollection());
        }

        /// <summary>
        /// Drops the properties the object no longer has and replaces the others, keeping their
        /// editing status and errors.
        /// </summary>
        protected virtual void Update(IEnumerable<PropertyDescriptor> objectProperties)
        {
            objectProperties = objectProperties.ToList();
            BeginUpdate();
            RemoveMissingProperties(objectProperties);
            foreach (var property in objectProperties)
            {
                AddObjectProperty(property, true, false);
            }
            EndUpdate();
        }

        protected void AddObjectProperty(PropertyDescriptor property)
        {
            AddObjectProperty(property, false, false);
        }

        /// <summary>
        /// Adds a property. One of the same name is kept as it is unless replace is set; replacing
        /// carries its editing status and error over, unless resetState is set.
        /// </summary>
        protected virtual void AddObjectProperty(PropertyDescriptor property, bool replace, bool resetState)
        {
            var wrapped = (property as PropertyDescriptorWrapper)?.WrappedProperty ?? property;
            var existing = FindProperty(property.Name);
            PropertyDescriptorWrapper wrapper;
            if (existing != null)
            {
                if (!replace)
                {
                    return;
                }

                wrapper = resetState ? new PropertyDescriptorWrapper(wrapped) : existing.Replace(wrapped);
                detach(existing);
                _properties[_properties.IndexOf(existing)] = wrapper;
            }
            else
            {
                wrapper = property as PropertyDescriptorWrapper ?? new PropertyDescriptorWrapper(property);
                if (resetState)
                {
                    wrapper.EditingStatus = EditingStatus.Unchanged;
                }
                _properties.Add(wrapper);
            }

            SubscribeToObjectPropertyChangedOf(wrapper);
            wrapper.EditingStatusChanged += source_EditingStatusChanged;
            propertiesChanged();
        }

        protected void RemoveObjectProperties(Func<PropertyDescriptor, bool> predicate)
        {
            var removed = _properties.Where(property => predicate(property)).ToList();
            foreach (var property in removed)
            {
                DestroyProperty(property);
            }
        }

        protected void RemoveMissingProperties(IEnumerable<PropertyDescriptor> objectProperties)
        {
            var names = new HashSet<string>(objectProperties.Select(property => property.Name));
            RemoveObjectProperties(property => !names.Contains(property.Name));
        }

        /// <summary>
        /// Takes the property off the descriptor and disposes it.
        /// </summary>
        protected virtual void DestroyProperty(PropertyDescriptorWrapper propertyDescriptorWrapper)
        {
            detach(propertyDescriptorWrapper);
            _properties.Remove(propertyDescriptorWrapper);
            propertyDescriptorWrapper.Dispose();
            propertiesChanged();
        }

        protected PropertyDescriptorWrapper FindProperty(string name)
        {
            // Ignoring case, as PropertyName compares: PropertyName.Name ("name") finds the "Name" property.
            return _properties.FirstOrDefault(property => string.Equals(property.Name, name, StringComparison.OrdinalIgnoreCase));
        }

        private void detach(PropertyDescriptorWrapper property)
        {
            UnsubscribeFromObjectPropertyChangedOf(property);
            property.EditingStatusChanged -= source_EditingStatusChanged;
        }

        /// <summary>
        /// Follows the changes of a property the descriptor shows; a descriptor that watches one of its properties
        /// itself (111's camera and text event source descriptors) adds its handler here.
        /// </summary>
        protected virtual void SubscribeToObjectPropertyChangedOf(PropertyDescriptorWrapper propertyDescriptorWrapper)
        {
            propertyDescriptorWrapper.ObjectPropertyChanged += property_ObjectPropertyChanged;
        }

        protected virtual void UnsubscribeFromObjectPropertyChangedOf(PropertyDescriptorWrapper propertyDescriptorWrapper)
        {
            propertyDescriptorWrapper.ObjectPropertyChanged -= property_ObjectPropertyChanged;
        }

        #endregion

        #region Updates

        /// <summary>
        /// Until the matching EndUpdate, changes of the property set are collected into one.
        /// </summary>
        protected void BeginUpdate()
        {
            _updateLevel++;
        }

        protected void EndUpdate()
        {
            if (_updateLevel > 0 && --_updateLevel == 0 && _updatedWhileUpdating)
            {
                _updatedWhileUpdating = false;
                UpdateEditingStatus();
                OnUpdated();
            }
        }

        protected virtual void OnUpdated()
        {
            _updated.OnNext(System.Reactive.Unit.Default);
        }

        private void propertiesChanged()
        {
            if (_updateLevel > 0)
            {
                _updatedWhileUpdating = true;
                return;
            }

            UpdateEditingStatus();
            OnUpdated();
        }

        #endregion

        #region Editing status

        /// <summary>
        /// The most severe status of the properties.
        /// </summary>
        protected virtual EditingStatus HasChanges()
        {
            return _properties.Aggregate(EditingStatus.Unchanged, (status, property) => status | property.EditingStatus);
        }

        protected virtual void UpdateEditingStatus()
        {
            EditingStatus = HasChanges();
        }

        /// <summary>
        /// The status of this descriptor is worked out again whenever the source's status changes;
        /// HasChanges decides how the source counts.
        /// </summary>
        public void SubscribeToEditingStatusChangedOf(ISupportEditingStatus source)
        {
            _editingStatusSources.Add(source);
            source.EditingStatusChanged += source_EditingStatusChanged;
            UpdateEditingStatus();
        }

        public void UnsubscribeFromEditingStatusChangedOf(ISupportEditingStatus source)
        {
            _editingStatusSources.Remove(source);
            source.EditingStatusChanged -= source_EditingStatusChanged;
            UpdateEditingStatus();
        }

        private void source_EditingStatusChanged(object sender, EventArgs e)
        {
            UpdateEditingStatus();
        }

        #endregion

        #region Property changes

        private void property_ObjectPropertyChanged(object sender, ObjectPropertyChangedEventArgs e)
        {
            foreach (var validator in Extenders.OfType<IPropertyValidator>().ToList())
            {
                validator.Validate(this, e);
            }

            UpdateEditingStatus();
            OnObjectPropertyChanged(e);
        }

        protected virtual void OnObjectPropertyChanged(ObjectPropertyChangedEventArgs e)
        {
            ObjectPropertyChanged.Call(this, e);
            OnPropertyChanged(e.PropertyName);
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Stores the value and raises PropertyChanged, only when it differs from the stored one.
        /// </summary>
        protected bool SetAndRaise<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }

            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        #endregion

        #region ICustomTypeDescriptor

        public PropertyDescriptorCollection GetProperties()
        {
            return GetProperties(null);
        }

        /// <summary>
        /// The properties that carry every attribute of the filter.
        /// </summary>
        public virtual PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            var properties = _properties
                .Where(property => attributes == null || attributes.All(attribute => property.Attributes.Contains(attribute)))
                .Cast<PropertyDescriptor>()
                .ToArray();
            return new PropertyDescriptorCollection(properties);
        }

        /// <summary>
        /// The wrappers read and write through the descriptor's WrappedObject.
        /// </summary>
        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            return this;
        }

        public AttributeCollection GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, true);
        }

        public string GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }

        public string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        public virtual TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        public EventDescriptor GetDefaultEvent()
        {
            return null;
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            return null;
        }

        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        #endregion

        public virtual void Dispose()
        {
            IsDisposed = true;
            Cleanup.Dispose();
            foreach (var property in _properties.ToList())
            {
                detach(property);
                property.Dispose();
            }
            _properties.Clear();

            foreach (var source in _editingStatusSources.ToList())
            {
                source.EditingStatusChanged -= source_EditingStatusChanged;
            }
            _editingStatusSources.Clear();

            _updated.OnCompleted();
        }
    }
}
