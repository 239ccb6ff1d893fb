using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Auth;
using Norvivio.Bl.Security;
using DynamicData;
using DynamicData.Kernel;
using Grpc.Core;
using DRAREREX.BusinessLayer.Configuration;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configuration.Settings;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Contracts.Security.Permissions;
using DRAREREX.BusinessLayer.NblServices;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.Utility;
using WellKnownTypes = Google.Protobuf.WellKnownTypes;
using BlRole = Norvivio.Bl.Security.Role;
using BlUser = Norvivio.Bl.Security.User;

namespace DRAREREX.BusinessLayer.Security
{
    /// <summary>
    /// Security policy configuration provider that gets and sets actual security setting on Native BL (gRPC) level.
    /// </summary>
    public class NativeBlServerSecurityConfigurationProvider : IDisposable
    {
        #region private fields

        private IDictionary<string, GlobalPermissions> _globalPermissions;

        private readonly object _lock = new object();
        private readonly SecurityService.SecurityServiceClient _securityServiceClient;
        private readonly IRootContainer _root;
        private readonly RoleProvider _roles;
        private readonly LdapProvider _ldaps;
        private readonly UserProvider _users;

        private readonly CompositeDisposable _cleanup = new CompositeDisposable();

        private readonly Subject<Unit> _timeZoneDenied = new Subject<Unit>();
        private readonly ObservableValue<ISecurityPolicySettings> _securityPolicy = new ObservableValue<ISecurityPolicySettings>();
        private readonly Lazy<IEntityPermissionsProvider> _entitiesPermissionsProvider;

        /// <summary>
        /// Sign-in requests carry this header with the values 5 and 3000, which set how
        /// unavailable-connection errors are processed.
        /// </summary>
        private Metadata _authRequestHeader = ChannelErrorInterceptor.GetUnavaliableExceptionProcessingHeader(
            5,
            3000);
        private volatile TaskCompletionSource<bool> _commitChangesTask;

        #endregion

        #region ctor

        internal NativeBlServerSecurityConfigurationProvider(IRootContainer root)
        {
            _root = root;
            _securityServiceClient = new SecurityService.SecurityServiceClient(_root.Connection.CallInvoker);

            _roles = new RoleProvider();
            _ldaps = new LdapProvider();
            _users = new UserProvider();
            _entitiesPermissionsProvider = new Lazy<IEntityPermissionsProvider>(() =>
            {
                // The provider type depends on the server branch. It is created only on first use,
                // so CurrentUser is copied from whatever value is set at that moment.
                var objectPermissionProvider = !NgpVersion.Is460Branch(_root) ? (IEntityPermissionsProvider) new ObjectPermissionsInfoProvider(_root) : new ObjectsPermissionsProvider(_root);
                objectPermissionProvider.CurrentUser = CurrentUser;
                // Registered for disposal with this class, so it lives exactly as long as this
                // class does.
                _cleanup.Add((IDisposable)objectPermissionProvider);

                return objectPermissionProvider;
            });
        }

        #endregion

        #region public interface

        /// <summary>
        /// Current users
        /// </summary>
        public IUserProvider Users => _users;

        /// <summary>
        /// Current roles
        /// </summary>
        public IRoleProvider Roles => _roles;

        /// <summary>
        /// Current LDAP Servers
        /// </summary>
        public ILdapProvider Ldaps => _ldaps;

        /// <summary>
        /// Current entities permissions
        /// </summary>
        public IEntityPermissionsProvider EntityPermissions => _entitiesPermissionsProvider.Value;

        /// <summary>
        /// Current policy of this user
        /// </summary>
        public IObservableValue<ISecurityPolicySettings> SecurityPolicy => _securityPolicy;

        /// <summary>
        /// Occures when login was denied due to curret user's timezone
        /// </summary>
        public IObservable<Unit> TimezoneDenied => _timeZoneDenied;

        public IUser CurrentUser { get; set; }

        /// <summary>
        /// Invokes the Authenticate method of the AuthenticationService gRPC service.
        /// </summary>
        /// <param name="userName">User name.</param>
        /// <param name="password">User password.</param>
        /// <returns><see cref="AuthenticationResult"/> object that contains the authentication results.</returns>
        /// <exception cref="RpcException">
        /// A specific authentication error is contained in the Status.StatusCode property. If this value is Unauthenticated, the user was not authenticated.
        /// If this value is Unavailable, there was a problem connecting to the host.
        /// </exception>
        public AuthenticationResult Authenticate(string userName, string password)
        {
            try
            {
                var authenticationClient = new AuthenticationService.AuthenticationServiceClient(_root.Connection.CallInvoker);
                return new AuthenticationResult(authenticationClient.AuthenticateEx(new AuthenticateRequest
                {
                    UserName = userName,
                    Password = password,
                }, _authRequestHeader));
            }
            catch (RpcException e) when (e.Status.StatusCode == StatusCode.Unauthenticated)
            {
                // A rejected sign-in is returned as a user-or-password mismatch result rather than
                // thrown; other RPC errors still propagate.
                return new AuthenticationResult(AuthenticateResponseEx.Types.EAuthenticateCode.UserOrPasswordMismatch);
            }
        }

        /// <summary>
        /// Invokes the RenewSession method of the AuthenticationService gRPC service.
        /// </summary>
        /// <exception cref="RpcException">
        /// Authentication error is contained in the message. If Status.StatusCode is NotFound, the session was not renewed.
        /// If it's unavailable, there was a problem connecting to the host.
        /// </exception>
        /// <returns><see cref="AuthenticationResult"/> object that contains the renewing session results.</returns>
        public AuthenticationResult RenewSession()
        {
            var authenticationClient = new AuthenticationService.AuthenticationServiceClient(_root.Connection.CallInvoker);

            // 4.6 servers use RenewSession and all others use RenewSession2.
            var task = NgpVersion.Is460Branch(_root) ? 
                authenticationClient.RenewSession(new RenewSessionRequest()) : 
                authenticationClient.RenewSession2(new RenewSessionRequest());
            return new AuthenticationResult(task);
        }

        /// <summary>
        /// Invokes the CloseSession method of the AuthenticationService gRPC service.
        /// </summary>
        /// <exception cref="RpcException">
        /// Authentication error is contained in the message. If Status.StatusCode is NotFound, the session was not closed.
        /// If it's unavailable, there was a problem connecting to the host.
        /// </exception>
        public void CloseSession()
        {
            var authenticationClient = new AuthenticationService.AuthenticationServiceClient(_root.Connection.CallInvoker);
            authenticationClient.CloseSession(new CloseSessionRequest(), deadline: _root.DeadlineService.Deadline(NblServices.DeadlineService.CLOSE_SESSION_TIMEOUT));
        }


        #region CheckAccess overloaded methods.

        private bool unrestricted()
        {
            return unrestricted(_globalPermissions);
        }

        private bool unrestricted(IDictionary<string, GlobalPermissions> permissions)
        {
            // A null map, before any permissions have loaded, counts as restricted. One role with
            // unrestricted access makes the whole user unrestricted.
            return permissions?.Values.Any(p => p.UnrestrictedAccess == EUnrestrictedAccess.Unrestricted) ?? false;
        }

        /// <summary>
        /// Check user feature access
        /// </summary>
        public bool CheckAccess(EFeatureAccess featureAccess)
        {
            // When the user is not unrestricted, this throws if permissions have not yet been
            // loaded, because _globalPermissions is still null.
            return !unrestricted()
                ? _globalPermissions.Values.SelectMany(v => v.FeatureAccess).Contains(featureAccess)
                : true;
        }

        public EMapAccess GetMapAccess()
        {
            return getAccess(v => v.MapsAccess, EMapAccess.And, EMapAccess.Undefined);
        }

        public EAlertAccess GetAlertAccess()
        {
            return getAccess(v => v.AlertAccess, EAlertAccess.Perform, EAlertAccess.Undefined);
        }

        public EUserRightsSetupAccess GetUserRightsSetupAccess()
        {
            return getAccess(v => v.UserRightsSetupAccess, EUserRightsSetupAccess.Perform, EUserRightsSetupAccess.InvalidAccess);
        }

        public EBookmarkAccess GetBookmarkAccess()
        {
            return getAccess(v => v.BookmarkAccess, EBookmarkAccess.And, EBookmarkAccess.Undefined);
        }

        /// <summary>
        /// Combines the setting across all of the user's roles by taking the highest enum value.
        /// For example, roles giving values 1 and 3 produce 3. With no roles the noAccess value is
        /// returned, and an unrestricted role short-circuits to unrestrictedAccess.
        /// </summary>
        private T getAccess<T>(Func<GlobalPermissions, T> selector, T unrestrictedAccess, T noAccess)
        {
            // If there are any unrestricted access, always allow.
            if (unrestricted(_globalPermissions))
            {
                return unrestrictedAccess;
            }

            // Evaluated lazily, so Any and Max each enumerate the values again; both calls need
            // the map to be loaded.
            var result = _globalPermissions.Values.Select(selector);

            // Calculate max value of EMapAccess && attributes
            return result.Any() ? result.Max() : noAccess;
        }

        #endregion CheckAccess overloaded methods.

        public uint? CheckArchiveViewDepthRestriction()
        {
            // No archive depth restriction is ever reported.
            return null;
        }

        /// <summary>
        /// Invokes the GetRestrictedConfig method of the SecurityService gRPC service.
        /// </summary>
        /// <exception cref="RpcException">
        /// Authentication error is contained in the message. If Status.StatusCode is ResourceExhausted,
        /// there are too many items in the response or unsufficient privileges.
        /// If it's unavailable, there was a problem connecting to the host.
        /// </exception>
        public void LoadCurrentUserRestrictedConfiguration()
        {
            // The lock stops two restricted loads from interleaving their cache edits and
            // permission updates.
            lock (_lock)
            {
                var config = _securityServiceClient.GetRestrictedConfig(new GetRestrictedConfigRequest(),
                    ChannelErrorInterceptor.GetIgnoreUnavaliableExceptionProcessingHeader());

                // current user
                _globalPermissions = loadUserGlobalPermissions();
                // Other roles and users are added as stripped meta entries first; the current user
                // and roles are then added or updated in full.
                addRoles(config);
                addUsers(config);
                addCurrentUser(config);

                // Only the first password policy is used; with none, default settings apply.
                var passwordPolicy = config.PwdPolicy.FirstOrDefault();
                var policy = passwordPolicy != null ? new SecurityPolicySettings(passwordPolicy) : new SecurityPolicySettings();

                // The restricted config carries no IP filters, so the published policy here holds
                // only the password policy and the integrity level.
                policy.SystemIntegrityAccessLevel = fromReactionMode(config.SystemIntegrityReactionModes);

                _securityPolicy.OnNext(policy);
            }
        }

        /// <summary>
        /// Invokes the GetRestrictedConfig method of the SecurityService gRPC service.
        /// </summary>
        /// <exception cref="RpcException">
        /// Authentication error is contained in the message. If Status.StatusCode is ResourceExhausted,
        /// there are too many items in the response or unsufficient privileges. If Status.StatusCode is Internal,
        /// connection has been interrupted. If it's unavailable, there was a problem connecting to the host.
        /// </exception>
        public async Task LoadConfigurationAsync(CancellationToken token)
        {
            // A non-null task means ChangeConfig is running; waiting on it stops a reload from
            // reading roles, users and servers while a commit is still writing them. The field is
            // read once into a local because ChangeConfig clears it in its finally block.
            var commitChangesPassword = _commitChangesTask;
            if (commitChangesPassword != null)
            {
                await commitChangesPassword.Task;
            }

            // Try to get roles list with page. 1000000 per one page. When page token is empty, that means that there no more roles.
            var listRolesRequest = new ListRolesRequest
            {
                PageSize = 1000000,
            };

            var roleInfos = new List<BlRole>();
            using (var listRolesIterator = new ListRolesIterator(_root, listRolesRequest))
            {
                while (await listRolesIterator.MoveNext(token).ConfigureAwait(false))
                {
                    roleInfos.AddRange(listRolesIterator.Current);
                }
            }

            var listRolesGlobalPermissionsRequest = new ListGlobalPermissionsRequest();
            listRolesGlobalPermissionsRequest.RoleIds.Add(roleInfos.Select(r => r.Index));

            var permissionsResponse =
                await
                    _securityServiceClient
                        .ListGlobalPermissionsAsync(listRolesGlobalPermissionsRequest).ResponseAsync.ConfigureAwait(false);

            // Stale roles are collected before the edit so that roles the server no longer lists
            // are removed in the same change set as the refreshed ones.
            var missingRoles = _roles
                .Where(r => roleInfos.All(info => info.Index != r.Sid.ToString()))
                .Select(r => r.Sid)
                .ToList();

            _roles.Edit(updater =>
            {
                foreach (var info in roleInfos)
                {
                    GlobalPermissions permissions;
                    // A role with no entry in the response gets null permissions; TryGetValue
                    // leaves the out value at its default.
                    permissionsResponse.Permissions.TryGetValue(info.Index, out permissions);
                    updater.AddOrUpdate(createRoleFromInfo(info, permissions));
                }

                // Remove extra roles
                if (missingRoles.Count > 0)
                {
                    foreach (var id in missingRoles)
                    {
                        updater.RemoveKey(id);
                    }
                }
            });

            // Load Ldap Servers
            if (DRAREREX.Framework.Utility.DependencyInjector.ServiceLocator.GetInstance<ILicenseTypeService>().IsLDAPAvailable)
            {
                var listLdapServersRequest = new ListLDAPServersRequest
                {
                    PageSize = 1000000,
                };

                // Holds every server key seen across all pages, so the removal pass below keeps
                // only entries returned during this load.
                var createdLdaps = new ConcurrentDictionary<string, ILdap>();

                using (var listLdapServersIterator = new ListLdapIterator(_root, listLdapServersRequest))
                {
                    while (await listLdapServersIterator.MoveNext().ConfigureAwait(false))
                    {
                        // Each page is applied in its own edit, so subscribers can see a partly
                        // loaded list until the last page arrives.
                        _ldaps.Edit(updater =>
                        {
                            foreach (var serverInfo in listLdapServersIterator.Ldaps)
                            {
                                var ldap = createLdapFromInfo(serverInfo);
                                createdLdaps.TryAdd(ldap.Uid, ldap);
                                updater.AddOrUpdate(ldap);
                            }
                        });
                    }
                }

                // Runs only after every page is read; running it earlier would drop servers whose
                // page had not arrived yet.
                var extraLdaps = _ldaps.Values.Where(u => !createdLdaps.ContainsKey(u.Uid)).ToList();

                // Remove wrong entries.
                if (extraLdaps.Count > 0)
                {
                    // Inside the license check, so without an LDAP license the cached servers are
                    // neither refreshed nor removed.
                    _ldaps.Remove(extraLdaps);
                }
            }

            // Get user info & create/update user
            var listUsersRequest = new ListUsersRequest
            {
                PageSize = 100,
            };

            // Users are keyed by Uid across pages, the same way servers are, so extraUsers holds
            // only users absent from every page.
            var createdUsers = new ConcurrentDictionary<string, IUser>();

            using (var listUsersIterator = new ListUsersIterator(_root, listUsersRequest))
            {
                while (await listUsersIterator.MoveNext().ConfigureAwait(false))
                {
                    _users.Edit(updater =>
                    {
                        foreach (var user in listUsersIterator.Users)
                        {
                            // Assignments whose role is not in the cache are dropped, which is why
                            // roles must be loaded before users.
                            var assignedRolesIds = listUsersIterator.UserAssignments
                                .Where(u => u.UserId == user.Index)
                                .Select(u => _roles.Lookup(u.RoleId.ToGuid()))
                                .Where(r => r != null)
                                .ToList();

                            // Users with no LDAP link are looked up under Guid.Empty, so their
                            // link stays empty unless the cache holds a server under that key.
                            var link = _ldaps.Lookup(user.LdapLink?.ServerId.ToGuid() ?? Guid.Empty);

                            var p = createUserFromInfo(user, assignedRolesIds, link);
                            createdUsers.TryAdd(p.Uid, p);
                            updater.AddOrUpdate(p);
                        }
                    });
                }
            }

            // Runs only after all user pages are read, for the same reason as the server cleanup
            // above.
            var extraUsers = _users.Values.Where(u => !createdUsers.ContainsKey(u.Uid)).ToList();

            // Remove wrong entries
            if (extraUsers.Count > 0)
            {
                _users.Remove(extraUsers);
            }

            // Load policy
            //  IP restrictions
            var policyResponse = await _securityServiceClient.GetPoliciesAsync(new GetPoliciesRequest()).ResponseAsync.ConfigureAwait(false);
            var passwordPolicy = policyResponse.PwdPolicy.FirstOrDefault();
            var policy = passwordPolicy != null ? new SecurityPolicySettings(passwordPolicy) : new SecurityPolicySettings();

            //  IP restriction
            policy.IpFilters = convertIpFilters(policyResponse.IpFilters);

            // Trusted IP
            policy.TrustedIpList = convertIpFilters(policyResponse.TrustedIpList);

            // System integrity access
            policy.SystemIntegrityAccessLevel = fromReactionMode(policyResponse.SystemIntegrityReactionModes);

            _securityPolicy.OnNext(policy);
        }

        private IpAddressRange[] convertIpFilters(IEnumerable<IPFilter> filters)
        {
            var addresses = new List<IpAddressRange>();

            foreach (var filter in filters)
            {
                IPAddress ip;

                if (IPAddress.TryParse(filter.IpAddress, out ip))
                {
                    // Filters whose address does not parse are skipped without error.
                    addresses.Add(new IpAddressRange(ip, (int)filter.Prefix) { Id = filter.Guid.ToGuid() });
                }
            }

            return addresses.ToArray();
        }

        /// <summary>
        /// Invokes the ChangeConfig method of the SecurityService gRPC service.
        /// </summary>
        /// <param name="configRequest">The request that contains changes that should be applied.</param>
        /// <param name="entityPermissions">The entities objects permissions.</param>
        /// <param name="globalPermissionsRequest">The request that contains global permissions changes that should be applied.</param>
        /// <exception cref="RpcException">
        /// Authentication error is contained in the message. If Status.StatusCode is ResourceExhausted,
        /// there are too many items in the collection or unsufficient privileges.     
        /// If Status.StatusCode is NotFound, some item has not been found. If Status.StatusCode is AlreadyExists,
        /// multiple items with the same id. If it's unavailable, there was a problem connecting to the host.
        /// </exception>
        public void ChangeConfig(ChangeConfigRequest configRequest,
            ConcurrentDictionary<string, IReadOnlyCollection<IEntityPermission>> entityPermissions,
            SetGlobalPermissionsRequest globalPermissionsRequest)
        {
            var service = new SecurityService.SecurityServiceClient(_root.Connection.CallInvoker);
            // A new task is published before the first remote call, so any load started from here
            // on waits until this commit ends.
            _commitChangesTask = new TaskCompletionSource<bool>();

            // Checked once before any call. Without Perform rights both the config change and the
            // macro permission requests are skipped, yet global, object and group permissions are
            // still sent.
            var canChangeMacrosPermissions = SecurityPermissionChecker.CheckUserRightsSetupAccess(EUserRightsSetupAccess.Perform);

            try
            {
                if (canChangeMacrosPermissions)
                {
                    // Set user settings.
                    service.ChangeConfig(configRequest, deadline: _root.DeadlineService.Deadline(service, Contracts.DeadlineService.EServiceOpertions.ChangeConfig));
                }

                // Set global permissions.
                if (globalPermissionsRequest.Permissions.Any())
                {
                    service.SetGlobalPermissions(globalPermissionsRequest, deadline: _root.DeadlineService.Deadline(service, Contracts.DeadlineService.EServiceOpertions.ChangeConfig));
                }

                // Object, macro and group permissions are gathered per role key first, then sent
                // in separate batches after this loop.
                var rolesObjectPermissions = new ConcurrentDictionary<string, ObjectsPermissions>();
                var macrosPermissions = new List<SetMacrosPermissionsRequest>();
                var groupsPermissionsRequest = new SetGroupsPermissionsRequest();

                // Set objects permissions.
                var permissionFactory = PermissionFactory.Instance;
                foreach (var entity in entityPermissions)
                {
                    var objectsPermissions = new ObjectsPermissions();
                    var macrosAccessRequestValues = new Dictionary<string, EMacrosAccess>();
                    var roleGropsPermissions = new Dictionary<string, GroupPermissions>();
                    foreach (var permission in entity.Value)
                    {
                        permissionFactory.SetObjectPermissions(permission, objectsPermissions, roleGropsPermissions);
                        permissionFactory.SetMacroPermissions(permission, macrosAccessRequestValues);
                    }
                    rolesObjectPermissions[entity.Key] = objectsPermissions;
                    groupsPermissionsRequest.Permissions.Add(new RoleBasedGroupsPermissions { RoleId = entity.Key, GroupsPermissions = { roleGropsPermissions } });
                    // макросов с ObjectsPermissions не привязанны к роли, делаем ревест прав,
                    // ибо дэманившийся nbl не воспринимает права на макросы, добавляемые принятым запросом ChangeConfigRequest
                    macrosPermissions.Add(new SetMacrosPermissionsRequest
                    {
                        RoleId = entity.Key,
                        MacrosAccess = { macrosAccessRequestValues },
                    });
                }


                // Request for module >= 4.6.0.* (Accept 4.5.0.* backward compatibility)
                if (NgpVersion.Is460Branch(_root))
                {
                    rolesObjectPermissions.ForEach(setObjectPermissions460Branch);
                }
                else
                {
                    setObjectPermissions(rolesObjectPermissions);
                }


                if (groupsPermissionsRequest.Permissions.Any())
                {
                    service.SetGroupsPermissions(groupsPermissionsRequest, deadline: _root.DeadlineService.Deadline(service, Contracts.DeadlineService.EServiceOpertions.ChangeConfig));
                }

                if (canChangeMacrosPermissions)
                {
                    macrosPermissions.ForEach(permissions => service.SetMacrosPermissions(permissions, deadline: _root.DeadlineService.Deadline(service, Contracts.DeadlineService.EServiceOpertions.ChangeConfig)));
                }

                // The local entity permission provider is updated only after every remote call
                // above has succeeded; a throw leaves it unchanged.
                applyEntityPermissionsChanges(entityPermissions);

                // Changed roles
                var changedRoles = configRequest.AddedRoles.Concat(configRequest.ModifiedRoles);

                _roles.Edit(updater =>
                {
                    foreach (var roleInfo in changedRoles)
                    {
                        GlobalPermissions permissions;

                        // Roles with no global permission change keep their cached permissions, or
                        // default ones if the role is new.
                        if (!globalPermissionsRequest.Permissions.TryGetValue(roleInfo.Index, out permissions))
                        {
                            // Set the old value if it hasn't been changed
                            permissions = Roles.Lookup(roleInfo.Index.ToGuid())?.GlobalPermissions ?? GlobalPermissions.Default;
                        }

                        var newRole = createRoleFromInfo(roleInfo, permissions);
                        updater.AddOrUpdate(newRole);
                    }
                });

                var changedLdaps = configRequest.AddedLdapServers.Concat(configRequest.ModifiedLdapServers);

                _ldaps.Edit(updater =>
                {
                    foreach (var ldapInfo in changedLdaps)
                    {
                        var ldap = createLdapFromInfo(ldapInfo);
                        updater.AddOrUpdate(ldap);
                    }
                });

                var changedUsers = configRequest.AddedUsers.Concat(configRequest.ModifiedUsers);

                _users.Edit(updater =>
                {
                    // Removed users are dropped before the loop so that re-adding or modifying
                    // users in the same request still works.
                    updater.RemoveKeys(configRequest.RemovedUsers.Select(u => u.ToGuid()));

                    foreach (var userInfo in changedUsers)
                    {
                        // A user's new roles are its cached roles plus added assignments minus
                        // removed ones. For example, cached {A}, +B, −A gives {B}.
                        var u = Users.Lookup(userInfo.Index.ToGuid());
                        var userRoleIds = u?.Roles.Select(r => r.Sid).ToList() ?? new List<Guid>();

                        userRoleIds.AddRange(configRequest.AddedUsersAssignments.Where(a => a.UserId == userInfo.Index).Select(a => a.RoleId.ToGuid()));
                        // List.Remove drops only the first match, so a role listed twice keeps one
                        // copy.
                        configRequest.RemovedUsersAssignments.Where(a => a.UserId == userInfo.Index).Select(a => a.RoleId.ToGuid()).ForEach(r => userRoleIds.Remove(r));

                        // Roles are resolved after _roles was updated above, so newly added roles
                        // are found. Roles removed in this request are still present until after
                        // this edit.
                        var roles = userRoleIds.Select(id => Roles.Lookup(id)).Where(r => r != null).ToList();
                        var link = _ldaps.Lookup(userInfo.LdapLink?.ServerId.ToGuid() ?? Guid.Empty);
                        var newUser = createUserFromInfo(userInfo, roles, link);
                        updater.AddOrUpdate(newUser);
                    }
                });

                // Roles and servers are removed last, after users have been rebuilt against them.
                _roles.RemoveKeys(configRequest.RemovedRoles.Select(r => r.ToGuid()));
                _ldaps.RemoveKeys(configRequest.RemovedLdapServers.Select(l => l.ToGuid()));
            }
            finally
            {
                // Completing the task before clearing the field releases any
                // LoadConfigurationAsync already waiting on it. This runs even when a call throws,
                // so a failed commit never leaves a reload waiting forever.
                _commitChangesTask.TrySetResult(true);
                _commitChangesTask = null;
            }
        }

        private void applyEntityPermissionsChanges(ConcurrentDictionary<string, IReadOnlyCollection<IEntityPermission>> permissions)
        {
            _entitiesPermissionsProvider.Value.ApplyChanges(permissions);
        }


        /// <summary>
        /// Set permissions for object.
        /// </summary>
        /// <param name="rolesObjectPermissions">The collection of object permissions.</param>
        private void setObjectPermissions(ConcurrentDictionary<string, ObjectsPermissions> rolesObjectPermissions)
        {
            var service = new SecurityService.SecurityServiceClient(_root.Connection.CallInvoker);

            // Values are stored in tuples and than put into the queue collection.
            var permissions = new Queue<(string roleId, string objectId, object setting)>();

            rolesObjectPermissions.ForEach(pair =>
            {
                var roleId = pair.Key;

                pair.Value.ArchiveAccess.ForEach(a => permissions.Enqueue((roleId, a.Key, a.Value)));
                pair.Value.AcfaAccess.ForEach(a => permissions.Enqueue((roleId, a.Key, a.Value)));
                pair.Value.CameraAccess.ForEach(c => permissions.Enqueue((roleId, c.Key, c.Value)));
                pair.Value.MicrophoneAccess.ForEach(m => permissions.Enqueue((roleId, m.Key, m.Value)));
                pair.Value.TelemetryPriority.ForEach(t => permissions.Enqueue((roleId, t.Key, t.Value)));
                pair.Value.VideowallAccess.ForEach(v => permissions.Enqueue((roleId, v.Key, v.Value)));
            });

            while (permissions.Any())
            {
                var rolesPermissions = new SetObjectPermissionsRequest();

                // At most 1000 entries per request. For example, 2500 entries are sent in 3 calls
                // of 1000, 1000 and 500.
                for (var count = 0; permissions.Any() && count < 1000; count++)
                {
                    fillObjectPermissionsRequest(rolesPermissions, permissions.Dequeue());
                }

                service.SetObjectPermissions(rolesPermissions, deadline: _root.DeadlineService.Deadline(service, Contracts.DeadlineService.EServiceOpertions.ChangeConfig));
            }
        }

        private void fillObjectPermissionsRequest(SetObjectPermissionsRequest request, (string roleId, string objectId, object setting) rolePermissions)
        {
            ObjectsPermissions objectsPermissions;

            // Each role gets one ObjectsPermissions per request, created the first time the role
            // appears in that batch.
            if (!request.RoleToPermissions.TryGetValue(rolePermissions.roleId, out objectsPermissions))
            {
                objectsPermissions = new ObjectsPermissions();
                request.RoleToPermissions[rolePermissions.roleId] = objectsPermissions;
            }

            // Only the listed enum types are recognized; any other setting type is silently
            // dropped.
            switch (rolePermissions.setting)
            {
                case EArchiveAccess archiveAccess:
                    objectsPermissions.ArchiveAccess.Add(rolePermissions.objectId, archiveAccess);
                    break;
                case EAcfaAccess acfaAccess:
                    objectsPermissions.AcfaAccess.Add(rolePermissions.objectId, acfaAccess);
                    break;
                case ECameraAccess cameraAccess:
                    objectsPermissions.CameraAccess.Add(rolePermissions.objectId, cameraAccess);
                    break;
                case EMicrophoneAccess microphoneAccess:
                    objectsPermissions.MicrophoneAccess.Add(rolePermissions.objectId, microphoneAccess);
                    break;
                case ETelemetryPriority telemetryPriorityAccess:
                    objectsPermissions.TelemetryPriority.Add(rolePermissions.objectId, telemetryPriorityAccess);
                    break;
                case EVideowallAccess videowallAccess:
                    objectsPermissions.VideowallAccess.Add(rolePermissions.objectId, videowallAccess);
                    break;
            }
        }


        /// <summary>
        /// Sends one role's permissions in chunks of up to 1000 entries, each chunk as a separate
        /// request.
        /// </summary>
        private void setObjectPermissions460Branch(KeyValuePair<string, ObjectsPermissions> objectPermissionsPair)
        {
            var client = new SecurityService.SecurityServiceClient(_root.Connection.CallInvoker);

            // Values are stored in KeyValuePairs and than put into the queue collection.
            var permissions = new Queue<KeyValuePair<string, object>>();

            objectPermissionsPair.Value.ArchiveAccess.ForEach(a => permissions.Enqueue(new KeyValuePair<string, object>(a.Key, a.Value)));
            objectPermissionsPair.Value.CameraAccess.ForEach(c => permissions.Enqueue(new KeyValuePair<string, object>(c.Key, c.Value)));
            objectPermissionsPair.Value.MicrophoneAccess.ForEach(m => permissions.Enqueue(new KeyValuePair<string, object>(m.Key, m.Value)));
            objectPermissionsPair.Value.TelemetryPriority.ForEach(t => permissions.Enqueue(new KeyValuePair<string, object>(t.Key, t.Value)));
            objectPermissionsPair.Value.VideowallAccess.ForEach(v => permissions.Enqueue(new KeyValuePair<string, object>(v.Key, v.Value)));

            while (permissions.Any())
            {
                var objectPermissions = new ObjectsPermissions();
                // The same 1000-entry cap as the non-4.6 path. For example, 1001 entries make two
                // requests.
                for (var count = 0; permissions.Any() && count < 1000; count++)
                {
                    fillObjectPermissionsRequest460Branch(objectPermissions, permissions.Dequeue());
                }
                var request = new SetObjectPermissionsRequest
                {
                    RoleId = objectPermissionsPair.Key,
                    Permissions = objectPermissions
                };

                client.SetObjectPermissions(request, deadline: _root.DeadlineService.Deadline(client, Contracts.DeadlineService.EServiceOpertions.ChangeConfig));
            }
        }

        private void fillObjectPermissionsRequest460Branch(ObjectsPermissions objectPermissions, KeyValuePair<string, object> valuePair)
        {
            switch (valuePair.Value)
            {
                case EArchiveAccess archiveAccess:
                    objectPermissions.ArchiveAccess.Add(valuePair.Key, archiveAccess);
                    break;
                case ECameraAccess cameraAccess:
                    objectPermissions.CameraAccess.Add(valuePair.Key, cameraAccess);
                    break;
                case EMicrophoneAccess microphoneAccess:
                    objectPermissions.MicrophoneAccess.Add(valuePair.Key, microphoneAccess);
                    break;
                case ETelemetryPriority telemetryPriorityAccess:
                    objectPermissions.TelemetryPriority.Add(valuePair.Key, telemetryPriorityAccess);
                    break;
                case EVideowallAccess videowallAccess:
                    objectPermissions.VideowallAccess.Add(valuePair.Key, videowallAccess);
                    break;
            }
        }

        /// <summary>
        /// Invokes the ChangeConfig method of the SecurityService gRPC service.
        /// </summary>
        /// <param name="settings">The policy settings that should be applied.</param>
        /// <exception cref="RpcException">
        /// Authentication error is contained in the message. If Status.StatusCode is ResourceExhausted,
        /// there are too many items in the collection or unsufficient privileges.     
        /// If Status.StatusCode is NotFound, some item has not been found. If Status.StatusCode is AlreadyExists,
        /// multiple items with the same id. If it's unavailable, there was a problem connecting to the host.
        /// </exception>
        public void SaveSecurityPolicy(ISecurityPolicySettings settings)
        {
            var request = new ChangeConfigRequest
            {
                ModifiedIpFilters = new IPFiltersModification
                {
                    Method = EModificationMethod.Modify,
                    Data = { settings.GetIPFilters() }
                },

                ModifiedTrustedIpList = new IPFiltersModification
                {
                    Method = EModificationMethod.Modify,
                    Data = { settings.GetTrustedIPFilters() }
                },

                ModifiedPwdPolicy = new PasswordPoliciesModification
                {
                    Method = EModificationMethod.Modify,
                    Data = { settings.ToPasswordPolicy() }
                }
            };

            // The integrity level is sent as a single reaction mode; any level without a case here
            // maps to NoReaction.
            request.ModifiedSystemIntegrityReactionModes.Add(toReactionMode(settings.SystemIntegrityAccessLevel));

            var client = new SecurityService.SecurityServiceClient(_root.Connection.CallInvoker);
            client.ChangeConfig(request, deadline: _root.DeadlineService.Deadline(client, request));

            // The new policy is published only after the remote call returns. If the call throws,
            // subscribers keep the old policy.
            _securityPolicy.OnNext(settings);
        }

        /// <summary>
        /// Invokes the ChangePassword method of the SecurityService gRPC service.
        /// </summary>
        /// <param name="password">The password to change.</param>
        /// <exception cref="RpcException">
        /// Authentication error is contained in the message. If Status.StatusCode is NotFound, password has not been changed.
        /// If Status.StatusCode is ResourceExhausted, password fails to meet security policy. If it's unavailable,
        /// there was a problem connecting to the host.
        /// </exception>
        public void ChangePassword(string password)
        {
            var request = new ChangePasswordRequest
            {
                Password = password,
            };

            _securityServiceClient.ChangePassword(request);
        }

        public bool CheckPreviousPasswordMatching(Guid userSid, string password)
        {
            var request = new CheckPasswordRequest
            {
                UserId = userSid.ToString(),
                Password = password,
            };
            // Only a Different result counts as not matching; any other result counts as a match.
            var result = _securityServiceClient.CheckPassword(request).Result;
            return result != CheckPasswordResponse.Types.EResult.Different;
        }
        
        /// <summary>
        /// Invokes the ChangeConfig method of the SecurityService gRPC service.
        /// </summary>
        /// <param name="user">The user to change.</param>
        /// <param name="userName">New user name.</param>
        /// <param name="password">New password.</param>
        /// <exception cref="RpcException">
        /// Authentication error is contained in the message. If Status.StatusCode is ResourceExhausted,
        /// there are too many items in the collection or unsufficient privileges.     
        /// If Status.StatusCode is NotFound, some item has not been found. If Status.StatusCode is AlreadyExists,
        /// multiple items with the same id. If it's unavailable, there was a problem connecting to the host.
        /// </exception>
        public void ChangeUserCredentials(IUser user, string userName, string password)
        {
            var configRequest = new ChangeConfigRequest();

            var userInfo = toUserInfo(user);

            // Name and login are both set to the new user name, replacing the values that
            // toUserInfo copied from the user.
            userInfo.Name = userName;
            userInfo.Login = userName;

            configRequest.ModifiedUsers.Add(userInfo);

            configRequest.ModifiedUserPasswords.Add(new UserPasswordAssignment
            {
                Password = password,
                UserIndex = userInfo.Index,
            });

            // Only the remote server is updated; the cached user list keeps its old name until the
            // next load.
            _securityServiceClient.ChangeConfig(configRequest);
        }

        private IDictionary<string, GlobalPermissions> loadUserGlobalPermissions()
        {
            var response = _securityServiceClient.ListUserGlobalPermissions(new WellKnownTypes.Empty());

            return response.Permissions;
        }

        private void addRoles(GetRestrictedConfigResponse config)
        {
            _roles.Edit(updater =>
            {
                // Add other roles without macro limits override.
                var otherRoleInfos = config.AllRoles
                    .Where(role => config.CurrentRoles.All(r => r.Index != role.Index));

                foreach (var info in otherRoleInfos)
                {
                    var role = createRoleFromMeta(info);
                    updater.AddOrUpdate(role);
                }
            });
        }

        private void addUsers(GetRestrictedConfigResponse config)
        {
            _users.Edit(updater =>
            {
                // Add users without macro limits override.
                var otherUsersInfos = config.AllUsers
                    .Where(u => u.Index != config.CurrentUser.Index);

                foreach (var info in otherUsersInfos)
                {
                    var user = createUserFromMeta(info);
                    updater.AddOrUpdate(user);
                }
            });
        }

        private void addCurrentUser(GetRestrictedConfigResponse config)
        {
            var roles = config.CurrentRoles.Select(role =>
            {
                GlobalPermissions permissions;
                // A role with no permission entry gets null permissions.
                _globalPermissions.TryGetValue(role.Index, out permissions);

                return createRoleFromInfo(role, permissions, true);
            }).ToList();

            _roles.Edit(updater =>
            {
                updater.AddOrUpdate(roles);
            });

            var user = createUserFromInfo(config.CurrentUser, roles, null, true);

            _users.Edit(updater =>
            {
                updater.AddOrUpdate(user);
            });
        }

        private IRole createRoleFromMeta(RoleMeta roleMeta)
        {
            return new Role(roleMeta.Index.ToGuid(), roleMeta.Name, true);
        }

        private IRole createRoleFromInfo(BlRole roleInfo, GlobalPermissions permissions, bool stripped = false)
        {
            return new Role(roleInfo, permissions, stripped);
        }

        private ILdap createLdapFromInfo(LDAPServer ldapInfo) 
        {
            return new Ldap(ldapInfo);
        }

        private IUser createUserFromMeta(UserMeta userMeta)
        {
            // Meta users have no comment and use DateTime.MinValue for their date field.
            return new User(userMeta.Index.ToGuid(), userMeta.Login, password: null, DateTime.MinValue, true);
        }

        private IUser createUserFromInfo(BlUser userInfo, IReadOnlyCollection<IRole> roles, ILdap ldap, bool stripped = false)
        {
            return new User(userInfo, roles, ldap, stripped);
        }

        private static BlUser toUserInfo(IUser user)
        {
            var info = new BlUser
            {
                Index = user.Sid.ToString(),
                Name = user.Name,
                Comment = user.Comment,
                Email = user.Email,
                Enabled = !user.IsLocked,
                ExtraFields =
                {
                    {"SocialId", user.SocialId },
                    {"CompanyId", user.CompanyId },
                    {"IpAddress",  user.IpAddress },
                },
                Login = user.Name,
                Restrictions = new ConnectionRestrictions
                {
                    WebCount = (int?)user.MaxWebConnections ?? int.MaxValue,
                    MobileCount = (int?)user.MaxMobileConnections ?? int.MaxValue,
                }
            };

            // The LDAP link is set only for users bound to a server; otherwise it stays unset.
            if (user.Ldap != null)
            {
                info.LdapLink = new BlUser.Types.LDAPLink
                {
                    ServerId = user.Ldap.Sid.ToString(),
                    Dn = user.LdapDn,
                    Username = user.LdapLogin,
                };
            }

            return info;
        }

        public ESystemIntegrityReactionMode toReactionMode(SystemIntegrityAccessLevel accessLevel)
        {
            switch (accessLevel)
            {
                case SystemIntegrityAccessLevel.Disconnected:
                    return ESystemIntegrityReactionMode.DisconnectCameraReaction;
                case SystemIntegrityAccessLevel.NoAccess:
                    return ESystemIntegrityReactionMode.DisconnectCameraAndDontAccessReaction;
                case SystemIntegrityAccessLevel.RestartArchive:
                    return ESystemIntegrityReactionMode.RestartArchiveReaction;
                case SystemIntegrityAccessLevel.NoAccessAndRestartArchive:
                    return ESystemIntegrityReactionMode.DisconnectCameraAndDontAccessAndRestartArchiveReaction;
                default:
                    return ESystemIntegrityReactionMode.NoReaction;
            }
        }

        public SystemIntegrityAccessLevel fromReactionMode(IEnumerable<ESystemIntegrityReactionMode> reactionModes)
        {
            // The highest reaction mode wins. An empty list yields the enum default, which then
            // maps through the switch like any other value.
            switch (reactionModes.DefaultIfEmpty().Max())
            {
                case ESystemIntegrityReactionMode.DisconnectCameraReaction:
                    return SystemIntegrityAccessLevel.Disconnected;
                case ESystemIntegrityReactionMode.DisconnectCameraAndDontAccessReaction:
                    return SystemIntegrityAccessLevel.NoAccess;
                case ESystemIntegrityReactionMode.RestartArchiveReaction:
                    return SystemIntegrityAccessLevel.RestartArchive;
                case ESystemIntegrityReactionMode.DisconnectCameraAndDontAccessAndRestartArchiveReaction:
                    return SystemIntegrityAccessLevel.NoAccessAndRestartArchive;
                default:
                    // Unknown modes, including NoReaction, map to Disconnected; round-tripping
                    // NoReaction through toReactionMode therefore does not return the same value.
                    return SystemIntegrityAccessLevel.Disconnected;
            }
        }

        public void Dispose()
        {
            _cleanup.Dispose();
        }
        #endregion
    }
}
