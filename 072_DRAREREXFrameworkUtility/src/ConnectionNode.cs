namespace DRAREREX.Framework.Utility
{
    /// <summary>
    /// One server the client can connect to: a host found by mDNS (its endpoints in Url), a host typed
    /// by the user (host and port), a node of a cluster (its endpoints resolved through the cluster
    /// address) or a domain of the cloud (CloudConnectionData set).
    /// </summary>
    public class ConnectionNode
    {
        private readonly Func<string, string, string> _resolveClusterNodeUrl;

        /// <summary>
        /// A host with its endpoints (comma-separated "host:port" items, may be empty) and its port.
        /// </summary>
        public ConnectionNode(string hostName, string url, int port, string clusterNodeName = "", Func<string, string, string> resolveClusterNodeUrl = null)
        {
            HostName = hostName ?? string.Empty;
            Url = url ?? string.Empty;
            Endpoints = Url;
            Port = port;
            ClusterNodeName = clusterNodeName ?? string.Empty;
            _resolveClusterNodeUrl = resolveClusterNodeUrl;
        }

        /// <summary>
        /// A node of the cluster at clusterAddress: its endpoints are asked from the cluster when
        /// they are first needed (resolveClusterNodeUrl takes the node name and the cluster address).
        /// </summary>
        public ConnectionNode(string clusterAddress, string clusterNodeName, Func<string, string, string> resolveClusterNodeUrl)
            : this(clusterAddress, string.Empty, 0, clusterNodeName, resolveClusterNodeUrl)
        {
        }

        /// <summary>
        /// A domain of the cloud reached at host:port.
        /// </summary>
        public ConnectionNode(string hostName, int port, string clusterNodeName, CloudConnectionData cloudConnectionData)
            : this(hostName, string.Empty, port, clusterNodeName)
        {
            CloudConnectionData = cloudConnectionData;
        }

        public string HostName { get; }

        public int Port { get; set; }

        /// <summary>
        /// The endpoints the node was made with.
        /// </summary>
        public string Url { get; }

        /// <summary>
        /// The endpoints used for the connection; at first those of Url.
        /// </summary>
        public string Endpoints { get; set; }

        public string CorbaEndpoints { get; set; }

        public string ClusterNodeName { get; }

        /// <summary>
        /// The domain the node announced (mDNS).
        /// </summary>
        public string Domain { get; set; }

        public CloudConnectionData CloudConnectionData { get; set; }

        public bool IsSupervisorProxyUsed { get; set; }

        /// <summary>
        /// The name the node is shown and saved under: host, or host/node for a cluster node.
        /// </summary>
        public string QualifiedNodeName => ClusterNodeName.IsNullOrEmpty() ? HostName : $"{HostName}/{ClusterNodeName}";

        public bool ConnectToCloud => CloudConnectionData != null;

        public bool ConnectByUrl => !Endpoints.IsNullOrEmpty() || _resolveClusterNodeUrl != null;

        /// <summary>
        /// Only a cloud domain reported "offline" is not online.
        /// </summary>
        public bool IsOnline => !string.Equals(CloudConnectionData?.Status, "offline", StringComparison.OrdinalIgnoreCase);

        public bool IsService => CloudConnectionData?.IsService ?? false;

        public bool IsVisible => CloudConnectionData?.IsVisible ?? true;

        /// <summary>
        /// The endpoints to connect to; those of a cluster node are asked from the cluster once.
        /// </summary>
        public string ResolveUrl()
        {
            if (Endpoints.IsNullOrEmpty() && _resolveClusterNodeUrl != null)
                Endpoints = _resolveClusterNodeUrl(ClusterNodeName, HostName) ?? string.Empty;

            return Endpoints;
        }

        /// <summary>
        /// Whether the node shares an endpoint with the comma-separated endpoints given.
        /// </summary>
        public bool AnyEndpointMatch(string url)
        {
            if (url.IsNullOrEmpty())
                return false;

            return ownEndpoints().Intersect(splitEndpoints(url), StringComparer.OrdinalIgnoreCase).Any();
        }

        public bool AnyEndpointMatch(ConnectionNode other)
        {
            return other != null && ownEndpoints().Intersect(other.ownEndpoints(), StringComparer.OrdinalIgnoreCase).Any();
        }

        /// <summary>
        /// The endpoints, or host:port for a node without them.
        /// </summary>
        private IEnumerable<string> ownEndpoints()
        {
            return Endpoints.IsNullOrEmpty() ? new[] { $"{HostName}:{Port}" } : splitEndpoints(Endpoints);
        }

        private static IEnumerable<string> splitEndpoints(string endpoints)
        {
            return endpoints.Split(',').Select(e => e.Trim()).Where(e => e.Length > 0);
        }

        /// <summary>
        /// The node that mDNS found under the same host name, or the node itself.
        /// </summary>
        public static ConnectionNode ResolveFromMdns(ConnectionNode node, IEnumerable<ConnectionNode> mdnsNodes)
        {
            return mdnsNodes?.FirstOrDefault(n => string.Equals(n.HostName, node.HostName, StringComparison.OrdinalIgnoreCase)) ?? node;
        }

        /// <summary>
        /// A node from "host[:port]" text; the port defaults as in HostName.
        /// </summary>
        public static ConnectionNode CreateFromHostName(string hostName)
        {
            var name = UI.Utility.HostName.FromString(hostName);
            return new ConnectionNode(name.Address, string.Empty, name.PortOrDefault);
        }

        /// <summary>
        /// Splits "host[:port]" ("[v6-address]:port" for IPv6) into the host, returned, and the port,
        /// defaultPort where none is given or it is no number. Empty text gives an empty host.
        /// </summary>
        public static string TryParseIp(string ip, int defaultPort, out int port)
        {
            port = defaultPort;
            if (ip.IsNullOrEmpty())
                return string.Empty;

            ip = ip.Trim();
            string host = ip;
            string portText = null;
            if (ip.StartsWith("["))
            {
                int end = ip.IndexOf(']');
                if (end < 0)
                    return ip;
                host = ip.Substring(1, end - 1);
                if (ip.Length > end + 1 && ip[end + 1] == ':')
                    portText = ip.Substring(end + 2);
            }
            else if (ip.Count(c => c == ':') == 1)
            {
                int colon = ip.IndexOf(':');
                host = ip.Substring(0, colon);
                portText = ip.Substring(colon + 1);
            }

            if (portText != null && int.TryParse(portText, out int parsed))
                port = parsed;

            return host;
        }

        /// <summary>
        /// Whether the two lists hold equal nodes, in any order.
        /// </summary>
        public static bool EqualsCollection(IEnumerable<ConnectionNode> x, IEnumerable<ConnectionNode> y)
        {
            if (x == null || y == null)
                return ReferenceEquals(x, y);

            var left = x.ToList();
            var right = y.ToList();
            return left.Count == right.Count && !left.Except(right).Any() && !right.Except(left).Any();
        }

        public override bool Equals(object obj)
        {
            return obj is ConnectionNode other &&
                   HostName == other.HostName &&
                   Port == other.Port &&
                   ClusterNodeName == other.ClusterNodeName &&
                   Endpoints == other.Endpoints &&
                   CorbaEndpoints == other.CorbaEndpoints &&
                   Domain == other.Domain &&
                   CloudConnectionData?.DomainId == other.CloudConnectionData?.DomainId &&
                   CloudConnectionData?.Status == other.CloudConnectionData?.Status;
        }

        public override int GetHashCode()
        {
            return HashCodeUtility.GetHashForObjects(HostName, Port, ClusterNodeName);
        }

        public override string ToString()
        {
            return QualifiedNodeName;
        }
    }
}
