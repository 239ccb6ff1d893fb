/*
 * Contract for a control initialized from a tree node that exposes its search box and selected
 * tree nodes, and raises SelectedNodesChanged.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog
{
    public interface ISameCameraCollectionControl
    {
        event System.EventHandler SelectedNodesChanged;

        TextBox SearchBox { get; }
        IEnumerable<TreeNode> SelectedNodes { get; }

        void Initialize(TreeNode node);
    }
}
