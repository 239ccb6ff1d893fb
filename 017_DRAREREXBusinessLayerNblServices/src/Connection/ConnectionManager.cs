/*
 * Builds gRPC connections for server and cloud nodes and classifies addresses as public or
 * private. For servers, each endpoint in a comma-separated list is tried in parallel under both
 * the node name and the given realm; the first successful connection is kept and the other test
 * connections are disposed in the background. For cloud nodes, domain data and a TLS certificate
 * are resolved first, and a single connection is then built without probing. IsAddressPublic
 * resolves a host through DNS and checks the addresses against private IPv4 and IPv6 ranges,
 * treating names ending in .loopback as local.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reactive.Disposables;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.NblServices.Connection;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.BusinessLayer.NblServices.Connection
{
	public static class ConnectionManager
	{
		#region constants

		private const string LOOPBACK_DOMAIN_SUFFIX = ".loopback";

		#endregion

		private static ILogger Log => Framework.BaseUtils.Logging.Log.WithContext(typeof(ConnectionManager));

		/// <summary>
		/// Races connection attempts and returns the first one to connect, throwing
		/// ConnectionFailedException when the first attempt to finish has failed. If the caller
		/// cancels, OperationCanceledException is thrown.
		/// </summary>
		private static async Task<GrpcConnection> create(string connectionNodeName, string endpoints,
			bool isSupervisorProxyUsed, int deadlineSeconds, string realm, string certificate, CancellationToken token)
		{
			token.ThrowIfCancellationRequested();

			var pingConnections = new ConcurrentDictionary<string, GrpcConnection>();
			string[] endpointsToPing = endpoints.Split(',').Distinct().ToArray();
			if (endpointsToPing.Length == 0)
				throw new ConnectionFailedException("Endpoints list is empty!");

			// If the caller cancels while attempts are running, the connections created so far are
			// disposed in the background without waiting for the race to end.
			token.Register(() =>
			{
				var connections = pingConnections.Values.ToArray();
				if (connections.Length > 0)
					shutdownTestConnectionsAsync(connections);
			});

			(string realm, string endpoint)[] connectionsToTest = new[] { connectionNodeName, realm }
				.SelectMany(r => endpointsToPing.Select(endpoint => (realm: r, endpoint))).Select(item => item)
				.ToArray();

			// Every endpoint is paired with both the node name and the realm, so two endpoints
			// give four attempts, all started at once.
			Log.Debug($"Choose endpoint connection winners. Endpoints length={endpointsToPing.Length}");
			GrpcConnection winnerConnection = null;
			// Disposing this in the finally block cancels tryConnectToken, which stops the
			// attempts and delays still running once the race is decided; the linked source also
			// follows the caller's token.
			var tryConnectDisposable = new CancellationDisposable();
			var linkedCts = CancellationTokenSource.CreateLinkedTokenSource(token, tryConnectDisposable.Token);
			CancellationToken tryConnectToken = linkedCts.Token;

			try
			{
				Task<GrpcConnection> resultTask =
					await Task.WhenAny(connectionsToTest.Select(async (pingItem) =>
					{
						GrpcConnection connection = null;
						bool success = false;
						Stopwatch stopwatch = new Stopwatch();
						stopwatch.Start();
						int timeoutMs = deadlineSeconds * 1000;

						try
						{
							connection = new GrpcConnection(connectionNodeName, pingItem.endpoint, pingItem.realm,
								certificate, isSupervisorProxyUsed);
							// The key is endpoint plus realm. When the node name equals the realm,
							// the second pair finds its key taken, never connects and is disposed
							// as failed. The connect call receives a third of the deadline and 3,
							// e.g. 9 s gives 3000 ms.
							if (pingConnections.TryAdd(pingItem.endpoint + "_" + pingItem.realm, connection))
								success = await connection.Invoker
									.TryConnectAsync(timeoutMs / 3, 3, tryConnectToken).ConfigureAwait(false);

							if (!success)
								await connection.DisposeAsync().ConfigureAwait(false);
						}
						catch (ConnectionFailedException e)
						{
							Log.Trace("Connection was skipped endpoint=" + pingItem.endpoint + ", realm=" +
							          pingItem.realm + ". Detail: " + e.Message);
						}
						finally
						{
							stopwatch.Stop();
						}

						// In case several connections succeed, the first returned connection becomes winner connection in whenAny
						// and all others must be disposed
						var successConnection = success && !token.IsCancellationRequested ? connection : null;
						bool failed = successConnection == null;

						Log.Trace(
							$"Connection {(failed ? "failed" : "success")} endpoint={pingItem.endpoint}, realm={pingItem.realm}, elapsed={stopwatch.ElapsedMilliseconds}ms");
						if (failed)
						{
							// Task.WhenAny takes the first task to finish even when its result is
							// null, so a failed attempt waits out the rest of its deadline. E.g.
							// with a 5 s deadline, a failure after 1200 ms waits 3800 ms, which
							// gives slower successful attempts time to finish first.
							int dtMs = (int)Math.Max(timeoutMs - stopwatch.ElapsedMilliseconds, 0);
							// Should delay to loosen the load
							if (dtMs > 0)
								await Task.Delay(dtMs, tryConnectToken).ConfigureAwait(false);
						}

						return successConnection;
					})).ConfigureAwait(false);

				token.ThrowIfCancellationRequested();

				// A null result means the first attempt to finish failed, and that ends the whole
				// race.
				winnerConnection = resultTask?.Result ??
				                   throw new ConnectionFailedException("Cannot connect to any endpoints");
			}
			finally
			{
				linkedCts.Dispose();
				tryConnectDisposable.Dispose();
				// If an exception left winnerConnection null, every test connection is shut down;
				// otherwise every connection except the winner is.
				var nonwinnerConnections =
					pingConnections.Values.Where(c => winnerConnection == null || c != winnerConnection).ToArray();
				if (nonwinnerConnections.Length > 0)
					shutdownTestConnectionsAsync(nonwinnerConnections);

				pingConnections.Clear();
			}

			token.ThrowIfCancellationRequested();

			Log.Debug("Connection winner endpoint=" + winnerConnection.Endpoint +
			          ", realm=" + winnerConnection.AuthenticationRealm);

			return winnerConnection;
		}

		/// <summary>
		/// Fire-and-forget: callers do not wait. Each disposal error is logged on its own, so one
		/// failing channel does not stop the others.
		/// </summary>
		private static async void shutdownTestConnectionsAsync(GrpcConnection[] connections)
		{
			try
			{
				await Task.WhenAll(
					connections.Select(async (connection) =>
					{
						try
						{
							await connection.DisposeAsync().ConfigureAwait(false);
						}
						catch (Exception e)
						{
							Log.Error(e, $"Error shutting down channel, endpoint[{connection.Endpoint}]");
						}
					})).ConfigureAwait(false);
			}
			catch (Exception e)
			{
				Log.Error(e, "Error shutdownTestConnectionsAsync");
			}
		}

		private static async Task<GrpcConnection> create(
			string connectionNodeName,
			string endpoint,
			CloudConnectionData cloudConnectionData,
			CancellationToken token)
		{
			string cloudCertificate = await resolveCloudCertificateAsync(endpoint, cloudConnectionData, token)
				.ConfigureAwait(false);

			return new GrpcConnection(connectionNodeName, endpoint, cloudConnectionData, cloudCertificate);
		}

		private static async Task<string> resolveCloudCertificateAsync(
			string endpoint,
			CloudConnectionData data,
			CancellationToken token)
		{
			// The host is the part before the first colon, lowercased. The port is the second
			// part, or 443 when it is absent or not numeric; e.g. 'Node.Example:8443' gives
			// node.example and 8443, while 'node.example' gives 443.
			string[] endpointData = endpoint.Split(':');
			string host = endpointData[0].ToLower();
			int port = endpointData.Length > 1 && int.TryParse(endpointData[1], out int p) ? p : 443;

			// Use cached certificate only when it matches the resolved host
			string certificate = !string.Equals(host, data.CloudCredential.AuthenticationRealm,
				StringComparison.OrdinalIgnoreCase)
				? null
				: data.CloudCredential.Certificate;

			// Otherwise the server certificate is fetched from the host and port. If that is also
			// empty, the method only logs a warning and returns the empty value.
			if (certificate.IsNullOrEmpty())
				certificate = await ServiceLocator.GetInstance<CloudConnectionHelper>()
					.GetServerCertificateAsync(host, port, token).ConfigureAwait(false);

			if (certificate.IsNullOrEmpty())
				Log.Warn(
					$"Could not obtain TLS certificate for '{host}:{port}'. Video channels may not start.");

			return certificate;
		}

		public static async Task<GrpcConnection> CreateCloudConnection(ConnectionNode node, CancellationToken token = default)
		{
			if (!node.ConnectToCloud)
				throw new ConnectionFailedException("Connection is not for cloud");

			string endpoint = getEndpoint(node);

			// Without a connection key, the domain data is looked up and, when found, stored on
			// the node itself, so the caller's node keeps the resolved data.
			if (node.CloudConnectionData.CloudConnKey.IsNullOrEmpty())
			{
				CloudConnectionData cloudData = await ServiceLocator.GetInstance<CloudConnectionHelper>()
					.GetDomainAsync(endpoint, node.CloudConnectionData)
					.ConfigureAwait(false);

				if (cloudData is not null)
					node.CloudConnectionData = cloudData;
			}

			return await create(node.QualifiedNodeName, endpoint, node.CloudConnectionData, token).ConfigureAwait(false);
		}

		public static async Task<GrpcConnection> CreateServerConnection(ConnectionNode node,
			int deadlineSeconds, string realm, string certificate, CancellationToken token)
		{
			if (node.ConnectToCloud)
				throw new ConnectionFailedException("Connection is not for server");

			// Nodes that use a supervisor proxy or have a cluster node name connect under the
			// cluster node name; all others use the qualified node name.
			return await create(
					node.IsSupervisorProxyUsed || !node.ClusterNodeName.IsNullOrEmpty()
						? node.ClusterNodeName
						: node.QualifiedNodeName,
					getEndpoint(node),
					node.IsSupervisorProxyUsed,
					deadlineSeconds,
					realm,
					certificate,
					token)
				.ConfigureAwait(false);
		}

		/// <summary>
		/// In the proxy case the node's Endpoints text is returned unchanged, and the server create
		/// splits it on commas; the other cases give a single endpoint.
		/// </summary>
		private static string getEndpoint(ConnectionNode node)
		{
			return node.IsSupervisorProxyUsed
				? node.Endpoints
				: node.ConnectByUrl
					? node.ResolveUrl()
					: $"{node.HostName}:{node.Port}";
		}

		/// <summary>
		/// Only the first colon-separated group of the text form is checked. Site-local addresses,
		/// groups starting with fc or fd of at least four characters, and a first group of exactly
		/// fe80 or 100 count as private.
		/// </summary>
		private static bool isPrivateIPv6(IPAddress address)
		{
			string ip = address.ToString().Split(new[] { ':' }, StringSplitOptions.RemoveEmptyEntries)[0];

			if (address.AddressFamily != AddressFamily.InterNetworkV6)
				return false;

			if (address.IsIPv6SiteLocal)
				return true;

			if (ip.Substring(0, 2) == "fc" && ip.Length >= 4)
				return true;

			if (ip.Substring(0, 2) == "fd" && ip.Length >= 4)
				return true;

			if (ip == "fe80")
				return true;

			if (ip == "100")
				return true;

			return false;
		}

		private static bool isPrivateIPv4(IPAddress address)
		{
			var addressBytes = address.GetAddressBytes();
			return addressBytes[0] switch
			{
				10 => true,
				172 => addressBytes[1] >= 16 && addressBytes[1] < 32,
				192 => addressBytes[1] == 168,
				127 => true,
				_ => false
			};
		}

		/// <summary>
		/// Determines whether the specified IP address is public.
		/// </summary>
		/// <param name="address">The IP address.</param>
		/// <returns>
		///   <c>true</c> if the specified IP address is public; otherwise, <c>false</c>.
		/// </returns>
		/// <remarks>
		/// Addresses with the .loopback suffix are always treated as local.
		/// </remarks>
		public static bool IsAddressPublic(string address)
		{
			try
			{
				// Names with the suffix count as local whether or not they resolve; the resolution
				// result only changes the log message.
				if (address.EndsWith(LOOPBACK_DOMAIN_SUFFIX, StringComparison.OrdinalIgnoreCase))
				{
					IPAddress loopbackAddress = tryResolveLoopbackAddress(address);
					if (loopbackAddress is not null)
					{
						Log.Debug($"Resolved {LOOPBACK_DOMAIN_SUFFIX} address '{address}' to '{loopbackAddress}', treating as local");
						return false;
					}
					Log.Debug($"Address '{address}' has {LOOPBACK_DOMAIN_SUFFIX} suffix, treating as local (not resolved)");
					return false;
				}

				// Public only when none of the resolved addresses is private, so a single private
				// address makes a mixed result non-public. Address families other than IPv4 and
				// IPv6, and an empty result, count as public.
				return !Dns.GetHostAddresses(address).Any((addr) =>
				{
					switch (addr.AddressFamily)
					{
						case AddressFamily.InterNetwork:
							return isPrivateIPv4(addr);
						case AddressFamily.InterNetworkV6:
							return isPrivateIPv6(addr);
						default:
							return false;
					}
				});
			}
			catch (SocketException e)
			{
				// DNS resolution failed - treat as non-public
				Log.Warn($"DNS resolution failed for address '{address}': {e.Message}. Treating as non-public.");
			}
			catch (Exception e)
			{
				Log.Error(e, $"Can't parse address: {address}");
			}
			// Every failure path ends here and reports the address as not public.
			return false;
		}

		/// <summary>
		/// Attempts to resolve a .loopback address by trying multiple strategies.
		/// </summary>
		/// <param name="address">Address ending with .loopback suffix.</param>
		/// <returns>Resolved IP address if successful; null otherwise.</returns>
		/// <remarks>
		/// Resolution strategies:
		/// 1. Strip .loopback and resolve the base hostname
		/// 2. Try to resolve the full address (in case it's in a custom DNS)
		/// 3. Check if the base hostname is the local machine name - if so, use loopback
		/// 4. Return null if no strategy succeeds
		/// </remarks>
		private static IPAddress tryResolveLoopbackAddress(string address)
		{
			try
			{
				// The caller has already matched the suffix ignoring case, so cutting its length
				// off the end leaves the base host name.
				string baseAddress = address.Substring(0, address.Length - LOOPBACK_DOMAIN_SUFFIX.Length);

				try
				{
					var addresses = Dns.GetHostAddresses(baseAddress);
					if (addresses.Length > 0)
					{
						Log.Debug($"Resolved '{address}' (without suffix) to {addresses[0]}");
						// Only the first resolved address is returned.
						return addresses[0];
					}
				}
				catch (SocketException)
				{
					// Hostname not resolvable - will try the full address
				}

				try
				{
					var addresses = Dns.GetHostAddresses(address);
					if (addresses.Length > 0)
					{
						Log.Debug($"Resolved '{address}' directly to {addresses[0]}");
						return addresses[0];
					}
				}
				catch (SocketException)
				{
					// Full address not resolvable - will try to use local machine
				}

				string localHostname = Dns.GetHostName();
				if (baseAddress.Equals(localHostname, StringComparison.OrdinalIgnoreCase))
				{
					Log.Debug($"Address '{address}' matches local hostname, using loopback");
					return IPAddress.Loopback;
				}
			}
			catch (Exception e)
			{
				// Any other error, such as one from the local host name lookup, is logged at debug
				// level, and the method returns null.
				Log.Debug($"Failed to resolve .loopback address '{address}': {e.Message}");
			}

			return null;
		}
	}
}
