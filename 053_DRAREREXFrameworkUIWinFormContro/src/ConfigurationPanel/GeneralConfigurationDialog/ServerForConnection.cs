/*
 * Wraps a ConnectionNode as an editable row of server settings. The constructor copies the host,
 * port, URL and cluster node name, and DiscoveryCluster is set when the node names a cluster node.
 */
using System.ComponentModel;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog
{
    //подключенные серверы
    public class ServerForConnection
    {
        public string ConnectionName
        {
            // For example, server "srv" with cluster node "n1" gives "srv/n1". The empty setter
            // drops assigned values, so the name always stays derived.
            get => DiscoveryCluster ? ServerName + "/" + ClusterNodeName : ServerName;
            set { }
        }

        /// <summary>
        /// The port is edited as text through PortTypeConvertor, where 0 shows as blank.
        /// </summary>
        [TypeConverter(typeof(PortTypeConvertor))]
        public int Port { get; set; }

        public bool Main { get; set; }

        public bool DiscoveryCluster { get; set; }

        [Browsable(false)]
        public string ClusterNodeName { get; set; }

        [Browsable(false)]
        public string Url { get; private set; }

        [Browsable(false)]
        public string ServerName { get; set; }

        public ServerForConnection(DRAREREX.Framework.Utility.ConnectionNode node, bool main = false)
        {
            ServerName = node.HostName;
            Port = node.Port;
            Main = main;
            Url = node.Url;
            DiscoveryCluster = !string.IsNullOrEmpty(node.ClusterNodeName);
            ClusterNodeName = node.ClusterNodeName;
        }
    }
}
