/*
 * Manages one client's gRPC connection to a domain sponsor host. It opens the channel, creates the
 * security manager, runs one of several authentication flows, reads the node's domain identity and
 * then builds the per-connection services. The three Connect methods share connectAsync.
 * Disconnect and Dispose tear these down again. CreateServicesAsync fills the Cleanup composite
 * with a channel-state subscription and service objects, and ResetServices disposes it before
 * every rebuild. TryAddNodeToDomainAsync handles a node that has no domain: it proclaims one,
 * refreshes the token, polls the domain info and rebuilds the services on the existing connection.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using Norvivio.Bl.Auth;
using Norvivio.Bl.Config;
using Norvivio.Bl.Domain;
using Grpc.Core;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.Contracts.Connection;
using DRAREREX.BusinessLayer.Contracts.DeadlineService;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.BusinessLayer.NblServices;
using DRAREREX.BusinessLayer.Model.NblServices.Connection;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Utility;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.BusinessLayer.Model
{
    public abstract class BaseRootContainer : IBaseRootContainer
    {
        /// <summary>
        /// Set by BreakConnection and cleared by CreateServicesAsync. IsDomainAlive reports its
        /// inverse.
        /// </summary>
        private bool _connectionBroken;
        /// <summary>
        /// Never assigned, only disposed. Its IsDisposed flag is what IsDisposed reports, which
        /// makes Dispose run once and makes connectAsync refuse to start afterwards.
        /// </summary>
        private readonly SingleAssignmentDisposable _thisDisposable;
        /// <summary>
        /// Flag of 0 or 1 that stops Disconnect from re-entering. Disconnect sets it with
        /// Interlocked.CompareExchange and clears it in its finally block.
        /// </summary>
        private int _disconnecting;

        /// <summary>
        /// Called by connectAsync after the channel has started, so an implementation can rely on
        /// Connection and Grpc being set.
        /// </summary>
        protected abstract IBaseSecurityManager CreateSecurityManager();

        protected ILogger Log => Framework.BaseUtils.Logging.Log.WithContext(this);

        /// <summary>
        /// CreateServicesAsync replaces this with a new composite on each connect. ResetServices
        /// disposes the current one.
        /// </summary>
        protected CompositeDisposable Cleanup = new CompositeDisposable();

        /// <summary>
        /// Starts false. ConnectedChanged applies DistinctUntilChanged, so a repeated OnNext(false)
        /// from BreakConnection, or OnNext(true) while already true, reaches no subscriber twice.
        /// </summary>
        protected BehaviorSubject<bool> Connected = new BehaviorSubject<bool>(false);

        protected BaseRootContainer(ConnectionNode connectionNode)
        {
            ConnectionNode = connectionNode;

            _thisDisposable = new SingleAssignmentDisposable();
        }

        public bool IsDisposed => _thisDisposable.IsDisposed;

        public bool IsSuspended { get; private set; }

        public bool IsVisible => ConnectionNode.IsVisible;

        public bool IsService => ConnectionNode.IsService;

        public bool IsDomainAlive => !_connectionBroken;

        public string DomainName { get; private set; }

        public string DomainDisplayName { get; private set; }

        public string SponsorHostName { get; private set; }

        public IGrpcConnection Connection { get; private set; }

        /// <summary>
        /// Null whenever no connection is open, for example before the first Connect or after
        /// Disconnect.
        /// </summary>
        public IGrpcInvoker Grpc => Connection?.Invoker;

        public ConnectionNode ConnectionNode { get; private set; }

        public event EventHandler ConnectionBroken;

        public event EventHandler ConnectionSuspend;

        public event EventHandler ConnectionReady;

        public event DataEventHandler<string> DomainDisplayNameChanged;

        public IObservable<bool> ConnectedChanged => Connected.DistinctUntilChanged();

        public IDeadlineService DeadlineService { get; private set; }

        public IBaseSecurityManager SecurityManager { get; protected set; }

        public INotificationServiceProxy NotificationService { get; private set; }

        public ILicense License { get; private set; }

        public void BreakConnection()
        {
            // Only the first break of a connection sets the flag, publishes false and raises
            // ConnectionBroken. CreateServicesAsync clears the flag for the next connection.
            if (_connectionBroken)
            {
                return;
            }

            Log.Debug("BreakConnection");
            _connectionBroken = true;
            Connected.OnNext(false);
            CallHelper.Call(ConnectionBroken, this);
        }

        public void Dispose()
        {
            if (IsDisposed)
            {
                return;
            }

            Log.Debug("Dispose enter");
            // The marker is disposed before the teardown, so IsDisposed is already true and any
            // later Connect call throws ObjectDisposedException instead of rebuilding.
            _thisDisposable.Dispose();
            Disconnect();
            Log.Debug("Dispose completed");
        }

        public Task<AuthenticationResult> Connect(string userName, string password, int deadlineSeconds, CancellationToken token = default)
        {
            // The login is wrapped in a lambda because connectAsync creates SecurityManager only
            // after the channel is up. Evaluating it here would use the previous manager or null.
            return connectAsync(() => SecurityManager.Login(userName, password), "connection", deadlineSeconds, token);
        }

        public Task<AuthenticationResult> ConnectBy2FA(string sessionId, string verificationCode, int deadlineSeconds, CancellationToken token = default)
        {
            return connectAsync(() => SecurityManager.LoginBy2FA(sessionId, verificationCode), "2FA connection", deadlineSeconds, token);
        }

        public Task<AuthenticationResult> ConnectBySupervisorApproval(string sessionId, string supervisorUserName, string supervisorPassword, int deadlineSeconds, CancellationToken token = default)
        {
            // Supervisor flow. The supervisor is authenticated first. On ErNone or ErChallenge the
            // session is approved with the supervisor's token, and the login is finished by 2FA
            // with the returned verification code. Any other supervisor code is returned
            // unchanged. An approval that gives ErNone but an empty verification code yields
            // ErGeneral.
            return connectAsync(() =>
                                {
                                    var r = SecurityManager.AuthenticateSupervisor(supervisorUserName, supervisorPassword);
                                    switch (r.AuthenticateCode)
                                    {
                                        case AuthenticateResponseEx.Types.EAuthenticateCode.ErNone:
                                        case AuthenticateResponseEx.Types.EAuthenticateCode.ErChallenge:
                                            var a = SecurityManager.ApproveSupervisorAuthentication(sessionId, r.Token);
                                            if (a.AuthenticateCode != AuthenticateResponseEx.Types.EAuthenticateCode.ErNone)
                                            {
                                                return a;
                                            }

                                            if (!string.IsNullOrEmpty(a.SupervisorVerificationCode))
                                            {
                                                return SecurityManager.LoginBy2FA(sessionId, a.SupervisorVerificationCode);
                                            }
                                            else
                                            {
                                                return new AuthenticationResult(AuthenticateResponseEx.Types.EAuthenticateCode.ErGeneral);
                                            }
                                    }

                                    return r;
                                },
                                "supervisor approval connection",
                                deadlineSeconds,
                                token);
        }

        /// <summary>
        /// Order: open the channel, start it, adopt the factory's node, then create the deadline
        /// service and the security manager. After that it authenticates, reads the domain info,
        /// registers the version and rebuilds the services. Connected turns true only when every
        /// step completes.
        /// </summary>
        private async Task<AuthenticationResult> connectAsync(Func<AuthenticationResult> authenticate, string logContext, int deadlineSeconds, CancellationToken token)
        {
            if (IsDisposed)
            {
                throw new ObjectDisposedException("root");
            }

            // Read before the factory's ConnectionNode replaces it, so the log lines name the node
            // that was requested.
            var hostName = ConnectionNode.QualifiedNodeName;
            AuthenticationResult result;

            try
            {
                Log.Info($"Trying connect domain sponsor host '{hostName}' by {logContext} ...");

                var connectionFactory = new GrpcConnectionFactory(ConnectionNode);
                Connection = await connectionFactory.CreateAsync(deadlineSeconds, token);
                await Grpc.StartAsync();
                ConnectionNode = connectionFactory.ConnectionNode;

                DeadlineService = new DeadlineService();

                SecurityManager = CreateSecurityManager();

                // The authentication result is not inspected here. Whatever it is, the domain
                // query runs next, and that query decides whether the services are built.
                result = authenticate();

                // If no domain info is obtained, the authentication result is returned with the
                // connection left open. No services are created and Connected stays false.
                if (!TryGetDomainInfo())
                {
                    return result;
                }

                await NgpVersion.RegisterAsync(this);
                // Resetting first disposes any earlier subscription and services before
                // CreateServicesAsync replaces Cleanup.
                ResetServices();
                await CreateServicesAsync();

                Log.Info($"Domain sponsor host '{hostName}' {logContext} succeeded.");
            }
            catch (AccessDeniedException)
            {
                Disconnect();
                throw;
            }
            catch (Exception exception)
            {
                Log.Info(exception, $"Domain sponsor host '{hostName}' {logContext} failed.");
                Disconnect();
                if (exception.InnerException != null)
                {
                    throw exception.InnerException;
                }

                throw;
            }

            // Reached only on the full success path. The early return above skips it.
            Connected.OnNext(true);
            return result;
        }

        public void Disconnect()
        {
            // A caller arriving while a teardown is running returns at once. The finally block
            // resets the flag, so a later Disconnect runs again.
            if (Interlocked.CompareExchange(ref _disconnecting, 1, 0) != 0)
            {
                return;
            }

            Log.Debug("Disconnect enter");

            try
            {
                // Order matters: the services go first, then logout while the connection still
                // exists, then the channel is disposed. Any exception is logged and swallowed, so
                // Dispose always completes.
                ResetServices();

                SecurityManager?.Logout();
                SecurityManager?.Dispose();
                SecurityManager = null;

                Connection?.Dispose();
                Connection = null;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "Disconnect failed");
            }
            finally
            {
                _disconnecting = 0;
            }

            Log.Debug("Disconnect completed");
        }

        /// <summary>
        /// Returns false if the proclaim request is rejected or fails. Otherwise it forces a
        /// re-authentication so the token reflects the new domain, polls the domain info and then
        /// rebuilds the services.
        /// </summary>
        public async Task<bool> TryAddNodeToDomainAsync(string domainName)
        {
            if (!await tryProclaimAsync(domainName).ConfigureAwait(continueOnCapturedContext: false))
            {
                return false;
            }

            await SecurityManager.UpdateAuthToken(reauthenticateRequired: true).ConfigureAwait(continueOnCapturedContext: false);

            // Up to 10 polls, stopping at the first success. An Unauthenticated status waits for
            // the connection's session renewal, if one is running, and then tries again. Any other
            // RpcException propagates. If all 10 polls return false, the loop simply ends.
            for (var i = 0; i < 10; ++i)
            {
                try
                {
                    if (tryGetDomainInfo(true))
                    {
                        break;
                    }
                }
                catch (RpcException e)
                {
                    if (e.StatusCode != StatusCode.Unauthenticated)
                    {
                        throw;
                    }

                    var renewSessionTask = Connection.RenewSessionTask;
                    if (renewSessionTask != null)
                    {
                        await renewSessionTask;
                    }
                }
            }

            // A DomainName that is still empty means no domain was found, so the method returns
            // false without rebuilding.
            if (!DomainName.IsNullOrEmpty())
            {
                return await createRootAndWaitHostAddedToDomainAsync();
            }

            return false;
        }

        private async Task<bool> tryProclaimAsync(string displayName)
        {
            try
            {
                // Asks the configuration service to add one Domain unit, carrying the given
                // display name, under the unit with Uid "root". Success means the response lists
                // exactly one added unit.
                var req = new ChangeConfigRequest();
                req.Added.Add(new Unit
                                  {
                                      Uid = "root",
                                      Units =
                                      {
                                          new Unit
                                              {
                                                  Type = (string)UnitType.Domain,
                                                  Properties = { new Property { Id = PropertyName.DisplayName, ValueString = displayName } }
                                              }
                                      }
                                  });
                var response = await Grpc.ExecuteAsync<ConfigurationService.ConfigurationServiceClient, ChangeConfigResponse>(client => client.ChangeConfigAsync(req))
                                         .ConfigureAwait(continueOnCapturedContext: false);
                return response.Added.Count == 1;
            }
            catch (Exception e)
            {
                Log.Warn(e, "Attempt to proclaim filed");
                return false;
            }
        }

        /// <summary>
        /// Rebuilds the services on the already open connection and publishes Connected true. Its
        /// error handling matches connectAsync.
        /// </summary>
        private async Task<bool> createRootAndWaitHostAddedToDomainAsync()
        {
            var hostName = ConnectionNode.QualifiedNodeName;

            try
            {
                ResetServices();
                await CreateServicesAsync();

                Log.Info($"Domain sponsor host '{hostName}' connected successfully.");
            }
            catch (AccessDeniedException)
            {
                Disconnect();
                throw;
            }
            catch (Exception exception)
            {
                Log.Warn(exception, $"Domain sponsor host '{hostName}' reconnection failed.");
                Disconnect();
                if (exception.InnerException != null)
                {
                    throw exception.InnerException;
                }

                throw;
            }

            Connected.OnNext(true);
            return true;
        }

        protected virtual Task CreateServicesAsync()
        {
            // Cleared so BreakConnection can fire again for this new connection.
            _connectionBroken = false;

            Cleanup = new CompositeDisposable
                               {
                                   Connection.GrpcState.Subscribe(state =>
                                                                  {
                                                                      IsSuspended = state != GrpcChannelState.Ready;

                                                                      if (state == GrpcChannelState.Shutdown)
                                                                        {
                                                                            BreakConnection();
                                                                        }
                                                                      else
                                                                        {
                                                                            CallHelper.Call(this, IsSuspended ? ConnectionSuspend : ConnectionReady);
                                                                        }
                                                                  })
                               };

            // Both services are added to Cleanup, so ResetServices disposes them together with the
            // channel subscription.
            NotificationService = new NotificationServiceProxy(this);
            Cleanup.Add(NotificationService);

            License = new License(this);
            Cleanup.Add(License);

            return Task.CompletedTask;
        }

        protected virtual void ResetServices()
        {
            try
            {
                // A failure while disposing is logged and swallowed so the service properties are
                // still cleared below.
                Cleanup.Dispose();
            }
            catch (Exception e)
            {
                Log.Error(e, "Disconnect _cleanup dispose failed.");
            }

            NotificationService = null;
            License = null;
        }

        public bool TryGetDomainInfo()
        {
            return tryGetDomainInfo(false);
        }

        /// <summary>
        /// With throwUnauthenticated set, an Unauthenticated status is thrown instead of giving
        /// false, so the domain poll after a token renewal can wait for the session.
        /// </summary>
        private bool tryGetDomainInfo(bool throwUnauthenticated)
        {
            try
            {
                // Asks the node for its own info, using the deadline that DeadlineService gives
                // for a Get operation on this client.
                var response = Grpc.Execute<NgpNodeService.NgpNodeServiceClient, GetSelfInfoResponse>(client =>
                client.GetSelfInfo(new GetSelfInfoRequest(), deadline: DeadlineService.Deadline(client, EServiceOpertions.Get)));
                var status = response.Status;
                // A node that belongs to no domain returns false and leaves the earlier domain
                // values unchanged.
                if (status.Domain.IsNullOrEmpty())
                {
                    return false;
                }

                SponsorHostName = status.NodeName;
                DomainName = status.Domain;

                // An empty name or "Default" is shown as the localized default domain name. The
                // change event is raised only when the resulting name differs from the stored one.
                var displayName = response.DomainDisplayName == string.Empty ||
                                 response.DomainDisplayName == "Default"
                                     ? StringResources.NGPObject_Domain_DefaultDisplayName
                                     : response.DomainDisplayName;

                if (DomainDisplayName != displayName)
                {
                    DomainDisplayName = displayName;
                    CallHelper.Call(this, DomainDisplayNameChanged, DomainDisplayName);
                }

                return true;
            }
            catch (RpcException e) when (throwUnauthenticated && e.StatusCode == StatusCode.Unauthenticated)
            {
                throw;
            }
            catch
            {
                return false;
            }
        }
    }
}
