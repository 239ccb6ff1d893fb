/*
 * Gives untyped read and write access to the AcfaAccess member of GroupFolderPermissions and
 * reports AcfaAccess as the permission type.
 */
using System;
using DRAREREX.BusinessLayer.Contracts.Security.Permissions;

namespace DRAREREX.BusinessLayer.Security
{
    internal sealed class AcfaPermissionAccessor : IGroupFolderPermissionAccessor
    {
        public Type PermissionType => typeof(AcfaAccess);

        public object Read(GroupFolderPermissions permissions) => permissions.AcfaAccess;

        /// <summary>
        /// The cast throws unless value is an AcfaAccess.
        /// </summary>
        public void Write(GroupFolderPermissions permissions, object value) => permissions.AcfaAccess = (AcfaAccess)value;
    }
}
