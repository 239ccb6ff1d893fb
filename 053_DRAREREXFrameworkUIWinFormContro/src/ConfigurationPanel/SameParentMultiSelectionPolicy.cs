/*
 * Multi-selection rule for the configuration tree that allows Ctrl and Shift selection only
 * between nodes with the same parent. Two top-level nodes both have a null Parent and so qualify.
 */
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.TreeView;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel
{
    public class SameParentMultiSelectionPolicy : IMultiSelectionPolicy
    {
        public bool AllowCtrlSelection(TreeNode selectingNode, TreeNode selectedNode)
        {
            return selectingNode.Parent == selectedNode.Parent;
        }

        public bool AllowShiftSelection(TreeNode selectingNode, TreeNode selectedNode)
        {
            return selectingNode.Parent == selectedNode.Parent;
        }
    }
}
