/*
 * Holds the item types shown by the host selector combo box, plus a set of helper states that
 * update host nodes in a tree through INodesManager. HostIndicator and DomainIndicator return
 * their host or domain name from ToString, which the combo box uses as item text. Each
 * domain-level state handles one kind of host report: it checks whether the host's node exists,
 * then hands off to HostNodeExistsState or HostNodeNotExistsState. Those two end in
 * HostNodeShowerState, which sets how the node looks. Each state holds only the shared manager and
 * is created anew for each update.
 */
using System.Windows.Forms;
using garvito.ru.InfraServer;

namespace ManagementConsole {
	internal class HostIndicator {
		private string m_domainName;
		private string m_hostName;
		
		public HostIndicator(string domainName, string hostName) {
			m_domainName = domainName;
			m_hostName = hostName;
		}
		
		/// <summary>
		/// The combo box uses this as item text, so host mode shows the bare host name and
		/// DrawItemHandler adds the domain next to it.
		/// </summary>
		public override string ToString() {
			return m_hostName;
		}
		
		public string HostName {
			get {
				return m_hostName;
			}
		}
		
		public string DomainName {
			get {
				return m_domainName;
			}
		}
	}
	
	internal class DomainIndicator {
		private string m_domainName;
		
		public DomainIndicator(string domainName) {
			m_domainName = domainName;
		}
		
		public override string ToString() {
			return m_domainName;
		}

		public string DomainName {
			get {
				return m_domainName;
			}
		}
	}
	
	/// <summary>
	/// Base for the update states; it only carries the nodes manager, which subclasses reach
	/// through NodesManager.
	/// </summary>
	internal class HostState {
		private INodesManager m_nodesManager;
		
		public HostState(INodesManager nodesManager) {
			m_nodesManager = nodesManager;
		}
		
		protected INodesManager NodesManager {
			get {
				return m_nodesManager;
			}
		}
	}
	
	internal class LocalHostState : HostState {
		public LocalHostState(INodesManager nodesManager) : base(nodesManager) {
		}
		
		/// <summary>
		/// If the node exists, a stopped host, or a host now reported under a different domain,
		/// calls Reset for the reported domain before the node is reconciled; if not, a new node is
		/// created.
		/// </summary>
		public void Update(string domainName, string hostName, EHostState hostState) {
			TreeNode oldHostNode = NodesManager.FindHostNode(hostName);
			if (oldHostNode != null) {
				if (hostState == EHostState.HOST_STOPPED) {
					NodesManager.Reset(domainName);
				}
				// check whether node belongs to domain which current node exists in
				string oldDomainName = NodesManager.GetDomainNameByHostNode(oldHostNode);
				if (oldDomainName != domainName) {
					NodesManager.Reset(domainName);
				}
				
				HostNodeExistsState st = new HostNodeExistsState(NodesManager);
				st.Update(oldHostNode, domainName, hostName, hostState);
			} else {
				// add new host node to the specified domain
				HostNodeNotExistsState st = new HostNodeNotExistsState(NodesManager);
				st.Update(domainName, hostName, hostState);
			}
		}
	}
	
	internal class DomainParticipantState : HostState {
		public DomainParticipantState(INodesManager nodesManager) : base(nodesManager) {
		}
		
		/// <summary>
		/// Same as LocalHostState.Update but without the Reset calls: the existing node is
		/// reconciled or a new one is created.
		/// </summary>
		public void Update(string domainName, string hostName, EHostState hostState) {
			TreeNode oldHostNode = NodesManager.FindHostNode(hostName);
			if (oldHostNode != null) {
				HostNodeExistsState st = new HostNodeExistsState(NodesManager);
				st.Update(oldHostNode, domainName, hostName, hostState);
			} else {
				HostNodeNotExistsState st = new HostNodeNotExistsState(NodesManager);
				st.Update(domainName, hostName, hostState);
			}
		}
	}
	
	internal class AlienHostState : HostState {
		public AlienHostState(INodesManager nodesManager) : base(nodesManager) {
		}
		
		/// <summary>
		/// An alien host only loses its node; no node is created when none exists.
		/// </summary>
		public void Update(string domainName, string hostName, EHostState hostState) {
			TreeNode oldHostNode = NodesManager.FindHostNode(hostName);
			if (oldHostNode != null) {
				NodesManager.RemoveHostNode(oldHostNode);
			}
		}
	}
	
	internal class FreeHostState : HostState {
		public FreeHostState(INodesManager nodesManager) : base(nodesManager) {
		}
		
		/// <summary>
		/// Free hosts are passed on with an empty domain name. A stopped host loses its node, and a
		/// stopped host without a node gets none, so a stopped free host never stays in the tree.
		/// </summary>
		public void Update(string hostName, EHostState hostState) {
			TreeNode oldHostNode = NodesManager.FindHostNode(hostName);
			if (oldHostNode != null) {
				if (hostState == EHostState.HOST_STOPPED) {
					NodesManager.RemoveHostNode(oldHostNode);
				} else {
					HostNodeExistsState st = new HostNodeExistsState(NodesManager);
					st.Update(oldHostNode, "", hostName, hostState);
				}
			} else {
				// create new host node under free hosts node (with empty domain name)
				if (hostState != EHostState.HOST_STOPPED) {
					HostNodeNotExistsState st = new HostNodeNotExistsState(NodesManager);
					st.Update("", hostName, hostState);
				}
			}
		}
	}
	
	internal class HostNodeNotExistsState : HostState {
		public HostNodeNotExistsState(INodesManager nodesManager) : base(nodesManager) {
		}

		/// <summary>
		/// Creates the node, attaches it to the domain, and then sets its look through
		/// HostNodeShowerState.
		/// </summary>
		public void Update(string domainName, string hostName, EHostState hostState) {
			TreeNode hostNode = null;
			hostNode = NodesManager.CreateHostNode(hostName);
			
			NodesManager.AddHostNodeToDomain(domainName, hostNode);
			
			HostNodeShowerState st = new HostNodeShowerState(NodesManager);
			st.Update(hostNode, hostState);
		}
	}
	
	internal class HostNodeExistsState : HostState {
		public HostNodeExistsState(INodesManager nodesManager) : base(nodesManager) {
		}

		public void Update(TreeNode oldHostNode, string domainName, string hostName, EHostState hostState) {
			TreeNode hostNode = oldHostNode;
			
			// A node found under another domain is removed and recreated under the reported one
			// rather than moved; otherwise only its look is updated.
			string oldDomainName = NodesManager.GetDomainNameByHostNode(hostNode);
			if (oldDomainName != domainName) {
				NodesManager.RemoveHostNode(hostNode);
				
				HostNodeNotExistsState st = new HostNodeNotExistsState(NodesManager);
				st.Update(domainName, hostName, hostState);
			} else {
				HostNodeShowerState st = new HostNodeShowerState(NodesManager);
				st.Update(hostNode, hostState);
			}
		}
	}
	
	internal class HostNodeShowerState : HostState {
		public HostNodeShowerState(INodesManager nodesManager) : base(nodesManager) {
		}

		public void Update(TreeNode hostNode, EHostState hostState) {
			// STARTED shows as started, STOPPED and CRASHED as stopped, FORBIDDEN and ALIEN as
			// alien; any other state leaves the node as it is.
			switch (hostState) {
			case EHostState.HOST_STARTED:
				NodesManager.ShowStartedHostNode(hostNode);
				break;
			case EHostState.HOST_STOPPED:
			case EHostState.HOST_CRASHED:
				NodesManager.ShowStoppedHostNode(hostNode);
				break;
			case EHostState.HOST_FORBIDDEN:
			case EHostState.HOST_ALIEN:
				NodesManager.ShowAlienHostNode(hostNode);
				break;
			}
		}
	}
}
