using System.Collections.Generic;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.TreeView
{
	/// <summary>
	/// Tree whose nodes can be selected several at a time with Ctrl or Shift, as the policy allows.
	/// </summary>
	public interface IMultiSelectionTreeView
	{
		bool MultiSelect { get; set; }

		IMultiSelectionPolicy MultiSelectionPolicy { get; set; }

		/// <summary>
		/// MultiSelect while the last selection was made with Ctrl or Shift; Single otherwise.
		/// </summary>
		MultiSelectionTreeViewAction SelectAction { get; }

		IEnumerable<TreeNode> SelectedNodes { get; }
	}
}
