/*
 * Builds entity permission objects and inherits all of the mapping methods.
 */
using Norvivio.Bl.Security;
using DRAREREX.BusinessLayer.Contracts.Security.Permissions;
using System;

namespace DRAREREX.BusinessLayer.Contracts.Security
{
    public interface IPermissionFactory : IPermissionMapper
    {
        /// <summary>
        /// Any IComparable access value is accepted, and every C# enum meets that constraint. The
        /// inherited flag defaults to false.
        /// </summary>
        IEntityPermission CreateEntityPermission<T>(ISecuredEntity entity, T access, bool inherited = false) where T : IComparable;

        IEntityPermission CreateFolderEntityPermission(ISecuredEntity entity, GroupPermissions permissions);

        IEntityPermission CreateFolderEntityPermission(ISecuredEntity entity, GroupAccess preset);

        IEntityPermission CreateFolderEntityPermissionPlaceholder(ISecuredEntity entity);
    }
}
