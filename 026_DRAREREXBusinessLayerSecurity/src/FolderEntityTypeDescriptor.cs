/*
 * Shows one folder's group permissions for a role as editable property-grid entries.
 * CreateProperties adds four entries, for camera, microphone, telemetry and ACFA access, each
 * backed by a shared static accessor and a default getter, and then lets the base class add its
 * own entries. Filter accepts only folder properties whose parent is this folder. Defaults come
 * from the optional device defaults first, otherwise from the role's global permissions, and are
 * mapped through the permission factory. ResetProperties restores the folder access from the
 * stored entity permissions and marks the group entries unchanged.
 */
using System.Linq;
using DynamicData.Kernel;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Contracts.Security.Permissions;
using DRAREREX.BusinessLayer.Security.Permissions;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.BusinessLayer.Security
{
    public sealed class FolderEntityTypeDescriptor : BaseEntityTypeDescriptor
    {
        /// <summary>
        /// deviceDefaults may be null, and the default getters then read only the role's global
        /// permissions.
        /// </summary>
        public FolderEntityTypeDescriptor(IRole role, IEntityPermission entityPermission, bool isReadOnly, IDeviceEntitiesTypeDescriptor deviceDefaults = null)
            : base(false, role, isReadOnly)
        {
            _entityPermission = entityPermission;
            _deviceDefaults   = deviceDefaults;
        }

        public override string ToString()
        {
            return Access.ToString();
        }

        /// <summary>
        /// Without an entity permission this returns the default GroupAccess value. Otherwise the
        /// stored access value is cast directly, and ToString shows the same text.
        /// </summary>
        public GroupAccess Access
        {
            get
            {
                return (_entityPermission == null)
                    ? default(GroupAccess)
                    : (GroupAccess) _entityPermission.Access.AccessValue;
            }
        }

        public override void ResetProperties()
        {
            base.ResetProperties();
            // There is nothing to restore before the property collection exists, after disposal,
            // or when the permission names no entity.
            if (!IsPropertyCollectionInitialized || IsDisposed || _entityPermission?.Entity == null)
            {
                return;
            }
            // Lookup yields an optional value. Only a source permission that is found and whose
            // access value is GroupFolderPermissions overwrites the current access; other access
            // types and missing entries leave it unchanged.
            EntityPermissions.Lookup(_entityPermission.Entity).IfHasValue(sourcePermission =>
            {
                var access = (sourcePermission?.Access?.AccessValue) as GroupFolderPermissions;
                if (access != null)
                {
                    _entityPermission.Access.AccessValue = access;
                }
            });
            // Only the group folder entries are marked unchanged; other properties keep the status
            // set by the base reset.
            foreach (var prop in Properties.Where(p => p.WrappedProperty is GroupFolderPermissionPropertyDescriptor))
            {
                prop.EditingStatus = EditingStatus.Unchanged;
            }
        }
        
        protected override void CreateProperties(DynamicData.SourceCache<PropertyDescriptorWrapper, PropertyName> cache)
        {
            // Folder entries are created only for group folder access. For any other access type,
            // or a null permission, only the base properties are added.
            var access = _entityPermission?.Access as GroupFolderEntityAccess;
            if (access != null)
            {
                string entityId = _entityPermission.EntityName;
                // An unrestricted role is shown read-only, just like a read-only descriptor.
                bool readOnly = Role.IsUnrestricted || IsReadOnly;
                cache.Edit(updater =>
                {
                    // Each name joins the property kind, an underscore and the entity name, so
                    // entries for different folders stay distinct in the cache. All four are added
                    // inside one Edit call, so the cache applies them as a single batch.
                    AddObjectProperty(updater, new GroupFolderPermissionPropertyDescriptor(_entityPermission, 
                                                                                           access, 
                                                                                           (PropertyName)string.Format("{0}_{1}", PropertyName.GroupFolderCamera, entityId),
                                                                                           "EntityPermissions_DisplayNameDefaultCameraAccess", 
                                                                                           "EntityPermissions_CategoryGroupPermissions",
                                                                                           _cameraPermissionAccessor, 
                                                                                           readOnly, 
                                                                                           getDefaultCameraAccess));
                    AddObjectProperty(updater, new GroupFolderPermissionPropertyDescriptor(_entityPermission, 
                                                                                           access, 
                                                                                           (PropertyName)string.Format("{0}_{1}", PropertyName.GroupFolderMicrophone, entityId),
                                                                                           "EntityPermissions_DisplayNameDefaultMicrophoneAccess", 
                                                                                           "EntityPermissions_CategoryGroupPermissions", 
                                                                                           _microphonePermissionAccessor,
                                                                                           readOnly, 
                                                                                           getDefaultMicrophoneAccess));
                    AddObjectProperty(updater, new GroupFolderPermissionPropertyDescriptor(_entityPermission, 
                                                                                           access, 
                                                                                           (PropertyName)string.Format("{0}_{1}", PropertyName.GroupFolderTelemetry, entityId),
                                                                                           "EntityPermissions_DisplayNameDefaultTelemetryPriority",  
                                                                                           "EntityPermissions_CategoryGroupPermissions",
                                                                                           _telemetryPermissionAccessor, 
                                                                                           readOnly, 
                                                                                           getDefaultTelemetryPriority));
                    AddObjectProperty(updater, new GroupFolderPermissionPropertyDescriptor(_entityPermission, 
                                                                                           access, 
                                                                                           (PropertyName)string.Format("{0}_{1}", PropertyName.GroupFolderAcfa, entityId),
                                                                                           "DeviceConfigurationDialog_AcfaTreeNode",  
                                                                                           "EntityPermissions_CategoryGroupPermissions",
                                                                                           _acfaPermissionAccessor, 
                                                                                           readOnly,  
                                                                                           getDefaultAcfaAccess));
                });
            }
            // Runs for every descriptor, including those whose access is not group folder access.
            base.CreateProperties(cache);
        }

        /// <summary>
        /// A device default wins when present. The null-coalescing operator falls back to the
        /// role's global default when there are no device defaults or the device value is null. The
        /// value is then converted by the matching IPermissionMapper method; the other three
        /// getters follow the same pattern.
        /// </summary>
        private object getDefaultCameraAccess()
        {
            return ((IPermissionMapper)PermissionFactory.Instance).GetCameraAccess(_deviceDefaults?.DefaultCameraAccess
                ?? Role.GlobalPermissions.DefaultCameraAccess);
        }

        private object getDefaultMicrophoneAccess()
        {
            return ((IPermissionMapper)PermissionFactory.Instance).GetMicrophoneAccess(_deviceDefaults?.DefaultMicrophoneAccess
                ?? Role.GlobalPermissions.DefaultMicrophoneAccess);
        }

        private object getDefaultTelemetryPriority()
        {
            return ((IPermissionMapper)PermissionFactory.Instance).GetTelemetryPriority(_deviceDefaults?.DefaultTelemetryPriority
                ?? Role.GlobalPermissions.DefaultTelemetryPriority);
        }

        private object getDefaultAcfaAccess()
        {
            return ((IPermissionMapper)PermissionFactory.Instance).GetAcfaAccess(_deviceDefaults?.DefaultAcfaAccess
                ?? Role.GlobalPermissions.DefaultAcfaAccess);
        }

        /// <summary>
        /// Accepts only folder-type properties whose parent is this folder's entity name, which
        /// leaves out properties of other folders.
        /// </summary>
        protected override bool Filter(EntityAccessPropertyDescriptor property)
        {
            return property.DeviceType == DeviceType.Folder && property.Parent == _entityPermission.EntityName;
        }

        /// <summary>
        /// Static, so one accessor of each kind is shared by every descriptor instance.
        /// </summary>
        private static readonly IGroupFolderPermissionAccessor _cameraPermissionAccessor = new CameraPermissionAccessor();
        private static readonly IGroupFolderPermissionAccessor _microphonePermissionAccessor = new MicrophonePermissionAccessor();
        private static readonly IGroupFolderPermissionAccessor _telemetryPermissionAccessor = new TelemetryPermissionAccessor();
        private static readonly IGroupFolderPermissionAccessor _acfaPermissionAccessor = new AcfaPermissionAccessor();
        private readonly IEntityPermission _entityPermission;
        private readonly IDeviceEntitiesTypeDescriptor _deviceDefaults;
    }
}
