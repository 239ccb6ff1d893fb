using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.WinFormControls.CustomScrollBar.CustomScrollBarController;
using DRAREREX.Framework.Utility.Portability;


namespace DRAREREX.Framework.UI.WinFormControls.TreeViewControl
{
	/// <summary>
	/// Implements <see cref="TreeView"/> control with custom vertical <see cref="CustomScrollBar"/>
	/// </summary>
	public class TreeViewWithCustomScrollBar : TreeView
	{
		private TreeViewWithCustomScrollBarController _scrollhelper;
		private System.ComponentModel.IContainer components;
		private CustomScrollBar.CustomScrollBar _vertical;
		private static readonly ILogger Log = BaseUtils.Logging.Log.WithContext<TreeViewWithCustomScrollBar>();

		/// <summary>
		/// Constructor - set <see cref="ControlStyles.AllPaintingInWmPaint"/> and
		/// <see cref="ControlStyles.OptimizedDoubleBuffer"/> styles to reduce flicker during drawing thumb and track.
		/// </summary>
		public TreeViewWithCustomScrollBar() : base()
		{
			InitializeComponent();
			// The bar reads and sets the tree's native scroll state through user32, which Unix lacks:
			// there the tree keeps its own scroll bar.
			if (!PortabilityUtils.IsRunUnderUnix)
			{
				ParentChanged += new EventHandler(parent_Changed);
			}
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
			// Applies the new styles to the window even if its handle already exists.
			UpdateStyles();
		}
		

		private void parent_Changed(object sender, EventArgs e)
		{
			// This runs on removal from a parent too. With no parent there is nothing to attach
			// the bar to.
			if (Parent == null)
			{
				return;
			}

			// Adding or removing a child on the parent, or resizing it, resets the bar's height to
			// the parent's.
			Parent.ControlAdded += new ControlEventHandler(parent_Updated);
			Parent.ControlRemoved += new ControlEventHandler(parent_Updated);
			Parent.SizeChanged += new EventHandler(parent_Updated);

			// Add custom vertical scroll bar to the control's parent.
			Parent.Controls.Add(_vertical);
			// Set zero z-index
			Parent.Controls.SetChildIndex(_vertical, 0);

			// The bar spans the parent's full height, not the tree's.
			_vertical.Height = Parent.Height;

			// A new controller is built for each new parent, after the bar has been placed and
			// sized.
			_scrollhelper = new TreeViewWithCustomScrollBarController(_vertical, this, true);
		}

		private void parent_Updated(object sender, EventArgs e)
		{
			_vertical.Height = Parent.Height;
		}
		
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{	
			if (disposing && (components != null))
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}
		

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			_vertical = new CustomScrollBar.CustomScrollBar();
			SuspendLayout();
			//
			// _vertical
			//
			_vertical.LargeChange = 10;
			_vertical.Location = new Point(0, 0);
			_vertical.Minimum = 0;
			_vertical.MouseWheelBarPartitions = 10;
			_vertical.Name = "_vertical";
			_vertical.BarOrientation = Orientation.Vertical;
			_vertical.TabIndex = 0;
			_vertical.Visible = false;

			ResumeLayout(false);
			#endregion
		}
	}
}
