/*
 * Gives untyped read and write access to the CameraAccess member of GroupFolderPermissions and
 * reports CameraAccess as the permission type.
 */
using DRAREREX.BusinessLayer.Contracts.Security.Permissions;

namespace DRAREREX.BusinessLayer.Security
{
    internal sealed class CameraPermissionAccessor : IGroupFolderPermissionAccessor
    {
        public System.Type PermissionType => typeof(CameraAccess);

        public object Read(GroupFolderPermissions permissions) => permissions.CameraAccess;

        /// <summary>
        /// The cast throws unless value is a CameraAccess.
        /// </summary>
        public void Write(GroupFolderPermissions permissions, object value) => permissions.CameraAccess = (CameraAccess)value;
    }
}
