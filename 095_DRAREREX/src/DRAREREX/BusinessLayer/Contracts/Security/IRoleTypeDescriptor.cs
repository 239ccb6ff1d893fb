/*
 * Property-grid descriptor for a role. It edits the time zone, supervisors, comment and the
 * default access level for each device kind, and hands per-entity device and macro permissions to
 * nested descriptors. Each default access property stores an E-prefixed enum but lists its choices
 * from the matching unprefixed enum through AccessValuePair and
 * SerializableValuePairTypeConverter, with the unspecified value as default.
 */
using Norvivio.Bl.Security;
using DynamicData;
using DRAREREX.BusinessLayer.Contracts.Security.Permissions;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace DRAREREX.BusinessLayer.Contracts.Security
{
    public interface IRoleTypeDescriptor : ISecurityObjectTypeDescriptor
    {
        IRole Role { get; }

        bool LoadEntityPermissionsRequired { get; set; }

        string TimeZone { get; set; }

        /// <summary>
        /// Supervisors are edited as Guids here, while IRole also exposes them as IRole properties.
        /// </summary>
        Guid SupervisorId { get; set; }

        Guid SupervisorForExportId { get; set; }

        string Comment { get; set; }

        IDeviceEntitiesTypeDescriptor EntityPermissionDescriptor { get; }

        IMacroTypeDescriptor MacroPermissionsDescriptor {  get; }

        IObservable<ChangeConfigRequest> SaveChangesRequested { get; }
        
        /// <summary>
        /// Entity permission and global permission saves come on their own streams, separate from
        /// SaveChangesRequested.
        /// </summary>
        IObservable<IReadOnlyCollection<IEntityPermission>>  SaveEntityPermissionsRequested { get; }
        
        IObservable<GlobalPermissions> SaveGlobalPermissionsRequested { get; }

        /// <summary>
        /// When onlyModified is false, returns all permissions; when true, only the changed ones.
        /// GetGlobalPermissions takes the same flag.
        /// </summary>
        IReadOnlyCollection<IEntityPermission> GetEntityPermissions(bool onlyModified = false);

        /// <summary>
        /// Takes a read-only collection, whereas the macro descriptor's SetInitialPermissions takes
        /// any IEnumerable.
        /// </summary>
        void SetInitialPermissions(IReadOnlyCollection<IEntityPermission> entityPermissions);

        GlobalPermissions GetGlobalPermissions(bool onlyModified = false);

        [LocalizableDisplayName("PermissionConfigurationDialog_DefaultCamerasAccessLevel")]
        [Category("PropertyCategory_Main")]
        [UpdateSourceTrigger(EUpdateSourceTrigger.PropertyChanged)]
        [TypeConverter(typeof(SerializableValuePairTypeConverter))]
        [ValueList(typeof(AccessValuePair), MemberName = nameof(AccessValuePair.Permissions), MemberType = typeof(CameraAccess))]
        [DefaultValue(ECameraAccess.CameraAccessUnspecified)]
        ECameraAccess DefaultCameraAccess { get; set; }

        [LocalizableDisplayName("PermissionConfigurationDialog_DefaultsAcfaAccess")]
        [Description("PermissionConfigurationDialog_DefaultsAcfaAccess")]
        [ReadOnly(false)]
        [Category("PropertyCategory_Main")]
        [UpdateSourceTrigger(EUpdateSourceTrigger.PropertyChanged)]
        [TypeConverter(typeof(SerializableValuePairTypeConverter))]
        [ValueList(typeof(AccessValuePair), MemberName = nameof(AccessValuePair.Permissions), MemberType = typeof(AcfaAccess))]
        [DefaultValue(EAcfaAccess.AcfaAccessUnspecified)]
        EAcfaAccess DefaultAcfaAccess { get; set; }

        [LocalizableDisplayName("PermissionConfigurationDialog_DefaultArchivesAccessLevel")]
        [Description("PermissionConfigurationDialog_DefaultArchivesAccessLevelDescription")]
        [Category("PropertyCategory_Main")]
        [UpdateSourceTrigger(EUpdateSourceTrigger.PropertyChanged)]
        [TypeConverter(typeof(SerializableValuePairTypeConverter))]
        [ValueList(typeof(AccessValuePair), MemberName = nameof(AccessValuePair.Permissions), MemberType = typeof(ArchiveAccess))]
        [DefaultValue(EArchiveAccess.ArchiveAccessUnspecified)]
        EArchiveAccess DefaultArchiveAccess { get; set; }

        [LocalizableDisplayName("PermissionConfigurationDialog_DefaultMicrophonesAccess")]
        [Description("PermissionConfigurationDialog_DefaultMicrophonesAccess")]
        [Category("PropertyCategory_Main")]
        [UpdateSourceTrigger(EUpdateSourceTrigger.PropertyChanged)]
        [TypeConverter(typeof(SerializableValuePairTypeConverter))]
        [ValueList(typeof(AccessValuePair), MemberName = nameof(AccessValuePair.Permissions), MemberType = typeof(MicrophoneAccess))]
        [DefaultValue(EMicrophoneAccess.MicrophoneAccessUnspecified)]
        EMicrophoneAccess DefaultMicrophoneAccess { get; set; }

        /// <summary>
        /// Telemetry is set as a priority. Its choices come from TelemetryPriority, and the default
        /// is TelemetryPriorityUnspecified.
        /// </summary>
        [LocalizableDisplayName("PermissionConfigurationDialog_DefaultTelemetryPriority")]
        [Description("PermissionConfigurationDialog_DefaultTelemetryPriority")]
        [Category("PropertyCategory_Main")]
        [UpdateSourceTrigger(EUpdateSourceTrigger.PropertyChanged)]
        [TypeConverter(typeof(SerializableValuePairTypeConverter))]
        [ValueList(typeof(AccessValuePair), MemberName = nameof(AccessValuePair.Permissions), MemberType = typeof(TelemetryPriority))]
        [DefaultValue(Norvivio.Bl.Security.ETelemetryPriority.TelemetryPriorityUnspecified)]
        Norvivio.Bl.Security.ETelemetryPriority DefaultTelemetryPriority { get; set; }

        [LocalizableDisplayName("PermissionConfigurationDialog_DefaultPluginAccess")]
        [Description("PermissionConfigurationDialog_DefaultPluginAccess")]
        [Category("PropertyCategory_Main")]
        [UpdateSourceTrigger(EUpdateSourceTrigger.PropertyChanged)]
        [TypeConverter(typeof(SerializableValuePairTypeConverter))]
        [ValueList(typeof(AccessValuePair), MemberName = nameof(AccessValuePair.Permissions), MemberType = typeof(PluginAccess))]
        [DefaultValue(EPluginAccess.PluginAccessUnspecified)]
        EPluginAccess DefaultPluginAccess { get; set; }

        /// <summary>
        /// The videowall default appears here, but IDeviceEntitiesTypeDescriptor has no matching
        /// property.
        /// </summary>
        [LocalizableDisplayName("PermissionConfigurationDialog_DefaultVideowallAccess")]
        [Description("PermissionConfigurationDialog_DefaultVideowallAccess")]
        [Category("PropertyCategory_Main")]
        [UpdateSourceTrigger(EUpdateSourceTrigger.PropertyChanged)]
        [TypeConverter(typeof(SerializableValuePairTypeConverter))]
        [ValueList(typeof(AccessValuePair), MemberName = nameof(AccessValuePair.Permissions), MemberType = typeof(VideowallAccess))]
        [DefaultValue(EVideowallAccess.VideowallAccessUnspecified)]
        EVideowallAccess DefaultVideowallAccess { get; set; }

        /// <summary>
        /// Carries no grid attributes here, unlike DefaultMacroAccess on IMacroTypeDescriptor,
        /// which declares its own label, value list and default.
        /// </summary>
        EMacrosAccess DefaultMacroAccess { get; set; }
    }
}
