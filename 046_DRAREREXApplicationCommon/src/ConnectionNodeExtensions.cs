/*
 * Fills a connection node's endpoint strings from cluster discovery on its host name. If discovery
 * throws, it falls back to one endpoint built from the node's own host and port.
 */
using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.NblServices.ClusterDiscovery;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Application.Common
{
    public static class ConnectionNodeExtensions
    {
        public static void BuildEndpoints(this ConnectionNode hostNode)
        {
            // Nodes that use the supervisor proxy are left unchanged.
            if(hostNode.IsSupervisorProxyUsed)
                return;
            List<string> nbl = new List<string>();
            List<string> corba = new List<string>();
            try
            {
                // If discovery returns no nodes, both lists stay empty and the joined strings
                // below are empty.
                ClusterNgpNodeDiscovery.Discover(hostNode.HostName).ForEach(node =>
                {
                    nbl.Add(node.Endpoints);
                    corba.Add(node.CorbaEndpoints);
                });
            }
            catch (Exception e)
            {
                Log.Warn(e,"Can`t find any cluster on hostname " + hostNode.HostName);
                nbl.Add(string.Format("{0}:{1}",hostNode.HostName, hostNode.Port));
                // The CORBA fallback uses a fixed port rather than the node's port; for example,
                // host srv gives iiop:1.2@srv:20111.
                corba.Add(string.Format("{0}{1}:{2}", "iiop:1.2@", hostNode.HostName, 20111));
            }

            // Endpoints that are already set are kept, but CorbaEndpoints is replaced on every
            // call.
            if (hostNode.Endpoints.IsNullOrEmpty())
            {
                hostNode.Endpoints = string.Join(",", nbl);
            }
            hostNode.CorbaEndpoints = string.Join(",", corba);

        }
    }
}
