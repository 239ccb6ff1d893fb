/*
 * Wraps a ConnectionNode for display in a property grid, showing the server name, port and a
 * cluster flag and hiding the raw host, node and URL values.
 */
using System.ComponentModel;
using DRAREREX.Framework.Utility;
namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog
{
	public class ServerForPreferedConnection
	{

		#region Properties

		public string ConnectionName
		{
			get
			{
				// With ServerName "srv" and ClusterNodeName "n1" and the cluster flag set, this
				// yields "srv/n1".
				if ( !this.DiscoveryCluster )
				{
					return this.ServerName;
				}
				else
				{
					return this.ServerName + @"/" + this.ClusterNodeName;
				}
			}
			// Assignments are discarded, so the name always reflects ServerName, ClusterNodeName
			// and DiscoveryCluster.
			set { }
		}
				
		[TypeConverter( typeof( PortTypeConvertor ) )]
		public int Port
		{
			get;
			set;
		}

		public bool DiscoveryCluster
		{
			get;
			set;
		}

		[Browsable( false )]
		public string ClusterNodeName { get; set; }

		[Browsable( false )]
		public string Url { get; private set; }

		[Browsable( false )]
		public string ServerName { get; set; }

		#endregion Properties
		
		public ServerForPreferedConnection( ConnectionNode node )
		{
			this.ServerName = node.HostName;
			this.Port = node.Port;
			this.Url = node.Url;
			// The cluster flag is true only when the node carries a non-empty cluster node name.
			this.DiscoveryCluster = !string.IsNullOrEmpty( node.ClusterNodeName );
			this.ClusterNodeName = node.ClusterNodeName;
		}
	}
}
