namespace DRAREREX.Framework.UI.WinFormControls.FIleBrowser
{
	partial class FileBrowserView
	{		
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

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
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FileBrowserView));
			this._fileView = new System.Windows.Forms.ListView();
			this._imageList = new System.Windows.Forms.ImageList(this.components);
			this._cmbFileFilters = new System.Windows.Forms.ComboBox();
			this._fileNameText = new System.Windows.Forms.TextBox();
			this._fileNameLabel = new System.Windows.Forms.Label();
			this._selectedFilePanel = new DRAREREX.Framework.UI.WinFormControls.NonFlickerTableLayoutPanel();
			this.Size = new System.Drawing.Size(400, 320);
			this._selectedFilePanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// _fileView
			// 
			this._fileView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this._fileView.Size = new System.Drawing.Size(400, 260);
			this._fileView.Location = new System.Drawing.Point(0, 0);
			this._fileView.Margin = new System.Windows.Forms.Padding(0);
			this._fileView.MultiSelect = false;
			this._fileView.Name = "_fileView";
			this._fileView.SmallImageList = this._imageList;
			this._fileView.TabIndex = 0;
			this._fileView.UseCompatibleStateImageBehavior = false;
			this._fileView.View = System.Windows.Forms.View.Details;
			this._fileView.Dock = System.Windows.Forms.DockStyle.Fill;
			// 
			// _imageList
			// 
			this._imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imageList.ImageStream")));
			this._imageList.TransparentColor = System.Drawing.Color.White;
			this._imageList.Images.SetKeyName(0, "");
			this._imageList.Images.SetKeyName(1, "");
			// 
			// _cmbFileFilters
			// 
			this._cmbFileFilters.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._cmbFileFilters.FormattingEnabled = true;
			this._cmbFileFilters.Size = new System.Drawing.Size(400, 21);
			this._cmbFileFilters.Location = new System.Drawing.Point(0, 0);
			this._cmbFileFilters.Name = "_cmbFileFilters";
			this._cmbFileFilters.Dock = System.Windows.Forms.DockStyle.Top;
			this._cmbFileFilters.TabIndex = 1;
			// 
			// _fileNameText
			// 
			this._fileNameText.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this._fileNameText.Size = new System.Drawing.Size(314, 20);
			this._fileNameText.Name = "_fileNameText";
			this._fileNameText.TabIndex = 4;
			this._fileNameText.Dock = System.Windows.Forms.DockStyle.Top;
			// 
			// _fileNameLabel
			// 
			this._fileNameLabel.AutoSize = true;
			this._fileNameLabel.Font = DRAREREX.Framework.UI.GraphicControls.FontFactory.MakeShortSpaceFont(7.01F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(1)));
			this._fileNameLabel.Location = new System.Drawing.Point(3, 281);
			this._fileNameLabel.Name = "_fileNameLabel";
			this._fileNameLabel.Size = new System.Drawing.Size(80, 13);
			this._fileNameLabel.TabIndex = 0;
			this._fileNameLabel.Text = "[File:]";
			this._fileNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this._fileNameLabel.Margin = new System.Windows.Forms.Padding(3);
			this._fileNameLabel.Dock = System.Windows.Forms.DockStyle.Top;
			// 
			// _selectedFilePanel
			// 
			this._selectedFilePanel.ColumnCount = 2;
			this._selectedFilePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._selectedFilePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._selectedFilePanel.Controls.Add(this._fileView, 0, 0);
			this._selectedFilePanel.SetColumnSpan(this._fileView, 2);
			this._selectedFilePanel.Controls.Add(this._fileNameLabel, 0, 1);
			this._selectedFilePanel.Controls.Add(this._fileNameText, 1, 1);
			this._selectedFilePanel.Controls.Add(this._cmbFileFilters, 0, 2);
			this._selectedFilePanel.SetColumnSpan(this._cmbFileFilters, 2);
			this._selectedFilePanel.Location = new System.Drawing.Point(0, 0);
			this._selectedFilePanel.Margin = new System.Windows.Forms.Padding(0);
			this._selectedFilePanel.Name = "_selectedFilePanel";
			this._selectedFilePanel.RowCount = 3;
			this._selectedFilePanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._selectedFilePanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._selectedFilePanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._selectedFilePanel.Size = new System.Drawing.Size(400, 395);
			this._selectedFilePanel.TabIndex = 0;
			this._selectedFilePanel.Dock = System.Windows.Forms.DockStyle.Fill;
			// 
			// FileBrowserView
			// 
			this.Controls.Add(this._selectedFilePanel);
			this.Margin = new System.Windows.Forms.Padding(0);
			this.Name = "FileBrowserView";
			this._selectedFilePanel.ResumeLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.ListView _fileView;
		private System.Windows.Forms.ComboBox _cmbFileFilters;
		private System.Windows.Forms.TextBox _fileNameText;
		private System.Windows.Forms.Label _fileNameLabel;
		private System.Windows.Forms.ImageList _imageList;
		private System.Windows.Forms.TableLayoutPanel _selectedFilePanel;
	}
}
