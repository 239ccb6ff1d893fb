/*
 * Keeps one server connection's login session and security configuration in step with the server.
 * Login and LoginBy2FA authenticate through the configuration provider, store the token on
 * Root.Connection, load the user's restricted configuration, set CurrentUser and watch for that
 * user's removal. Each token that reports an expiry gets a timer that renews it shortly before it
 * expires. Token invalidation and UpdateAuthToken share one renewal task guarded by a counter.
 * After each reconnect, server notifications queue configuration reloads one at a time. Permission
 * checks either delegate to the provider or fold over the current user's roles.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Auth;
using Norvivio.Bl.Security;
using DynamicData;
using DynamicData.Kernel;
using Grpc.Core;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.DeadlineService;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Iterator;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Subjects;
using Norvivio.Bl;
using Norvivio.Bl.Events;
using Norvivio.Bl.Settings;
using Norvivio.Bl.Watermarks;
using DRAREREX.BusinessLayer.Contracts.Configuration.Settings;
using StatusCode = Grpc.Core.StatusCode;
using EAuthenticateCode = Norvivio.Bl.Auth.AuthenticateResponseEx.Types.EAuthenticateCode;

namespace DRAREREX.BusinessLayer.Security
{
	public abstract partial class BaseSecurityManager<T> : IBaseSecurityManager where T : IBaseRootContainer
	{
		/// <summary>
		/// Used as minutes for the fallback delay of an overdue token update, and as seconds for
		/// the back-off delay of the reload pipeline.
		/// </summary>
		private const int MINIMAL_TOKEN_UPDATE_MINUTES = 3;

		/// <summary>
		/// Starts true and is cleared by EnsureEntireConfigurationLoaded. While it is true,
		/// security status notifications are dropped, so reloads happen only once the full
		/// configuration has been requested.
		/// </summary>
		private bool _isRestrictedConfig = true;

		protected readonly T Root;

		/// <summary>
		/// Owns every subscription and the cancellation source, so Dispose tears all of them down
		/// in one call.
		/// </summary>
		private readonly CompositeDisposable _cleanUp;
		/// <summary>
		/// Holds the pending token-update timer. Assigning a new timer disposes the previous one,
		/// so at most one update is scheduled, and Logout cancels it by assigning null.
		/// </summary>
		private readonly SerialDisposable _updateAuthTokenDisposable = new SerialDisposable();
		/// <summary>
		/// Holds the notification subscriptions for the current connection. Assigning a new set on
		/// reconnect disposes the old set.
		/// </summary>
		private readonly SerialDisposable _permissionChangedDisposable = new SerialDisposable();
		/// <summary>
		/// Each request carries its own completion source, which reloadConfigAsync completes when
		/// that reload ends.
		/// </summary>
		private readonly Subject<TaskCompletionSource<bool>> _reloadConfigRequested = new Subject<TaskCompletionSource<bool>>();

		/// <summary>
		/// Subscription that raises CurrentUserRemoved when the logged-in user disappears from
		/// Users; Logout disposes it.
		/// </summary>
		private IDisposable _currentUserRemoved;

		private ILogger Log => DRAREREX.Framework.BaseUtils.Logging.Log.WithContext(this);

		/// <summary>
		/// Loads the whole configuration on the first await and caches the outcome until Reset is
		/// called.
		/// </summary>
		private readonly AsyncLazy _loadEntireConfig;
		/// <summary>
		/// Counts renewal requests since the last renewal finished. Only the request that raises it
		/// to 1 starts a task, and updateAuthToken sets it back to 0 when done.
		/// </summary>
		private int _renewTokenCount;
		/// <summary>
		/// Kept so reauthenticate can log in again with the same credentials; Logout clears it and
		/// ChangePasswordAsync replaces it.
		/// </summary>
		private string _password;
		private string _username;

		protected ServerSecurityConfigurationProvider NblSecurityConfigurationProvider { get; set; }

		protected BaseSecurityManager(T root)
		{
			Root = root;

			// Disposing this cancels the token handed to _loadEntireConfig, which stops an
			// in-flight load when the manager is disposed.
			var cancellation = new CancellationDisposable();
			_cleanUp = new CompositeDisposable(_updateAuthTokenDisposable, _permissionChangedDisposable, cancellation);

			// Each time the connection comes up, the notification subscriptions are rebuilt; false
			// transitions are ignored.
			_cleanUp.Add(Root.ConnectedChanged.Where(v => v).Subscribe(_ => subscribeToPermissionChanged()));

			// Runs a virtual method from the base constructor, so an override executes before the
			// derived constructor body.
			CreateSecurityConfigurationProvider();
			_cleanUp.Add(NblSecurityConfigurationProvider);
			UserAccountPolicy = new BasicUserAccountPolicy();

			_loadEntireConfig = new AsyncLazy(token => NblSecurityConfigurationProvider.LoadConfigurationAsync(token), cancellation.Token);
			// Each reload request becomes a deferred reload, and Concat runs them one after
			// another in arrival order. The back-off callback logs the error and returns
			// TimeSpan.FromSeconds(3), i.e. a 3-second delay.
			_cleanUp.Add(_reloadConfigRequested.Select(
							request => Observable.FromAsync(() => reloadConfigAsync(request))
						).RetryWithBackOff<IObservable<Unit>, Exception>((onError, failureCount) =>
						{
							Log.Error(onError, "");
							return TimeSpan.FromSeconds(MINIMAL_TOKEN_UPDATE_MINUTES);
						})
						.Concat()
						.Subscribe()
			);
			// An invalidated token starts a renewal, or joins one that is already running.
			_cleanUp.Add(Root.Connection.TokenInvalidated.Subscribe(_ => onTokenInvalidated()));
		}

		public void Dispose()
		{
			_cleanUp.Dispose();
		}

		public event EventHandler SecurityConfigurationChanged;

		/// <summary>
		/// Providers
		/// </summary>
		public IRoleProvider Roles => NblSecurityConfigurationProvider.Roles;

		public IUserProvider Users => NblSecurityConfigurationProvider.Users;

		public ILdapProvider Ldaps => NblSecurityConfigurationProvider.Ldaps;

		public ILdapSynchronizationProvider LdapSynchronization => NblSecurityConfigurationProvider.LdapSynchronization;

		public IObservableValue<ISecurityPolicySettings> SecurityPolicy => NblSecurityConfigurationProvider.SecurityPolicy;
		

		public bool IsAuthenticated => CurrentUser != null;

		public IUser CurrentUser => NblSecurityConfigurationProvider.CurrentUser;

		public string UserLogin { get; private set; }

		public IUserAccountPolicy UserAccountPolicy { get; private set; }
		public event EventHandler CurrentUserRemoved;

		public IObservable<Unit> TimezoneDenied => NblSecurityConfigurationProvider.TimezoneDenied;

		/// <summary>
		/// The flag is cleared before the load, so change notifications are honoured even if this
		/// load fails. A failure resets the lazy so the next call loads again; the error is only
		/// logged, so callers see normal completion.
		/// </summary>
		public async Task EnsureEntireConfigurationLoaded()
		{
			_isRestrictedConfig = false;
			try
			{
				await _loadEntireConfig;
			}
			catch (Exception e)
			{
				_loadEntireConfig.Reset();
				Log.Error(e, "");
			}
		}

		/// <summary>
		/// authenticate throws AccessDeniedException for a rejected login, and on success it has
		/// already stored the token. The restricted configuration is loaded before the lookup so
		/// Users can contain the current user. The user name is used when the id finds nothing, and
		/// if both fail the login counts as wrong credentials.
		/// </summary>
		public AuthenticationResult Login(string userName, string password)
		{
			var result = authenticate(userName, password);
			UserLogin = userName;
			_password = password;

			loadCurrentUserRestrictedConfiguration();

			NblSecurityConfigurationProvider.CurrentUser = Users.Lookup(result.UserId) ??
			                                               Users.Lookup(userName) ??
			                                               throw new AccessDeniedException(EAuthenticateCode.WrongCredentials,
			                                                                               StringResources.ConnectionForm_InvalidUserNameOrPassword);

			OnCurrentUserChanged();

			_currentUserRemoved = Users.Watch(result.UserId)
				.Where(change => change.Reason == ChangeReason.Remove)
				.Subscribe(_ => CallHelper.AsyncCall(this, CurrentUserRemoved));

			setUserAccountPolicy();

			return result;
		}

		/// <summary>
		/// Unlike Login, this stores no credentials, so a later reauthenticate uses whatever
		/// UserLogin and _password already hold. The user is found by id only.
		/// </summary>
		public AuthenticationResult LoginBy2FA(string sessionId, string verificationCode)
		{
			var result = executeAuthAction(() => NblSecurityConfigurationProvider.AuthenticateBySecondFactor(sessionId, verificationCode));

			loadCurrentUserRestrictedConfiguration();

			NblSecurityConfigurationProvider.CurrentUser = Users.Lookup(result.UserId) ??
			                                               throw new AccessDeniedException(EAuthenticateCode.WrongCredentials,
			                                                                               StringResources.ConnectionForm_InvalidUserNameOrPassword);

			OnCurrentUserChanged();

			_currentUserRemoved = Users.Watch(result.UserId)
					.Where(change => change.Reason == ChangeReason.Remove)
					.Subscribe(_ => CallHelper.AsyncCall(this, CurrentUserRemoved));

			setUserAccountPolicy();

			return result;
		}

		/// <summary>
		/// Starts a renewal or joins the one already running, then awaits the shared task. A null
		/// task means the renewal has already finished and cleared itself, which counts as success.
		/// </summary>
		public async Task<bool> UpdateAuthToken(bool reauthenticateRequired)
		{
			setupRenewSessionTask(reauthenticateRequired);

			var renewSessionTask = Root.Connection.RenewSessionTask;
			return renewSessionTask == null ? true : await renewSessionTask;
		}

		protected virtual void CreateSecurityConfigurationProvider()
		{
			NblSecurityConfigurationProvider = new ServerSecurityConfigurationProvider(Root);
		}

		/// <summary>
		/// Returns false on suspension (with a retry in 5 s), on a non-success code, on access
		/// denied (the token is cleared) and on a failed reauthentication after Unauthenticated
		/// (the connection is broken). Any other RpcException clears the token, schedules a retry
		/// in 5 s and returns true so the caller keeps the connection.
		/// </summary>
		private bool updateAuthToken(bool reauthenticateRequired)
		{
			try
			{
				if (Root.IsSuspended)
				{
					Log.Error("(" + Root.ConnectionNode.HostName + ") Update AuthToken failed!. Grpc connection suspend");
					scheduleTokenUpdate(DateTime.UtcNow.AddSeconds(5));
					return false;
				}
				// true means a full login with the stored credentials; false means renewing the
				// existing session.
				var result = reauthenticateRequired ? 
					reauthenticate() :
					renewSession();

				if (result.AuthenticateCode == EAuthenticateCode.Success)
					return true;

				Log.Error("(" + Root.ConnectionNode.HostName + ") Update AuthToken failed!");
			}
			catch (AccessDeniedException e)
			{
				Root.Connection.AuthToken = null;
				Log.Error(e, "(" + Root.ConnectionNode.HostName + ") Update AuthToken failed!");
			}
			catch (RpcException e)
			{
				if (e.StatusCode == StatusCode.Unauthenticated)
				{
					try
					{
						var res = reauthenticate();
						if (res.AuthenticateCode == EAuthenticateCode.Success)
							return true;
					}
					catch (Exception authEx)
					{
						Log.Error(authEx, "(" + Root.ConnectionNode.HostName + ") Auth failed. Closing connection");
						Root.BreakConnection();
					}

					return false;
				}
				if (Root.Connection != null)
					Root.Connection.AuthToken = null;
				Log.Error(e, "(" + Root.ConnectionNode.HostName + ") Update AuthToken failed!");

				scheduleTokenUpdate(DateTime.UtcNow.AddSeconds(5));
				return true;
			}
			finally
			{
				// Runs on every exit path, so the next request can start a fresh renewal task.
				if (Root.Connection != null)
					Root.Connection.RenewSessionTask = null;

				Interlocked.Exchange(ref _renewTokenCount, 0);
			}

			return false;
		}

		private AuthenticationResult reauthenticate()
		{
			return authenticate(UserLogin, _password);
		}

		private AuthenticationResult authenticate(string userName, string password)
		{
			return executeAuthAction(() => NblSecurityConfigurationProvider.Authenticate(userName, password));
		}

		private AuthenticationResult renewSession()
		{
			return executeAuthAction(() => NblSecurityConfigurationProvider.RenewSession());
		}

		/// <summary>
		/// A cloud connection short-circuits with a bare Success, storing no token and scheduling
		/// nothing. Otherwise rejected codes throw before the connection is touched. The new token
		/// and expiry are stored, and an update is set for 30 s before expiry: a token expiring at
		/// 12:00:00 is renewed at 11:59:30.
		/// </summary>
		private AuthenticationResult executeAuthAction(Func<AuthenticationResult> authAction)
		{
			if (Root.Connection.IsCloudConnection)
			{
				return new AuthenticationResult(EAuthenticateCode.Success);
			}

			var result = authAction.Invoke();

			throwIfAccessDenied(result);

			Root.Connection.AuthToken = result.Token;
			Root.Connection.TokenExpiresAt = result.TokenExpiresAtUtc;

			// MinValue and MaxValue mark a token that reports no usable expiry, so no renewal is
			// scheduled for it.
			if (result.TokenExpiresAtUtc != DateTime.MinValue && result.TokenExpiresAtUtc != DateTime.MaxValue)
			{
				scheduleTokenUpdate(result.TokenExpiresAtUtc.AddSeconds(-30));
			}

			return result;
		}

		/// <summary>
		/// due is relative to now. If it has already passed, for example 10 s in the past, the
		/// update runs after 3 minutes instead.
		/// </summary>
		private void scheduleTokenUpdate(DateTime dueTimeUtc)
		{
			var due = dueTimeUtc - DateTime.UtcNow;

			Log.Info($"({Root.ConnectionNode.HostName}) Token expires at {dueTimeUtc}. Next token update {due}");

			if (due <= TimeSpan.Zero)
			{
				Log.Warn($"({Root.ConnectionNode.HostName}) Token update time is negative. Required update time (UTC): {dueTimeUtc}");
				due = TimeSpan.FromMinutes(MINIMAL_TOKEN_UPDATE_MINUTES);
			}

			_updateAuthTokenDisposable.Disposable = DefaultScheduler.Instance.Schedule(Unit.Default, due, (s, t) =>
			{
				Log.Debug("(" + Root.ConnectionNode.HostName + ") Auth token expired. Obtain new session token");
				Task.Run(async () =>
				{
					// A full reauthentication is chosen when there is no domain name. On failure
					// the connection is broken, unless it is suspended.
					if (!await UpdateAuthToken(Root.DomainName.IsNullOrEmpty()))
					{
						if (!Root.IsSuspended)
						{
							Root.BreakConnection();
						}
					}
				});
				return Disposable.Empty;
			});
		}

		/// <summary>
		/// Setting the serial disposable first disposes the previous connection's subscriptions
		/// before new ones are added.
		/// </summary>
		private void subscribeToPermissionChanged()
		{
			var subscriptions = new CompositeDisposable();
			_permissionChangedDisposable.Disposable = subscriptions;
			subscriptions.Add(
				Root.NotificationService.ItemStatus.Connect(new []{"security/SecurityManager.0"})
					.Where(_ => _isRestrictedConfig == false)
					.Throttle(TimeSpan.FromMilliseconds(250))
					.ObserveOnDefault()
					.Subscribe(status =>
					{
						switch (status.Status)
						{
							case EStatus.SRemoved:
							case EStatus.SChanged:
							case EStatus.SAdded:
								_reloadConfigRequested.OnNext(new TaskCompletionSource<bool>());
								break;
						}
					})
			);

			// Concat runs the privacy and watermark reloads sequentially; each handler catches its
			// own errors so the stream keeps running.
			subscriptions.Add(Root.NotificationService.GDPRSettingsChanged.Connect()
				.ObserveOnDefault()
				.Select(_ => Observable.FromAsync(onPrivacySettingsChanged).ObserveOnDefault())
				.Concat()
				.Subscribe()
			);

			subscriptions.Add(Root.NotificationService.WatermarkActivePresetChanged.Connect()
				.ObserveOnDefault()
				.Select(_ => Observable.FromAsync(onWatermarkSettingsChanged).ObserveOnDefault())
				.Concat()
				.Subscribe()
			);
		}

		/// <summary>
		/// Errors become warnings, so one failed reload does not end the Concat subscription that
		/// calls this.
		/// </summary>
		private async Task onPrivacySettingsChanged()
		{
			try
			{
				await NblSecurityConfigurationProvider.LoadPrivacySettingsAsync(default)
				                                      .ConfigureAwait(false);
			}
			catch (Exception exception)
			{
				Log.Warn(exception, "Failed to reload privacy settings on change event");
			}
		}

		private async Task onWatermarkSettingsChanged()
		{
			try
			{
				await NblSecurityConfigurationProvider.LoadWatermarkSettingsAsync(default)
				                                      .ConfigureAwait(false);
			}
			catch (Exception exception)
			{
				Log.Warn(exception, "Failed to reload watermark settings on change event");
			}
		}

		/// <summary>
		/// BadRequest is reported as wrong credentials. SecondFactorRequested carries the session
		/// id and factor type the caller needs for LoginBy2FA. Codes not listed, including Success,
		/// return without throwing.
		/// </summary>
		private void throwIfAccessDenied(AuthenticationResult result)
		{
			switch (result.AuthenticateCode)
			{
				case EAuthenticateCode.WrongCredentials:
				case EAuthenticateCode.BadRequest:
					throw new AccessDeniedException(EAuthenticateCode.WrongCredentials, StringResources.ConnectionForm_InvalidUserNameOrPassword);
				case EAuthenticateCode.TimezoneNotAllowed:
					throw new AccessDeniedException(EAuthenticateCode.TimezoneNotAllowed, StringResources.MainFormController_UserTimezoneNotAllowed);
				case EAuthenticateCode.LockedByPolicy:
					throw new AccessDeniedException(EAuthenticateCode.LockedByPolicy, StringResources.ConnectionForm_UserLocked);
				case EAuthenticateCode.IpBlocked:
					throw new AccessDeniedException(EAuthenticateCode.IpBlocked, StringResources.ConnectionForm_IpBlocked);
				case EAuthenticateCode.AlreadyLoggedIn:
					throw new AccessDeniedException(EAuthenticateCode.AlreadyLoggedIn, StringResources.ConnectionForm_AlreadyLoggedIn);
				case EAuthenticateCode.UnknownError:
					throw new AccessDeniedException(EAuthenticateCode.UnknownError, string.Empty);
				case EAuthenticateCode.SecondFactorRequested:
					throw new AccessDeniedException(EAuthenticateCode.SecondFactorRequested, string.Empty, result.SecondFactorSessionId, result.SecondFactorType);
			}
		}

		/// <summary>
		/// The server session is closed only when a user is set, and a failure there is logged
		/// without stopping the local logout. The token timer, credentials, token and user are then
		/// cleared, and OnCurrentUserChanged is notified.
		/// </summary>
		public void Logout()
		{
			if (IsAuthenticated)
				try
				{
					NblSecurityConfigurationProvider.CloseSession();
				}
				catch (Exception e)
				{
					Log.Error(e, "(" + Root.ConnectionNode.HostName + ") CloseSession failed!");
				}

			_currentUserRemoved?.Dispose();
			_currentUserRemoved = null;

			_updateAuthTokenDisposable.Disposable = null;
			_password = null;

			Root.Connection.AuthToken = null;

			NblSecurityConfigurationProvider.CurrentUser = null;
			OnCurrentUserChanged();
			UserLogin = null;
		}

		/// <summary>
		/// Calls the provider directly rather than through executeAuthAction, so the connection's
		/// token and renewal timer are left untouched. Requires a current user.
		/// </summary>
		public EAuthenticateCode VerifyCurrentUserPassword(string password)
		{
			return NblSecurityConfigurationProvider.Authenticate(CurrentUser.Name, password).AuthenticateCode;
		}

		/// <summary>
		/// AlreadyLoggedIn counts as success. A failed result, or one that requires a password or
		/// username change, is returned as is. Otherwise the result is Success only when one of the
		/// returned role ids equals the supervisor's Sid, and AccessDenied when none does.
		/// </summary>
		public AuthenticationResult VerifySupervisorCredentials(IRole supervisor, string userName, string password)
		{
			var authenticationResult = NblSecurityConfigurationProvider.Authenticate(userName, password);
			if (authenticationResult.AuthenticateCode == EAuthenticateCode.AlreadyLoggedIn) authenticationResult.AuthenticateCode = EAuthenticateCode.Success;

			if (authenticationResult.AuthenticateCode != EAuthenticateCode.Success ||
			    authenticationResult.CredentialTraits.PasswordMustBeChanged ||
			    authenticationResult.CredentialTraits.UsernameMustBeChanged)
				return authenticationResult;

			if (authenticationResult.RoleIds.Any(id => id == supervisor.Sid)) return new AuthenticationResult(EAuthenticateCode.Success);

			return new AuthenticationResult(EAuthenticateCode.AccessDenied);
		}
		
		public AuthenticationResult AuthenticateSupervisor(string supervisorUserName, string supervisorPassword)
		{
			return NblSecurityConfigurationProvider.Authenticate(supervisorUserName, supervisorPassword);
		}

		/// <summary>
		/// Only a confirmed approval carries the verification code; every other response code maps
		/// to UnknownError.
		/// </summary>
		public AuthenticationResult ApproveSupervisorAuthentication(string sessionId, Metadata.Entry supervisorToken)
		{
			var response = NblSecurityConfigurationProvider.ApproveAuthentication(sessionId, supervisorToken);
			switch (response.ErrorCode)
			{
				case EAuthenticateSecondFactorCode.AuthenticateSfcOk:
					return new AuthenticationResult(EAuthenticateCode.Success, response.VerificationCode);
				case EAuthenticateSecondFactorCode.AuthenticateSfcWrongSupervisor:
					return new AuthenticationResult(EAuthenticateCode.AccessDenied);
				case EAuthenticateSecondFactorCode.AuthenticateSfcWrongSession:
				case EAuthenticateSecondFactorCode.AuthenticateSfcTimeExceeded:
				default:
					return new AuthenticationResult(EAuthenticateCode.UnknownError);
			}
		}

		/// <summary>
		/// Returns false when there is no user or the user has no roles. Any role with the flag set
		/// denies access, and a missing link in the chain counts as not set; the four checks below
		/// follow the same rule.
		/// </summary>
		public bool CheckAccessToVideoWithoutWatermarks()
		{
			if (CurrentUser is null || CurrentUser.Roles.IsNullOrEmpty())
				return false;

			return !CurrentUser.Roles.Any(r => r.GlobalPermissions?.Restrictions?.ForceUsernameWatermarking == true);
		}

		public bool CheckAccessToFaceRecognitionPersonalData()
		{
			if (CurrentUser is null || CurrentUser.Roles.IsNullOrEmpty())
				return false;

			return !CurrentUser.Roles.Any(r => r.GlobalPermissions?.Restrictions?.PersonalData?.ProhibitFaceRecognition == true);
		}

		public bool CheckAccessToLicensePlateRecognitionPersonalData()
		{
			if (CurrentUser is null || CurrentUser.Roles.IsNullOrEmpty())
				return false;

			return !CurrentUser.Roles.Any(r => r.GlobalPermissions?.Restrictions?.PersonalData?.ProhibitLicensePlateRecognition == true);
		}

		public bool CheckAccessToSimilaritySearchPersonalData()
		{
			if (CurrentUser is null || CurrentUser.Roles.IsNullOrEmpty())
				return false;

			return !CurrentUser.Roles.Any(r => r.GlobalPermissions?.Restrictions?.PersonalData?.ProhibitSimilaritySearch == true);
		}

		public bool CheckAccessToVehicleRecognitionPersonalData()
		{
			if (CurrentUser is null || CurrentUser.Roles.IsNullOrEmpty())
				return false;

			return !CurrentUser.Roles.Any(r => r.GlobalPermissions?.Restrictions?.PersonalData?.ProhibitVehicleRecognition == true);
		}

		/// <summary>
		/// Returns 0 when there is no user or no roles, or when any role has a depth of 0 or no
		/// archive restriction. Otherwise it returns the largest depth: roles with 24 and 72 give
		/// 72, while 24 and an unset role give 0.
		/// </summary>
		public ulong GetArchiveViewRestrictionsDepthHours()
		{
			if (CurrentUser is null || CurrentUser.Roles.IsNullOrEmpty())
				return 0;

			var hours = CurrentUser.Roles.Select(r => r.GlobalPermissions.ArchiveViewRestrictions?.ArchiveDepthHours ?? 0ul);
			if (hours.Any(h => h == 0))
			{
				return 0;
			}

			return hours.Max();
		}

		public bool CheckAccess(EFeatureAccess featureAccess)
		{
			return NblSecurityConfigurationProvider.CheckAccess(featureAccess);
		}

		public bool CheckAccessToClientSpecialOptions()
		{
			return NblSecurityConfigurationProvider.CheckAccessToClientSpecialOptions();
		}

		public bool CheckAccessToPasswordChange()
		{
			return NblSecurityConfigurationProvider.CheckAccessToPasswordChange();
		}

		public EMapAccess GetMapAccess()
		{
			return NblSecurityConfigurationProvider.GetMapAccess();
		}

		public EAlertAccess GetAlertAccess()
		{
			return NblSecurityConfigurationProvider.GetAlertAccess();
		}

		public EUserRightsSetupAccess GetUserRightsSetupAccess()
		{
			return NblSecurityConfigurationProvider.GetUserRightsSetupAccess();
		}

		public EBookmarkAccess GetBookmarkAccess()
		{
			return NblSecurityConfigurationProvider.GetBookmarkAccess();
		}

		public bool CheckPluginAccess(string accessPoint, EPluginAccess access)
		{
			return NblSecurityConfigurationProvider.CheckPluginAccess(accessPoint, access);
		}

		/// <summary>
		/// The stored password changes only after the server accepts the change, so a failed call
		/// leaves reauthentication on the old password.
		/// </summary>
		public async Task ChangePasswordAsync(string password, CancellationToken token = default)
		{
			await NblSecurityConfigurationProvider.ChangePasswordAsync(password, token);
			_password = password;
		}
		
		/// <summary>
		/// UserLogin is updated too, so a later reauthenticate logs in with the new name.
		/// </summary>
		public async Task ChangeUsernameAsync(string username, CancellationToken token = default)
		{
			await NblSecurityConfigurationProvider.ChangeUsernameAsync(username, token);
			_username = username;
			UserLogin = username;
		}

		public bool CheckPreviousPasswordMatching(Guid userSid, string password)
		{
			return NblSecurityConfigurationProvider.CheckPreviousPasswordMatching(userSid, password);
		}

		public IChangeSecurityTransaction BeginTransaction() => new ChangeSecurityTransaction(NblSecurityConfigurationProvider);

		public void BeginSaveConfigurationChanges()
		{
		}

		public void EndSaveConfigurationChanges()
		{
		}

		public void SaveSecurityPolicy(ISecurityPolicySettings settings)
		{
			NblSecurityConfigurationProvider.SaveSecurityPolicy(settings);
		}

		/// <summary>
		/// Pages through every entry with the newer API. If the server reports Unimplemented, it
		/// falls back to the legacy call and converts each entry, keeping only Username and Dn.
		/// </summary>
		public async Task<IReadOnlyCollection<SearchLDAPResponse2.Types.Entry>> SearchLdapAsync(string ldapId)
		{
			try
			{
				await using var iterator = new SearchLdapIterator(Root, ldapId, default);
				var allEntries = await iterator.Traverse().ToListAsync().ConfigureAwait(false);
				return allEntries;
			}
			catch (RpcException e) when (e.StatusCode == StatusCode.Unimplemented)
			{
				// Backward compatibility
				Log.Warn("SearchLDAP2 API is not supported. Falling back to legacy SearchLDAP API");
				var result = await Root.Grpc.ExecuteAsync((SecurityService.SecurityServiceClient client) => client.SearchLDAPAsync(new SearchLDAPRequest
					                                          {
						                                          LdapServerId = ldapId
					                                          }, deadline: Root.DeadlineService.Deadline(client, EServiceOpertions.ReadObject)))
				                       .ConfigureAwait(false);
				return result.Entries.Select(e => new SearchLDAPResponse2.Types.Entry { Username = e.Username, Dn = e.Dn }).ToList();
			}
		}

		/// <summary>
		/// Hook that runs after CurrentUser is set on login or cleared on logout.
		/// </summary>
		protected virtual void OnCurrentUserChanged()
		{
		}

		private void loadCurrentUserRestrictedConfiguration()
		{
			NblSecurityConfigurationProvider.LoadCurrentUserRestrictedConfiguration();
		}
		
		/// <summary>
		/// A null policy is ignored. A default policy selects the basic account rules; any other
		/// policy selects enforced rules built from it.
		/// </summary>
		private void setUserAccountPolicy()
		{
			SecurityPolicy.Subscribe(securityPolicy =>
			{
				if (securityPolicy is null)
					return;

				if (securityPolicy.IsDefault)
				{
					UserAccountPolicy = new BasicUserAccountPolicy();
				}
				else
				{
					UserAccountPolicy = new EnforcedUserAccountPolicy(this, securityPolicy);
				}
			});
		}
		
		private async Task reloadConfigAsync(TaskCompletionSource<bool> tcs)
		{
			try
			{
				// Reset discards the cached result, so the await below fetches fresh configuration
				// rather than returning the earlier load.
				_loadEntireConfig.Reset();
				await EnsureEntireConfigurationLoaded().ConfigureAwait(false);
				tcs.SetResult(true);
				SecurityConfigurationChanged?.Invoke(this, EventArgs.Empty);
			}
			catch (Exception e)
			{
				Log.Error(e, "(" + Root.ConnectionNode.HostName + ") Loading macros failure.");
				tcs.SetException(e);
			}
		}

		private void onTokenInvalidated()
		{
			// With no domain name the renewal is a full login with the stored credentials;
			// otherwise the session is renewed.
			setupRenewSessionTask(Root.DomainName.IsNullOrEmpty());
		}

		/// <summary>
		/// Only the first request since the last renewal finished can start a task, and later
		/// callers share Root.Connection.RenewSessionTask. For example, two invalidations in a row
		/// raise the count to 1 and then 2, so only the first one runs updateAuthToken, which later
		/// sets the count back to 0.
		/// </summary>
		private void setupRenewSessionTask(bool reauthenticateRequired)
		{
			if (Interlocked.Increment(ref _renewTokenCount) > 1)
				return;

			if (Root.Connection.RenewSessionTask is null)
				Root.Connection.RenewSessionTask = Task.Run(() => updateAuthToken(reauthenticateRequired));
		}

		public string Domain => Root.DomainName;
	}
}
