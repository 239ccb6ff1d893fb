/*
 * Decides which tree nodes may join a multi-selection. Ctrl-selection requires both nodes to hold
 * detector-type displayable objects, while Shift-selection is handed to a same-parent policy.
 */
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.TreeView;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DetectorsConfigurationDialog
{
	public class DetectorMultiSelectionPolicy : IMultiSelectionPolicy
	{
		public bool AllowCtrlSelection( TreeNode selectingNode, TreeNode selectedNode )
		{
			// A null node, a null Tag, or a Tag that is not a displayable object makes the result
			// false.
			var selectedDisplayableObject = selectedNode?.Tag as IDisplayableObject;
			var selectingDisplayableObject = selectingNode?.Tag as IDisplayableObject;
			return ( selectedDisplayableObject?.Type == DisplayableObjectType.Detector ) &&
			       ( selectingDisplayableObject?.Type == DisplayableObjectType.Detector );
		}

		public bool AllowShiftSelection( TreeNode selectingNode, TreeNode selectedNode )
		{
			return _baseMultiSelectionPolicy.AllowShiftSelection( selectingNode, selectedNode );
		}

		private readonly IMultiSelectionPolicy _baseMultiSelectionPolicy = new SameParentMultiSelectionPolicy();
	}
}
