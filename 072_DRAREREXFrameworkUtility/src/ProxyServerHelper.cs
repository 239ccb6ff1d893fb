using System.Collections.Generic;
using System.Net;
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

        /// <summary>
        /// Makes the configured HTTP proxy (or none) the proxy of the process's web requests.
        /// </summary>
        public static void ApplyProxyServerSettings(ProxyServerSettings proxy)
        {
            if (proxy.ProxyMode != ProxyServerSettings.EProxyMode.Http && proxy.ProxyMode != ProxyServerSettings.EProxyMode.HttpAuth)
            {
                WebRequest.DefaultWebProxy = new WebProxy();
                return;
            }

            var webProxy = new WebProxy(proxy.Address, proxy.Port);
            if (proxy.ProxyMode == ProxyServerSettings.EProxyMode.HttpAuth)
            {
                webProxy.Credentials = new NetworkCredential(proxy.Username, proxy.Password);
            }

            WebRequest.DefaultWebProxy = webProxy;
        }

        /// <summary>
        /// Gives the process's web requests back the system's proxy settings.
        /// </summary>
        public static void ResetProxyServerSettings()
        {
            WebRequest.DefaultWebProxy = WebRequest.GetSystemWebProxy();
        }
    }
}
