using System.Collections.Generic;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.TreeView
{
	/// <summary>
	/// Object tree that a search panel walks: its nodes, the selected node and the nodes marked as
	/// found.
	/// </summary>
	public interface IObjectiveTreeViewWithSearch
	{
		event TreeViewEventHandler TreeViewAfterSelect;

		/// <summary>
		/// The top-level nodes of the tree.
		/// </summary>
		IEnumerable<TreeNode> Nodes { get; }

		/// <summary>
		/// The children of node, or the top-level nodes when node is null.
		/// </summary>
		TreeNodeCollection GetNodes(TreeNode node);

		TreeNode SelectTreeNode { get; set; }

		/// <summary>
		/// Marks the found nodes so that they are drawn with the search text highlighted.
		/// </summary>
		void SetTaggedNodes(IList<TreeNode> nodes);

		void ClearSelectedNodes();

		void FocusTreeView();

		void EnsureVisible(TreeNode node);
	}
}
