/*
 * Publishes per-entity permissions for roles as DynamicData change sets, and takes initial or
 * changed permission data.
 */
using Norvivio.Bl.Security;
using DynamicData;
using Google.Protobuf.Collections;
using DRAREREX.BusinessLayer.Contracts.Security.Permissions;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace DRAREREX.BusinessLayer.Contracts.Security
{
    public interface IEntityPermissionsProvider : IDisposable
    {
        IUser CurrentUser { set; }

        IObservable<bool> InProgress { get; }

        /// <summary>
        /// Streams a role's permissions keyed by secured entity. The predicate is optional and
        /// defaults to null.
        /// </summary>
        IObservable<IChangeSet<Permissions.IEntityPermission, ISecuredEntity>> Connect(IRole role, Func<ISecuredEntity, bool> predicate = null);
        
        IObservable<bool> HasCurrentUserAccessToVideoWallDesktop();

        /// <summary>
        /// Takes entity permissions in a concurrent dictionary and global permissions in a protobuf
        /// MapField, both keyed by string.
        /// </summary>
        void ApplyChanges(ConcurrentDictionary<string, IReadOnlyCollection<Permissions.IEntityPermission>> permissions, MapField<string, GlobalPermissions> globalPermissions);

        void ApplyInitialPermissions(IRole role, IReadOnlyCollection<Permissions.IEntityPermission> permissions);
    }
}
