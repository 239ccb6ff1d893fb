/*
 * Signs users in and manages their sessions over gRPC, answers the current user's permission
 * checks, and keeps keyed collections of roles, users, LDAP servers and LDAP synchronization, each
 * changed in Edit batches. Two load paths fill those collections.
 * LoadCurrentUserRestrictedConfiguration builds a reduced view from the restricted config and the
 * user's own global permissions. LoadConfigurationAsync pages through every role, LDAP server and
 * user and removes local entries the server no longer returns. Both finish by publishing a
 * SecurityPolicySettings, filled with privacy and watermark data, through SecurityPolicy.
 * ChangeConfig writes edits to the server and then applies them to the collections;
 * LoadConfigurationAsync first waits for any commit that is running.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Auth;
using Norvivio.Bl.Security;
using DynamicData;
using Google.Protobuf.Collections;
using Grpc.Core;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Connection;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Contracts.Security.Permissions;
using DRAREREX.BusinessLayer.NblServices;
using DRAREREX.BusinessLayer.NblServices.Connection;
using DRAREREX.BusinessLayer.Security.Permissions;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Iterator;
using Google.Protobuf.WellKnownTypes;
using DRAREREX.BusinessLayer.Contracts.Configuration.Settings;
using DRAREREX.BusinessLayer.Configuration;
using Norvivio.Bl.Settings;
using DRAREREX.Framework.BaseUtils.Logging;
using Norvivio.Bl.Watermarks;
using EServiceOpertions = DRAREREX.BusinessLayer.Contracts.DeadlineService.EServiceOpertions;
using ETelemetryPriority = Norvivio.Bl.Security.ETelemetryPriority;
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.BusinessLayer.Security
{
    /// <summary>
    /// Built internally around a root container that supplies the gRPC executor, the deadline
    /// service and the suspension flag used by every server call below. Subclasses can extend it
    /// through the virtual ApplyEntityPermissionsChanges hook and the protected Cleanup bag that
    /// Dispose releases.
    /// </summary>
    public class ServerSecurityConfigurationProvider : IDisposable
    {
        /// <summary>
        /// Passed with TIMEOUT_MS to GrpcChannelInterceptor to build the header attached to
        /// authentication and approval calls; how the two values are used is up to the interceptor.
        /// </summary>
        private const int MAX_ATTEMPTS = 5;
        private const int TIMEOUT_MS = 3000;

        /// <summary>
        /// A context logger is built on every access rather than stored in a field.
        /// </summary>
        private ILogger Log => DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<ServerSecurityConfigurationProvider>();
        protected IBaseRootContainer Root { get; set; }

        /// <summary>
        /// Serializes LoadCurrentUserRestrictedConfiguration, so two restricted loads cannot
        /// interleave their collection edits and policy publication.
        /// </summary>
        private readonly object _lock = new object();
        private readonly System.Reactive.Subjects.Subject<System.Reactive.Unit> _timeZoneDenied = new System.Reactive.Subjects.Subject<System.Reactive.Unit>();
        /// <summary>
        /// Starts as null, so subscribers, LoadWatermarkSettingsAsync and updatePrivacySettings see
        /// no policy until a load or SaveSecurityPolicy publishes one.
        /// </summary>
        private readonly ObservableValue<ISecurityPolicySettings> _securityPolicy = new ObservableValue<ISecurityPolicySettings>(null);
        /// <summary>
        /// Built once and shared by Authenticate and AuthenticateBySecondFactor.
        /// ApproveAuthentication builds its own header, because appending a supervisor entry to
        /// this shared instance would attach it to every later sign-in.
        /// </summary>
        private readonly Metadata _authRequestHeader = GrpcChannelInterceptor.GetUnavailableExceptionProcessingHeader(MAX_ATTEMPTS, TIMEOUT_MS);
        /// <summary>
        /// Maps role id to the current user's global permissions for that role. It is replaced as a
        /// whole by LoadCurrentUserRestrictedConfiguration and stays null until then, and every
        /// access check reads it.
        /// </summary>
        private IDictionary<string, GlobalPermissions> _globalPermissions;
        private readonly RoleProvider _roles;
        private readonly LdapProvider _ldaps;
        private readonly UserProvider _users;
        private readonly LdapSynchronizationProvider _ldapSynchronization;
        /// <summary>
        /// Set only while ChangeConfig runs, then completed and cleared. LoadConfigurationAsync
        /// reads it without the lock, and volatile makes sure that read sees the latest reference.
        /// </summary>
        private volatile TaskCompletionSource<bool> _commitChangesTask;

        /// <summary>
        /// Released by Dispose; subclasses can register their subscriptions here so they end with
        /// the provider.
        /// </summary>
        protected readonly System.Reactive.Disposables.CompositeDisposable Cleanup = new System.Reactive.Disposables.CompositeDisposable();

        /// <summary>
        /// Creates empty providers; nothing is fetched from the server until one of the load
        /// methods runs.
        /// </summary>
        internal ServerSecurityConfigurationProvider(IBaseRootContainer root)
        {
            Root = root;
            _roles = new RoleProvider();
            _ldaps = new LdapProvider();
            _users = new UserProvider();
            _ldapSynchronization = new LdapSynchronizationProvider();
        }

        public IUserProvider Users => _users;
        public IRoleProvider Roles => _roles;
        public ILdapProvider Ldaps => _ldaps;
        public ILdapSynchronizationProvider LdapSynchronization => _ldapSynchronization;


        public IObservableValue<ISecurityPolicySettings> SecurityPolicy => _securityPolicy;

        public IObservable<System.Reactive.Unit> TimezoneDenied => _timeZoneDenied;

        /// <summary>
        /// A plain settable property: the load methods put the current user into Users but never
        /// assign it here, so callers set it themselves.
        /// </summary>
        public IUser CurrentUser { get; set; }

        /// <summary>
        /// Sends the credentials over the system channel with the shared header. An Unauthenticated
        /// RPC status becomes a TemporaryLoginDenied result instead of an exception. Any other
        /// RpcException, and any exception that is not an RpcException, reaches the caller.
        /// </summary>
        public AuthenticationResult Authenticate(string userName, string password)
        {
            try
            {
                return new AuthenticationResult(Root.Grpc.Execute(GrpcChannelType.System, (AuthenticationService.AuthenticationServiceClient client) =>
                    client.AuthenticateEx(new AuthenticateRequest { UserName = userName, Password = password }, _authRequestHeader)));
            }
            catch (RpcException exception)
            {
                if (exception.Status.StatusCode == StatusCode.Unauthenticated)
                    return new AuthenticationResult(AuthenticateResponseEx.Types.EAuthenticateCode.TemporaryLoginDenied);

                throw;
            }
        }

        /// <summary>
        /// Completes sign-in with a second-factor verification code.
        /// </summary>
        /// <param name="sessionId">Session identifier from a pending authentication attempt.</param>
        /// <param name="verificationCode">Second-factor verification code.</param>
        /// <returns>Authentication result.</returns>
        public AuthenticationResult AuthenticateBySecondFactor(string sessionId, string verificationCode)
        {
            try
            {
                return new AuthenticationResult(Root.Grpc.Execute(GrpcChannelType.System, (AuthenticationService.AuthenticationServiceClient client) =>
                    client.AuthenticateBySecondFactor(new AuthenticateBySecondFactorRequest { SessionId = sessionId, VerificationCode = verificationCode }, _authRequestHeader)));
            }
            catch (RpcException exception)
            {
                // Same mapping as Authenticate, so both sign-in steps report a refused attempt in
                // the same way rather than one throwing and one returning.
                if (exception.Status.StatusCode == StatusCode.Unauthenticated)
                    return new AuthenticationResult(AuthenticateResponseEx.Types.EAuthenticateCode.TemporaryLoginDenied);

                throw;
            }
        }

        /// <summary>
        /// Approves the pending authentication of the given session
        /// </summary>
        /// <param name="sessionId">session identifier.</param>
        /// <param name="supervisorToken">Optional supervisor authority token to attach.</param>
        /// <returns>Approve response (error code, if any).</returns>
        public ApproveAuthenticationResponse ApproveAuthentication(string sessionId, Metadata.Entry supervisorToken)
        {
            // A fresh header for each call, so the supervisor entry added below never reaches
            // _authRequestHeader or later requests.
            var headers = GrpcChannelInterceptor.GetUnavailableExceptionProcessingHeader(MAX_ATTEMPTS, TIMEOUT_MS);
            // The token is attached only when it is present and has a non-empty key; otherwise the
            // request is sent without it.
            if (supervisorToken != null && !string.IsNullOrEmpty(supervisorToken.Key))
                headers.Add(supervisorToken);

            try
            {
                return Root.Grpc.Execute(GrpcChannelType.System, (AuthenticationService.AuthenticationServiceClient client) =>
                    client.ApproveAuthentication(new ApproveAuthenticationRequest { SessionId = sessionId }, headers));
            }
            catch (RpcException e) when (e.Status.StatusCode == StatusCode.Unimplemented)
            {
                // The server is not running the version that already implements 2FA supervisors approving.
                // Do not break the login, but report it as a soft error so the caller can decide what to do.
                Log.Warn(e, "ApproveAuthentication is not implemented on this server (supervisor 2FA not supported by server version).");
                // Only Unimplemented is turned into a soft result; every other RPC failure still
                // throws to the caller.
                return new ApproveAuthenticationResponse { ErrorCode = EAuthenticateSecondFactorCode.AuthenticateSfcGeneralError };
            }
        }

        /// <summary>
        /// Chooses the RPC by branch: RenewSession when NgpVersion.Is460Branch(Root) is true,
        /// RenewSession2 otherwise. Both take an empty request, and either response is wrapped the
        /// same way. Unlike Authenticate, no RpcException is caught here, so a refused renewal
        /// throws.
        /// </summary>
        public AuthenticationResult RenewSession()
        {
            return new AuthenticationResult(NgpVersion.Is460Branch(Root)
                ? Root.Grpc.Execute(GrpcChannelType.System, (AuthenticationService.AuthenticationServiceClient client) =>
                    client.RenewSession(new RenewSessionRequest()))
                : Root.Grpc.Execute(GrpcChannelType.System, (AuthenticationService.AuthenticationServiceClient client) =>
                    client.RenewSession2(new RenewSessionRequest())));
        }

        public void CloseSession()
        {
            // requests should not be sent when the server is prepared to shut down.
            // Otherwise, the operation will fail after the timeout.
            if (Root.IsSuspended)
                return;

            // Uses the dedicated CLOSE_SESSION_TIMEOUT deadline rather than the per-client
            // default, and an RPC failure reaches the caller.
            Root.Grpc.Execute(GrpcChannelType.System, (AuthenticationService.AuthenticationServiceClient client) =>
                client.CloseSession(new CloseSessionRequest(), deadline: Root.DeadlineService.Deadline(DeadlineService.CLOSE_SESSION_TIMEOUT)));
        }

        /// <summary>
        /// Checks the permissions loaded by the most recent restricted load.
        /// </summary>
        private bool unrestricted()
        {
            return unrestricted(_globalPermissions);
        }

        /// <summary>
        /// True when any role grants UnrestrictedAccessYes, so a single unrestricted role lifts
        /// every restriction. A null map counts as restricted. Example: roles A (No) and B (Yes)
        /// give true; an empty map gives false.
        /// </summary>
        private bool unrestricted(IDictionary<string, GlobalPermissions> permissions)
        {
            return permissions?.Values.Any(p => p.UnrestrictedAccess == EUnrestrictedAccess.UnrestrictedAccessYes) ?? false;
        }

        /// <summary>
        /// For a restricted user, the feature is granted when any role lists it, so grants are
        /// combined as a union over roles. With an empty map no role lists it and the result is
        /// false.
        /// </summary>
        public bool CheckAccess(EFeatureAccess featureAccess)
        {
            if (!unrestricted())
                return _globalPermissions.Values
                    .SelectMany(v => v.FeatureAccess)
                    .Contains(featureAccess);

            return true;
        }

        /// <summary>
        /// Restrictions combine the other way: one role that prohibits special options setup denies
        /// it even if the other roles allow it. A role whose Restrictions is null prohibits
        /// nothing.
        /// </summary>
        public bool CheckAccessToClientSpecialOptions()
        {
            if (!unrestricted())
                return !_globalPermissions.Values.Any(v => v.Restrictions?.ProhibitClientSpecialOptionsSetup == true);

            return true;
        }

        /// <summary>
        /// Same veto rule as CheckAccessToClientSpecialOptions, applied to ProhibitPasswordChange.
        /// </summary>
        public bool CheckAccessToPasswordChange()
        {
            if (!unrestricted())
                return !_globalPermissions.Values.Any(v => v.Restrictions?.ProhibitPasswordChange == true);

            return true;
        }

        /// <summary>
        /// Returns the broadest map access among the user's roles. getAccess compares the enum
        /// values numerically, so a higher value must mean wider access for the result to be the
        /// most permissive grant.
        /// </summary>
        public EMapAccess GetMapAccess()
        {
            return getAccess(
                v => v.MapsAccess,
                unrestrictedAccess: EMapAccess.MapAccessFull,
                noAccess: EMapAccess.MapAccessForbid);
        }

        /// <summary>
        /// Same max-over-roles rule as GetMapAccess, with AlertAccessFull for unrestricted users
        /// and AlertAccessForbid when no role is loaded.
        /// </summary>
        public EAlertAccess GetAlertAccess()
        {
            return getAccess(
                v => v.AlertAccess,
                unrestrictedAccess: EAlertAccess.AlertAccessFull,
                noAccess: EAlertAccess.AlertAccessForbid);
        }

        /// <summary>
        /// Same rule again: UserRightsSetupAccessAll when unrestricted, the highest role value
        /// otherwise, and UserRightsSetupAccessNo for an empty map.
        /// </summary>
        public EUserRightsSetupAccess GetUserRightsSetupAccess()
        {
            return getAccess(
                v => v.UserRightsSetupAccess,
                unrestrictedAccess: EUserRightsSetupAccess.UserRightsSetupAccessAll,
                noAccess: EUserRightsSetupAccess.UserRightsSetupAccessNo);
        }

        /// <summary>
        /// Same rule for bookmarks; the unrestricted result is the widest bookmark level,
        /// BookmarkAccessCreateProtectEditDelete.
        /// </summary>
        public EBookmarkAccess GetBookmarkAccess()
        {
            return getAccess(
                v => v.BookmarkAccess,
                unrestrictedAccess: EBookmarkAccess.BookmarkAccessCreateProtectEditDelete,
                noAccess: EBookmarkAccess.BookmarkAccessNo);
        }

        /// <summary>
        /// Compares numeric enum levels. The granted level is the highest DefaultPluginAccess among
        /// the roles, and the check passes when it is at least the requested level. Example: if the
        /// granted value converts to 2 and the request to 1, the result is true; a request of 3
        /// would fail.
        /// </summary>
        public bool CheckPluginAccess(string accessPoint, EPluginAccess access)
        {
            // Unrestricted users pass before any comparison, so the getAccess call below never
            // takes its unrestricted branch from here.
            if (unrestricted())
                return true;
            var grantedAccess = getAccess(
                v => v.DefaultPluginAccess,
                unrestrictedAccess: EPluginAccess.PluginAccessWrite,
                noAccess: EPluginAccess.PluginAccessForbid);
            var grantedLevel = (int)grantedAccess;
            var requestedLevel = (int)access;
            return grantedLevel >= requestedLevel;
        }

        /// <summary>
        /// Shared rule for level-style permissions. Unrestricted users get unrestrictedAccess.
        /// Otherwise the result is the maximum selected value over all roles, so the broadest grant
        /// wins, and noAccess is returned only when the map holds no roles. Max uses the default
        /// comparer, which for enums is their numeric order.
        /// </summary>
        private T getAccess<T>(Func<GlobalPermissions, T> selector, T unrestrictedAccess, T noAccess)
        {
            if (unrestricted(_globalPermissions))
                return unrestrictedAccess;

            var values = _globalPermissions.Values.Select(selector);

            if (values.Any())
                return values.Max();

            return noAccess;
        }

        /// <summary>
        /// Reduced load for the signed-in user. It fetches the restricted config and the user's
        /// global permissions, adds the other roles and users as stripped id-and-name entries, adds
        /// the user's own roles with permissions, and then publishes a policy without IP filters.
        /// Every call here is synchronous, so _lock is held across all of these server round trips.
        /// </summary>
        public void LoadCurrentUserRestrictedConfiguration()
        {
            lock (_lock)
            {
                // This call uses the ignore-unavailable header from GrpcChannelInterceptor rather
                // than the MAX_ATTEMPTS/TIMEOUT_MS header used for authentication.
                var response = Root.Grpc.Execute((SecurityService.SecurityServiceClient client) =>
                    client.GetRestrictedConfig(new GetRestrictedConfigRequest(), GrpcChannelInterceptor.GetIgnoreUnavailableExceptionProcessingHeader(), Root.DeadlineService.Deadline(client)));

                // Must be assigned before addCurrentUser, which looks up each held role's
                // permissions in this map, and before any access check is made.
                _globalPermissions = loadUserGlobalPermissions();

                // addRoles adds the roles the user does not hold and addUsers adds every user
                // except the current one. addCurrentUser then adds the held roles and the current
                // user, so the three sets do not overlap.
                addRoles(response);
                addUsers(response);
                addCurrentUser(response);

                // Only the first password policy is used; with none, null is passed to
                // SecurityPolicySettings.
                var policy = response.PwdPolicy.FirstOrDefault();

                var systemIntegrityAccessLevel = fromReactionMode(response.SystemIntegrityReactionModes);

                // A failure here is logged and replaced by default privacy settings, so an
                // unavailable privacy endpoint does not abort the load.
                var privacySettings = getPrivacySettings();

                var securityPolicy = new SecurityPolicySettings(policy)
                {
                    SystemIntegrityAccessLevel = systemIntegrityAccessLevel,
                    PrivacySettings = privacySettings
                };

                // Watermark lookups also swallow failures: Unimplemented marks the policy
                // Unsupported, and any other error leaves the watermark fields as
                // SecurityPolicySettings set them.
                applyWatermarkSettings(securityPolicy);

                // Published last, so subscribers only receive a policy object after all its parts
                // have been filled.
                _securityPolicy.OnNext(securityPolicy);
            }
        }

        /// <summary>
        /// Full load. It fetches roles with their global permissions, then LDAP synchronization and
        /// servers when the license allows, then every user with role assignments, and finally the
        /// policies including IP filters. Each collection is reconciled: returned entries are added
        /// or updated and local entries the server did not return are removed. Roles load first and
        /// LDAP servers before users, because each user resolves its roles and LDAP server through
        /// Lookup on those collections.
        /// </summary>
        public async Task LoadConfigurationAsync(CancellationToken token)
        {
            // The volatile field is read once into a local, so the null check and the await use
            // the same task. A ChangeConfig that starts after this read is not waited for.
            var id = _commitChangesTask;
            if (id != null)
                await id.Task;

            var request = new ListRolesRequest
            {
                PageSize = 1000000
            };

            // Disposed asynchronously in the finally block, even when loading fails or is
            // cancelled.
            var iterator = new ListRolesIterator(Root, request, token);
            try
            {
                var roleInfos = await iterator.Traverse().ToListAsync(token).ConfigureAwait(false);

                var requestPermissions = new ListGlobalPermissionsRequest();
                // A single request asks for the global permissions of every listed role.
                requestPermissions.RoleIds.Add(roleInfos.Select(r => r.Index));
                var permissionsResponse = await Root.Grpc.ExecuteAsync((SecurityService.SecurityServiceClient client) =>
                    client.ListGlobalPermissionsAsync(requestPermissions, deadline: Root.DeadlineService.Deadline(client))).ConfigureAwait(false);

                // Computed from the current collection before the edit: cached roles whose Sid, as
                // a string, matches no returned Index. Matching is by text, so both sides must use
                // the same Guid format.
                var missingRoles = _roles.Where(r => roleInfos.All(info => info.Index != r.Sid.ToString()))
                    .Select(r => r.Sid)
                    .ToList();

                _roles.Edit(updater =>
                {
                    foreach (var roleInfo in roleInfos)
                    {
                        // A role missing from the permissions map is built with null permissions
                        // rather than failing the load.
                        permissionsResponse.Permissions.TryGetValue(roleInfo.Index, out var permissions);
                        updater.AddOrUpdate(createRoleFromInfo(roleInfo, permissions));
                    }

                    if (missingRoles.Count > 0)
                    {
                        foreach (var roleId in missingRoles)
                            updater.RemoveKey(roleId);
                    }
                });

                // LDAP data is fetched only when the license service reports LDAP as available;
                // otherwise the LDAP and synchronization collections are left as they are.
                if (DependencyInjector.ServiceLocator.GetInstance<ILicenseTypeService>().IsLDAPAvailable)
                {
                    var synchronization = await new LdapSynchronizationService(Root).GetLdapSynchronizationAsync(token).ConfigureAwait(false);

                    _ldapSynchronization.Edit(updater =>
                    {
                        var ldapSynchronization = createLdapSynchronizationFromInfo(synchronization);
                        updater.AddOrUpdate(ldapSynchronization);
                    });

                    var listLdapsRequest = new ListLDAPServersRequest
                    {
                        PageSize = 1000000
                    };

                    // Records the uid of every server seen across all pages, so that servers
                    // missing from the response can be removed after paging ends.
                    var createdLdaps = new ConcurrentDictionary<string, ILdap>();

                    using (var listLdapIterator = new ListLdapIterator(Root, listLdapsRequest))
                    {
                        // Each page is applied in its own Edit call, so subscribers see the
                        // collection change page by page rather than all at once.
                        while (await listLdapIterator.MoveNext().ConfigureAwait(false))
                        {
                            _ldaps.Edit(updater =>
                            {
                                foreach (var ldapInfo in listLdapIterator.Ldaps)
                                {
                                    var ldap = createLdapFromInfo(ldapInfo);
                                    // For a duplicate uid, TryAdd keeps the first server in the
                                    // seen set while AddOrUpdate lets the later one win in the
                                    // collection; either way the uid counts as present.
                                    createdLdaps.TryAdd(ldap.Uid, ldap);
                                    updater.AddOrUpdate(ldap);
                                }
                            });
                        }
                    }

                    // Removal waits until all pages are read, since a server may only appear on a
                    // later page.
                    var emptyLdaps = _ldaps.Values.Where(u => !createdLdaps.ContainsKey(u.Uid)).ToList();

                    if (emptyLdaps.Count > 0)
                        _ldaps.Remove(emptyLdaps);
                }

                var listUsersRequest = new ListUsersRequest
                {
                    PageSize = 100
                };

                var createdUsers = new ConcurrentDictionary<string, IUser>();

                using (var listUsersIterator = new ListUsersIterator(Root, listUsersRequest))
                {
                    while (await listUsersIterator.MoveNext().ConfigureAwait(false))
                    {
                        _users.Edit(updater =>
                        {
                            foreach (var user in listUsersIterator.Users)
                            {
                                // Role assignments arrive with each page. Only this user's
                                // assignments whose role already exists in _roles are kept, so an
                                // assignment to an unknown role is dropped without an error.
                                var userRoleIds = listUsersIterator.UserAssignments
                                                    .Where(u => u.UserId == user.Index)
                                                    .Select(u => _roles.Lookup(u.RoleId.ToGuid()))
                                                    .Where(r => r != null)
                                                    .ToList();

                                var ldap = _ldaps.Lookup(user.LdapLink?.ServerId.ToGuid() ?? Guid.Empty);

                                // Users loaded here are built with stripped: false, unlike the
                                // entries from the restricted load.
                                var userInfo = createUserFromInfo(user, userRoleIds, ldap, stripped: false);
                                createdUsers.TryAdd(userInfo.Uid, userInfo);

                                updater.AddOrUpdate(userInfo);
                            }
                        });
                    }
                }

                // Users seen on no page are removed, including entries added earlier by the
                // restricted load whose uid the server did not return.
                var emptyUsers = _users.Values.Where(u => !createdUsers.ContainsKey(u.Uid)).ToList();

                if (emptyUsers.Count > 0)
                    _users.Remove(emptyUsers);

                // Policies are fetched only after the collections are updated, so a failure here
                // leaves the new roles and users in place but publishes no new policy.
                var policies = await Root.Grpc.ExecuteAsync((SecurityService.SecurityServiceClient client) => client.GetPoliciesAsync(new GetPoliciesRequest(), deadline: Root.DeadlineService.Deadline(client))).ConfigureAwait(false);

                var policy = policies.PwdPolicy.FirstOrDefault();
                // Filters whose address does not parse are dropped rather than failing the load.
                var ipFilters = convertIpFilters(policies.IpFilters);

                var systemIntegrityAccessLevel = fromReactionMode(policies.SystemIntegrityReactionModes);

                // Unlike the restricted load, privacy settings come from the async path here and
                // follow the cancellation token.
                var privacySettings = await getPrivacySettingsAsync(token).ConfigureAwait(false);

                var securityPolicy = new SecurityPolicySettings(policy)
                {
                    IpFilters = ipFilters,
                    SystemIntegrityAccessLevel = systemIntegrityAccessLevel,
                    PrivacySettings = privacySettings
                };

                await applyWatermarkSettingsAsync(securityPolicy, token).ConfigureAwait(false);

                _securityPolicy.OnNext(securityPolicy);
            }
            finally
            {
                if (iterator != null)
                    await iterator.DisposeAsync();
            }
        }

        private IpAddressRange[] convertIpFilters(IEnumerable<IPFilter> filters)
        {
            var ipFilters = new List<IpAddressRange>();
            foreach (var filter in filters)
            {
                if (IPAddress.TryParse(filter.IpAddress, out var ipAddress))
                    ipFilters.Add(new IpAddressRange(ipAddress, (int)filter.Prefix){ Id = filter.Guid.ToGuid() });
            }

            return ipFilters.ToArray();
        }

        /// <summary>
        /// A null response or a missing Settings yields the Unknown mask type rather than an error.
        /// </summary>
        private IPrivacySettings convertPrivacySettings(GetGDPRSettingsResponse response)
        {
            return new PrivacySettings
            {
                PrivacyMaskType = response?.Settings?.PrivacyMaskType ?? GDPRSettings.Types.EPrivacyMaskType.Unknown
            };
        }

        /// <summary>
        /// Synchronous twin of getPrivacySettingsAsync. Any exception, including an expired
        /// deadline, is logged as a warning and default PrivacySettings are returned, so callers
        /// never see a failure from this method.
        /// </summary>
        private IPrivacySettings getPrivacySettings()
        {
            try
            {
                var response = Root.Grpc.Execute((DomainSettingsService.DomainSettingsServiceClient client) =>
                    client.GetGDPRSettings(new GetGDPRSettingsRequest(), deadline: Root.DeadlineService.Deadline(client)));

                return convertPrivacySettings(response);
            }
            catch (Exception ex)
            {
                Log.Warn(ex, "Failed to load privacy settings, using defaults");

                return new PrivacySettings();
            }
        }

        /// <summary>
        /// The cancellation exception is caught as well, so a cancelled token yields default
        /// settings rather than a cancelled task.
        /// </summary>
        private async Task<IPrivacySettings> getPrivacySettingsAsync(CancellationToken token = default)
        {
            try
            {
                var response = await Root.Grpc.ExecuteAsync((DomainSettingsService.DomainSettingsServiceClient client) =>
                    client.GetGDPRSettingsAsync(new GetGDPRSettingsRequest(), deadline: Root.DeadlineService.Deadline(client), cancellationToken: token)).ConfigureAwait(false);

                return convertPrivacySettings(response);
            }
            catch (Exception ex)
            {
                Log.Warn(ex, "Failed to load privacy settings, using defaults");

                return new PrivacySettings();
            }
        }

        /// <summary>
        /// Refreshes only the privacy part of the published policy; if no policy has been published
        /// yet, the fetched settings are discarded.
        /// </summary>
        public async Task LoadPrivacySettingsAsync(CancellationToken token = default)
        {
            var privacySettings = await getPrivacySettingsAsync(token).ConfigureAwait(false);

            updatePrivacySettings(privacySettings);
        }

        /// <summary>
        /// Re-fetches watermark data into the current policy object. The cast means only a
        /// SecurityPolicySettings instance is refreshed; a null policy, or any other
        /// ISecurityPolicySettings such as one published by SaveSecurityPolicy, is left as it is.
        /// </summary>
        public async Task LoadWatermarkSettingsAsync(CancellationToken token = default)
        {
            var currentSettings = _securityPolicy.Value as SecurityPolicySettings;

            if (currentSettings != null)
            {
                await applyWatermarkSettingsAsync(currentSettings, token).ConfigureAwait(false);
                // The same instance is changed and published again, so code holding the earlier
                // reference also sees the new values.
                _securityPolicy.OnNext(currentSettings);
            }
        }

        /// <summary>
        /// Changes the published instance in place and then publishes it again; before the first
        /// policy exists, this does nothing.
        /// </summary>
        private void updatePrivacySettings(IPrivacySettings privacySettings)
        {
            var currentSettings = _securityPolicy.Value;
            if (currentSettings == null)
                return;

            currentSettings.PrivacySettings = privacySettings;
            _securityPolicy.OnNext(currentSettings);
        }

        /// <summary>
        /// Null settings are skipped. Unlike the load path, a failure is logged as an error and
        /// rethrown, so SaveSecurityPolicy stops before refreshing watermarks and publishing.
        /// </summary>
        private void savePrivacySettings(IPrivacySettings privacySettings)
        {
            if (privacySettings == null)
                return;

            try
            {
                var request = new UpdateGDPRSettingsRequest
                {
                    Settings = new GDPRSettings { PrivacyMaskType = privacySettings.PrivacyMaskType }
                };

                Root.Grpc.Execute((DomainSettingsService.DomainSettingsServiceClient client) =>
                    client.UpdateGDPRSettings(request, deadline: Root.DeadlineService.Deadline(client, EServiceOpertions.Write)));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to save GDPR settings");
                throw;
            }
        }

        /// <summary>
        /// Commits an edit session. It writes role, user and LDAP changes, global permissions, and
        /// per-object, group and macro permissions to the server, then applies the same changes to
        /// the local collections without a reload. All server writes come before any local change,
        /// so if one throws, the collections are left untouched. The finally block completes and
        /// clears _commitChangesTask either way.
        /// </summary>
        public void ChangeConfig(ChangeConfigRequest configRequest, ConcurrentDictionary<string, IReadOnlyCollection<IEntityPermission>> entityPermissions, SetGlobalPermissionsRequest globalPermissionsRequest)
        {
            _commitChangesTask = new TaskCompletionSource<bool>();
            // Evaluated once, before any write. Without full user rights setup access, the
            // ChangeConfig and macro permission calls are skipped, while global, object and group
            // permissions are still sent.
            var isUserRightsSetupAccessEnabled = SecurityPermissionChecker.CheckUserRightsSetupAccess(EUserRightsSetupAccess.UserRightsSetupAccessAll);
            try
            {
                Log.Debug($"ChangeConfig request: addedRoles={configRequest.AddedRoles.Count}, " +
                          $"modifiedRoles={configRequest.ModifiedRoles.Count}, " +
                          $"removedRoles={configRequest.RemovedRoles.Count}, " +
                          $"addedUsers={configRequest.AddedUsers.Count}, " +
                          $"modifiedUsers={configRequest.ModifiedUsers.Count}, " +
                          $"removedUsers={configRequest.RemovedUsers.Count}, " +
                          $"entityTotal={entityPermissions.Sum(p => p.Value.Count)}");

                if (isUserRightsSetupAccessEnabled)
                    Root.Grpc.Execute((SecurityService.SecurityServiceClient client) => client.ChangeConfig(configRequest, deadline: Root.DeadlineService.Deadline(client, EServiceOpertions.Write)));

                // Sent only when at least one role's global permissions are in the request.
                if (globalPermissionsRequest.Permissions.Any())
                    Root.Grpc.Execute((SecurityService.SecurityServiceClient client) => client.SetGlobalPermissions(globalPermissionsRequest, deadline: Root.DeadlineService.Deadline(client, EServiceOpertions.Write)));

                var rolesObjectPermissions = new ConcurrentDictionary<string, ObjectsPermissions>();
                var serversMacrosPermissions = new List<SetMacrosPermissionsRequest>();
                var groupsPermissionsRequest = new SetGroupsPermissionsRequest();
                var permissionMapper = PermissionFactory.Instance;
                // Each key in entityPermissions is a role id. PermissionFactory fills the object,
                // group and macro maps passed to it from that role's permissions.
                foreach (var entityPermission in entityPermissions)
                {
                    var objectsPermissions = new ObjectsPermissions();
                    var macrosPermissions = new Dictionary<string, EMacrosAccess>();
                    var groupPermissions = new Dictionary<string, GroupPermissions>();
                    foreach (var permission in entityPermission.Value)
                    {
                        permissionMapper.SetObjectPermissions(permission, objectsPermissions, groupPermissions);
                        permissionMapper.SetMacroPermissions(permission, macrosPermissions);
                    }
                    rolesObjectPermissions[entityPermission.Key] = objectsPermissions;
                    // Every role gets a group entry and a macro request even when its maps are
                    // empty, so the group call below runs whenever entityPermissions has any role.
                    groupsPermissionsRequest.Permissions.Add(new RoleBasedGroupsPermissions { RoleId = entityPermission.Key, GroupsPermissions = { groupPermissions } });
                    serversMacrosPermissions.Add(new SetMacrosPermissionsRequest { RoleId = entityPermission.Key, MacrosAccess = { macrosPermissions } });
                }

                // When NgpVersion.Is460Branch(Root) is true, object permissions go out role by
                // role, and that path carries only archive, camera, microphone, telemetry and
                // videowall entries. Otherwise all roles are batched together.
                if (NgpVersion.Is460Branch(Root))
                    rolesObjectPermissions.ForEach(setObjectPermissions460Branch);
                else
                    setObjectPermissions(rolesObjectPermissions);

                if (groupsPermissionsRequest.Permissions.Any())
                    Root.Grpc.Execute((SecurityService.SecurityServiceClient client) => client.SetGroupsPermissions(groupsPermissionsRequest, deadline: Root.DeadlineService.Deadline(client, EServiceOpertions.Write)));

                // Macro permissions are sent as one request per role.
                if (isUserRightsSetupAccessEnabled)
                    serversMacrosPermissions.ForEach(permissions => Root.Grpc.Execute((SecurityService.SecurityServiceClient client) => client.SetMacrosPermissions(permissions, deadline: Root.DeadlineService.Deadline(client, EServiceOpertions.Write))));

                // The subclass hook runs after every server write has succeeded and before the
                // local collections change.
                ApplyEntityPermissionsChanges(entityPermissions, globalPermissionsRequest.Permissions);

                var changedRoles = configRequest.AddedRoles.Concat(configRequest.ModifiedRoles);
                _roles.Edit(updater =>
                {
                    foreach (var roleInfo in changedRoles)
                    {
                        // A changed role takes its permissions from this request if the request
                        // set them, otherwise from the cached role, otherwise
                        // GlobalPermissions.Default. Example: a role that was only renamed keeps
                        // its cached permissions.
                        var permissions = globalPermissionsRequest.Permissions.TryGetValue(roleInfo.Index, out var p) ? p : (_roles.Lookup(roleInfo.Index.ToGuid())?.GlobalPermissions ?? GlobalPermissions.Default);
                        var role = createRoleFromInfo(roleInfo, permissions);
                        updater.AddOrUpdate(role);
                    }
                });

                var changedLdapSynchronization = configRequest.ModifiedLdapSynchronization;
                // LDAP synchronization is replaced only when the request carries a modification
                // for it.
                if (changedLdapSynchronization != null)
                    _ldapSynchronization.Edit(updater =>
                {
                    var ldapSynchronization = createLdapSynchronizationFromInfo(changedLdapSynchronization);
                    updater.AddOrUpdate(ldapSynchronization);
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
                    // Removed users are dropped first, in the same batch as the updates, so
                    // subscribers receive one change set.
                    updater.RemoveKeys(configRequest.RemovedUsers.Select(u => u.ToGuid()));

                    foreach (var userInfo in changedUsers)
                    {
                        // Role ids start from the cached user's current roles, and a new user
                        // starts with none. Added assignments for this user are appended and
                        // removed ones taken out. Example: cached {A}, added {B}, removed {A}
                        // gives {B}.
                        var userRoleIds = _users.Lookup(userInfo.Index.ToGuid())?.Roles.Select(r => r.Sid)?.ToList() ?? new List<Guid>();
                        userRoleIds.AddRange(configRequest.AddedUsersAssignments.Where(a => a.UserId == userInfo.Index).Select(a => a.RoleId.ToGuid()));
                        configRequest.RemovedUsersAssignments.Where(a => a.UserId == userInfo.Index).Select(a => a.RoleId.ToGuid()).ForEach(r => userRoleIds.Remove(r));
                        // Lookup finds added and modified roles because the role edit above has
                        // already run. Removed roles are still in _roles here, because their
                        // removal comes after the user edit. Ids with no role are dropped.
                        var roles = userRoleIds.Select(id => _roles.Lookup(id)).Where(r => r != null).ToList();

                        var ldap = _ldaps.Lookup(userInfo.LdapLink?.ServerId.ToGuid() ?? Guid.Empty);

                        // The default stripped: false makes edited users full entries.
                        var user = createUserFromInfo(userInfo, roles, ldap);
                        updater.AddOrUpdate(user);
                    }
                });

                // Role and LDAP removals run last, after the users have been rebuilt.
                _roles.RemoveKeys(configRequest.RemovedRoles.Select(r => r.ToGuid()));
                _ldaps.RemoveKeys(configRequest.RemovedLdapServers.Select(l => l.ToGuid()));
            }
            finally
            {
                // The task is completed before it is cleared, which releases any
                // LoadConfigurationAsync call that captured it.
                _commitChangesTask.TrySetResult(true);
                _commitChangesTask = null;
            }
        }

        /// <summary>
        /// Empty by default. Overrides receive the per-role entity permissions and the global
        /// permissions map after the server has accepted them.
        /// </summary>
        protected virtual void ApplyEntityPermissionsChanges(ConcurrentDictionary<string, IReadOnlyCollection<IEntityPermission>> permissions, MapField<string, GlobalPermissions> globalPermissionsMap)
        {
        }

        /// <summary>
        /// Flattens the object permissions of every role into one queue of (role id, object id,
        /// value) and sends them in requests of at most 1000 entries, grouped by role within each
        /// request. Example: 2500 entries become requests of 1000, 1000 and 500, and one role's
        /// entries can span two requests.
        /// </summary>
        private void setObjectPermissions(ConcurrentDictionary<string, ObjectsPermissions> rolesObjectPermissions)
        {
            var permissions = new Queue<ValueTuple<string, string, object>>(); // holds role id, object id and one of object's permissions

            rolesObjectPermissions.ForEach(pair =>
            {
                var roleId = pair.Key;
                // Entries are queued by kind in a fixed order for each role. Boxing to object lets
                // one queue hold all seven enum types, and fillObjectPermissionsRequest recovers
                // the type.
                pair.Value.ArchiveAccess.ForEach(a => permissions.Enqueue(new ValueTuple<string, string, object>(roleId, a.Key, a.Value)));
                pair.Value.AcfaAccess.ForEach(a => permissions.Enqueue(new ValueTuple<string, string, object>(roleId, a.Key, a.Value)));
                pair.Value.CameraAccess.ForEach(c => permissions.Enqueue(new ValueTuple<string, string, object>(roleId, c.Key, c.Value)));
                pair.Value.MicrophoneAccess.ForEach(m => permissions.Enqueue(new ValueTuple<string, string, object>(roleId, m.Key, m.Value)));
                pair.Value.TelemetryPriority.ForEach(t => permissions.Enqueue(new ValueTuple<string, string, object>(roleId, t.Key, t.Value)));
                pair.Value.VideowallAccess.ForEach(v => permissions.Enqueue(new ValueTuple<string, string, object>(roleId, v.Key, v.Value)));
                pair.Value.PluginAccess.ForEach(a => permissions.Enqueue(new ValueTuple<string, string, object>(roleId, a.Key, a.Value)));
            });

            while (permissions.Any())
            {
                var request = new SetObjectPermissionsRequest();
                // Stops at 1000 entries or when the queue empties, so the last request can be
                // smaller.
                for (var i = 0; permissions.Any() && i < 1000; ++i)
                    fillObjectPermissionsRequest(request, permissions.Dequeue());

                Root.Grpc.Execute((SecurityService.SecurityServiceClient client) => client.SetObjectPermissions(request, deadline: Root.DeadlineService.Deadline(client, EServiceOpertions.Write)));
            }
        }

        /// <summary>
        /// Creates the role's ObjectsPermissions the first time that role appears in a request,
        /// then files the value by its runtime enum type into the matching map; a value of any
        /// other type matches no case and is dropped. Add on a protobuf map throws for a duplicate
        /// key, but each source is itself keyed by object id, so one kind holds each object id at
        /// most once per role.
        /// </summary>
        private void fillObjectPermissionsRequest(SetObjectPermissionsRequest request, ValueTuple<string, string, object> rolePermissions)
        {
            if (!request.RoleToPermissions.TryGetValue(rolePermissions.Item1, out var objectPermissions))
            {
                objectPermissions = new ObjectsPermissions();
                request.RoleToPermissions[rolePermissions.Item1] = objectPermissions;
            }

            switch (rolePermissions.Item3)
            {
                case EArchiveAccess archiveAccess:
                    objectPermissions.ArchiveAccess.Add(rolePermissions.Item2, archiveAccess); break;
                case EAcfaAccess acfaAccess:
                    objectPermissions.AcfaAccess.Add(rolePermissions.Item2, acfaAccess); break;
                case ECameraAccess cameraAccess:
                    objectPermissions.CameraAccess.Add(rolePermissions.Item2, cameraAccess); break;
                case EMicrophoneAccess microphoneAccess:
                    objectPermissions.MicrophoneAccess.Add(rolePermissions.Item2, microphoneAccess); break;
                case ETelemetryPriority telemetryPriority:
                    objectPermissions.TelemetryPriority.Add(rolePermissions.Item2, telemetryPriority); break;
                case EVideowallAccess videowallAccess:
                    objectPermissions.VideowallAccess.Add(rolePermissions.Item2, videowallAccess); break;
                case EPluginAccess pluginAccess:
                    objectPermissions.PluginAccess.Add(rolePermissions.Item2, pluginAccess); break;
            }
        }

        /// <summary>
        /// Per-role variant. It queues this role's archive, camera, microphone, telemetry and
        /// videowall entries and sends them in requests of at most 1000, each carrying RoleId and a
        /// single ObjectsPermissions.
        /// </summary>
        private void setObjectPermissions460Branch(KeyValuePair<string, ObjectsPermissions> objectPermissionsPair)
        {
            var permissions = new Queue<KeyValuePair<string, object>>(); // holds object id and one of object's permissions

            objectPermissionsPair.Value.ArchiveAccess.ForEach(a => permissions.Enqueue(new KeyValuePair<string, object>(a.Key, a.Value)));
            objectPermissionsPair.Value.CameraAccess.ForEach(c => permissions.Enqueue(new KeyValuePair<string, object>(c.Key, c.Value)));
            objectPermissionsPair.Value.MicrophoneAccess.ForEach(m => permissions.Enqueue(new KeyValuePair<string, object>(m.Key, m.Value)));
            objectPermissionsPair.Value.TelemetryPriority.ForEach(t => permissions.Enqueue(new KeyValuePair<string, object>(t.Key, t.Value)));
            objectPermissionsPair.Value.VideowallAccess.ForEach(v => permissions.Enqueue(new KeyValuePair<string, object>(v.Key, v.Value)));

            while (permissions.Any())
            {
                var objectPermissions = new ObjectsPermissions();
                for (var i = 0; permissions.Any() && i < 1000; ++i)
                    fillObjectPermissionsRequest460Branch(objectPermissions, permissions.Dequeue());

                Root.Grpc.Execute((SecurityService.SecurityServiceClient client) =>
                              client.SetObjectPermissions(new SetObjectPermissionsRequest
                              {
                                  RoleId = objectPermissionsPair.Key,
                                  Permissions = objectPermissions
                              }, deadline: Root.DeadlineService.Deadline(client, EServiceOpertions.Write)));
            }

        }

        /// <summary>
        /// Same type dispatch as fillObjectPermissionsRequest, without the per-role lookup and
        /// without the acfa and plugin cases.
        /// </summary>
        private void fillObjectPermissionsRequest460Branch(ObjectsPermissions objectPermissions, KeyValuePair<string, object> valuePair)
        {
            switch (valuePair.Value)
            {
                case EArchiveAccess archiveAccess:
                    objectPermissions.ArchiveAccess.Add(valuePair.Key, archiveAccess); break;
                case ECameraAccess cameraAccess:
                    objectPermissions.CameraAccess.Add(valuePair.Key, cameraAccess); break;
                case EMicrophoneAccess microphoneAccess:
                    objectPermissions.MicrophoneAccess.Add(valuePair.Key, microphoneAccess); break;
                case ETelemetryPriority telemetryPriority:
                    objectPermissions.TelemetryPriority.Add(valuePair.Key, telemetryPriority); break;
                case EVideowallAccess videowallAccess:
                    objectPermissions.VideowallAccess.Add(valuePair.Key, videowallAccess); break;
            }
        }

        /// <summary>
        /// The order of writes matters. The active watermark preset is saved first, then IP
        /// filters, password policy and system integrity mode go out in one ChangeConfig, then the
        /// privacy settings. A failure in any of these throws and skips the rest, so nothing is
        /// published. After the writes, watermark data is read back into settings and that same
        /// object is published.
        /// </summary>
        public void SaveSecurityPolicy(ISecurityPolicySettings settings)
        {
            saveWatermarkSettings(settings.ActiveWatermarkPresetId);

            var changes = new ChangeConfigRequest
            {
                ModifiedIpFilters = new IPFiltersModification
                {
                    Method = EModificationMethod.MmOverwriteData,
                    Data = { settings.GetIPFilters() }
                },
                ModifiedPwdPolicy = new PasswordPoliciesModification
                {
                    Method = EModificationMethod.MmOverwriteData,
                    Data = { settings.ToPasswordPolicy() }
                }
            };
            // A single reaction mode is sent; a level outside the four known ones is sent as
            // SirmUndefined.
            changes.ModifiedSystemIntegrityReactionModes.Add(toReactionMode(settings.SystemIntegrityAccessLevel));

            // Here the deadline is derived from the request object rather than from an operation
            // kind.
            Root.Grpc.Execute((SecurityService.SecurityServiceClient client) => client.ChangeConfig(changes, deadline: Root.DeadlineService.Deadline(client, changes)));

            savePrivacySettings(settings.PrivacySettings);

            // Reading back replaces ActiveWatermarkPresetId with the value the server now reports.
            applyWatermarkSettings(settings);

            _securityPolicy.OnNext(settings);
        }

        /// <summary>
        /// Fills the watermark fields from two calls: presets first, then the active preset. The
        /// fields are assigned only after both calls succeed, so a failure in the second call
        /// leaves all three unchanged. Unimplemented marks the policy Unsupported with empty
        /// values; any other failure is only logged. A missing Settings in the active response
        /// gives an empty id.
        /// </summary>
        private void applyWatermarkSettings(ISecurityPolicySettings policySettings)
        {
            try
            {
                var presetsResponse = Root.Grpc.Execute((WatermarkSettingsService.WatermarkSettingsServiceClient client) =>
                    client.GetDefaultWatermarkPresets(new Empty(), deadline: Root.DeadlineService.Deadline(client)));

                var activePresetIdResponse = Root.Grpc.Execute((WatermarkSettingsService.WatermarkSettingsServiceClient client) =>
                    client.GetActiveWatermarkPreset(new Empty(), deadline: Root.DeadlineService.Deadline(client)));

                policySettings.WatermarkPresetState = WatermarkPresetState.Supported;
                policySettings.AvailableWatermarkPresets = presetsResponse.WatermarkPresets.ToList();
                policySettings.ActiveWatermarkPresetId = activePresetIdResponse.Settings?.Id ?? string.Empty;
            }
            catch (RpcException exception) when (exception.StatusCode == StatusCode.Unimplemented)
            {
                Log.Warn(exception, "Watermark preset settings are not implemented on this server version.");
                resetUnsupportedWatermarkSettings(policySettings);
            }
            catch (Exception exception)
            {
                Log.Warn(exception, "Failed to load watermark settings");
            }
        }

        /// <summary>
        /// Async copy of applyWatermarkSettings with cancellation. A cancelled call is caught by
        /// the general handler and only logged, so it does not cancel the caller.
        /// </summary>
        private async Task applyWatermarkSettingsAsync(SecurityPolicySettings policySettings, CancellationToken token)
        {
            try
            {
                var presetsResponse = await Root.Grpc.ExecuteAsync((WatermarkSettingsService.WatermarkSettingsServiceClient client) =>
                        client.GetDefaultWatermarkPresetsAsync(new Empty(), deadline: Root.DeadlineService.Deadline(client), cancellationToken: token)).ConfigureAwait(false);

                var activePresetIdResponse = await Root.Grpc.ExecuteAsync((WatermarkSettingsService.WatermarkSettingsServiceClient client) =>
                        client.GetActiveWatermarkPresetAsync(new Empty(), deadline: Root.DeadlineService.Deadline(client), cancellationToken: token)).ConfigureAwait(false);

                policySettings.WatermarkPresetState = WatermarkPresetState.Supported;
                policySettings.AvailableWatermarkPresets = presetsResponse.WatermarkPresets.ToList();
                policySettings.ActiveWatermarkPresetId = activePresetIdResponse.Settings?.Id ?? string.Empty;
            }
            catch (RpcException exception) when (exception.StatusCode == StatusCode.Unimplemented)
            {
                Log.Warn(exception, "Watermark preset settings are not implemented on this server version.");
                resetUnsupportedWatermarkSettings(policySettings);
            }
            catch (Exception exception)
            {
                Log.Warn(exception, "Failed to load watermark settings");
            }
        }

        /// <summary>
        /// Clears the list and the id together with the state, so no earlier presets remain beside
        /// Unsupported.
        /// </summary>
        private static void resetUnsupportedWatermarkSettings(ISecurityPolicySettings policySettings)
        {
            policySettings.WatermarkPresetState = WatermarkPresetState.Unsupported;
            policySettings.AvailableWatermarkPresets = new List<WatermarkPreset>();
            policySettings.ActiveWatermarkPresetId = string.Empty;
        }

        /// <summary>
        /// A null or empty preset id skips the call, so saving a policy without a preset leaves the
        /// server's active preset unchanged. Failures are logged and rethrown.
        /// </summary>
        private void saveWatermarkSettings(string presetId)
        {
            if (presetId.IsNullOrEmpty())
                return;

            try
            {
                var request = new SetActiveWatermarkPresetRequest { WatermarkPresetId = presetId };

                Root.Grpc.Execute((WatermarkSettingsService.WatermarkSettingsServiceClient client) =>
                    client.SetActiveWatermarkPreset(request, deadline: Root.DeadlineService.Deadline(client, EServiceOpertions.Write)));
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Failed to save watermark preset settings");
                throw;
            }
        }

        /// <summary>
        /// Headers and deadline are passed as null explicitly, so only the token applies. The task
        /// is returned without an await, so RPC errors surface where the caller awaits it.
        /// </summary>
        public Task ChangeUsernameAsync(string username, CancellationToken token = default)
        {
            return Root.Grpc.ExecuteAsync((SecurityService.SecurityServiceClient client) => client.ChangeLoginAsync(new ChangeLoginRequest { Login = username }, null, null, token));
        }

        /// <summary>
        /// Same call shape as ChangeUsernameAsync, applied to the password.
        /// </summary>
        public Task ChangePasswordAsync(string password, CancellationToken token = default)
        {
            return Root.Grpc.ExecuteAsync((SecurityService.SecurityServiceClient client) => client.ChangePasswordAsync(new ChangePasswordRequest { Password = password }, null, null, token));
        }

        /// <summary>
        /// Returns true unless the server reports NotUnique; any other result value counts as a
        /// pass. No deadline is set on this call.
        /// </summary>
        public bool CheckPreviousPasswordMatching(Guid userSid, string password)
        {
            var response = Root.Grpc.Execute((SecurityService.SecurityServiceClient client) =>
                    client.CheckPassword(new CheckPasswordRequest { UserId = userSid.ToString(), Password = password }));

            return response.Result != CheckPasswordResponse.Types.EResult.NotUnique;
        }

        /// <summary>
        /// Returns the protobuf map directly, keyed by role id, and the checks read it as it is.
        /// </summary>
        private IDictionary<string, GlobalPermissions> loadUserGlobalPermissions()
        {
            var response = Root.Grpc.Execute((SecurityService.SecurityServiceClient client) =>
                client.ListUserGlobalPermissions(new Empty(), deadline: Root.DeadlineService.Deadline(client)));

            return response.Permissions;
        }

        /// <summary>
        /// Adds stripped id-and-name roles for every role the user does not hold. Held roles are
        /// skipped here because addCurrentUser adds them with their permissions.
        /// </summary>
        private void addRoles(GetRestrictedConfigResponse config)
        {
            _roles.Edit(updater =>
            {
                foreach (var role in config.AllRoles.Where(role => config.CurrentRoles.All(r => r.Index != role.Index)))
                {
                    var roleInfo = createRoleFromMeta(role);
                    updater.AddOrUpdate(roleInfo);
                }
            });
        }

        /// <summary>
        /// Adds every other user as a stripped entry with only id and login. The current user is
        /// excluded because addCurrentUser adds it with its roles.
        /// </summary>
        private void addUsers(GetRestrictedConfigResponse config)
        {
            _users.Edit(updater =>
            {
                foreach (var user in config.AllUsers.Where(u => u.Index != config.CurrentUser.Index))
                {
                    var userInfo = createUserFromMeta(user);
                    updater.AddOrUpdate(userInfo);
                }
            });
        }

        /// <summary>
        /// Held roles are built with their permissions from _globalPermissions, or null when
        /// absent, and are still marked stripped. The user is linked to those roles and to no LDAP
        /// server.
        /// </summary>
        private void addCurrentUser(GetRestrictedConfigResponse config)
        {
            var roles = config.CurrentRoles.Select(role =>
            {
                _globalPermissions.TryGetValue(role.Index, out var permissions);
                return createRoleFromInfo(role, permissions, stripped: true);
            }).ToList();

            _roles.Edit(updater => updater.AddOrUpdate(roles));

            var user = createUserFromInfo(config.CurrentUser, roles, null, stripped: true);

            _users.Edit(updater => updater.AddOrUpdate(user));
        }

        /// <summary>
        /// Only the id and name are used; no permissions are attached.
        /// </summary>
        private IRole createRoleFromMeta(RoleMeta roleMeta)
        {
            return new Role(roleMeta.Index.ToGuid(), roleMeta.Name, stripped: true);
        }

        private IRole createRoleFromInfo(Norvivio.Bl.Security.Role roleInfo, GlobalPermissions permissions, bool stripped = false)
        {
            return new Role(roleInfo, permissions, stripped: stripped);
        }

        private ILdap createLdapFromInfo(LDAPServer ldapInfo)
        {
            return new Ldap(ldapInfo);
        }

        private ILdapSynchronization createLdapSynchronizationFromInfo(LDAPSynchronization synchronization)
        {
            return new LdapSynchronization(synchronization);
        }

        /// <summary>
        /// Built with no password, DateTime.MinValue for the date argument and stripped set, since
        /// the restricted config carries only an id and a login for other users.
        /// </summary>
        private IUser createUserFromMeta(UserMeta userMeta)
        {
            return new User(userMeta.Index.ToGuid(), userMeta.Login, password: null, DateTime.MinValue, stripped: true);
        }

        private IUser createUserFromInfo(Norvivio.Bl.Security.User userInfo, IReadOnlyCollection<IRole> roles, ILdap ldap, bool stripped = false)
        {
            return new User(userInfo, roles, ldap, stripped);
        }

        /// <summary>
        /// Maps each known access level to its reaction mode, and any other value to SirmUndefined.
        /// fromReactionMode reads SirmUndefined back as ShowWarningToAdminOnly, so an unknown level
        /// does not survive a save and reload.
        /// </summary>
        private ESystemIntegrityReactionMode toReactionMode(SystemIntegrityAccessLevel accessLevel)
        {
            switch (accessLevel)
            {
                case SystemIntegrityAccessLevel.ShowWarningToAdminOnly:
                    return ESystemIntegrityReactionMode.SirmShowWarningToAdminOnly;
                case SystemIntegrityAccessLevel.ShowWarningToAllUsers:
                    return ESystemIntegrityReactionMode.SirmShowWarningToAllUsers;
                case SystemIntegrityAccessLevel.BlockNonAdminUsers:
                    return ESystemIntegrityReactionMode.SirmDisableUiForNonAdminUsers;
                case SystemIntegrityAccessLevel.StopNonVitalServices:
                    return ESystemIntegrityReactionMode.SirmStopNonVitalServices;
                default:
                    return ESystemIntegrityReactionMode.SirmUndefined;
            }
        }

        private SystemIntegrityAccessLevel fromReactionMode(IEnumerable<ESystemIntegrityReactionMode> reactionModes)
        {
            // The highest reaction mode reported wins. An empty list gives the enum's default
            // value, and that value, like any unrecognised one, maps to ShowWarningToAdminOnly.
            switch (reactionModes.DefaultIfEmpty().Max())
            {
                case ESystemIntegrityReactionMode.SirmShowWarningToAdminOnly:
                    return SystemIntegrityAccessLevel.ShowWarningToAdminOnly;
                case ESystemIntegrityReactionMode.SirmShowWarningToAllUsers:
                    return SystemIntegrityAccessLevel.ShowWarningToAllUsers;
                case ESystemIntegrityReactionMode.SirmDisableUiForNonAdminUsers:
                    return SystemIntegrityAccessLevel.BlockNonAdminUsers;
                case ESystemIntegrityReactionMode.SirmStopNonVitalServices:
                    return SystemIntegrityAccessLevel.StopNonVitalServices;
                default:
                    return SystemIntegrityAccessLevel.ShowWarningToAdminOnly;
            }
        }

        /// <summary>
        /// Releases whatever was registered in Cleanup.
        /// </summary>
        public void Dispose()
        {
            Cleanup.Dispose();
        }
    }
}
