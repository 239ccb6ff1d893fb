/*
 * Builds the property-grid view of a role's access to each host in the security domain, and keeps
 * a combined host-level access value in step with the camera and archive settings below it.
 * GetObjectPropertiesCollection creates one entry per host that has a permission and at least one
 * camera or archive, and each entry carries a HostEntityTypeDescriptor for its children. A static
 * rule table maps HostAccess values to camera, microphone, telemetry and archive values. A host
 * entry shows the first rule that all its children satisfy, and choosing a host value pushes that
 * rule down to the editable children. One change handler routes edits either down from a host or
 * up from a child, with a flag so the downward push does not feed back, while CollectPermissions
 * walks the child descriptors recursively.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using garvito.ngp.BusinessLayer;
using DRAREREX.BusinessLayer.Contracts.Security.Permissions;
using DRAREREX.BusinessLayer.Utility;

namespace DRAREREX.BusinessLayer.Security
{
    public sealed class RoleEntityTypeDescriptor : BaseEntityTypeDescriptor, IRoleEntityTypeDescriptor
    {
        /// <summary>
        /// Read in GetObjectPropertiesCollection, which falls back to host.GetDisplayName()
        /// whenever this is null.
        /// </summary>
        private readonly IObjectNamingService _namingService;

        public RoleEntityTypeDescriptor(bool isCreating, IRole role, bool isReadOnly, ISecurityManager securityManager)
            : base(isCreating, role, isReadOnly, securityManager)
        {
            _namingService = ServiceLocator.GetInstance<IObjectNamingService>();
            // Order matters here. Host values are computed only after
            // InitializePropertyDescriptors, and the change handler is attached last, so the
            // SetInitialValue calls made during setup happen before
            // descriptor_ObjectPropertyChanged is subscribed.
            InitializePropertyDescriptors();
            initializeHostComplexAccessPropertyDescriptors();

            ObjectPropertyChanged += descriptor_ObjectPropertyChanged;
        }

        /// <summary>
        /// Gathers permissions from the children of every host entry, not from the host entries
        /// themselves. With onlyModified true, only properties whose wrapper reports IsModified are
        /// returned; with false, every entity-access permission found is returned.
        /// </summary>
        public IEnumerable<IPermission> CollectPermissions(bool onlyModified)
        {
            List<IPermission> entityPermissions = new List<IPermission>();
            foreach (var hostEntityTypeDescriptor in HostEntityTypeDescriptors)
            {
                collectPermissions(hostEntityTypeDescriptor, entityPermissions, onlyModified);
            }

            return entityPermissions;
        }

        /// <summary>
        /// Depth-first walk in which each wrapped EntityAccessPropertyDescriptor adds its
        /// permission. Its own EntityTypeDescriptor, such as a camera's sub-properties, is then
        /// walked even when the parent was not added, so a modified sub-property under an
        /// unmodified camera is still collected. Every property must be a PropertyDescriptorWrapper
        /// or Cast throws.
        /// </summary>
        private void collectPermissions(IBaseObjectDescriptor descriptor,
            List<IPermission> entityPermissions, bool onlyModified)
        {
            foreach (PropertyDescriptorWrapper property in descriptor.GetProperties().Cast<PropertyDescriptorWrapper>())
            {
                var entityAccessPropertyDescriptor = property.WrappedProperty as EntityAccessPropertyDescriptor;

                if (null != entityAccessPropertyDescriptor)
                {
                    if (property.IsModified() || !onlyModified)
                    {
                        entityPermissions.Add(entityAccessPropertyDescriptor.EntityPermission);
                    }

                    if (null != entityAccessPropertyDescriptor.EntityTypeDescriptor)
                    {
                        collectPermissions(entityAccessPropertyDescriptor.EntityTypeDescriptor, entityPermissions, onlyModified);
                    }
                }
            }
        }

        #region HostComplexAccess

        /// <summary>
        /// Filled by GetObjectPropertiesCollection in domain host order before Sort runs, so its
        /// order need not match the order of the displayed host entries.
        /// </summary>
        public HostEntityTypeDescriptor[] HostEntityTypeDescriptors { get; private set; }

        /// <summary>
        /// Static table shared by all instances, mapping each HostAccess value to the camera,
        /// microphone, telemetry and archive values its children must have. For example,
        /// GrantAccessRestrictSound means cameras at HighPanTilt, microphone ListenAllowTalk,
        /// telemetry Normal and archives Deny. setHostComplexAccessValue searches it for a matching
        /// rule, and applyHostComplexAccessForChildren reads it by key.
        /// </summary>
        private static Dictionary<DRAREREX.BusinessLayer.Contracts.Security.Permissions.HostAccess, ComplexAccess> _hostForChildrenRules = new Dictionary<DRAREREX.BusinessLayer.Contracts.Security.Permissions.HostAccess, ComplexAccess>()
        {
            {DRAREREX.BusinessLayer.Contracts.Security.Permissions.HostAccess.ForbidCamerasWithOwnSettings,
                new ComplexAccess {
                    Camera = DRAREREX.BusinessLayer.Contracts.Security.Permissions.CameraAccess.Watch,
                    Microphone = DRAREREX.BusinessLayer.Contracts.Security.Permissions.MicrophoneAccess.Full,
                    Telemetry = ETelemetryPriority.Normal, 
                    Archive = ArchiveAccess.View
                }
            },
            {DRAREREX.BusinessLayer.Contracts.Security.Permissions.HostAccess.FordbidChangingSettings,
                new ComplexAccess {
                    Camera = DRAREREX.BusinessLayer.Contracts.Security.Permissions.CameraAccess.ChangeSettings,
                    Microphone = DRAREREX.BusinessLayer.Contracts.Security.Permissions.MicrophoneAccess.Full,
                    Telemetry = ETelemetryPriority.Normal, 
                    Archive = ArchiveAccess.View
                }
            },
            {DRAREREX.BusinessLayer.Contracts.Security.Permissions.HostAccess.GrantAccess,
                new ComplexAccess {
                    Camera = DRAREREX.BusinessLayer.Contracts.Security.Permissions.CameraAccess.All,
                    Microphone = DRAREREX.BusinessLayer.Contracts.Security.Permissions.MicrophoneAccess.Full,
                    Telemetry = ETelemetryPriority.Normal, 
                    Archive = ArchiveAccess.View
                }
            },
            {DRAREREX.BusinessLayer.Contracts.Security.Permissions.HostAccess.GrantAccessExceptHiPTZ,
                new ComplexAccess {
                    Camera = DRAREREX.BusinessLayer.Contracts.Security.Permissions.CameraAccess.Zoom,
                    Microphone = DRAREREX.BusinessLayer.Contracts.Security.Permissions.MicrophoneAccess.Full,
                    Telemetry = ETelemetryPriority.Normal,
                    Archive = ArchiveAccess.View
                }
            },
            {DRAREREX.BusinessLayer.Contracts.Security.Permissions.HostAccess.GrantAccessRestrictSound,
                new ComplexAccess {
                    Camera = DRAREREX.BusinessLayer.Contracts.Security.Permissions.CameraAccess.HighPanTilt,
                    Microphone = DRAREREX.BusinessLayer.Contracts.Security.Permissions.MicrophoneAccess.ListenAllowTalk,
                    Telemetry = ETelemetryPriority.Normal,
                    Archive = ArchiveAccess.Deny
                }
            },
            {DRAREREX.BusinessLayer.Contracts.Security.Permissions.HostAccess.GrantAccessRestrictSoundExceptHiPTZ,
                new ComplexAccess {
                    Camera = DRAREREX.BusinessLayer.Contracts.Security.Permissions.CameraAccess.LowPanTilt,
                    Microphone = DRAREREX.BusinessLayer.Contracts.Security.Permissions.MicrophoneAccess.ListenAllowTalk,
                    Telemetry = ETelemetryPriority.Normal,
                    Archive = ArchiveAccess.Deny
                }
             },
            {DRAREREX.BusinessLayer.Contracts.Security.Permissions.HostAccess.Forbid,
                new ComplexAccess {
                    Camera = DRAREREX.BusinessLayer.Contracts.Security.Permissions.CameraAccess.Deny,
                    Microphone = DRAREREX.BusinessLayer.Contracts.Security.Permissions.MicrophoneAccess.Deny,
                    Telemetry = ETelemetryPriority.None,
                    Archive = ArchiveAccess.Deny
                }
            },
        };

        /// <summary>
        /// Holds the four child settings that one HostAccess value stands for; Equals compares all
        /// four fields.
        /// </summary>
        internal struct ComplexAccess : IEqualityComparer<ComplexAccess>
        {
            public DRAREREX.BusinessLayer.Contracts.Security.Permissions.CameraAccess Camera;
            public DRAREREX.BusinessLayer.Contracts.Security.Permissions.MicrophoneAccess Microphone;
            public ETelemetryPriority Telemetry;
            public ArchiveAccess Archive;

            public bool Equals(ComplexAccess x, ComplexAccess y)
            {
                return x.Camera == y.Camera && x.Microphone == y.Microphone && x.Telemetry == y.Telemetry && x.Archive == y.Archive;
            }

            public int GetHashCode(ComplexAccess obj)
            {
                return HashCodeUtility.GetHashForObjects(Camera, Microphone, Telemetry, Archive);
            }
        }

        /// <summary>
        /// Skips hosts the role has no host permission for and hosts with neither archives nor
        /// cameras. An entry is read-only when the role's permission collection is unrestricted or
        /// this descriptor is read-only, and the same flag goes to the host's child descriptor.
        /// </summary>
        protected override IList<System.ComponentModel.PropertyDescriptor> GetObjectPropertiesCollection()
        {
            var descriptors = new List<EntityAccessPropertyDescriptor>();

            foreach (var host in SecurityManager.Domain.Hosts)
            {
                var hostAccessPermission = GetEntityPermission(host.Name, DeviceType.Host);

                if (hostAccessPermission != null &&
                    (host.Archives.Any() || host.Cameras.Any()))
                {
                    var displayName = _namingService != null ? _namingService.GetDisplayName(host) : host.GetDisplayName();

                    var isUnrestricted = CurrentRole.PermissionCollection.IsUnrestricted;
                    var hostEntityTypeDescriptor = new HostEntityTypeDescriptor(host, CurrentRole, hostAccessPermission, isUnrestricted || IsReadOnly, SecurityManager);

                    descriptors.Add(new EntityAccessPropertyDescriptor(host, hostAccessPermission, displayName, string.Empty, string.Empty, isUnrestricted || IsReadOnly, hostEntityTypeDescriptor));
                }
            }

            HostEntityTypeDescriptors = descriptors.Select(o => o.EntityTypeDescriptor).Cast<HostEntityTypeDescriptor>().ToArray();
            return Sort(descriptors);
        }

        /// <summary>
        /// Sets each host entry's displayed value from the current state of its children. Runs once
        /// at construction and again after every Update.
        /// </summary>
        private void initializeHostComplexAccessPropertyDescriptors()
        {
            foreach (var hostProperty in GetProperties().Cast<PropertyDescriptorWrapper>())
            {
                setHostComplexAccessValue(hostProperty);
            }
        }

        /// <summary>
        /// Picks the first rule, in the dictionary's enumeration order, that every child of the
        /// host accepts; if none matches, FirstOrDefault yields the default HostAccess value. A
        /// host whose child descriptor has no properties takes the first rule enumerated, because
        /// All is true on an empty sequence.
        /// </summary>
        private static void setHostComplexAccessValue(PropertyDescriptorWrapper hostPropertyDescriptor)
        {
            var hostAccessPropertyDescriptor = hostPropertyDescriptor.WrappedProperty as EntityAccessPropertyDescriptor;

            // Example: if every camera is Deny with telemetry None and microphone Deny, and every
            // archive is Deny, only the Forbid rule passes, so the host shows Forbid.
            var hostAccess = (from hostAccess in _hostForChildrenRules
                              select new
                              {
                                  hostAccess,
                                  hostEntityTypeDescriptor = hostAccessPropertyDescriptor.EntityTypeDescriptor as HostEntityTypeDescriptor,
                              } into child
                              where child.hostEntityTypeDescriptor.GetProperties().Cast<PropertyDescriptorWrapper>().All(hostChildPropertyDescriptor => hostAccessRuleAcceptsChildAccess(hostChildPropertyDescriptor, child.hostAccess))
                              select child.hostAccess.Key).FirstOrDefault();

            hostPropertyDescriptor.SetInitialValue(null, hostAccess);
        }

        /// <summary>
        /// A camera child passes only if its access equals the rule's Camera and each telemetry and
        /// microphone sub-property equals the rule's value; its archive is not compared. An archive
        /// child passes only if its access equals the rule's Archive, and any other child always
        /// passes. Each child must wrap an EntityAccessPropertyDescriptor, or reading
        /// EntityTypeDescriptor throws NullReferenceException.
        /// </summary>
        private static bool hostAccessRuleAcceptsChildAccess(
            PropertyDescriptorWrapper hostChildPropertyDescriptor, KeyValuePair<DRAREREX.BusinessLayer.Contracts.Security.Permissions.HostAccess, ComplexAccess> hostAccess)
        {
            var childAccessPropertyDescriptor = hostChildPropertyDescriptor.WrappedProperty as EntityAccessPropertyDescriptor;
            var cameraDescriptor = childAccessPropertyDescriptor.EntityTypeDescriptor as CameraEntityTypeDescriptor;
            if (cameraDescriptor != null)
            {
                if (hostAccess.Value.Camera != cameraDescriptor.CurrentAccessValue)
                {
                    return false;
                }

                foreach (var propertyDescriptor in cameraDescriptor.GetProperties().Cast<PropertyDescriptorWrapper>())
                {
                    var permissionDescriptor = propertyDescriptor.WrappedProperty as EntityAccessPropertyDescriptor;
                    if (permissionDescriptor != null)
                    {
                        // Sub-properties are recognised by their property type, and the current
                        // value is the permission's raw AccessValue cast to that enum.
                        if (propertyDescriptor.PropertyType == typeof(ETelemetryPriority) &&
                            hostAccess.Value.Telemetry != (ETelemetryPriority)permissionDescriptor.EntityPermission.Access.AccessValue)
                        {
                            return false;
                        }

                        if (propertyDescriptor.PropertyType == typeof(MicrophoneAccess) &&
                            hostAccess.Value.Microphone != (MicrophoneAccess)permissionDescriptor.EntityPermission.Access.AccessValue)
                        {
                            return false;
                        }
                    }
                }
            }

            var archiveDescriptor = childAccessPropertyDescriptor.EntityTypeDescriptor as ArchiveEntityTypeDescriptor;
            if ((archiveDescriptor != null) &&
                hostAccess.Value.Archive != archiveDescriptor.CurrentAccessValue)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Detaches the change handler while the base rebuilds the properties and the host values
        /// are recomputed. Any events raised during that work therefore never reach
        /// descriptor_ObjectPropertyChanged, and the handler is reattached afterwards.
        /// </summary>
        protected override void Update(IEnumerable<System.ComponentModel.PropertyDescriptor> objectProperties)
        {
            ObjectPropertyChanged -= descriptor_ObjectPropertyChanged;
            base.Update(objectProperties);
            initializeHostComplexAccessPropertyDescriptors();
            ObjectPropertyChanged += descriptor_ObjectPropertyChanged;
        }

        #endregion

        /// <summary>
        /// Finds the editable host whose child access property, or one of whose camera
        /// sub-properties, equals the changed descriptor. It recomputes that host's value from the
        /// rule table, marks it modified and stops at the first match. Read-only hosts are skipped,
        /// so their value stays as computed at setup or Update.
        /// </summary>
        private void resetHostComplexAccessIfChildChanged(PropertyDescriptorWrapper e)
        {
            foreach (PropertyDescriptorWrapper hostProperty in GetProperties())
            {
                var hostAccessPropertyDescriptor = hostProperty.WrappedProperty as EntityAccessPropertyDescriptor;

                if (!hostAccessPropertyDescriptor.IsReadOnly)
                {
                    var hostEntityTypeDescriptor = hostAccessPropertyDescriptor.EntityTypeDescriptor as HostEntityTypeDescriptor;
                    foreach (var child in hostEntityTypeDescriptor.GetProperties())
                    {
                        var childAccessPropertyDescriptor =
                            ((PropertyDescriptorWrapper)child).WrappedProperty as EntityAccessPropertyDescriptor;
                        var cameraDescriptor =
                            childAccessPropertyDescriptor.EntityTypeDescriptor as CameraEntityTypeDescriptor;

                        if (childAccessPropertyDescriptor.Equals(e) ||
                            (cameraDescriptor != null && cameraDescriptor.GetProperties().Cast<PropertyDescriptorWrapper>().Contains(e)))
                        {
                            setHostComplexAccessValue(hostProperty);
                            hostProperty.SetModified();

                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Ignores events whose status is Unchanged and events raised while a host rule is being
        /// pushed down. A change to a top-level host entry pushes its rule to the children; any
        /// other change recomputes the owning host's value.
        /// </summary>
        private void descriptor_ObjectPropertyChanged(object sender, ObjectPropertyChangedEventArgs e)
        {
            if (e.PropertyDescriptor.EditingStatus == EditingStatus.Unchanged)
            {
                return;
            }

            if (_applyHostComplexAccessForChildrenInProcess)
            {
                return;
            }

            // A host entry is recognised by its wrapped descriptor being equal to the changed
            // descriptor.
            var hostPropertyDescriptorWrapper = GetProperties().OfType<PropertyDescriptorWrapper>().FirstOrDefault(o => o.WrappedProperty.Equals(e.PropertyDescriptor));

            // if host access has changed -> update children and return
            if (hostPropertyDescriptorWrapper != null)
            {
                // The flag stays set for the whole push, so child changes that come back here from
                // applyHostComplexAccessForChildren return early instead of resetting the host
                // value being applied.
                _applyHostComplexAccessForChildrenInProcess = true;
                applyHostComplexAccessForChildren(hostPropertyDescriptorWrapper);
                _applyHostComplexAccessForChildrenInProcess = false;
                return;
            }

            resetHostComplexAccessIfChildChanged(e.PropertyDescriptor);
        }

        /// <summary>
        /// True only while applyHostComplexAccessForChildren runs from the change handler.
        /// </summary>
        private bool _applyHostComplexAccessForChildrenInProcess;

        /// <summary>
        /// Copies the rule for the host's current value onto its editable children. Cameras get
        /// camera access plus each editable telemetry and microphone sub-property; archives get
        /// archive access. Nothing changes when the current value has no entry in the rule table.
        /// Values are written only where they differ, so under GrantAccess a camera already at All
        /// is left untouched.
        /// </summary>
        private static void applyHostComplexAccessForChildren(PropertyDescriptorWrapper hostPropertyDescriptorWrapper)
        {
            var hostEntityTypeDescriptor = (hostPropertyDescriptorWrapper.WrappedProperty as EntityAccessPropertyDescriptor).EntityTypeDescriptor as HostEntityTypeDescriptor;
            ComplexAccess complexAccess;
            if (hostEntityTypeDescriptor == null || !_hostForChildrenRules.TryGetValue(hostEntityTypeDescriptor.CurrentAccessValue, out complexAccess))
            {
                return;
            }

            foreach (var itemPropertyDescriptor in hostEntityTypeDescriptor.GetProperties().Cast<PropertyDescriptorWrapper>())
            {
                if (!itemPropertyDescriptor.IsReadOnly)
                {
                    var childPropertyDescriptor = itemPropertyDescriptor.WrappedProperty.As<EntityAccessPropertyDescriptor>();
                    if (childPropertyDescriptor.EntityTypeDescriptor is CameraEntityTypeDescriptor)
                    {
                        if (!Equals(childPropertyDescriptor.EntityTypeDescriptor.As<CameraEntityTypeDescriptor>().CurrentAccessValue, complexAccess.Camera))
                        {
                            itemPropertyDescriptor.SetValue(null, complexAccess.Camera);
                        }

                        foreach (var cameraSubPropertyDescriptor in childPropertyDescriptor.EntityTypeDescriptor.As<CameraEntityTypeDescriptor>().GetProperties().Cast<PropertyDescriptorWrapper>())
                        {
                            if (!cameraSubPropertyDescriptor.IsReadOnly)
                            {
                                if (cameraSubPropertyDescriptor.PropertyType == typeof(ETelemetryPriority))
                                {
                                    if (!Equals(cameraSubPropertyDescriptor.GetValue(null), complexAccess.Telemetry))
                                    {
                                        cameraSubPropertyDescriptor.SetValue(null, complexAccess.Telemetry);
                                    }
                                }
                                else if (cameraSubPropertyDescriptor.PropertyType == typeof(MicrophoneAccess))
                                {
                                    if (!Equals(cameraSubPropertyDescriptor.GetValue(null), complexAccess.Microphone))
                                    {
                                        cameraSubPropertyDescriptor.SetValue(null, complexAccess.Microphone);
                                    }
                                }
                            }
                        }
                    }
                    else if ((childPropertyDescriptor.EntityTypeDescriptor is ArchiveEntityTypeDescriptor))
                    {
                        if (!Equals(childPropertyDescriptor.EntityTypeDescriptor.As<ArchiveEntityTypeDescriptor>().CurrentAccessValue, complexAccess.Archive))
                        {
                            itemPropertyDescriptor.SetValue(null, complexAccess.Archive);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Counts every camera in the domain, including cameras on hosts that have no entry in this
        /// descriptor.
        /// </summary>
        public int TotalCameras
        {
            get { return SecurityManager.Domain.Cameras.Count(); }
        }
    }
}
