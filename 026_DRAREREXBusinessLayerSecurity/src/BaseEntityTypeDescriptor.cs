/*
 * Shows a role's permissions on entities as rows in a property grid, and a row can hold a nested
 * descriptor of its own. SetupPermissions must run before the rows are built. It stores the shared
 * permission and access-property caches, filters the access properties into a private observable
 * cache, and keeps HasChildren in step with that cache's count. CreateProperties then copies the
 * filtered cache into the grid's property cache, and child descriptors made per device type pass
 * their changes, updates and editing status back up through AddObjectProperty and HasChanges.
 * Resetting restores each access value from the stored permission for its entity.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Reactive;
using System.Reactive.Disposables;
using System.Windows;
using DynamicData;
using DynamicData.Kernel;
using DRAREREX.Framework.Utility;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Contracts.Security.Permissions;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.BusinessLayer.Security
{
    public abstract class BaseEntityTypeDescriptor : BaseObjectDescriptor, IEntityTypeDescriptor
    {
        private bool _hasChildren;

        /// <summary>
        /// Filtered view of _entityAccessProperties built in SetupPermissions. It stays null until
        /// then, so CreateProperties depends on SetupPermissions having run first.
        /// </summary>
        private IObservableCache<EntityAccessPropertyDescriptor, string> _properties;
        private SourceCache<EntityAccessPropertyDescriptor, string> _entityAccessProperties;
        private ISourceCache<IEntityPermission, ISecuredEntity> _entityPermissions;
        /// <summary>
        /// Holds the subscription that copies filtered changes into the grid cache. Assigning a new
        /// disposable releases the previous one, so running CreateProperties again does not stack
        /// subscriptions.
        /// </summary>
        private readonly SerialDisposable _permissionsSubscription = new SerialDisposable();
        

        protected BaseEntityTypeDescriptor(bool isCreating, IRole role, bool isReadOnly)
            : base(isCreating, role)
        {
            IsReadOnly = isReadOnly;
            Role = role;
            Cleanup.Add(_permissionsSubscription);
        }

        public ISourceCache<IEntityPermission, ISecuredEntity> EntityPermissions
        {
            get { return _entityPermissions; }
        }

        public SourceCache<EntityAccessPropertyDescriptor, string> EntityAccessProperties
        {
            get { return _entityAccessProperties; }
        }

        public void SetupPermissions(ISourceCache<IEntityPermission, ISecuredEntity> entityPermissions, SourceCache<EntityAccessPropertyDescriptor, string> entityAccessProperties)
        {
            _entityPermissions = entityPermissions;
            _entityAccessProperties = entityAccessProperties;
            // Connect(Filter) applies the overridable Filter to every shared access property, so
            // each subclass picks which entries appear under it from one common pool.
            _properties = _entityAccessProperties.Connect(Filter).AsObservableCache(true);
            // HasChildren follows the filtered count: going from 0 to 2 entries sets it true, and
            // dropping back to 0 sets it false.
            Cleanup.Add(_properties.CountChanged.Subscribe(count => HasChildren = count > 0));
            Cleanup.Add(_properties);
            // Called last because building the rows reads _properties, which has to exist first.
            InitializeProperties();
        }

        public bool HasChildren
        {
            get { return _hasChildren; }
            set
            {
                // An unchanged value returns early, so no change notification is raised.
                if (_hasChildren == value)
                    return;
                _hasChildren = value;
                OnPropertyChanged(nameof(HasChildren));
            }
        }

        protected bool IsReadOnly { get; private set; }

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        protected IRole Role { get; private set; }

        /// <summary>
        /// The default keeps every access property; overrides narrow the set of rows this
        /// descriptor shows.
        /// </summary>
        protected virtual bool Filter(EntityAccessPropertyDescriptor property)
        {
            return true;
        }

        protected override void RemoveProperties()
        {
            // Drops the copying subscription before the base removes the rows, so later cache
            // changes no longer reach a removed property set.
            _permissionsSubscription.Disposable = null;
            base.RemoveProperties();
        }

        protected override void CreateProperties(SourceCache<PropertyDescriptorWrapper, PropertyName> cache)
        {
            RaisePropertiesInitialized();
            // DynamicData's Connect first emits the current contents as Add changes, so existing
            // entries become rows at once, and later edits arrive as further batches.
            _permissionsSubscription.Disposable = _properties.Connect().Subscribe(changes => 
                {
                    // Each batch is applied within one update section, and the editing status is
                    // recomputed asynchronously after the section closes.
                    using (CreateUpdateSection())
                    {
                        cache.Edit(updater => changes.ForEach((Change<EntityAccessPropertyDescriptor, string> change) =>
                            {
                                switch (change.Reason)
                                {
                                    case ChangeReason.Add:
                                    // Update is handled like Add, using the new Current
                                    // descriptor; any other reason, such as Refresh, leaves the
                                    // grid unchanged.
                                    case ChangeReason.Update:
                                        AddObjectProperty(updater, change.Current);
                                        break;
                                    case ChangeReason.Remove:
                                        RemoveObjectProperty(updater, new PropertyDescriptorWrapper(change.Current));
                                        break;
                                }
                            }));
                    }
                    CallHelper.AsyncInvoke(UpdateEditingStatus);
                });
        }

        public override void ResetProperties()
        {
            // There is nothing to reset before the rows exist or after disposal.
            if (IsPropertyCollectionInitialized == false || IsDisposed)
                return;

            using (CreateUpdateSection())
            {
                resetProperties();
            }

            CallHelper.AsyncMarshalToUiIfRequired(UpdateEditingStatus);
        }

        /// <summary>
        /// For each access row that is modified, restores its value from the stored permission and
        /// marks it Unchanged. Any row with a child descriptor hands the current Role to that child
        /// and resets it recursively, whether or not the row itself was modified.
        /// </summary>
        private void resetProperties()
        {
            foreach (var property in Properties)
            {
                var entityAccessPropertyDescriptor = property.WrappedProperty as EntityAccessPropertyDescriptor;
                if (entityAccessPropertyDescriptor != null)
                {
                    if (property.IsModified())
                    {
                        resetEntityAccessProperty(entityAccessPropertyDescriptor);
                        property.EditingStatus = EditingStatus.Unchanged;
                    }
                    
                    if (entityAccessPropertyDescriptor.EntityTypeDescriptor != null)
                    {
                        entityAccessPropertyDescriptor.EntityTypeDescriptor.Update(Role);
                        entityAccessPropertyDescriptor.EntityTypeDescriptor.ResetProperties();
                    }
                }
            }
        }

        public override void ResetProperty(string propertyName)
        {
            // Looks up the name in the shared access-property cache; an unknown name does nothing.
            var option = EntityAccessProperties.Lookup(propertyName);
            option.IfHasValue(resetEntityAccessProperty);
        }

        private void resetEntityAccessProperty(EntityAccessPropertyDescriptor entityAccessPropertyDescriptor)
        {
            // Takes the value from the permission stored for the same entity; with no permission
            // for that entity, the value is left as it is.
            var option = EntityPermissions.Lookup(entityAccessPropertyDescriptor.Entity);
            option.IfHasValue(permission => entityAccessPropertyDescriptor.SetValue(null, permission.Access.AccessValue));
        }

        /// <summary>
        /// Sets a named row to the value from getter and marks it Unchanged; getter is only called
        /// when the row exists.
        /// </summary>
        protected void ResetDefaultAccessProperty<T>(PropertyName propertyName, Func<T> getter)
        {
            var option = this[(string)propertyName];
            option.IfHasValue<PropertyDescriptorWrapper>(property =>
                {
                    property.WrappedProperty.SetValue(null, getter());
                    property.EditingStatus = EditingStatus.Unchanged;
                });
        }

        /// <summary>
        /// Replaces both the wrapped object and Role; the cast throws if the object is not an
        /// IRole. resetProperties calls this on children so they follow the parent's role.
        /// </summary>
        public override void Update(object wrappedObject)
        {
            WrappedObject = wrappedObject;
            Role = (IRole) wrappedObject;
        }

        /// <summary>
        /// Camera, Acfa, Folder, Host and Plugin get a child descriptor. Videowall and Archive get
        /// only a category, and Videowall also gets a description naming the entity. Any other type
        /// gets neither, leaving the category and description empty.
        /// </summary>
        protected EntityAccessPropertyDescriptor CreateEntityAccessPropertyDescriptor(IEntityPermission item)
        {
            var deviceType = item.Entity.Type;
            var pageCategoryId = string.Empty;
            var permission = item.Clone();
            BaseEntityTypeDescriptor entityAccessPropertyDescriptorEntityTypeDescriptor = null;
            var pageDescription = string.Empty;

            switch (deviceType)
            {
                case DeviceType.Camera:
                    entityAccessPropertyDescriptorEntityTypeDescriptor = new CameraEntityTypeDescriptor(Role, permission, IsReadOnly);
                    break;

                case DeviceType.Acfa:
                    entityAccessPropertyDescriptorEntityTypeDescriptor = new AcfaEntityTypeDescriptor(Role, permission, IsReadOnly);
                    break;

                case DeviceType.Folder:
                    // The folder gets this descriptor as its parent only when this implements
                    // IDeviceEntitiesTypeDescriptor; otherwise null is passed.
                    entityAccessPropertyDescriptorEntityTypeDescriptor = new FolderEntityTypeDescriptor(Role, permission, IsReadOnly, this as IDeviceEntitiesTypeDescriptor);
                    pageCategoryId = StringResources.EntityPermissions_CategoryGroupPermissions;
                    break;

                case DeviceType.Host:
                    entityAccessPropertyDescriptorEntityTypeDescriptor = new HostEntityTypeDescriptor(Role, permission, IsReadOnly);
                    pageCategoryId = StringResources.EntityPermissions_CategoryDevicePermissions;
                    break;
                case DeviceType.Videowall:
                    pageCategoryId = StringResources.FeatureAccessPropertyDescriptor_CategoryVideoWallsManaging;
                    pageDescription = StringResources.FeatureAccessPropertyDescriptor_DescriptionVideoWallsManagingFormat(item.Entity.DisplayName);
                    break;
                case DeviceType.Archive:
                    pageCategoryId = StringResources.EntityPermissions_CategoryArchivePermissions;
                    break;
                case DeviceType.Plugin:
                    entityAccessPropertyDescriptorEntityTypeDescriptor = new PluginEntityTypeDescriptor(Role, permission, IsReadOnly);
                    break;
            }
            // The child shares this descriptor's caches, so its own Filter picks its rows from the
            // same pool.
            entityAccessPropertyDescriptorEntityTypeDescriptor?.SetupPermissions(EntityPermissions, EntityAccessProperties);
            // The row is read-only when the role is unrestricted or this descriptor is read-only.
            return new EntityAccessPropertyDescriptor(permission, pageCategoryId, pageDescription, Role.IsUnrestricted || IsReadOnly, entityAccessPropertyDescriptorEntityTypeDescriptor);
        }

        /// <summary>
        /// Rows are not taken from the wrapped object; they come only from the access-property
        /// cache.
        /// </summary>
        protected override void Update(IList<PropertyDescriptor> objectProperties) { }

        /// <summary>
        /// Combines the base status with each child's status by bitwise OR, returning Invalid as
        /// soon as the combined value equals it.
        /// </summary>
        protected override EditingStatus HasChanges()
        {
            var status = base.HasChanges();

            if (status == EditingStatus.Invalid)
                return status;

            foreach (var property in Properties)
            {
                var entityAccessPropertyDescriptor = property.WrappedProperty as EntityAccessPropertyDescriptor;
                if (entityAccessPropertyDescriptor?.EntityTypeDescriptor != null)
                {
                    status |= entityAccessPropertyDescriptor.EntityTypeDescriptor.EditingStatus;
                    if (status == EditingStatus.Invalid)
                        break;
                }
            }
            return status;
        }

        /// <summary>
        /// Besides adding the row, connects a child descriptor so its property changes, Updated
        /// signals and editing status are passed on to this descriptor.
        /// </summary>
        protected override void AddObjectProperty(ISourceUpdater<PropertyDescriptorWrapper, PropertyName> updater,
            PropertyDescriptorWrapper objectProperty)
        {
            base.AddObjectProperty(updater, objectProperty);

            var descriptorWrapper = objectProperty.WrappedProperty as EntityAccessPropertyDescriptor;
            if (descriptorWrapper?.EntityTypeDescriptor == null)
                return;

            descriptorWrapper.EntityTypeDescriptor.ObjectPropertyChanged += (sender, e) => OnObjectPropertyChanged(e);
            descriptorWrapper.EntityTypeDescriptor.Updated.ObserveOnDefault().Subscribe(_ => OnUpdated());
            SubscribeToEditingStatusChangedOf(descriptorWrapper.EntityTypeDescriptor);
        }
    }
}
