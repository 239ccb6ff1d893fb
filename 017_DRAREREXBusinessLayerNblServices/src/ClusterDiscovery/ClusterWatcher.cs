using System;
using System.Reactive.Linq;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.NblServices.ClusterDiscovery
{
    /// <summary>
    /// Follows a cluster node: asks its cluster for the node again and again and reports the node
    /// each time its gRPC endpoints change, so a connection can move to the node's new address.
    /// </summary>
    public static class ClusterWatcher
    {
        private static readonly TimeSpan POLL_PERIOD = TimeSpan.FromSeconds(10);

        private static ILogger Log
        {
            get { return Framework.BaseUtils.Logging.Log.WithContext(typeof(ClusterWatcher)); }
        }

        /// <summary>
        /// Reports nothing for a node that is no cluster node. Failed discoveries are logged and
        /// skipped, so the sequence never fails.
        /// </summary>
        public static IObservable<ConnectionNode> Watch(ConnectionNode node)
        {
            if (node.ClusterNodeName.IsNullOrEmpty() || node.ConnectToCloud)
                return Observable.Empty<ConnectionNode>();

            return Observable.Interval(POLL_PERIOD)
                .Select(_ => tryDiscover(node))
                .Where(found => found != null)
                .StartWith(node)
                .DistinctUntilChanged(found => found.Endpoints ?? string.Empty)
                .Skip(1);
        }

        private static ConnectionNode tryDiscover(ConnectionNode node)
        {
            try
            {
                return ClusterNgpNodeDiscovery.Discover(node.HostName, ClusterNgpNodeDiscovery.ResolveClusterNodeUrl)
                    .Find(found => string.Equals(found.ClusterNodeName, node.ClusterNodeName, StringComparison.OrdinalIgnoreCase));
            }
            catch (Exception ex)
            {
                Log.Warn(ex, $"Can't discover cluster node {node.QualifiedNodeName}");
                return null;
            }
        }
    }
}
