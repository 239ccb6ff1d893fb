/*
 * Gathers entity and global permissions per role id, along with configuration change requests, and
 * applies them through Commit. It is disposable.
 */
using Norvivio.Bl.Security;
using System;
using System.Collections.Generic;

namespace DRAREREX.BusinessLayer.Contracts.Security
{
    public interface IChangeSecurityTransaction : IDisposable
    {
        void AddEntityPermissions(string roleId, IReadOnlyCollection<Permissions.IEntityPermission> permissions);

        void AddGlobalPermissions(string roleId,  GlobalPermissions permissions);

        void AddConfigChanges(ChangeConfigRequest changes);

        void Commit();
    }
}
