/*
 * Presents and edits a role's device permissions as property-grid rows: five default-access values
 * plus one entity access row per host. Archive and group permissions are handled by two child
 * descriptors that share the same permission and property caches. Permissions stream from the
 * root's security manager into the shared permission cache, and two subscriptions turn each change
 * into added, replaced or removed entity access properties. When a host row is set to unspecified,
 * its editable descendants are cleared to their own unspecified values; when a camera,
 * access-control or plugin row changes, the host row above it is recomputed from its children.
 * EnsureEntityPermissionsLoaded must run before the property cache is built, and
 * CreatePropertyCache calls it for that reason.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Disposables;
using Norvivio.Bl.Security;
using DynamicData;
using DynamicData.Kernel;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Contracts.Security.Permissions;
using DRAREREX.BusinessLayer.Security.Converters;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using HostAccess = DRAREREX.BusinessLayer.Contracts.Security.Permissions.ResetAccess;
using ETelemetryPriority = Norvivio.Bl.Security.ETelemetryPriority;

namespace DRAREREX.BusinessLayer.Security
{
    /// <summary>
    /// Disposal of the three subscriptions goes through the base Cleanup collection, to which the
    /// constructor adds them.
    /// </summary>
    public sealed class DeviceEntitiesTypeDescriptor : BaseEntityTypeDescriptor, IDeviceEntitiesTypeDescriptor
    {
        /// <summary>
        /// Set before subscribing, so a repeated or re-entrant call never creates a second folder
        /// permission subscription; nothing resets it, so the subscription is made once per
        /// instance.
        /// </summary>
        private bool _groupPermissionsLoaded;
        /// <summary>
        /// Same one-shot guard for non-folder entities; it stays false for a descriptor opened
        /// while creating a role, because those permissions are loaded only when IsCreating is
        /// false.
        /// </summary>
        private bool _objectEntityPermissionsLoaded;
        /// <summary>
        /// Recomputes host rows from camera, access-control and plugin rows; it is cleared in
        /// RemoveProperties and replaced each time CreateProperties runs, since assigning a
        /// SerialDisposable disposes the previous value.
        /// </summary>
        private readonly SerialDisposable _cameraPermissionsSubscription = new SerialDisposable();
        /// <summary>
        /// Each holds a composite of the load and translate subscriptions, so replacing or
        /// disposing it stops both together.
        /// </summary>
        private readonly SerialDisposable _groupPermissionsLoadSubscription = new SerialDisposable();
        private readonly SerialDisposable _objectEntityPermissionsLoadSubscription = new SerialDisposable();
        private readonly IRootContainer _root;
        private readonly ArchiveEntitiesTypeDescriptor _archiveEntitiesTypeDescriptor;
        private readonly GroupEntitiesTypeDescriptor _groupEntitiesTypeDescriptor;

        /// <summary>
        /// Pending defaults written through the public setters; only the getDefault methods read
        /// them, when default rows are built or reset, and Update clears them so values fall back
        /// to the role's global permissions.
        /// </summary>
        private ECameraAccess? _defaultCameraAccess;
        private EAcfaAccess? _defaultAcfaAccess;
        private EMicrophoneAccess? _defaultMicrophoneAccess;
        private ETelemetryPriority? _defaultTelemetryPriority;
        private EPluginAccess? _defaultPluginAccess;


        /// <summary>
        /// Both child descriptors receive the same EntityPermissions and EntityAccessProperties
        /// caches created here, so one load fills all three views; their property edits are routed
        /// into this instance's OnObjectPropertyChanged so host and child propagation also covers
        /// them.
        /// </summary>
        public DeviceEntitiesTypeDescriptor(bool isCreating, IRole role, bool fullAccess, IRootContainer root)
            : base(isCreating, role, false)
        {
            _root = root;
            // The permission cache is keyed by secured entity and the property cache by property
            // name; the removal step in applyEntityPermissionChanges depends on the second key.
            SetupPermissions(
                new SourceCache<IEntityPermission, ISecuredEntity>(p => p.Entity),
                new SourceCache<EntityAccessPropertyDescriptor, string>(p => p.Name));
            _archiveEntitiesTypeDescriptor = new ArchiveEntitiesTypeDescriptor(role, fullAccess);
            _archiveEntitiesTypeDescriptor.SetupPermissions(EntityPermissions, EntityAccessProperties);
            var globalRootId = root.DomainComponentCollections.RootGroup.Value.Id;
            _groupEntitiesTypeDescriptor = new GroupEntitiesTypeDescriptor(role, fullAccess, globalRootId);
            _groupEntitiesTypeDescriptor.SetupPermissions(EntityPermissions, EntityAccessProperties);
            SubscribeToEditingStatusChangedOf(_archiveEntitiesTypeDescriptor);
            _archiveEntitiesTypeDescriptor.ObjectPropertyChanged += (sender, args) => OnObjectPropertyChanged(args);
            SubscribeToEditingStatusChangedOf(_groupEntitiesTypeDescriptor);
            _groupEntitiesTypeDescriptor.ObjectPropertyChanged += (sender, args) => OnObjectPropertyChanged(args);
            // Registered with the base Cleanup so disposing this descriptor also ends all three
            // subscriptions.
            Cleanup.Add(_cameraPermissionsSubscription);
            Cleanup.Add(_groupPermissionsLoadSubscription);
            Cleanup.Add(_objectEntityPermissionsLoadSubscription);
        }

        /// <summary>
        /// Can be called repeatedly, because the flags make each load happen once, and after
        /// disposal it does nothing, so no subscription is made on a disposed instance. Folder
        /// permissions load in every case, object entity permissions only for an existing role.
        /// </summary>
        public void EnsureEntityPermissionsLoaded()
        {
            if (IsDisposed)
                return;

            ensureGroupPermissionsLoaded();

            if (!IsCreating)
                ensureObjectEntityPermissionsLoaded();
        }

        private void ensureGroupPermissionsLoaded()
        {
            if (_groupPermissionsLoaded)
                return;

            _groupPermissionsLoaded = true;
            subscribeGroupPermissions();
        }

        private void ensureObjectEntityPermissionsLoaded()
        {
            if (_objectEntityPermissionsLoaded)
                return;

            _objectEntityPermissionsLoaded = true;
            subscribeObjectEntityPermissions();
        }

        public IBaseObjectDescriptor ArchiveEntitiesTypeDescriptor => _archiveEntitiesTypeDescriptor;

        public IBaseObjectDescriptor GroupEntitiesTypeDescriptor => _groupEntitiesTypeDescriptor;

        /// <summary>
        /// The archive default lives in the archive child descriptor, so both get and set go
        /// straight through to it.
        /// </summary>
        public EArchiveAccess DefaultArchiveAccess
        {
            get => _archiveEntitiesTypeDescriptor.DefaultArchiveAccess;
            set => _archiveEntitiesTypeDescriptor.DefaultArchiveAccess = value;
        }

        /// <summary>
        /// The getter reads the current grid value and converts it, while the setter only stores a
        /// pending override; a set value reaches the getter only after CreateProperties or
        /// ResetProperties rebuilds the row from getDefaultCameraAccess. The same split holds for
        /// the four defaults below.
        /// </summary>
        public ECameraAccess DefaultCameraAccess
        {
            get => PermissionFactory.Instance.GetCameraAccess((CameraAccess)GetPropertyValue<CameraAccess>(PropertyName.DefaultCameraAccess));
            set => _defaultCameraAccess = value;
        }

        public EMicrophoneAccess DefaultMicrophoneAccess
        {
            get => PermissionFactory.Instance.GetMicrophoneAccess((MicrophoneAccess)GetPropertyValue<MicrophoneAccess>(PropertyName.DefaultMicrophoneAccess));
            set => _defaultMicrophoneAccess = value;
        }

        public EAcfaAccess DefaultAcfaAccess
        {
            get => PermissionFactory.Instance.GetAcfaAccess((AcfaAccess)GetPropertyValue<AcfaAccess>(PropertyName.DefaultAcfaAccess));
            set => _defaultAcfaAccess = value;
        }

        public ETelemetryPriority DefaultTelemetryPriority
        {
            get => PermissionFactory.Instance.GetTelemetryPriority((TelemetryPriority)GetPropertyValue<TelemetryPriority>(PropertyName.DefaultTelemetryPriority));
            set => _defaultTelemetryPriority = value;
        }

        public EPluginAccess DefaultPluginAccess
        {
            get => PermissionFactory.Instance.GetPluginAccess((PluginAccess)GetPropertyValue<PluginAccess>(PropertyName.DefaultPluginAccess));
            set => _defaultPluginAccess = value;
        }

        /// <summary>
        /// Walks this descriptor and then both children in that order; with onlyModified false
        /// every entity access permission found is returned, nested ones included.
        /// </summary>
        public IReadOnlyCollection<IEntityPermission> GetEntityPermissions(bool onlyModified = false)
        {
            var entityPermissions = new List<IEntityPermission>();
            collectPermissions(this, entityPermissions, onlyModified);
            collectPermissions(_archiveEntitiesTypeDescriptor, entityPermissions, onlyModified);
            collectPermissions(_groupEntitiesTypeDescriptor, entityPermissions, onlyModified);
            return entityPermissions;
        }

        private void collectPermissions(IBaseObjectDescriptor descriptor, List<IEntityPermission> entityPermissions, bool onlyModified)
        {
            foreach (var property in descriptor.Properties)
            {
                var entityAccessDescriptor = property.WrappedProperty as EntityAccessPropertyDescriptor;
                if (entityAccessDescriptor == null)
                    continue;

                // With onlyModified false this is always true, so the modification test only
                // matters when changes alone are requested.
                var hostIsModified = property.IsModified() || !onlyModified;
                var passIsModified = false;
                // A folder row also counts when any row inside its folder descriptor is modified,
                // so a folder whose own value is untouched but whose contents changed is still
                // reported.
                if (entityAccessDescriptor.EntityTypeDescriptor is FolderEntityTypeDescriptor folderEntityTypeDescriptor)
                    passIsModified = folderEntityTypeDescriptor.Properties.Any(p => p.IsModified());

                if (hostIsModified || passIsModified)
                    entityPermissions.Add(entityAccessDescriptor.EntityPermission);

                // Recursion reaches permissions nested under hosts and folders, and applies the
                // same onlyModified rule to them.
                if (entityAccessDescriptor.EntityTypeDescriptor != null)
                    collectPermissions(entityAccessDescriptor.EntityTypeDescriptor, entityPermissions, onlyModified);
            }
        }

        /// <summary>
        /// Pending defaults are dropped before the base update so values for the new object come
        /// from the role rather than an earlier edit; the children update afterwards, and the null
        /// checks skip them while they are still unassigned.
        /// </summary>
        public override void Update(object wrappedObject)
        {
            _defaultCameraAccess = null;
            _defaultAcfaAccess = null;
            _defaultMicrophoneAccess = null;
            _defaultTelemetryPriority = null;
            _defaultPluginAccess = null;
            base.Update(wrappedObject);
            _archiveEntitiesTypeDescriptor?.Update(wrappedObject);
            _groupEntitiesTypeDescriptor?.Update(wrappedObject);
        }

        /// <summary>
        /// The editing statuses are combined with a bitwise OR, so a change in the archive or group
        /// descriptor marks the whole descriptor as changed. While the constructor has not made
        /// them yet, they count as unchanged.
        /// </summary>
        protected override EditingStatus HasChanges() => base.HasChanges()
            | (_archiveEntitiesTypeDescriptor?.EditingStatus ?? EditingStatus.Unchanged)
            | (_groupEntitiesTypeDescriptor?.EditingStatus ?? EditingStatus.Unchanged);

        /// <summary>
        /// Only host rows are shown directly by this descriptor; camera, microphone and other
        /// device rows stay in the shared cache, where the propagation code still reads them.
        /// </summary>
        protected override bool Filter(EntityAccessPropertyDescriptor property) =>
            property.DeviceType == DeviceType.Host;

        /// <summary>
        /// The host recompute subscription is disposed first, so it stops reacting before the base
        /// removes the properties.
        /// </summary>
        protected override void RemoveProperties()
        {
            _cameraPermissionsSubscription.Disposable = null;
            base.RemoveProperties();
        }

        /// <summary>
        /// Loading first means the permission subscriptions exist before the base builds the
        /// property cache.
        /// </summary>
        protected override SourceCache<PropertyDescriptorWrapper, PropertyName> CreatePropertyCache()
        {
            EnsureEntityPermissionsLoaded();
            return base.CreatePropertyCache();
        }

        /// <summary>
        /// Folder permissions for the role are pushed into the shared cache; the second
        /// subscription listens to the whole cache but translates only folder entries, leaving
        /// other types to the object entity subscription, so each change becomes a property edit
        /// once.
        /// </summary>
        private void subscribeGroupPermissions()
        {
            _groupPermissionsLoadSubscription.Disposable = new CompositeDisposable(
                _root.SecurityManager.EntityPermissions
                    .Connect(Role, entity => entity.Type == DeviceType.Folder)
                    .PopulateInto(EntityPermissions),
                EntityPermissions.Connect()
                    .Subscribe(changes => applyEntityPermissionChanges(changes, DeviceType.Folder)));
        }

        /// <summary>
        /// Same pattern for every non-folder entity; passing no filter type to
        /// applyEntityPermissionChanges selects all types except Folder.
        /// </summary>
        private void subscribeObjectEntityPermissions()
        {
            _objectEntityPermissionsLoadSubscription.Disposable = new CompositeDisposable(
                _root.SecurityManager.EntityPermissions
                    .Connect(Role, isObjectEntity)
                    .PopulateInto(EntityPermissions),
                EntityPermissions.Connect()
                    .Subscribe(changes => applyEntityPermissionChanges(changes)));
        }

        /// <summary>
        /// Example: a change set that removes camera X and updates folder F yields, in the folder
        /// subscription, removed [] and added [F], and in the object subscription removed [X's
        /// access point] and added []. Exceptions are logged so one bad change does not end the
        /// subscription.
        /// </summary>
        private void applyEntityPermissionChanges(
            IChangeSet<IEntityPermission, ISecuredEntity> changes,
            DeviceType? objectEntityType = null)
        {
            try
            {
                // Removed entries are keyed by the entity's AccessPoint, which must equal the Name
                // the property cache uses as key, or the row is not removed.
                var removed = changes
                    .Where(change => change.Reason == ChangeReason.Remove)
                    .Where(change => matchesEntityPermissionFilter(change.Key.Type, objectEntityType))
                    .Select(ch => ch.Key.AccessPoint)
                    .ToList();
                // Updates are treated like adds: a new descriptor is built and AddOrUpdate
                // replaces the one with the same name.
                var added = changes
                    .Where(change => change.Reason.In(ChangeReason.Add, ChangeReason.Update))
                    .Select(change => change.Current)
                    .Where(permission => matchesEntityPermissionFilter(permission.Entity.Type, objectEntityType))
                    .ToList();
                var createdEntities = added.Any() ? createEntityAccessProperties(added) : Array.Empty<EntityAccessPropertyDescriptor>();
                // Removal and addition run in one Edit, so subscribers of the property cache see a
                // single change set; nothing is edited when both lists are empty.
                if (createdEntities.Any() || removed.Any())
                    EntityAccessProperties.Edit(updater =>
                    {
                        updater.RemoveKeys(removed);
                        updater.AddOrUpdate(createdEntities);
                    });
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        /// <summary>
        /// Filter passed to the security manager for the object entity load.
        /// </summary>
        private static bool isObjectEntity(ISecuredEntity entity) => isObjectEntityType(entity.Type);

        /// <summary>
        /// Object entities are every type except device groups.
        /// </summary>
        private static bool isObjectEntityType(DeviceType entityType) =>
            entityType != DeviceType.Folder;

        /// <summary>
        /// A filter type selects exactly that type, while no filter selects every non-folder type.
        /// Example: (Camera, null) is true, (Folder, null) is false, (Folder, Folder) is true.
        /// </summary>
        private static bool matchesEntityPermissionFilter(DeviceType entityType, DeviceType? filterType)
        {
            return filterType.HasValue ? entityType == filterType.Value : isObjectEntityType(entityType);
        }

        /// <summary>
        /// The five default rows are added in one batch before the base creates its rows, and the
        /// host recompute subscription is then rebuilt on every call.
        /// </summary>
        protected override void CreateProperties(SourceCache<PropertyDescriptorWrapper, PropertyName> cache)
        {
            cache.Edit(updater =>
            {
                AddObjectProperty(updater, createDefaultCameraAccessProperty());
                AddObjectProperty(updater, createDefaultAcfaAccessProperty());
                AddObjectProperty(updater, createDefaultTelemetryPriorityProperty());
                AddObjectProperty(updater, createDefaultMicrophoneAccessProperty());
                AddObjectProperty(updater, createDefaultPluginAccessProperty());
            });
            base.CreateProperties(cache);

            // ReSharper disable once AccessToDisposedClosure
            _cameraPermissionsSubscription.Disposable = EntityAccessProperties
                .Connect(p => p.DeviceType.In(DeviceType.Camera, DeviceType.Acfa, DeviceType.Plugin))
                .Subscribe(changes =>
                {
                    // Host values are gathered first and written after the loop, so no SetValue
                    // runs while the cache items are being scanned. Example: host H with cameras
                    // at Unspecified and FullAccess gets Unselected; if H already holds
                    // Unselected, nothing is written.
                    var models = new Dictionary<EntityAccessPropertyDescriptor, object>();
                    // Each changed row names its host through Parent; duplicates are dropped, so a
                    // batch of cameras under one host recomputes it once.
                    var parents = changes.Select(ch => ch.Current.Parent).Distinct();
                    foreach (var parent in parents)
                    {
                        var nodeAccessProperty = EntityAccessProperties.Items
                            .FirstOrDefault(p => p.DeviceType == DeviceType.Host && p.Name == parent);
                        // A parent with no matching host row, for example a nested node, is
                        // skipped here.
                        if (nodeAccessProperty == null)
                            continue;
                        HostAccess comparableValue = (HostAccess)nodeAccessProperty.EntityPermission.Access.AccessValue;
                        // Microphone and telemetry rows are not in this set, so their own values
                        // never move the host here, though checkEntityAccessUnspecified still
                        // checks the rows nested beneath each listed child.
                        HostAccess newHostAccessValue = EntityAccessProperties.Items
                                .Where(p => p.Parent == nodeAccessProperty.Name && p.DeviceType.In(DeviceType.Camera, DeviceType.Acfa, DeviceType.Plugin))
                                .All(checkEntityAccessUnspecified)
                            ? HostAccess.Unspecified
                            : HostAccess.Unselected;

                        if (comparableValue != newHostAccessValue)
                            models.Add(nodeAccessProperty, newHostAccessValue);
                    }

                    if (!models.Any())
                        return;
                    models.ForEach(item => item.Key.SetValue(null, item.Value));
                });
        }

        /// <summary>
        /// Returns early before the property collection exists or after disposal. Defaults are
        /// reset from the pending overrides or the role, then the base and both children, all
        /// inside one BeginUpdate/EndUpdate bracket that the finally closes even when a reset
        /// throws.
        /// </summary>
        public override void ResetProperties()
        {
            if (!IsPropertyCollectionInitialized || IsDisposed)
                return;

            BeginUpdate();
            try
            {
                ResetDefaultAccessProperty(PropertyName.DefaultTelemetryPriority, getDefaultTelemetryPriority);
                ResetDefaultAccessProperty(PropertyName.DefaultCameraAccess, getDefaultCameraAccess);
                ResetDefaultAccessProperty(PropertyName.DefaultAcfaAccess, getDefaultAcfaAccess);
                ResetDefaultAccessProperty(PropertyName.DefaultMicrophoneAccess, getDefaultMicrophoneAccess);
                ResetDefaultAccessProperty(PropertyName.DefaultPluginAccess, getDefaultPluginAccess);
                base.ResetProperties();
                _archiveEntitiesTypeDescriptor.ResetProperties();
                _groupEntitiesTypeDescriptor.ResetProperties();
            }
            finally
            {
                EndUpdate();
            }
        }

        /// <summary>
        /// Builds one descriptor per permission through the base factory; the list is materialised
        /// so it can be passed to AddOrUpdate in one call.
        /// </summary>
        private IList<EntityAccessPropertyDescriptor> createEntityAccessProperties(IEnumerable<IEntityPermission> permissions)
        {
            return permissions.Select(CreateEntityAccessPropertyDescriptor).ToList();
        }

        /// <summary>
        /// Climbs Parent links until a host row is found. Example: camera C under node N under host
        /// H looks up N, which is not a host, then H, and stops; if a name is missing, the lookup
        /// yields null and nothing is set.
        /// </summary>
        private void resetNodeAccessIfChildChanged(EntityAccessPropertyDescriptor changedProperty)
        {
            EntityAccessPropertyDescriptor? nodeAccessProperty;
            var parentName = changedProperty.Parent;
            do
            {
                nodeAccessProperty = EntityAccessProperties.Lookup(parentName).ValueOrDefault();
                parentName = nodeAccessProperty?.Parent;
            } while (nodeAccessProperty != null && nodeAccessProperty.DeviceType != DeviceType.Host);

            if (nodeAccessProperty == null)
                return;

            setNodeAccessValue(nodeAccessProperty);
        }

        /// <summary>
        /// Ignored for unchanged rows and while IsUpdating is set. Host edits push down to
        /// children, edits of the five device kinds recompute the host above, and other kinds are
        /// ignored.
        /// </summary>
        private void processObjectPropertyChanged(ObjectPropertyChangedEventArgs e)
        {
            if (e.PropertyDescriptor.EditingStatus == EditingStatus.Unchanged || IsUpdating)
                return;

            if (!(e.PropertyDescriptor.WrappedProperty is EntityAccessPropertyDescriptor entityAccessDescriptor))
                return;

            switch (entityAccessDescriptor.DeviceType)
            {
                case DeviceType.Host:
                    applyNodeAccessForChildren(entityAccessDescriptor);
                    break;
                case DeviceType.Camera:
                case DeviceType.Microphone:
                case DeviceType.Telemetry:
                case DeviceType.Acfa:
                case DeviceType.Plugin:
                    resetNodeAccessIfChildChanged(entityAccessDescriptor);
                    break;
            }
        }

        /// <summary>
        /// Acts only when the host's access is Unspecified. The list grows while it is walked: each
        /// visited child's nested rows are appended unless already present, and the loop bound is
        /// reread every pass, so descendants at any depth are visited once. Read-only rows are
        /// skipped at every level.
        /// </summary>
        private void applyNodeAccessForChildren(EntityAccessPropertyDescriptor nodeAccessPropertyDescriptor)
        {
            if (!(nodeAccessPropertyDescriptor.EntityTypeDescriptor is HostEntityTypeDescriptor entityTypeDescriptor) ||
                entityTypeDescriptor.Access != HostAccess.Unspecified)
                return;

            var children = entityTypeDescriptor.Properties
                .Where(item => !item.IsReadOnly)
                .ToList();
            for (var index = 0; index < children.Count(); index++)
            {
                var child = children[index];
                var entityDescriptor = child.WrappedProperty.As<EntityAccessPropertyDescriptor>();
                object? newAccessValue = null;
                switch (entityDescriptor.DeviceType)
                {
                    case DeviceType.Camera:
                        // SetValue is called only for rows whose value actually differs from
                        // unspecified; the same holds for the other kinds below.
                        if (!Equals(entityDescriptor.EntityPermission.Access.AccessValue, CameraAccess.Unspecified))
                            newAccessValue = CameraAccess.Unspecified;
                        break;
                    case DeviceType.Acfa:
                        if (!Equals(entityDescriptor.EntityPermission.Access.AccessValue, AcfaAccess.Unspecified))
                            newAccessValue = AcfaAccess.Unspecified;
                        break;
                    case DeviceType.Telemetry:
                        if (!Equals(entityDescriptor.EntityPermission.Access.AccessValue, TelemetryPriority.Unspecified))
                            newAccessValue = TelemetryPriority.Unspecified;
                        break;
                    case DeviceType.Microphone:
                        if (!Equals(entityDescriptor.EntityPermission.Access.AccessValue, MicrophoneAccess.Unspecified))
                            newAccessValue = MicrophoneAccess.Unspecified;
                        break;
                    case DeviceType.Plugin:
                        if (!Equals(entityDescriptor.EntityPermission.Access.AccessValue, PluginAccess.Unspecified))
                            newAccessValue = PluginAccess.Unspecified;
                        break;
                }

                if (newAccessValue != null)
                    child.SetValue(null, newAccessValue);

                var subChildDescriptor = entityDescriptor.EntityTypeDescriptor;
                if (subChildDescriptor != null)
                    children.AddRange(subChildDescriptor.Properties
                        .Where(subChild => !subChild.IsReadOnly && !children.Contains(subChild))
                        .ToList());
            }
        }

        private void setNodeAccessValue(EntityAccessPropertyDescriptor nodeAccessPropertyDescriptor)
        {
            try
            {
                // This is the same rule as the camera subscription: the server becomes Inherit
                // when every camera, access-control and plugin child is unspecified, and Unselected
                // otherwise. Errors are logged rather than rethrown, so one bad entry does not
                // break the edit event.
                nodeAccessPropertyDescriptor.SetValue(null,
                    EntityAccessProperties.Items
                        .Where(p => p.Parent == nodeAccessPropertyDescriptor.Name &&
                                    p.DeviceType.In(DeviceType.Camera, DeviceType.Acfa, DeviceType.Plugin)).All(checkEntityAccessUnspecified)
                        ? HostAccess.Unspecified
                        : HostAccess.Unselected);
            }
            catch (Exception e)
            {
                Log.Error(e);
            }
        }

        /// <summary>
        /// True when this row, if it is one of the five device kinds, is unspecified and every row
        /// whose Parent is its name passes the same test recursively; other kinds skip the
        /// own-value check. Each cast expects AccessValue to hold the enum matching the device
        /// kind. Example: camera C at Unspecified with a child at FullAccess returns false.
        /// </summary>
        private bool checkEntityAccessUnspecified(EntityAccessPropertyDescriptor entityAccessProperty)
        {
            switch (entityAccessProperty.DeviceType)
            {
                case DeviceType.Telemetry:
                    if ((TelemetryPriority)entityAccessProperty.EntityPermission.Access.AccessValue != TelemetryPriority.Unspecified)
                        return false;
                    break;
                case DeviceType.Microphone:
                    if ((MicrophoneAccess)entityAccessProperty.EntityPermission.Access.AccessValue != MicrophoneAccess.Unspecified)
                        return false;
                    break;
                case DeviceType.Camera:
                    if ((CameraAccess)entityAccessProperty.EntityPermission.Access.AccessValue != CameraAccess.Unspecified)
                        return false;
                    break;
                case DeviceType.Acfa:
                    if ((AcfaAccess)entityAccessProperty.EntityPermission.Access.AccessValue != AcfaAccess.Unspecified)
                        return false;
                    break;
                case DeviceType.Plugin:
                    if ((PluginAccess)entityAccessProperty.EntityPermission.Access.AccessValue != PluginAccess.Unspecified)
                        return false;
                    break;
            }

            return EntityAccessProperties.Items
                .Where(p => p.Parent == entityAccessProperty.Name)
                .All(checkEntityAccessUnspecified);
        }

        /// <summary>
        /// Starts from getDefaultCameraAccess, so a pending override set through
        /// DefaultCameraAccess takes effect when this row is built;
        /// DefaultEntityPermissionConverter handles its display.
        /// </summary>
        private PropertyDescriptor createDefaultCameraAccessProperty()
        {
            var defaultCameraAccessAttributes = new Attribute[]
            {
                new DisplayNameAttribute("EntityPermissions_DisplayNameDefaultCameraAccess"),
                new CategoryAttribute("EntityPermissions_CategoryDefaultObjectPermissions"),
                new TypeConverterAttribute(typeof(DefaultEntityPermissionConverter))
            };
            return ValuePropertyDescriptor.Create(PropertyName.DefaultCameraAccess,
                getDefaultCameraAccess(),
                defaultCameraAccessAttributes,
                Role.IsUnrestricted);
        }

        /// <summary>
        /// An unrestricted role always gets FullAccess whatever the override; otherwise the pending
        /// override wins over the role's global default, and PermissionFactory converts the result.
        /// </summary>
        private CameraAccess getDefaultCameraAccess()
        {
            return Role.IsUnrestricted
                ? CameraAccess.FullAccess
                : PermissionFactory.Instance.GetCameraAccess(_defaultCameraAccess ?? Role.GlobalPermissions.DefaultCameraAccess);
        }

        private PropertyDescriptor createDefaultAcfaAccessProperty()
        {
            var defaultCameraAccessAttributes = new Attribute[]
            {
                new DisplayNameAttribute("DeviceConfigurationDialog_AcfaTreeNode"),
                new CategoryAttribute("EntityPermissions_CategoryDefaultObjectPermissions"),
                new TypeConverterAttribute(typeof(DefaultEntityPermissionConverter))
            };
            return ValuePropertyDescriptor.Create(PropertyName.DefaultAcfaAccess,
                getDefaultAcfaAccess(),
                defaultCameraAccessAttributes,
                Role.IsUnrestricted);
        }

        /// <summary>
        /// Same order as for cameras, with ViewManageConfigure as the unrestricted value.
        /// </summary>
        private AcfaAccess getDefaultAcfaAccess()
        {
            return Role.IsUnrestricted
                ? AcfaAccess.ViewManageConfigure
                : PermissionFactory.Instance.GetAcfaAccess(_defaultAcfaAccess ?? Role.GlobalPermissions.DefaultAcfaAccess);
        }

        private PropertyDescriptor createDefaultMicrophoneAccessProperty()
        {
            var defaultMicrophoneAccessAttributes = new Attribute[]
            {
                new DisplayNameAttribute("EntityPermissions_DisplayNameDefaultMicrophoneAccess"),
                new CategoryAttribute("EntityPermissions_CategoryDefaultObjectPermissions"),
                new TypeConverterAttribute(typeof(DefaultEntityPermissionConverter))
            };
            return ValuePropertyDescriptor.Create(PropertyName.DefaultMicrophoneAccess,
                 getDefaultMicrophoneAccess(),
                defaultMicrophoneAccessAttributes,
                Role.IsUnrestricted);
        }

        /// <summary>
        /// Same order, with FullAccess for an unrestricted role.
        /// </summary>
        private MicrophoneAccess getDefaultMicrophoneAccess()
        {
            return Role.IsUnrestricted
                ? MicrophoneAccess.FullAccess
                : PermissionFactory.Instance.GetMicrophoneAccess(_defaultMicrophoneAccess ?? Role.GlobalPermissions.DefaultMicrophoneAccess);
        }

        private PropertyDescriptor createDefaultTelemetryPriorityProperty()
        {
            var defaultTelemetryPriorityAttributes = new Attribute[]
            {
                new DisplayNameAttribute("EntityPermissions_DisplayNameDefaultTelemetryPriority"),
                new CategoryAttribute("EntityPermissions_CategoryDefaultObjectPermissions"),
                new TypeConverterAttribute(typeof(DefaultEntityPermissionConverter))
            };
            return ValuePropertyDescriptor.Create(PropertyName.DefaultTelemetryPriority,
                getDefaultTelemetryPriority(),
                defaultTelemetryPriorityAttributes,
                Role.IsUnrestricted);
        }

        /// <summary>
        /// Same order, with Highest as the unrestricted priority.
        /// </summary>
        private TelemetryPriority getDefaultTelemetryPriority()
        {
            return Role.IsUnrestricted
                ? TelemetryPriority.Highest
                : PermissionFactory.Instance.GetTelemetryPriority(_defaultTelemetryPriority ?? Role.GlobalPermissions.DefaultTelemetryPriority);
        }

        private PropertyDescriptor createDefaultPluginAccessProperty()
        {
            var defaultPluginAccessAttributes = new Attribute[]
            {
                new DisplayNameAttribute("EntityPermissions_DisplayNameDefaultPluginAccess"),
                new CategoryAttribute("EntityPermissions_CategoryDefaultObjectPermissions"),
                new TypeConverterAttribute(typeof(DefaultEntityPermissionConverter))
            };
            return ValuePropertyDescriptor.Create(PropertyName.DefaultPluginAccess,
                getDefaultPluginAccess(),
                defaultPluginAccessAttributes,
                Role.IsUnrestricted);
        }

        /// <summary>
        /// Same order, with FullAccess for an unrestricted role.
        /// </summary>
        private PluginAccess getDefaultPluginAccess()
        {
            return Role.IsUnrestricted
                ? PluginAccess.FullAccess
                : PermissionFactory.Instance.GetPluginAccess(_defaultPluginAccess ?? Role.GlobalPermissions.DefaultPluginAccess);
        }

        /// <summary>
        /// Runs the host and child propagation before the base handling, and is also reached for
        /// edits in the archive and group child descriptors through the handlers the constructor
        /// attached.
        /// </summary>
        protected override void OnObjectPropertyChanged(ObjectPropertyChangedEventArgs args)
        {
            processObjectPropertyChanged(args);
            base.OnObjectPropertyChanged(args);
        }
    }
}
