namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog.Controls
{
  using System.ComponentModel;
  using System.Drawing;
  using System.Windows.Forms;
  using DRAREREX.Framework.UI.GraphicControls;

  partial class CamerasPropertiesTable
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private IContainer components = null;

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

    private void InitializeComponent()
    {
      this._findCameras = new LinkLabel();
      this._gridView = new DataGridView();
      this._checkAll = new Label();
      this._titlePanel = new Panel();

      ((System.ComponentModel.ISupportInitialize)(this._gridView)).BeginInit();
      this.SuspendLayout();
      // 
      // _findCameras
      // 
      this._findCameras.LinkColor = System.Drawing.Color.White;
      this._findCameras.Name = "_findCameras";
      this._findCameras.AutoSize = true;
      this._findCameras.TabIndex = 3;
      this._findCameras.TabStop = true;
      this._findCameras.Text = "<Find a video camera in the network>";
      this._findCameras.TextAlign = ContentAlignment.MiddleRight;
      this._findCameras.Click += new System.EventHandler(this.findCameras_Click);
      this._findCameras.Dock = DockStyle.Right;
      // 
      // _gridView
      // 
      this._gridView.AllowUserToAddRows = false;
      this._gridView.AllowUserToDeleteRows = false;
      this._gridView.AllowUserToResizeRows = false;
      this._gridView.Dock = DockStyle.Fill;
      this._gridView.BorderStyle = BorderStyle.None;
      this._gridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this._gridView.Location = new System.Drawing.Point(0, 26);
      this._gridView.Name = "_gridView";
      this._gridView.RowHeadersVisible = false;
      this._gridView.Size = new System.Drawing.Size(908, 544);
      this._gridView.TabIndex = 4;
      this._gridView.ColumnHeaderMouseClick += new DataGridViewCellMouseEventHandler(this._gridView_ColumnHeaderMouseClick);
      // 
      // _checkAll
      // 
      this._checkAll.AutoSize = true;
      this._checkAll.ForeColor = System.Drawing.Color.White;
      this._checkAll.Name = "_checkAll";
      this._checkAll.TabIndex = 2;
      this._checkAll.Text = "<Connected devices>";
      this._checkAll.Dock = System.Windows.Forms.DockStyle.Left;
      this._checkAll.TextAlign = ContentAlignment.MiddleLeft;
      // 
      // _titlePanel
      //      
      this._titlePanel.BackColor = Color.FromArgb(150, 138, 213);
      this._titlePanel.Padding = new System.Windows.Forms.Padding(3, 3, 3, 0);
      this._titlePanel.Dock = DockStyle.Top;
      this._titlePanel.AutoSize = true;
      this._titlePanel.MinimumSize = new Size(0, 26);
      this._titlePanel.Controls.Add(this._checkAll);
      this._titlePanel.Controls.Add(this._findCameras);

      // 
      // CamerasPropertiesTable
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      
      this.Controls.Add(this._gridView);
      this.Controls.Add(this._titlePanel);
      this.BorderStyle = BorderStyle.FixedSingle;
      this.ForeColor = Color.White;
      this.Name = "CamerasPropertiesTable";
      this.Size = new System.Drawing.Size(908, 570);
      ((System.ComponentModel.ISupportInitialize)(this._gridView)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    private LinkLabel _findCameras;
    private DataGridView _gridView;
    private Label _checkAll;
    private Panel _titlePanel;


  }
}
