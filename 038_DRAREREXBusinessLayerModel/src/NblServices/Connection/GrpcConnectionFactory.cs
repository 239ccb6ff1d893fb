/*
 * Builds a gRPC connection for a connection node, either to the cloud or to a server. Nodes not
 * addressed by URL are first resolved through mDNS against the host names list. Direct host
 * connections outside an external setup watch the node's host name and cluster and restart the
 * attempt on each new node, cancelling the previous one, until an attempt succeeds or fails or the
 * caller cancels. Server connections need a TLS common name and root certificate, each looked up
 * at most once per factory: first from an environment variable, then from a native library.
 */
using System;
using System.IO;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Connection;
using DRAREREX.BusinessLayer.NblServices.ClusterDiscovery;
using DRAREREX.BusinessLayer.NblServices.Connection;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.BusinessLayer.Model.NblServices.Connection
{
    internal class GrpcConnectionFactory
    {
        private const string ENV_SERVER_NAME = "NGP_SERVER_COMMON_NAME";
        private const string ENV_ROOT_CERTIFICATE_PATH = "NGP_SERVER_ROOT_CERTIFICATE_PATH";

        /// <summary>
        /// Both native functions return pointers to ANSI strings that are converted with
        /// Marshal.PtrToStringAnsi.
        /// </summary>
        [DllImport("MMClient.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr SslAuthentication_GetServerCommonName();

        [DllImport("MMClient.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr SslAuthentication_GetServerRootCertificate();

        /// <summary>
        /// A context logger is built on every access to this property.
        /// </summary>
        private static ILogger Log
        {
            get { return Framework.BaseUtils.Logging.Log.WithContext(typeof(GrpcConnectionFactory)); }
        }

        /// <summary>
        /// Evaluated on the first server connection and then cached for this factory, so a lookup
        /// that yields an empty string is not retried.
        /// </summary>
        private readonly Lazy<string> _serverRootCertificate = new Lazy<string>(getServerRootCertificate);
        private readonly Lazy<string> _serverCommonName = new Lazy<string>(getServerCommonName);

        public GrpcConnectionFactory(ConnectionNode connectionNode)
        {
            ConnectionNode = connectionNode;
        }

        /// <summary>
        /// Overwritten by mDNS resolution and by every node the watcher yields, so after
        /// CreateAsync it holds the last node tried.
        /// </summary>
        public ConnectionNode ConnectionNode { get; private set; }        

        public async Task<IGrpcConnection> CreateAsync(int deadlineSeconds, CancellationToken token)
        {
            // Fails fast before any lookup or resolution when the caller has already cancelled.
            token.ThrowIfCancellationRequested();
            var hostnamesList = ServiceLocator.GetInstance<IHostNamesList>();
            if (!ConnectionNode.ConnectByUrl)
                ConnectionNode = ConnectionNode.ResolveFromMdns(ConnectionNode, hostnamesList.ConnectionNodes);

            // Cloud and supervisor-proxy nodes get a single direct attempt with no node watching.
            if (!ConnectionNode.ConnectToCloud && !ConnectionNode.IsSupervisorProxyUsed)
                return await createHostConnectionAsync(deadlineSeconds, token, hostnamesList);

            return await createConnectionAsync(ConnectionNode, deadlineSeconds, token);
        }

        private async Task<IGrpcConnection> createHostConnectionAsync(int deadlineSeconds, CancellationToken token, IHostNamesList hostnamesList)
        {
            CancellationDisposable tokenDisposable;
            // Assigning a new value to a SerialDisposable disposes the old one, and disposing a
            // CancellationDisposable cancels its token; this is how each new node cancels the
            // attempt in progress.
            var tokenSerialDisposable = new SerialDisposable();

            // The linked source is cancelled when either the per-attempt token or the caller's
            // token is cancelled.
            CancellationTokenSource linkedTokenSource(CancellationToken innerToken)
                => CancellationTokenSource.CreateLinkedTokenSource(innerToken, token);

            var linkedTokenSerialDisposable = new SerialDisposable();

            (ConnectionNode, CancellationToken) getNodeAndToken(ConnectionNode node)
            {
                // Runs once per node emission, before the attempt for that node starts, so the
                // previous attempt's token is already cancelled by then.
                tokenDisposable = new CancellationDisposable();
                tokenSerialDisposable.Disposable = tokenDisposable;

                var cancellationTokenSource = linkedTokenSource(tokenDisposable.Token);
                var linkedToken = cancellationTokenSource.Token;

                linkedTokenSerialDisposable.Disposable = cancellationTokenSource;
                return (node, linkedToken);
            }

            // Only the first TrySet call takes effect; later attempt outcomes are ignored.
            var connectionTask = new TaskCompletionSource<IGrpcConnection>();

            // Disposing this cancels the last attempt token, disposes its linked source and ends
            // the watch subscription.
            var composeDispose = new CompositeDisposable(tokenSerialDisposable, linkedTokenSerialDisposable);

            try
            {
                // In an external setup there is a single attempt, and its exceptions propagate
                // directly.
                if (ServiceLocator.GetInstance<IApplicationEnvironment>().IsExternalSetup)
                {
                    var connection = await createConnectionAsync(ConnectionNode, deadlineSeconds, token).ConfigureAwait(false);
                    connectionTask.TrySetResult(connection);
                }
                else
                {
                    // StartWith tries the current node first; watched nodes equal to the current
                    // ConnectionNode are dropped; Concat runs the attempts one at a time in
                    // arrival order, and a new node cancels the running attempt so the next can
                    // begin.
                    composeDispose.Add(
                        hostnamesList.Watch(ConnectionNode.HostName)
                            .Merge(ClusterWatcher.Watch(ConnectionNode))
                            .Where(node => !node.Equals(ConnectionNode))
                            .StartWith(ConnectionNode)
                            .Select(getNodeAndToken)
                            .Select(
                                tuple =>
                                    Observable.FromAsync(async () =>
                                    {
                                        ConnectionNode = tuple.Item1;

                                        try
                                        {
                                            var connection = await createConnectionAsync(ConnectionNode, deadlineSeconds, tuple.Item2).ConfigureAwait(false);
                                            connectionTask.TrySetResult(connection);
                                        }
                                        catch (OperationCanceledException)
                                        {
                                            // A cancellation caused only by a node switch is
                                            // swallowed so the next node's attempt can proceed;
                                            // only the caller's cancellation cancels the result.
                                            if (token.IsCancellationRequested)
                                                connectionTask.TrySetCanceled();
                                        }
                                        catch (Exception ex)
                                        {
                                            // Any other error ends the whole operation with that
                                            // exception instead of waiting for another node.
                                            connectionTask.TrySetException(ex);
                                        }
                                    })
                            )
                            .Concat()
                            .Subscribe()
                    );
                }

                // Completes on the first result set above; the finally block then tears down the
                // subscription and token sources whatever the outcome.
                return await connectionTask.Task;
            }
            finally
            {
                composeDispose.Dispose();
            }
        }

        private async Task<IGrpcConnection> createConnectionAsync(ConnectionNode connectionNode,
            int deadlineSeconds, CancellationToken token)
        {
            // Cloud connections do not use the common name or certificate, so those lazy lookups
            // stay unevaluated.
            if (connectionNode.ConnectToCloud)
                return await
                    ConnectionManager.CreateCloudConnection(
                        connectionNode, token).ConfigureAwait(false);

            return
                await
                    ConnectionManager.CreateServerConnection(connectionNode, deadlineSeconds,
                        _serverCommonName.Value,
                        _serverRootCertificate.Value, token).ConfigureAwait(false);
        }

        private static string getServerCommonNameFromDLL()
        {
            try
            {
                // Any exception from the native call, such as a missing library or entry point, is
                // logged and turned into an empty string.
                return Marshal.PtrToStringAnsi(SslAuthentication_GetServerCommonName());
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error getting server common name from DLL.");
                return string.Empty;
            }
        }

        private static string getServerRootCertificateFromDLL()
        {
            try
            {
                return Marshal.PtrToStringAnsi(SslAuthentication_GetServerRootCertificate());
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error getting root certificate from DLL.");
                return string.Empty;
            }
        }

        private static string getServerCommonName()
        {
            // A non-empty environment variable takes precedence; otherwise the native library is
            // asked, and an empty final value only produces a warning.
            var serverName = Environment.GetEnvironmentVariable(ENV_SERVER_NAME) ?? string.Empty;

            if (!serverName.IsNullOrEmpty())
            {
                Log.Info("Get server common name from Environment variables");
            }
            else
            {
                serverName = getServerCommonNameFromDLL();

                if (!serverName.IsNullOrEmpty())
                {
                    Log.Info("Get server common name from DLL.");
                }
            }

            if (serverName.IsNullOrEmpty())
            {
                Log.Warn("The server common name is empty.");
            }

            return serverName;
        }

        private static string getServerRootCertificate()
        {
            var serverRootCrt = "";
            var serverRootCrtPath = Environment.GetEnvironmentVariable(ENV_ROOT_CERTIFICATE_PATH) ?? string.Empty;

            // If reading the file fails, the error is logged and the lookup falls through to the
            // native library.
            if (!serverRootCrtPath.IsNullOrEmpty())
            {
                Log.Info("Get root certificate from Environment variables");

                try
                {
                    serverRootCrt = File.ReadAllText(serverRootCrtPath);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, $"Error getting root certificate from path={serverRootCrtPath}.");
                }
            }

            // Also reached when the file was read but was empty.
            if (serverRootCrt.IsNullOrEmpty())
            {
                serverRootCrt = getServerRootCertificateFromDLL();

                if (!serverRootCrt.IsNullOrEmpty())
                {
                    Log.Info("Get root certificate from DLL.");
                }
            }

            if (serverRootCrt.IsNullOrEmpty())
            {
                Log.Warn("The root certificate is empty.");
            }


            // An empty certificate is returned rather than thrown, and Lazy caches it for the
            // factory's lifetime.
            return serverRootCrt;
        }
    }
}
