using System.Windows.Forms;

namespace DRAREREX.Framework.UI.WinFormControls.TreeViewControl
{
	/// <summary>
	/// What a selection click does to the tree's selected nodes, by the modifier key held (none, Ctrl or Shift).
	/// </summary>
	internal interface IMultiSelectionTreeViewKeyProcessor
	{
		void ProcessBeforeSelectAction(TreeViewCancelEventArgs e, SelectedTreeNodeCollection selectedNodes);

		void ProcessAfterSelectAction(TreeViewEventArgs e, SelectedTreeNodeCollection selectedNodes);

		/// <summary>
		/// True when the click adds to the selection rather than replacing it.
		/// </summary>
		bool IsMultiSelectionAction { get; }
	}
}
