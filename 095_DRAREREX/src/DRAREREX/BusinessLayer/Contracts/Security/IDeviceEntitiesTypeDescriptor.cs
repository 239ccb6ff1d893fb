/*
 * Holds default access levels for archives, cameras, Acfa, microphones, telemetry and plugins. It
 * has nested descriptors for archives and groups, and it hands out per-entity permissions.
 */
using Norvivio.Bl.Security;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using System.Collections.Generic;

namespace DRAREREX.BusinessLayer.Contracts.Security
{
    public interface IDeviceEntitiesTypeDescriptor : IBaseObjectDescriptor
    {
        EArchiveAccess DefaultArchiveAccess { get; set; }

        ECameraAccess DefaultCameraAccess { get; set; }

        EAcfaAccess DefaultAcfaAccess { get; set; }

        EMicrophoneAccess DefaultMicrophoneAccess { get; set; }

        Norvivio.Bl.Security.ETelemetryPriority DefaultTelemetryPriority { get; set; }

        EPluginAccess DefaultPluginAccess { get; set; }

        IBaseObjectDescriptor ArchiveEntitiesTypeDescriptor { get; }

        IBaseObjectDescriptor GroupEntitiesTypeDescriptor { get; }

        /// <summary>
        /// When onlyModified is false, returns all entity permissions. When it is true, returns
        /// only the changed ones.
        /// </summary>
        IReadOnlyCollection<Permissions.IEntityPermission> GetEntityPermissions(bool onlyModified = false);

        void EnsureEntityPermissionsLoaded();
    }
}
