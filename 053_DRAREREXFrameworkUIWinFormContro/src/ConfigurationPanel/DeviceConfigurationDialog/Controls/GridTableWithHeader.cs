/*
 * A user control that shows a colored header strip, with a title on the left and a link on the
 * right, above a grid that fills the remaining space. Callers set the title and link texts,
 * subscribe to LinkClick, and hand a DataTable or the waiting state straight through to the inner
 * grid. The link color is taken from the OEM tuning when the control loads, not in the designer
 * code.
 */
using System;
using DRAREREX.Framework.UI.OEM;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Portability;
using Label = DRAREREX.Framework.UI.WinFormControls.HeaderLabel3D;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog.Controls
{
	public class GridTableWithHeader : System.Windows.Forms.UserControl
	{
		private System.ComponentModel.IContainer components;
		private DataGridViewControls.DataGridViewWithLoadingLabel _gridView;
		private Label _title;
		private HeaderPanel _titlePanel;
		private System.Windows.Forms.LinkLabel _link;
		private System.Windows.Forms.ToolTip toolTip;

		public GridTableWithHeader()
		{
			InitializeComponent();
			// The Load handler applies the OEM link color; Dispose detaches it again.
			this.Load += GridTableWithHeader_Load;
		}

		private void GridTableWithHeader_Load(object sender, EventArgs e)
		{
			_link.LinkColor = OemUiTuning.HeaderTextColor;
		}

		#region event

		public event EventHandler LinkClick;

	    #endregion

        #region properties

		public string Title
		{
			get { return _title.Text; }
			set { _title.Text = value; }
		}

		public string LinkLabel
		{
			get { return _link.Text; }
			set
			{
				_link.Text = value;
			    if (PortabilityUtils.IsRunUnderUnix)
			    {
			        //on mono the title sometimes hides the link's text, so a non-breaking space is appended
                    _link.Text += "\u00A0";
			    }
			}
		}

		public void SetLinkToolTip(string text)
		{
			toolTip.SetToolTip(_link, text);
		}

		/// <summary>
		/// Returned as DataGridViewWithCustomScrollBar although the field is a
		/// DataGridViewWithLoadingLabel, so callers see the grid only through that type.
		/// </summary>
		public DataGridViewControls.DataGridViewWithCustomScrollBar GridView
		{
		    get { return _gridView; }
		}

        #endregion
        
        #region methods

        #region public void SetWaitingForDataState()

		public void SetWaitingForDataState()
		{
			_gridView.SetWaitingForDataState();
		}

		#endregion

		#region public void SetDataAndRestoreColumns(Data.DataTable table)

		public void SetDataAndRestoreColumns(System.Data.DataTable table)
		{
			_gridView.SetDataAndRestoreColumns(table);
		}

		#endregion
        
        #endregion


	    #region Event Handler

		private void link_Click(object sender, EventArgs e)
		{
			// Relays the inner link's Click through LinkClick, passing this control instead of the
			// LinkLabel that sent the click.
			CallHelper.Call(LinkClick, this);
		}

		
		#endregion
        
        #region protected override void Dispose()

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			// Pairs with the Load subscription made in the constructor.
			this.Load -= GridTableWithHeader_Load;
			base.Dispose(disposing);
		}

		#endregion

		#region Component Designer
		/// <summary>
		/// _titlePanel is added to Controls after _gridView, so it is docked first and takes the
		/// top, with at least 26 pixels of height. The Fill-docked grid then takes the space left
		/// below it.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
            this.toolTip = new System.Windows.Forms.ToolTip(components);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			_gridView = new DataGridViewControls.DataGridViewWithLoadingLabel();
			_link = new System.Windows.Forms.LinkLabel();
			_title = new Label(this.components);
			_titlePanel = new DRAREREX.Framework.UI.WinFormControls.HeaderPanel();
			((System.ComponentModel.ISupportInitialize)(_gridView)).BeginInit();
			this.SuspendLayout();
			// 
			// _link
			// 
			this._link.Name = "_link";
			this._link.AutoSize = true;
		    this._link.TabIndex = 3;
			this._link.TabStop = true;
			this._link.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this._link.Click += new System.EventHandler(this.link_Click);
			this._link.Dock = System.Windows.Forms.DockStyle.Right;
			// 
			// _gridView
			// 
			this._gridView.AllowUserToAddRows = false;
			this._gridView.AllowUserToDeleteRows = false;
			this._gridView.AllowUserToResizeRows = false;
		    this._gridView.Dock = System.Windows.Forms.DockStyle.Fill;
		    this._gridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this._gridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this._gridView.Location = new System.Drawing.Point(0, 26);
			this._gridView.Name = "_gridView";
			this._gridView.RowHeadersVisible = false;
			this._gridView.Size = new System.Drawing.Size(908, 544);
			this._gridView.TabIndex = 4;
			// 
			// _title
			// 
			this._title.AutoSize = true;
			this._title.ForeColor = System.Drawing.Color.White;
			this._title.Name = "_title";
			this._title.TabIndex = 2;
			this._title.Dock = System.Windows.Forms.DockStyle.Left;
			this._title.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _titlePanel
            // 
            this._titlePanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(150)))), ((int)(((byte)(138)))), ((int)(((byte)(213)))));
            this._titlePanel.Padding = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this._titlePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this._titlePanel.AutoSize = true;
            this._titlePanel.MinimumSize = new System.Drawing.Size(0, 26);
		    this._titlePanel.Controls.Add(this._title);
			this._titlePanel.Controls.Add(this._link);
			// 
			// GridTableWithHeader
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._gridView);
			this.Controls.Add(this._titlePanel);
			this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.ForeColor = System.Drawing.Color.White;
			this.Name = "GridTableWithHeader";
			this.Size = new System.Drawing.Size(908, 570);
			((System.ComponentModel.ISupportInitialize)(_gridView)).EndInit();
			this.ResumeLayout(false);
		    this.PerformLayout();
		}
        
		#endregion
	}
}
