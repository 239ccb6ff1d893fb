/*
 * Checks whether a node answers over gRPC. It opens a connection with one attempt, starts the
 * invoker and calls GetSelfInfo with a three-second deadline. It returns true only when that call
 * completes or is rejected as unauthenticated.
 */
using Norvivio.Bl.Domain;
using DRAREREX.BusinessLayer.Contracts.Connection;
using DRAREREX.BusinessLayer.NblServices;
using DRAREREX.BusinessLayer.Model.NblServices.Connection;
using DRAREREX.Framework.Utility;
using Grpc.Core;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace DRAREREX.BusinessLayer.Model
{
    public static class GrpcUtility
    {
        private const int MAX_CONNECTION_ATTEMPTS = 1;

        private const int CREATE_CONNECTION_TIMEOUT_SECONDS = 1;
        private const int TEST_CONNECTION_TIMEOUT_SECONDS = 3;

        public static async Task<bool> TestConnectionAsync(this ConnectionNode node, CancellationToken token)
        {
            try
            {
                var connectionFactory = new GrpcConnectionFactory(node);
                // The connection is disposed when the method returns, whatever the outcome.
                using var connection = await connectionFactory.CreateAsync(MAX_CONNECTION_ATTEMPTS, token).ConfigureAwait(false);
                var workerConnected = await connection.Invoker.TryConnectAsync(1000, CREATE_CONNECTION_TIMEOUT_SECONDS, token).ConfigureAwait(false);
                if (!workerConnected)
                    return false;

                await connection.Invoker.StartAsync().ConfigureAwait(false);

                // A cancellation requested after the invoker starts returns false without making
                // the call.
                if (token.IsCancellationRequested)
                    return false;

                await connection.Invoker.ExecuteAsync<NgpNodeService.NgpNodeServiceClient, GetSelfInfoResponse>(client =>
                    client.GetSelfInfoAsync(new GetSelfInfoRequest(), deadline: DeadlineService.ManualDeadline(TimeSpan.FromSeconds(TEST_CONNECTION_TIMEOUT_SECONDS)))).ConfigureAwait(false);
            }
            catch (RpcException e) when (e.StatusCode == StatusCode.Unauthenticated)
            {
                // An Unauthenticated status still means the node answered, so the node counts as
                // reachable.
                return true;
            }
            catch
            {
                // Any other exception, including cancellation, yields false instead of
                // propagating.
                return false;
            }

            return true;
        }
    }
}
