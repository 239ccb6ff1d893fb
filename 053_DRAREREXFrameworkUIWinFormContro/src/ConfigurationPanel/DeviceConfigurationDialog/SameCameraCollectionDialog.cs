/*
 * A check-box tree of nodes sits under a search box, and the dialog keeps a list of checked nodes
 * that survives each time the tree is rebuilt. Initialize replaces the tree with one root and
 * re-checks any new node whose Tag is the same object as a listed node's Tag. A user check goes
 * through treeView_AfterCheck into selectTreeNodeFor. That call spreads the state down to all
 * descendants and up through updateParent, keeps the list in step, and then raises
 * SelectedNodesChanged.
 */
namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Forms;
    using DRAREREX.Framework.Utility;
    using DRAREREX.Framework.UI.WinFormControls.TreeViewControl;
    using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;

    public class SameCameraCollectionDialog : Form, ISameCameraCollectionControl
    {
        public event EventHandler SelectedNodesChanged;
        /// <summary>
        /// Nodes are matched by Tag reference, not by node instance, so entries may belong to a
        /// tree that has since been replaced.
        /// </summary>
        private IList<TreeNode> _selectedNodes;
        
        public SameCameraCollectionDialog()
        {
            InitializeComponent();
            _selectedNodes = new List<TreeNode>();
        }

        public TextBox SearchBox
        {
            get
            {
                return _searchBox;
            }
        }

        public IEnumerable<TreeNode> SelectedNodes
        {
            get { return _selectedNodes; }
        }

        public void Clear()
        {
            _treeView.Nodes.Clear();
            _selectedNodes.Clear();
            _searchBox.Text = string.Empty;
            // The event is raised even when the tree and list were already empty.
            onSelectedNodesChanged();
        }

        /// <summary>
        /// Walks depth-first and returns an array holding only the first node whose Tag is the same
        /// object as search.Tag, or an empty array if there is none.
        /// </summary>
        private TreeNode[] findNode(TreeNodeCollection tree, TreeNode search)
        {
            foreach (TreeNode n in tree)
            {
                if (n.Tag == search.Tag)
                {
                    return new TreeNode[] { n };
                }

                TreeNode[] results = findNode(n.Nodes, search);
                if (results.Length > 0)
                    return results;
            }

            return new TreeNode[] { };
        }
        
        private void updateChecked()
        {
            // ToList takes a snapshot, because selectTreeNodeFor can replace or extend
            // _selectedNodes during the loop.
            _selectedNodes.ToList().ForEach(o =>
            {
                findNode(_treeView.Nodes, o).ForEach(oo =>
                {
                    selectTreeNodeFor(oo, oo.Checked = true);
                });
            });
        }

        public void Initialize(TreeNode node)
        {
            _treeView.BeginUpdate();
            _treeView.Nodes.Clear();
            _treeView.Nodes.Add(node);
            _treeView.EndUpdate();
            _treeView.ExpandAll();
            // Must run after the new root is added, since findNode only searches the current tree.
            updateChecked();
        }

        private void selectTreeNodeForSelected(Boolean checkedValue)
        {
            foreach (TreeNode node in _treeView.SelectedNodes)
            {
                selectTreeNodeFor(node, checkedValue);
            }
        }

        private void selectTreeNodeFor(TreeNode node, Boolean checkedValue)
        {
            // Setting Checked raises AfterCheck, so the handler is detached to keep
            // treeView_AfterCheck from re-entering for each cascaded node.
            _treeView.AfterCheck -= treeView_AfterCheck;
            node.Checked = checkedValue;
            _treeView.AfterCheck += treeView_AfterCheck;

            if (checkedValue)
            {
                // Duplicates by Tag are skipped, so the node from the older tree stays in the
                // list.
                if (!_selectedNodes.Any(o => o.Tag == node.Tag))
                    _selectedNodes.Add(node);
            }
            else
            {
                // Removes every entry with this Tag by building a new list instead of removing
                // items in place.
                _selectedNodes = _selectedNodes.Where(o => o.Tag != node.Tag).ToList();
            }

            foreach (TreeNode childNode in node.Nodes)
            {
                selectTreeNodeFor(childNode, checkedValue);
            }

            updateParent(node, checkedValue);
        }

        private void updateParent(TreeNode node, Boolean checkedValue)
        {
            // Stops climbing once a parent already holds the value, because its ancestors were
            // settled earlier.
            if (node.Parent == null || node.Parent.Checked == checkedValue)
                return;

            // Example: parent P has children A and B, and A is checked. If B is unchecked, P stays
            // false. If B is then checked, both match and P becomes true.
            Boolean parentChecked = true;

            foreach (TreeNode n in node.Parent.Nodes)
            {
                if (n.Checked != checkedValue)
                    parentChecked = false;
            }

            _treeView.AfterCheck -= treeView_AfterCheck;            
            node.Parent.Checked = parentChecked ? checkedValue : false;
            _treeView.AfterCheck += treeView_AfterCheck;

            // An unchecked parent leaves the list, so a rebuilt tree does not check all its children
            // again. One checked through its children is not added: a rebuilt tree would check
            // children the user never checked (e.g. those a search had hidden).
            if (!node.Parent.Checked)
            {
                _selectedNodes = _selectedNodes.Where(o => o.Tag != node.Parent.Tag).ToList();
            }

            updateParent(node.Parent, checkedValue);
        }

        private void treeView_AfterCheck(Object sender, TreeViewEventArgs e)
        {
            // If the clicked node is part of a multi-selection, its new state is applied to every
            // selected node. Otherwise only the clicked node is changed.
            if (_treeView.SelectedNodes.Contains(e.Node))
            {
                foreach (TreeNode node in _treeView.SelectedNodes)
                {
                    selectTreeNodeFor(node, e.Node.Checked);
                }
            }
            else
            {
                selectTreeNodeFor(e.Node, e.Node.Checked);
            }

            onSelectedNodesChanged();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
     
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._searchBox = new System.Windows.Forms.TextBox();
            this._treeView = new TreeViewIgnoringDoubleClick();
            this.SuspendLayout();
            // 
            // _searchBox
            // 
            this._searchBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._searchBox.Location = new System.Drawing.Point(0, 1);
            this._searchBox.Margin = new System.Windows.Forms.Padding(0);
            this._searchBox.Name = "_searchBox";
            this._searchBox.Size = new System.Drawing.Size(280, 20);
            this._searchBox.TabIndex = 1;
            // 
            // _treeView
            // 
            this._treeView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._treeView.CheckBoxes = true;
            this._treeView.Location = new System.Drawing.Point(0, 20);
            this._treeView.Margin = new System.Windows.Forms.Padding(0);
            this._treeView.Name = "_treeView";
            this._treeView.Size = new System.Drawing.Size(280, 272);
            this._treeView.TabIndex = 2;
            this._treeView.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterCheck);
            // 
            // SameCameraCollectionDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(280, 293);
            this.Controls.Add(this._treeView);
            this.Controls.Add(this._searchBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SameCameraCollectionDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        /// <summary>
        /// The handler is copied to a local first so that an unsubscribe between the null check and
        /// the call cannot cause a null call.
        /// </summary>
        private void onSelectedNodesChanged()
        {
            var handler = SelectedNodesChanged;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        private IContainer components;
        private TextBox _searchBox;
        private TreeViewIgnoringDoubleClick _treeView;
    }
}
