using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using DRAREREX.Framework.Utility;
using Newtonsoft.Json;

namespace DRAREREX.BusinessLayer.NblServices.ClusterDiscovery
{
    /// <summary>
    /// Asks a cluster for its nodes. The cluster address ("host[:port]", port 20110 by default)
    /// answers HTTP GET /cluster/nodes with a JSON array of nodes, each with its name, its gRPC
    /// endpoints ("nbl", "host:port" items) and its CORBA endpoints ("corba").
    /// </summary>
    public static class ClusterNgpNodeDiscovery
    {
        private const int DEFAULT_DISCOVERY_PORT = 20110;
        private const string NODES_PATH = "cluster/nodes";

        /// <summary>
        /// The nodes of the cluster at clusterAddress, each under the cluster address as its host
        /// name. Throws DiscoveryFailedException (with the WebException inside) when the cluster
        /// cannot be asked.
        /// </summary>
        public static List<ConnectionNode> Discover(string clusterAddress, Framework.Utility.Func<string, string, string> resolveClusterNodeUrl = null)
        {
            string json;
            try
            {
                using (var client = new WebClient())
                {
                    client.Encoding = Encoding.UTF8;
                    json = client.DownloadString(nodesUri(clusterAddress));
                }
            }
            catch (WebException ex)
            {
                throw new DiscoveryFailedException($"Cluster at the address {clusterAddress} did not answer.", ex);
            }

            var nodes = JsonConvert.DeserializeObject<List<ClusterNodeInfo>>(json) ?? new List<ClusterNodeInfo>();
            int port;
            ConnectionNode.TryParseIp(clusterAddress, DEFAULT_DISCOVERY_PORT, out port);
            return nodes
                .Select(node => new ConnectionNode(clusterAddress, join(node.Nbl), port, node.Name, resolveClusterNodeUrl)
                {
                    CorbaEndpoints = join(node.Corba)
                })
                .ToList();
        }

        /// <summary>
        /// The gRPC endpoints of the node named nodeName (in any case), or null when the cluster
        /// has no such node.
        /// </summary>
        public static string ResolveClusterNodeUrl(string nodeName, string clusterAddress)
        {
            return Discover(clusterAddress)
                .FirstOrDefault(node => string.Equals(node.ClusterNodeName, nodeName, StringComparison.OrdinalIgnoreCase))?
                .Endpoints;
        }

        private static Uri nodesUri(string clusterAddress)
        {
            int port;
            string host = ConnectionNode.TryParseIp(clusterAddress, DEFAULT_DISCOVERY_PORT, out port);
            return new UriBuilder(Uri.UriSchemeHttp, host, port, NODES_PATH).Uri;
        }

        private static string join(IEnumerable<string> endpoints)
        {
            return string.Join(",", endpoints ?? Enumerable.Empty<string>());
        }

        private class ClusterNodeInfo
        {
            [JsonProperty("name")]
            public string Name { get; set; }

            [JsonProperty("nbl")]
            public List<string> Nbl { get; set; }

            [JsonProperty("corba")]
            public List<string> Corba { get; set; }
        }
    }
}
