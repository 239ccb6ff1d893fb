/*
 * Collects a batch of security changes and sends them to the server security provider on Commit:
 * per-role entity permissions, per-role global permissions and configuration edits. Callers add
 * changes in any order and then call Commit. Commit splits the pending configuration request in
 * two. One part holds newly added LDAP servers, roles and users, plus the assignments and password
 * changes tied to them; the other holds everything else. Each part is sent only when it has
 * content, and both carry the same permission dictionaries. After Dispose the fields are null, so
 * Add calls are ignored and Commit throws.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using Norvivio.Bl.Security;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Contracts.Security.Permissions;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Security
{
    public class ChangeSecurityTransaction : IChangeSecurityTransaction
    {
        public ChangeSecurityTransaction(ServerSecurityConfigurationProvider securityProvider)
        {
            _securityProvider = securityProvider;
            _entityPermissions = new ConcurrentDictionary<string, IReadOnlyCollection<IEntityPermission>>();
            _globalPermissions = new ConcurrentDictionary<string, GlobalPermissions>();
            _changeConfigRequest = new ChangeConfigRequest();
            // Nulls every field on disposal. The Add methods then do nothing through their null
            // checks, and Commit throws after checking IsDisposed.
            _cleanup = new CompositeDisposable(
                Disposable.Create(() =>
                {
                    _entityPermissions = null;
                    _changeConfigRequest = null;
                    _globalPermissions = null;
                    _securityProvider = null;
                })
            );
        }
        
        /// <summary>
        /// Keyed by role id. A later call for the same role replaces the earlier collection instead
        /// of merging with it.
        /// </summary>
        public void AddEntityPermissions(string roleId, IReadOnlyCollection<IEntityPermission> permissions)
        {
            _entityPermissions?.AddOrUpdate(roleId, permissions, (key, oldValue) => { return permissions; });
        }
        
        public void AddGlobalPermissions(string roleId, GlobalPermissions permissions)
        {
            _globalPermissions?.AddOrUpdate(roleId, permissions, (key, oldValue) => { return permissions; });
        }

        /// <summary>
        /// Edits are merged into one pending request, which Commit later splits and then replaces.
        /// </summary>
        public void AddConfigChanges(ChangeConfigRequest changes)
        {
            _changeConfigRequest?.MergeFrom(changes);
        }

        public void Commit()
        {
            // This check comes first because the fields used below are null after disposal.
            if (_cleanup.IsDisposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
            var globalPermissionsRequest = new SetGlobalPermissionsRequest();
            // Receives every role's global permissions gathered so far, including those from
            // earlier commits, because Commit does not clear this dictionary.
            globalPermissionsRequest.Permissions.Add(_globalPermissions);

            // Separate request for newly created entities; the three added lists are copied into
            // it whole.
            var requestToAdd = new ChangeConfigRequest();
            requestToAdd.AddedLdapServers.AddRange(_changeConfigRequest.AddedLdapServers);
            requestToAdd.AddedRoles.AddRange(_changeConfigRequest.AddedRoles);
            requestToAdd.AddedUsers.AddRange(_changeConfigRequest.AddedUsers);
            // Moves assignments and password changes that refer to a newly added user out of the
            // pending request and into the added one. For example, with an added user of Index 5,
            // an assignment with UserId 5 and a password change with UserIndex 5 both move. ToList
            // takes a snapshot of the matches, so removing from the source list during the loop
            // works.
            _changeConfigRequest.AddedUsers.ForEach(addedUser =>
            {
                _changeConfigRequest.AddedUsersAssignments
                                    .Where(ua => ua.UserId == addedUser.Index)
                                    .ToList()
                                    .ForEach(ua =>
                                     {
                                         requestToAdd.AddedUsersAssignments.Add(ua);
                                         _changeConfigRequest.AddedUsersAssignments.Remove(ua);
                                     });
                _changeConfigRequest.ModifiedUserPasswords
                                    .Where(up => up.UserIndex == addedUser.Index)
                                    .ToList()
                                    .ForEach(up =>
                                     {
                                         requestToAdd.ModifiedUserPasswords.Add(up);
                                         _changeConfigRequest.ModifiedUserPasswords.Remove(up);
                                     });
            });
            // Also moves assignments whose RoleId matches a newly added role. An assignment
            // already moved by the user loop was removed from the source list, so it is not added
            // twice.
            _changeConfigRequest.AddedRoles.ForEach(addedRole =>
            {
                _changeConfigRequest.AddedUsersAssignments
                                    .Where(ua => ua.RoleId == addedRole.Index)
                                    .ToList()
                                    .ForEach(ua =>
                                     {
                                         requestToAdd.AddedUsersAssignments.Add(ua);
                                         _changeConfigRequest.AddedUsersAssignments.Remove(ua);
                                     });
            });
            // The added entities now live only in requestToAdd. The remaining request keeps
            // modifications, removals, and the assignments or password changes for existing users
            // and roles.
            _changeConfigRequest.AddedLdapServers.Clear();
            _changeConfigRequest.AddedRoles.Clear();
            _changeConfigRequest.AddedUsers.Clear();
            var isSetAddedEntitiesNeeded = requestToAdd.AddedLdapServers.Any() ||
                                           requestToAdd.AddedRoles.Any() ||
                                           requestToAdd.AddedUsers.Any() ||
                                           requestToAdd.AddedUsersAssignments.Any() ||
                                           requestToAdd.ModifiedUserPasswords.Any();
            // The remaining request is worth sending if any modified setting is non-null or any
            // list is non-empty. Leftover assignments and password changes count here too.
            var isSetChangedEntitiesNeeded = _changeConfigRequest.ModifiedCloudPublicKey != null     ||
                                             _changeConfigRequest.ModifiedIpFilters != null          ||
                                             _changeConfigRequest.ModifiedPwdPolicy != null          ||
                                             _changeConfigRequest.ModifiedLdapServers.Any()          ||
                                             _changeConfigRequest.ModifiedUsers.Any()                ||
                                             _changeConfigRequest.ModifiedRoles.Any()                ||
                                             _changeConfigRequest.ModifiedSystemIntegrityReactionModes.Any() ||
                                             _changeConfigRequest.RemovedLdapServers.Any()           ||
                                             _changeConfigRequest.RemovedRoles.Any()                 ||
                                             _changeConfigRequest.RemovedUsers.Any()                 ||
                                             _changeConfigRequest.AddedUsersAssignments.Any()        ||
                                             _changeConfigRequest.RemovedUsersAssignments.Any()      ||
                                             _changeConfigRequest.ModifiedUserPasswords.Any()        ||
                                             _changeConfigRequest.ModifiedLdapSynchronization != null;
            // The request for changed entities is sent before the one for added entities. Both
            // calls pass the full permission dictionaries and the same global permission request.
            if (isSetChangedEntitiesNeeded)
            {
                _securityProvider.ChangeConfig(_changeConfigRequest, _entityPermissions, globalPermissionsRequest);
            }
            if (isSetAddedEntitiesNeeded)
            {
                _securityProvider.ChangeConfig(requestToAdd, _entityPermissions, globalPermissionsRequest);
            }
            // Only the configuration request is reset. Entity and global permissions stay in their
            // dictionaries and are passed again by the next Commit that sends a request.
            _changeConfigRequest = new ChangeConfigRequest();
        }

        /// <summary>
        /// Disposing a CompositeDisposable again has no further effect, so repeated calls are
        /// harmless.
        /// </summary>
        public void Dispose()
        {
            _cleanup.Dispose();
        }

        private ConcurrentDictionary<string, IReadOnlyCollection<IEntityPermission>> _entityPermissions;
        private ConcurrentDictionary<string, GlobalPermissions> _globalPermissions;
        private ChangeConfigRequest _changeConfigRequest;
        private CompositeDisposable _cleanup;
        private ServerSecurityConfigurationProvider _securityProvider;
    }
}
