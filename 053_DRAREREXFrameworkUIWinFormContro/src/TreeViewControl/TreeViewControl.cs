/*
 * A user control holding one TreeView that fills its whole area. It exposes both that tree and
 * itself through the tree-view interface, so callers can work with the tree's nodes and host the
 * control.
 */
using System.ComponentModel;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.TreeViewControl;

namespace DRAREREX.Framework.UI.WinFormControls.TreeViewControl
{
    public class TreeViewControl : UserControl, ITreeViewControl
    {
        private IContainer components;
        private TreeView _treeView;

        public TreeViewControl()
        {
            InitializeComponent();
        }

        public TreeView TreeView
        {
            get { return _treeView; }
        }

        public Control Control
        {
            get { return this; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The tree is docked to fill, so it resizes with the control.
        /// </summary>
        private void InitializeComponent()
        {
            _treeView = new TreeView();
            SuspendLayout();
            // 
            // _treeView
            // 
            _treeView.Dock = DockStyle.Fill;
            _treeView.Location = new System.Drawing.Point(0, 0);
            _treeView.Name = "_treeView";
            _treeView.Size = new System.Drawing.Size(150, 150);
            _treeView.TabIndex = 0;
            // 
            // TreeViewControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(_treeView);
            Name = "TreeViewControl";
            ResumeLayout(false);
        }
    }
}
