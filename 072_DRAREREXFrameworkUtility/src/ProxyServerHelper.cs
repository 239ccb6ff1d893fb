using System.Collections.Generic;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Utility
{
    /// <summary>
    /// Applies the configured proxy to the nodes the client connects to.
    /// </summary>
    public static class ProxyServerHelper
    {
        /// <summary>
        /// Marks the nodes to connect through the cluster's supervisor when that proxy mode is configured.
        /// </summary>
        public static void ApplySupervisorProxy(ProxyServerSettings proxy, IEnumerable<ConnectionNode> nodes)
        {
            foreach (var node in nodes)
            {
                node.IsSupervisorProxyUsed = proxy.ProxyMode == ProxyServerSettings.EProxyMode.SupervisorProxy;
            }
        }
    }
}
