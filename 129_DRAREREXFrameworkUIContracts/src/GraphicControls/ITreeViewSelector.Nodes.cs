namespace DRAREREX.Framework.UI.Contracts.GraphicControls
{
    using global::System.Collections.Generic;
    using global::System.Windows.Forms;

    /// <summary>
    /// The older selector's form (119 EventInitiatorFilterController): a tree of nodes its caller builds, rather than
    /// folders.
    /// </summary>
    public partial interface ITreeViewSelector
    {
        /// <summary>
        /// Gets or sets the selected node.
        /// </summary>
        TreeNode SelectedNode { get; set; }

        /// <summary>
        /// Shows the given root nodes in place of the tree's content.
        /// </summary>
        void SetContent(List<TreeNode> rootNodes);
    }
}
