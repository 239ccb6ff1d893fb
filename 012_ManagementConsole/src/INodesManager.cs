/*
 * Contract for a Windows Forms tree of host nodes grouped by domain: creating, finding, removing
 * and moving them, and showing their started, stopped or alien state.
 */
namespace ManagementConsole
{
	using System.Windows.Forms;

	interface INodesManager
	{
		void Reset(string domainName);
		TreeNode CreateHostNode(string hostName);
		void RemoveHostNode(TreeNode hostNode);
		void ShowStartedHostNode(TreeNode hostNode);
		void ShowStoppedHostNode(TreeNode hostNode);
		void ShowAlienHostNode(TreeNode hostNode);
		TreeNode FindHostNode(string hostName);	
		string GetDomainNameByHostNode(TreeNode hostNode);
		void AddHostNodeToDomain(string domainName, TreeNode hostNode);
	};

}
