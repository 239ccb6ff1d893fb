namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog
{
	partial class LogonEditor
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		private CustomCheckBox _useAsShellCheckBox;
		private HeaderLabel3D _shellCaptionLabel;

		private NonFlickerTableLayoutPanel _shellLayoutPanel;
		private System.Windows.Forms.Label _useAsShellWarningLabel;
		private System.Windows.Forms.Label _logoutTimeLabel;
		private System.Windows.Forms.Label _lockAppTimeLabel;
		private System.Windows.Forms.Label _logoutTimeRightLabel;
		private System.Windows.Forms.Label _lockAppTimeRightLabel;
		private System.Windows.Forms.DateTimePicker _logoutTimePicker;
		private System.Windows.Forms.DateTimePicker _lockAppTimePicker;
		private NonFlickerTableLayoutPanel _mainTablePanel;
		private NonFlickerTableLayoutPanel _logoutTimePanel;
		private NonFlickerTableLayoutPanel _lockAppTimePanel;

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
			this.components = new System.ComponentModel.Container();
			this._shellLayoutPanel = new NonFlickerTableLayoutPanel();
			this._logoutTimeLabel = new System.Windows.Forms.Label();
			this._logoutTimePicker = new System.Windows.Forms.DateTimePicker();
			this._lockAppTimeLabel = new System.Windows.Forms.Label();
			this._lockAppTimeRightLabel = new System.Windows.Forms.Label();
			this._logoutTimeRightLabel = new System.Windows.Forms.Label();
			this._lockAppTimePicker = new System.Windows.Forms.DateTimePicker();
			this._useAsShellWarningLabel = new System.Windows.Forms.Label();
			this._useAsShellCheckBox = new CustomCheckBox();
			this._shellCaptionLabel = new HeaderLabel3D(this.components);
			this._mainTablePanel = new NonFlickerTableLayoutPanel();
			this._logoutTimePanel = new NonFlickerTableLayoutPanel();
			this._lockAppTimePanel = new NonFlickerTableLayoutPanel();
			this._logoutTimePanel.SuspendLayout();
			this._lockAppTimePanel.SuspendLayout();
			this._mainTablePanel.SuspendLayout();
			this._shellLayoutPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// _shellLayoutPanel
			// 
			this._shellLayoutPanel.AutoSize = true;
			this._shellLayoutPanel.MinimumSize = new System.Drawing.Size(LOGON_SETTING_DEFAULT_WIDTH, 0);
			this._shellLayoutPanel.MaximumSize = new System.Drawing.Size(LOGON_SETTING_DEFAULT_WIDTH, 1000);
			this._shellLayoutPanel.BackColor = System.Drawing.Color.Transparent;
			this._shellLayoutPanel.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
			this._shellLayoutPanel.ColumnCount = 2;
			this._shellLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this._shellLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this._shellLayoutPanel.RowCount = 3;
			this._shellLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
			this._shellLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this._shellLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
			this._shellLayoutPanel.Controls.Add(this._useAsShellWarningLabel, 0, 0);
			this._shellLayoutPanel.Controls.Add(this._useAsShellCheckBox, 1, 0);
			this._shellLayoutPanel.Controls.Add(this._logoutTimeLabel, 0, 1);
			this._shellLayoutPanel.Controls.Add(this._logoutTimePanel, 1, 1);
			this._shellLayoutPanel.Controls.Add(this._lockAppTimeLabel, 0, 2);
			this._shellLayoutPanel.Controls.Add(this._lockAppTimePanel, 1, 2);
			this._shellLayoutPanel.Name = "_shellLayoutPanel";
			this._shellLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
			this._shellLayoutPanel.TabIndex = 16;
			// 
			// _logoutTimeLabel
			// 
			this._logoutTimeLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._logoutTimeLabel.Margin = new System.Windows.Forms.Padding(0);
			this._logoutTimeLabel.Name = "_logoutTimeLabel";
			this._logoutTimeLabel.Padding = new System.Windows.Forms.Padding(0, 0, 4, 0);
			this._logoutTimeLabel.TabIndex = 20;
			this._logoutTimeLabel.Text = "[logout time]";
			this._logoutTimeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// _logoutTimePicker
			// 
			this._logoutTimePicker.CustomFormat = "HH:mm";
			this._logoutTimePicker.Dock = System.Windows.Forms.DockStyle.Left;
			this._logoutTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this._logoutTimePicker.Margin = new System.Windows.Forms.Padding(3, 4, 0, 0);
			this._logoutTimePicker.Name = "_logoutTimePicker";
			this._logoutTimePicker.ShowUpDown = true;
			this._logoutTimePicker.Size = new System.Drawing.Size(60, 20);
			this._logoutTimePicker.TabIndex = 20;
			// 
			// _logoutTimeRightLabel
			// 
			this._logoutTimeRightLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._logoutTimeRightLabel.Margin = new System.Windows.Forms.Padding(0);
			this._logoutTimeRightLabel.Name = "_logoutTimeRightLabel";
			this._logoutTimeRightLabel.Padding = new System.Windows.Forms.Padding(0, 4, 0, 4);
			this._logoutTimeRightLabel.Margin = new System.Windows.Forms.Padding(0);
			this._logoutTimeRightLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _logoutTimePanel
			// 
			this._logoutTimePanel.ColumnCount = 2;
			this._logoutTimePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._logoutTimePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._logoutTimePanel.Controls.Add(this._logoutTimePicker, 0, 0);
			this._logoutTimePanel.Controls.Add(this._logoutTimeRightLabel, 1, 0);
			this._logoutTimePanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._logoutTimePanel.RowCount = 1;
			this._logoutTimePanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._logoutTimePanel.Name = "_logoutTimePanel";
			this._logoutTimePanel.Margin = new System.Windows.Forms.Padding(1);
			// 
			// _lockAppTimeLabel
			// 
			this._lockAppTimeLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._lockAppTimeLabel.Margin = new System.Windows.Forms.Padding(0);
			this._lockAppTimeLabel.Name = "_lockAppTimeLabel";
			this._lockAppTimeLabel.Padding = new System.Windows.Forms.Padding(0, 0, 4, 0);
			this._lockAppTimeLabel.TabIndex = 22;
			this._lockAppTimeLabel.Text = "[logout time]";
			this._lockAppTimeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// _lockAppTimePicker
			// 
			this._lockAppTimePicker.CustomFormat = "HH:mm";
			this._lockAppTimePicker.Dock = System.Windows.Forms.DockStyle.Left;
			this._lockAppTimePicker.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
			this._lockAppTimePicker.Margin = new System.Windows.Forms.Padding(3, 4, 0, 0);
			this._lockAppTimePicker.Name = "_lockAppTimePicker";
			this._lockAppTimePicker.ShowUpDown = true;
			this._lockAppTimePicker.Size = new System.Drawing.Size(60, 20);
			this._lockAppTimePicker.TabIndex = 30;
			// 
			// _lockAppTimeRightLabel
			// 
			this._lockAppTimeRightLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._lockAppTimeRightLabel.Margin = new System.Windows.Forms.Padding(0);
			this._lockAppTimeRightLabel.Name = "_lockAppTimeRightLabel";
			this._lockAppTimeRightLabel.Padding = new System.Windows.Forms.Padding(0, 4, 0, 4);
			this._lockAppTimeRightLabel.Margin = new System.Windows.Forms.Padding(0);
			this._lockAppTimeRightLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// _lockAppTimePanel
			// 
			this._lockAppTimePanel.ColumnCount = 2;
			this._lockAppTimePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._lockAppTimePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this._lockAppTimePanel.Controls.Add(this._lockAppTimePicker, 0, 0);
			this._lockAppTimePanel.Controls.Add(this._lockAppTimeRightLabel, 1, 0);
			this._lockAppTimePanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._lockAppTimePanel.RowCount = 1;
			this._lockAppTimePanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this._lockAppTimePanel.Name = "_lockAppTimePanel";
			this._lockAppTimePanel.Margin = new System.Windows.Forms.Padding(1);
			// 
			// _useAsShellWarningLabel
			// 
			this._useAsShellWarningLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._useAsShellWarningLabel.ForeColor = System.Drawing.SystemColors.ControlText;
			this._useAsShellWarningLabel.Margin = new System.Windows.Forms.Padding(0);
			this._useAsShellWarningLabel.Height = 120;
			this._useAsShellWarningLabel.Name = "_useAsShellWarningLabel";
			this._useAsShellWarningLabel.Padding = new System.Windows.Forms.Padding(3);
			this._useAsShellWarningLabel.TabIndex = 18;
			this._useAsShellWarningLabel.Text = "[use as windows shell warning]";
			this._useAsShellWarningLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// _useAsShellCheckBox
			// 
			this._useAsShellCheckBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this._useAsShellCheckBox.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
			this._useAsShellCheckBox.Height = 26;
			this._useAsShellCheckBox.Name = "_useAsShellCheckBox";
			this._useAsShellCheckBox.TabIndex = 10;
			this._useAsShellCheckBox.Text = "[use as windows shell]";
			this._useAsShellCheckBox.UseVisualStyleBackColor = true;
			// 
			// _shellCaptionLabel
			// 
			this._shellCaptionLabel.Dock = System.Windows.Forms.DockStyle.Top;
			this._shellCaptionLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal;
			this._shellCaptionLabel.Location = new System.Drawing.Point(0, 0);
			this._shellCaptionLabel.Margin = new System.Windows.Forms.Padding(0);
			this._shellCaptionLabel.Padding = new System.Windows.Forms.Padding(0);
			this._shellCaptionLabel.Height = 26;
			this._shellCaptionLabel.Name = "_shellCaptionLabel";
			this._shellCaptionLabel.ShowGradient = true;
			this._shellCaptionLabel.TabIndex = 15;
			this._shellCaptionLabel.Text = "[logon]";
			this._shellCaptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// _mainTablePanel
			// 
			this._mainTablePanel.AutoSize = true;
			this._mainTablePanel.Size = new System.Drawing.Size(20, 20);
			this._mainTablePanel.MinimumSize = new System.Drawing.Size(LOGON_SETTING_DEFAULT_WIDTH, 0);
			this._mainTablePanel.MaximumSize = new System.Drawing.Size(LOGON_SETTING_DEFAULT_WIDTH, 1000);
			this._mainTablePanel.BackColor = System.Drawing.Color.Transparent;
			this._mainTablePanel.ColumnCount = 1;
			this._mainTablePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._mainTablePanel.RowCount = 2;
			this._mainTablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
			this._mainTablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
			this._mainTablePanel.Controls.Add(this._shellLayoutPanel, 0, 1);
			this._mainTablePanel.Controls.Add(this._shellCaptionLabel, 0, 0);
			this._mainTablePanel.Padding = new System.Windows.Forms.Padding(0);
			this._mainTablePanel.Margin = new System.Windows.Forms.Padding(0);
			// 
			// LogonEditor
			// 
			this.AutoSize = true;
			this.Size = new System.Drawing.Size(20, 20);
			this.MaximumSize = new System.Drawing.Size(LOGON_SETTING_DEFAULT_WIDTH, 1000);
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.Controls.Add(this._mainTablePanel);
			this.Name = "LogonEditor";
			this._logoutTimePanel.ResumeLayout(false);
			this._lockAppTimePanel.ResumeLayout(false);
			this._shellLayoutPanel.ResumeLayout(false);
			this._shellLayoutPanel.PerformLayout();
			this._mainTablePanel.ResumeLayout(false);
			this._mainTablePanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
