/*
 * Pairs a virtual list view with a custom vertical scroll bar that lives beside it in the parent
 * container. The bar is built hidden in InitializeComponent. Once the list gets a parent, the bar
 * is added to that parent and kept at the parent's height as the parent resizes or gains and loses
 * children. The bar and the list are then handed to a controller.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.WinFormControls.CustomScrollBar;
using DRAREREX.Framework.UI.WinFormControls.CustomScrollBar.CustomScrollBarController;

namespace DRAREREX.Framework.UI.WinFormControls.ListView
{

    public class VirtualListViewWithCustomScrollBar : VirtualListView
    {
        private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<VirtualListViewWithCustomScrollBar>();

        #region IDisposable members

        private System.ComponentModel.IContainer components;
        private CustomScrollBar.CustomScrollBar _vertical;
        private VirtualListViewCustomScrollBarController _scrollhelper;
        #endregion
        public VirtualListViewWithCustomScrollBar()
        {
            InitializeComponent();
            ParentChanged += parent_Changed;
        }
        
        private void parent_Changed(object sender, EventArgs e)
        {
            // A null parent means the list was just removed from its container, so there is
            // nothing to attach to.
            if (Parent == null) return;

            Parent.ControlAdded += parent_Updated;
            Parent.ControlRemoved += parent_Updated;
            Parent.SizeChanged += parent_Updated;

            Parent.Controls.Add(_vertical);
            // Moving the bar to the list's current child index pushes the list back by one, so the
            // bar sits in front of it in z-order.
            Parent.Controls.SetChildIndex(_vertical, Parent.Controls.GetChildIndex(this));

            _vertical.Height = Parent.Height;
            _scrollhelper = new VirtualListViewCustomScrollBarController(_vertical, this, true);
        }

        private void parent_Updated(object sender, EventArgs e)
        {
            if (Parent == null) return;
            _vertical.Height = Parent.Height;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            _vertical = new CustomScrollBar.CustomScrollBar();
            this.SuspendLayout();            
            _vertical.LargeChange = 10;
            _vertical.Location = new System.Drawing.Point(0, 0);
            _vertical.Minimum = 0;
            _vertical.Visible = false;
            _vertical.MouseWheelBarPartitions = 10;
            _vertical.Name = "_vertical";
            _vertical.BarOrientation = Orientation.Vertical;
            _vertical.TabIndex = 0;
            this.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
