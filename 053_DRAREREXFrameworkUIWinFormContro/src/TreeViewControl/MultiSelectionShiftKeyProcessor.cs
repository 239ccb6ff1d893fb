/*
 * Handles Shift-click range selection for the multi-selection tree. Before a select, it cancels
 * when there is no current node, the policy refuses, or the node is already selected. Otherwise it
 * resets the collection to its start node. After the select, it adds the siblings from the start
 * node to the clicked node and marks the clicked node as the collection's selected node.
 */
using System.Windows.Forms;

using DRAREREX.Framework.UI.Contracts.WinFormsControls;


namespace DRAREREX.Framework.UI.WinFormControls.TreeViewControl
{
	internal sealed class MultiSelectionShiftKeyProcessor : IMultiSelectionTreeViewKeyProcessor
	{
		private readonly MultiSelectionTreeView _treeView;

		public MultiSelectionShiftKeyProcessor(MultiSelectionTreeView treeView)
		{
			_treeView = treeView;
		}

		public void ProcessBeforeSelectAction(TreeViewCancelEventArgs e, SelectedTreeNodeCollection selectedNodes)
		{
			if (_treeView.SelectedNode == null || (_treeView.MultiSelectionPolicy != null && !_treeView.MultiSelectionPolicy.AllowShiftSelection(e.Node, _treeView.SelectedNode)))
			{
				e.Cancel = true;
				return;
			}

			if (selectedNodes.IsEmpty)
			{
				selectedNodes.Add(_treeView.SelectedNode);
				return;
			}

			if (selectedNodes.Contains(e.Node))
			{
				e.Cancel = true;
				return;
			}

			var startNode = selectedNodes.StartedNode;
			selectedNodes.Clear();
			if (startNode != null)
				selectedNodes.Add(startNode);
		}

		public void ProcessAfterSelectAction(TreeViewEventArgs e, SelectedTreeNodeCollection selectedNodes)
		{
			var nodes = _treeView.SelectedNode.Parent == null
							? _treeView.Nodes
							: _treeView.SelectedNode.Parent.Nodes;
			// Order comes from the indexes among the siblings of the tree's selected node. For
			// example, with the start node at index 4 and a click at index 1, the walk runs from
			// the clicked node to the start node.
			if (nodes.IndexOf(e.Node) > nodes.IndexOf(selectedNodes.StartedNode))
			{
				selectNodesRange(selectedNodes, selectedNodes.StartedNode, e.Node);
			}
			else
			{
				selectNodesRange(selectedNodes, e.Node, selectedNodes.StartedNode);
			}

			selectedNodes.SelectedNode = e.Node;
		}

		public bool IsMultiSelectionAction
		{
			get { return true; }
		}

		private void selectNodesRange(SelectedTreeNodeCollection selectedNodes, TreeNode beginNode, TreeNode endNode)
		{
			var currentNode = beginNode;
			// Follows NextNode from beginNode. If endNode is never met, the walk stops after the
			// last sibling, and endNode is still added afterwards.
			do
			{
				selectedNodes.Add(currentNode);
				currentNode = currentNode.NextNode;
			} while (currentNode != null && currentNode != endNode);

			selectedNodes.Add(endNode);
			_treeView.Invalidate();
		}
	}
}
