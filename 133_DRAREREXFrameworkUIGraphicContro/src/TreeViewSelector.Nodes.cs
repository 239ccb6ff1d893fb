using System.Collections.Generic;
using System.Windows.Forms;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls
{
    /// <summary>
    /// The older selector's form: a caller's own tree of nodes (119 EventInitiatorFilterController) in place of the
    /// folders.
    /// </summary>
    public partial class TreeViewSelector
    {
        public TreeNode SelectedNode
        {
            get { return _treeView.SelectedNode; }
            set
            {
                bool changed = value != _treeView.SelectedNode;
                _treeView.SelectedNode = value;
                setSelectedFilterLabelText();
                if (changed)
                {
                    CallHelper.Call(SelectedNodeChanged, this, false);
                }
            }
        }

        /// <summary>
        /// Drops the folder subscription, if any, and shows the nodes, sized and expanded as the folders are.
        /// </summary>
        public void SetContent(List<TreeNode> rootNodes)
        {
            _cleanUp?.Dispose();
            _cleanUp = null;
            _treeView.Nodes.Clear();
            _treeView.Nodes.AddRange(rootNodes.ToArray());
            _treeViewControlAdapter.Size = getSize();
            _treeView.ExpandAll();
            setSelectedFilterLabelText();
        }
    }
}
