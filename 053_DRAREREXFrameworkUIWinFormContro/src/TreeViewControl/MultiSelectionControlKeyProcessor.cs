/*
 * Handles Ctrl-click selection for the multi-selection tree. Before a select, it cancels when the
 * tree has no selected node or the policy refuses, and seeds an empty collection with the current
 * node. After a select, it toggles the clicked node in or out of the collection.
 */
using System.Linq;
using System.Windows.Forms;

using DRAREREX.Framework.UI.Contracts.WinFormsControls;


namespace DRAREREX.Framework.UI.WinFormControls.TreeViewControl
{
	internal sealed class MultiSelectionControlKeyProcessor : IMultiSelectionTreeViewKeyProcessor
	{
		private readonly MultiSelectionTreeView _treeView;

		public MultiSelectionControlKeyProcessor(MultiSelectionTreeView treeView)
		{
			_treeView = treeView;
		}

		public void ProcessBeforeSelectAction(TreeViewCancelEventArgs e, SelectedTreeNodeCollection selectedNodes)
		{
			if (_treeView.SelectedNode == null || (_treeView.MultiSelectionPolicy != null && !_treeView.MultiSelectionPolicy.AllowCtrlSelection(e.Node, _treeView.SelectedNode)))
			{
				e.Cancel = true;
				return;
			}

			if (selectedNodes.IsEmpty)
			{
				selectedNodes.Add(_treeView.SelectedNode);
			}
		}

		public void ProcessAfterSelectAction(TreeViewEventArgs e, SelectedTreeNodeCollection selectedNodes)
		{
			if (selectedNodes.Contains(e.Node))
			{
				// With fewer than two nodes selected, clicking a selected node leaves it selected,
				// so the collection never becomes empty.
				if (selectedNodes.Nodes.Count() < 2)
				{
					return;
				}

				selectedNodes.Remove(e.Node);
				return;
			}

			selectedNodes.Add(e.Node);
		}

		public bool IsMultiSelectionAction
		{
			get { return true; }
		}
	}
}
