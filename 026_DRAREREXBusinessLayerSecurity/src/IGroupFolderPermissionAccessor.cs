using DRAREREX.BusinessLayer.Contracts.Security.Permissions;

namespace DRAREREX.BusinessLayer.Security
{
    /// <summary>
    /// Reads and writes one access kind of a group folder's permissions, typed by PermissionType.
    /// </summary>
    internal interface IGroupFolderPermissionAccessor
    {
        System.Type PermissionType { get; }

        object Read(GroupFolderPermissions permissions);

        void Write(GroupFolderPermissions permissions, object value);
    }
}
