/*
 * Client for the `SecurityService` gRPC calls that read, start and stop LDAP synchronization. Each
 * method builds an empty request and runs the call through `_root.Grpc.ExecuteAsync` with a
 * long-request deadline from `_root.DeadlineService`. On failure it logs the exception message and
 * rethrows the same exception to the caller. The only state is the root container, so the calls
 * have no required order. Only the two read methods take a cancellation token.
 */
using Norvivio.Bl.Security;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.DeadlineService;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using System;
using System.Threading;
using System.Threading.Tasks;
using LibLogger = DRAREREX.Framework.BaseUtils.Logging.Log;

namespace DRAREREX.BusinessLayer.Security
{
    public class LdapSynchronizationService
    {
        /// <summary>
        /// Supplies both the gRPC executor and the deadline service; the constructor passes it
        /// through `Guard.ArgumentNotNull`.
        /// </summary>
        private readonly IBaseRootContainer _root;

        protected ILogger Log => LibLogger.WithContext<LdapSynchronizationService>();

        public LdapSynchronizationService(IBaseRootContainer root)
        {
            _root = Guard.ArgumentNotNull(root, nameof(root));
        }

        /// <summary>
        /// Returns current LDAP synchronization configuration.
        /// </summary>
        /// <param name="cancellationToken">Operation cancellation token.</param>
        public async Task<LDAPSynchronization> GetLdapSynchronizationAsync(CancellationToken cancellationToken = default)
        {
            var request = new GetLDAPSynchronizationRequest();
            try
            {
                // The deadline is computed inside the lambda, so it is taken for the client that
                // `ExecuteAsync` hands in. `ConfigureAwait(false)` lets the continuation run
                // without returning to the caller's synchronization context.
                return await _root.Grpc.ExecuteAsync((SecurityService.SecurityServiceClient client)
                    => client.GetLDAPSynchronizationAsync(
                        request,
                        deadline: _root.DeadlineService.Deadline(client, EServiceOpertions.LongRequest),
                        cancellationToken: cancellationToken)
                ).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                // Only the message is logged; the stack trace reaches the caller through the
                // rethrow.
                Log.Error($"Error when receiving LDAP synchronization: {ex.Message}");
                // A bare `throw` rethrows the caught exception with its original stack trace.
                throw;
            }
        }

        /// <summary>
        /// Returns current LDAP synchronization status.
        /// </summary>
        /// <param name="cancellationToken">Operation cancellation token.</param>
        public async Task<LDAPSynchronizationState> GetLdapSynchronizationStateAsync(CancellationToken cancellationToken = default)
        {
            var request = new GetLDAPSynchronizationStateRequest();
            try
            {
                return await _root.Grpc.ExecuteAsync((SecurityService.SecurityServiceClient client) =>
                    client.GetLDAPSynchronizationStateAsync(
                        request,
                        deadline: _root.DeadlineService.Deadline(client, EServiceOpertions.LongRequest),
                        cancellationToken: cancellationToken)
                ).ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Log.Error($"Error when receiving LDAP synchronization status: {ex.Message}");
                throw;
            }
        }

        /// <summary>
        /// Stops the LDAP synchronization procedure.
        /// </summary>
        public async Task StopLdapSynchronizationAsync()
        {
            var request = new StopLDAPSynchronizationRequest();
            try
            {
                // No cancellation token is passed here, so only the deadline bounds the stop call.
                await _root.Grpc.ExecuteAsync((SecurityService.SecurityServiceClient client)
                    => client.StopLDAPSynchronizationAsync(request,
                        deadline: _root.DeadlineService.Deadline(client, EServiceOpertions.LongRequest)))
                .ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Log.Error($"An error occurred while stopping LDAP synchronization: {ex.Message}");
                throw;
            }
        }

        /// <summary>
        /// Starts the LDAP synchronization procedure.
        /// </summary>
        public async Task StartLdapSynchronizationAsync()
        {
            var request = new StartLDAPSynchronizationRequest();
            try
            {
                // As with stop, the start call is bounded only by the deadline and cannot be
                // cancelled by the caller.
                await _root.Grpc.ExecuteAsync((SecurityService.SecurityServiceClient client)
                        => client.StartLDAPSynchronizationAsync(request,
                            deadline: _root.DeadlineService.Deadline(client, EServiceOpertions.LongRequest)))
                    .ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                Log.Error($"An error occurred while starting LDAP synchronization: {ex.Message}");
                throw;
            }
        }
    }
}
