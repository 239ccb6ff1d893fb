using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.NblServices.ClusterDiscovery;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Application.Common
{
    public static class ConnectionNodeExtensions
    {
        public static void BuildEndpoints(this ConnectionNode hostNode)
        {
            // A node that goes through a supervisor proxy keeps its endpoints unchanged.
            if(hostNode.IsSupervisorProxyUsed)
                return;
            List<string> nbl = new List<string>();
            List<string> corba = new List<string>();
            try
            {
                ClusterNgpNodeDiscovery.Discover(hostNode.HostName).ForEach(node =>
                {
                    nbl.Add(node.Endpoints);
                    corba.Add(node.CorbaEndpoints);
                });
            }
            catch (Exception e)
            {
                Log.Warn(e,"Can`t find any cluster on hostname " + hostNode.HostName);
                // If discovery throws, the endpoints fall back to this host alone: host:port for
                // NBL, and iiop:1.2@host:20111 for CORBA.
                nbl.Add(string.Format("{0}:{1}",hostNode.HostName, hostNode.Port));
                corba.Add(string.Format("{0}{1}:{2}", "iiop:1.2@", hostNode.HostName, 20111));
            }

            // Endpoints that are already set win over discovery, but CorbaEndpoints is always
            // overwritten.
            if (hostNode.Endpoints.IsNullOrEmpty())
            {
                hostNode.Endpoints = string.Join(",", nbl);
            }
            hostNode.CorbaEndpoints = string.Join(",", corba);

        }

        /// <summary>
        /// Whether the node answers directly: a TCP connection to one of its endpoints (host:port where it has
        /// none) opens.
        /// </summary>
        public static async Task<bool> TestConnectionAsync(this ConnectionNode node, CancellationToken token)
        {
            var endpoints = node.Endpoints.IsNullOrEmpty() ? new[] { $"{node.HostName}:{node.Port}" } : node.Endpoints.Split(',');
            foreach (var endpoint in endpoints.Select(e => e.Trim()).Where(e => e.Length > 0))
            {
                string host = ConnectionNode.TryParseIp(endpoint, node.Port, out int port);
                using (var client = new TcpClient())
                using (token.Register(client.Close))
                {
                    try
                    {
                        await client.ConnectAsync(host, port).ConfigureAwait(false);
                        return true;
                    }
                    catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
                    {
                        Log.Debug($"No direct connection to {endpoint}: {e.Message}");
                    }
                }
            }

            return false;
        }
    }
}
