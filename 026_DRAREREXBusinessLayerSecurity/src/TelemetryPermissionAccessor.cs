/*
 * Gives untyped read and write access to the TelemetryPriority member of GroupFolderPermissions
 * and reports TelemetryPriority as the permission type.
 */
using DRAREREX.BusinessLayer.Contracts.Security.Permissions;

namespace DRAREREX.BusinessLayer.Security
{
    internal sealed class TelemetryPermissionAccessor : IGroupFolderPermissionAccessor
    {
        public System.Type PermissionType => typeof(TelemetryPriority);

        public object Read(GroupFolderPermissions permissions) => permissions.TelemetryPriority;

        /// <summary>
        /// The cast throws unless value is a TelemetryPriority.
        /// </summary>
        public void Write(GroupFolderPermissions permissions, object value) => permissions.TelemetryPriority = (TelemetryPriority)value;
    }
}
