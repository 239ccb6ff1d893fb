/*
 * Gives untyped read and write access to the MicrophoneAccess member of GroupFolderPermissions and
 * reports MicrophoneAccess as the permission type.
 */
using DRAREREX.BusinessLayer.Contracts.Security.Permissions;

namespace DRAREREX.BusinessLayer.Security
{
    internal sealed class MicrophonePermissionAccessor : IGroupFolderPermissionAccessor
    {
        public System.Type PermissionType => typeof(MicrophoneAccess);

        public object Read(GroupFolderPermissions permissions) => permissions.MicrophoneAccess;

        /// <summary>
        /// The cast throws unless value is a MicrophoneAccess.
        /// </summary>
        public void Write(GroupFolderPermissions permissions, object value) => permissions.MicrophoneAccess = (MicrophoneAccess)value;
    }
}
