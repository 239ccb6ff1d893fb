using System.Windows.Forms;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.TreeView
{
	/// <summary>
	/// Decides whether a node may join the selection of a multi-selection tree with Ctrl or Shift
	/// held, given the node selected now.
	/// </summary>
	public interface IMultiSelectionPolicy
	{
		bool AllowCtrlSelection(TreeNode selectingNode, TreeNode selectedNode);

		bool AllowShiftSelection(TreeNode selectingNode, TreeNode selectedNode);
	}
}
