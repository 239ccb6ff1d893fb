using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using DynamicData;
using DynamicData.Kernel;

namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
    /// <summary>
    /// The property cache of a descriptor: InitializeProperties creates it once (CreatePropertyCache)
    /// and fills it (CreateProperties); what is added to or removed from the cache is what the
    /// property grid shows. RemoveProperties empties it, ResetProperties undoes the edits.
    /// </summary>
    public abstract partial class BaseObjectDescriptor
    {
        private readonly Subject<System.Reactive.Unit> _propertiesInitialized = new Subject<System.Reactive.Unit>();
        private SourceCache<PropertyDescriptorWrapper, PropertyName> _propertyCache;
        private bool _isPropertyCollectionInitialized;

        /// <summary>
        /// Disposed together with the descriptor.
        /// </summary>
        protected CompositeDisposable Cleanup { get; } = new CompositeDisposable();

        public bool IsDisposed { get; private set; }

        /// <summary>
        /// True once CreateProperties has raised PropertiesInitialized.
        /// </summary>
        public virtual bool IsPropertyCollectionInitialized => _isPropertyCollectionInitialized;

        public IObservable<System.Reactive.Unit> PropertiesInitialized => _propertiesInitialized;

        /// <summary>
        /// The properties the grid shows.
        /// </summary>
        public IEnumerable<PropertyDescriptorWrapper> Properties => _properties;

        public Optional<PropertyDescriptorWrapper> this[PropertyName propertyName]
        {
            get
            {
                var property = FindProperty(propertyName);
                return property != null ? Optional.Some(property) : Optional.None<PropertyDescriptorWrapper>();
            }
        }

        protected SourceCache<PropertyDescriptorWrapper, PropertyName> PropertiesCache => _propertyCache;

        /// <summary>
        /// The property cache's changes; a subscriber that comes before the properties are made is served once they are.
        /// </summary>
        public IObservable<IChangeSet<PropertyDescriptorWrapper, PropertyName>> PropertiesChanged =>
            Observable.Defer(() => _propertyCache != null
                ? _propertyCache.Connect()
                : PropertiesInitialized.Take(1).SelectMany(_ => _propertyCache.Connect()));

        /// <summary>
        /// True when the properties are at hand; descriptors that fetch them from elsewhere tell otherwise.
        /// </summary>
        public virtual bool IsPropertiesAcquired => true;

        /// <summary>
        /// Makes the properties at hand: by default creates and fills the property cache.
        /// </summary>
        public virtual void AcquireProperties()
        {
            InitializeProperties();
        }

        public virtual Task AcquirePropertiesAsync()
        {
            AcquireProperties();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Creates and fills the property cache; later calls do nothing.
        /// </summary>
        protected void InitializeProperties()
        {
            if (_propertyCache != null || IsDisposed)
                return;

            _propertyCache = CreatePropertyCache();
            Cleanup.Add(_propertyCache.Connect().Subscribe(propertyCache_Changed));
            Cleanup.Add(_propertyCache);
            CreateProperties(_propertyCache);
        }

        protected virtual SourceCache<PropertyDescriptorWrapper, PropertyName> CreatePropertyCache()
        {
            return new SourceCache<PropertyDescriptorWrapper, PropertyName>(property => property.Name);
        }

        /// <summary>
        /// By default the properties of GetObjectPropertiesCollection.
        /// </summary>
        protected virtual void CreateProperties(SourceCache<PropertyDescriptorWrapper, PropertyName> cache)
        {
            RaisePropertiesInitialized();
            cache.Edit(updater =>
            {
                foreach (var property in GetObjectPropertiesCollection())
                {
                    AddObjectProperty(updater, property);
                }
            });
        }

        protected virtual void RaisePropertiesInitialized()
        {
            _isPropertyCollectionInitialized = true;
            _propertiesInitialized.OnNext(System.Reactive.Unit.Default);
        }

        protected void AddObjectProperty(ISourceUpdater<PropertyDescriptorWrapper, PropertyName> updater, PropertyDescriptor property)
        {
            AddObjectProperty(updater, property as PropertyDescriptorWrapper ?? new PropertyDescriptorWrapper(property));
        }

        protected virtual void AddObjectProperty(ISourceUpdater<PropertyDescriptorWrapper, PropertyName> updater, PropertyDescriptorWrapper objectProperty)
        {
            updater.AddOrUpdate(objectProperty);
        }

        protected virtual void RemoveObjectProperty(ISourceUpdater<PropertyDescriptorWrapper, PropertyName> updater, PropertyDescriptorWrapper objectProperty)
        {
            updater.Remove(objectProperty);
        }

        /// <summary>
        /// Takes every property off the grid.
        /// </summary>
        protected virtual void RemoveProperties()
        {
            _propertyCache?.Clear();
        }

        /// <summary>
        /// Undoes the edits of every changed property.
        /// </summary>
        public virtual void ResetProperties()
        {
            if (!IsPropertyCollectionInitialized || IsDisposed)
                return;

            using (CreateUpdateSection())
            {
                foreach (var property in _properties.Where(property => property.IsModified()).ToList())
                {
                    ResetProperty(property.Name);
                }
            }
            UpdateEditingStatus();
        }

        /// <summary>
        /// Resets the value of the named property and marks it unchanged; a missing name does nothing.
        /// </summary>
        public virtual void ResetProperty(string propertyName)
        {
            this[propertyName].IfHasValue(property =>
            {
                if (property.CanResetValue(this))
                    property.ResetValue(this);
                property.ResetError();
                property.EditingStatus = EditingStatus.Unchanged;
            });
        }

        /// <summary>
        /// Shows the current wrapped object's properties again.
        /// </summary>
        protected virtual void Update()
        {
            Update(GetObjectPropertiesCollection());
        }

        protected virtual void Update(IList<PropertyDescriptor> objectProperties)
        {
            Update((IEnumerable<PropertyDescriptor>)objectProperties);
        }

        /// <summary>
        /// Until disposed, changes of the property set are collected into one Updated.
        /// </summary>
        protected IDisposable CreateUpdateSection()
        {
            BeginUpdate();
            return Disposable.Create(EndUpdate);
        }

        private void propertyCache_Changed(IChangeSet<PropertyDescriptorWrapper, PropertyName> changes)
        {
            using (CreateUpdateSection())
            {
                foreach (var change in changes)
                {
                    switch (change.Reason)
                    {
                        case ChangeReason.Add:
                        case ChangeReason.Update:
                            if (change.Previous.HasValue)
                                removeCachedProperty(change.Previous.Value);
                            removeCachedProperty(FindProperty(change.Current.Name));
                            _properties.Add(change.Current);
                            SubscribeToObjectPropertyChangedOf(change.Current);
                            change.Current.EditingStatusChanged += source_EditingStatusChanged;
                            propertiesChanged();
                            break;
                        case ChangeReason.Remove:
                            removeCachedProperty(change.Current);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Takes the property off the grid without disposing it: the cache's owner may show it elsewhere.
        /// </summary>
        private void removeCachedProperty(PropertyDescriptorWrapper property)
        {
            if (property == null || !_properties.Remove(property))
                return;

            detach(property);
            propertiesChanged();
        }
    }
}
