namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.PermissionsConfigurationDialog
{
	partial class LdapSynchronizationSettingsEditor
	{
		private System.ComponentModel.IContainer components = null;
		private CustomCheckBox _synchronizationEnabledCheckBoxCheckBox;
		private System.Windows.Forms.ComboBox _nodesComboBoxComboBox;
		private System.Windows.Forms.Label _enabledLabel;
		private System.Windows.Forms.Label _serverLabel;
		private System.Windows.Forms.Label _syncPeriodLabel;
		private System.Windows.Forms.Label _syncStatusLabel;
		private System.Windows.Forms.Label _syncStatusValueLabel;
		private System.Windows.Forms.Label _lastSyncDateLabel;
		private System.Windows.Forms.Label _lastSyncDateValueLabel;

		private NonFlickerTableLayoutPanel _mainTablePanel;
		private NonFlickerTableLayoutPanel _ldapCatalogSyncPanel;
		private NonFlickerTableLayoutPanel _autoSyncLayoutPanel;
		private NonFlickerTableLayoutPanel _ldapSyncStatusPanel;
		private NonFlickerTableLayoutPanel _ldapSyncStatusLayoutPanel;
		private HeaderLabel3D _autoSyncCaptionLabel;
		private HeaderLabel3D _statusCaptionLabel;
		private Button.ThemeableButton _btnManualSynchronization;
		private DayHourMinutePicker _synchronizationPeriodTimeInMinutesNumeric;

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();

			_mainTablePanel                          = new NonFlickerTableLayoutPanel();
			_ldapCatalogSyncPanel                    = new NonFlickerTableLayoutPanel();
			_autoSyncLayoutPanel                     = new NonFlickerTableLayoutPanel();
			_ldapSyncStatusPanel                     = new NonFlickerTableLayoutPanel();
			_ldapSyncStatusLayoutPanel               = new NonFlickerTableLayoutPanel();
			_autoSyncCaptionLabel                    = new HeaderLabel3D(components);
			_statusCaptionLabel                      = new HeaderLabel3D(components);
			_nodesComboBoxComboBox                   = new System.Windows.Forms.ComboBox();
			_serverLabel                             = new System.Windows.Forms.Label();
			_syncPeriodLabel                         = new System.Windows.Forms.Label();
			_syncStatusLabel                         = new System.Windows.Forms.Label();
			_syncStatusValueLabel                    = new System.Windows.Forms.Label();
			_lastSyncDateLabel                       = new System.Windows.Forms.Label();
			_lastSyncDateValueLabel                  = new System.Windows.Forms.Label();
			_synchronizationEnabledCheckBoxCheckBox  = new CustomCheckBox();
			_enabledLabel                            = new System.Windows.Forms.Label();
			_btnManualSynchronization                = new DRAREREX.Framework.UI.WinFormControls.Button.ThemeableButton();
			_synchronizationPeriodTimeInMinutesNumeric                   = new DayHourMinutePicker();

			_mainTablePanel.SuspendLayout();
			_ldapCatalogSyncPanel.SuspendLayout();
			_autoSyncLayoutPanel.SuspendLayout();
			_ldapSyncStatusPanel.SuspendLayout();
			_ldapSyncStatusLayoutPanel.SuspendLayout();
			this.SuspendLayout();

			// 
			// _mainTablePanel
			// 
			_mainTablePanel.AutoSize          = true;
			_mainTablePanel.MinimumSize       = new System.Drawing.Size(550, 0);
			_mainTablePanel.BackColor         = System.Drawing.Color.Transparent;
			_mainTablePanel.ColumnCount       = 1;
			_mainTablePanel.RowCount          = 2;

			_mainTablePanel.ColumnStyles.Add(    new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			_mainTablePanel.RowStyles.Add(       new System.Windows.Forms.RowStyle());
			_mainTablePanel.RowStyles.Add(       new System.Windows.Forms.RowStyle());

			
			_mainTablePanel.Controls.Add((System.Windows.Forms.Control) _ldapCatalogSyncPanel);
			_mainTablePanel.Controls.Add((System.Windows.Forms.Control)_ldapSyncStatusPanel);

			_mainTablePanel.Padding           = new System.Windows.Forms.Padding(0);
			_mainTablePanel.Margin            = new System.Windows.Forms.Padding(0);

      _synchronizationPeriodTimeInMinutesNumeric.Anchor = System.Windows.Forms.AnchorStyles.Left;
      _synchronizationPeriodTimeInMinutesNumeric.Dock   = System.Windows.Forms.DockStyle.Fill;
      _synchronizationPeriodTimeInMinutesNumeric.Margin = new System.Windows.Forms.Padding(0);
			_synchronizationPeriodTimeInMinutesNumeric.Padding = new System.Windows.Forms.Padding(0);
      _synchronizationPeriodTimeInMinutesNumeric.Name   = "_synchronizationPeriodTimeInMinutesNumeric";
      _synchronizationPeriodTimeInMinutesNumeric.Height = 24;
      _synchronizationPeriodTimeInMinutesNumeric.TabIndex = 100;
			
			// 
			// _ldapCatalogSyncPanel
			// 
			_ldapCatalogSyncPanel.AutoSize                 = true;
			_ldapCatalogSyncPanel.MinimumSize              = new System.Drawing.Size(550, 0);
			_ldapCatalogSyncPanel.ColumnCount              = 1;
      _ldapCatalogSyncPanel.ColumnStyles.Add(         new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      _ldapCatalogSyncPanel.RowCount                 = 2;
			_ldapCatalogSyncPanel.RowStyles.Add(            new System.Windows.Forms.RowStyle());
			_ldapCatalogSyncPanel.RowStyles.Add(            new System.Windows.Forms.RowStyle());

			_ldapCatalogSyncPanel.Controls.Add((System.Windows.Forms.Control)_autoSyncCaptionLabel, 0, 0);
			_ldapCatalogSyncPanel.Controls.Add((System.Windows.Forms.Control)_autoSyncLayoutPanel, 0, 1);
			
			_ldapCatalogSyncPanel.Name                     = "_ldapCatalogSyncPanel";
			_ldapCatalogSyncPanel.Margin                   = new System.Windows.Forms.Padding(0);
			_ldapCatalogSyncPanel.Padding                  = new System.Windows.Forms.Padding(0);

			// 
			// _autoSyncCaptionLabel
			// 
			_autoSyncCaptionLabel.Dock                      = System.Windows.Forms.DockStyle.Top;
			_autoSyncCaptionLabel.MinimumSize               = new System.Drawing.Size(550, 0);
			_autoSyncCaptionLabel.Gradient                  = System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal;
			_autoSyncCaptionLabel.Margin                    = new System.Windows.Forms.Padding(0);
			_autoSyncCaptionLabel.Padding                   = new System.Windows.Forms.Padding(0);
			_autoSyncCaptionLabel.Name                      = "_autoSyncCaptionLabel";
			_autoSyncCaptionLabel.Text                      = "<auto sync>";
			_autoSyncCaptionLabel.ShowGradient              = true;
			_autoSyncCaptionLabel.TextAlign                 = System.Drawing.ContentAlignment.MiddleCenter;
			_autoSyncCaptionLabel.Height                    = 26;
			
			// 
			// _autoSyncLayoutPanel
			// 
			_autoSyncLayoutPanel.AutoSize                 = true;
			_autoSyncLayoutPanel.MinimumSize              = new System.Drawing.Size(550, 0);
			_autoSyncLayoutPanel.BackColor                = System.Drawing.Color.Transparent;
			_autoSyncLayoutPanel.CellBorderStyle          = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
			_autoSyncLayoutPanel.Margin                   = new System.Windows.Forms.Padding(0);
			_autoSyncLayoutPanel.Padding                  = new System.Windows.Forms.Padding(0);
			_autoSyncLayoutPanel.Name                     = "_autoSyncLayoutPanel";
			_autoSyncLayoutPanel.ColumnCount              = 2;
			_autoSyncLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			_autoSyncLayoutPanel.ColumnStyles.Add(        new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			_autoSyncLayoutPanel.RowCount                 = 3;
			_autoSyncLayoutPanel.RowStyles.Add(           new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
			_autoSyncLayoutPanel.RowStyles.Add(           new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
      _autoSyncLayoutPanel.RowStyles.Add(           new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));

			_autoSyncLayoutPanel.Controls.Add((System.Windows.Forms.Control)_enabledLabel, 0, 0);
			_autoSyncLayoutPanel.Controls.Add((System.Windows.Forms.Control)_synchronizationEnabledCheckBoxCheckBox, 1, 0);
			_autoSyncLayoutPanel.Controls.Add((System.Windows.Forms.Control)_serverLabel, 0, 1);
      _autoSyncLayoutPanel.Controls.Add((System.Windows.Forms.Control)_nodesComboBoxComboBox, 1, 1);
			_autoSyncLayoutPanel.Controls.Add((System.Windows.Forms.Control)_syncPeriodLabel, 0, 2);
			_autoSyncLayoutPanel.Controls.Add((System.Windows.Forms.Control)_synchronizationPeriodTimeInMinutesNumeric, 1, 2);
			
			// 
			// _enabledLabel
			// 
			_enabledLabel.Name                      = "_enabledLabel";
			_enabledLabel.Text                      = "<enabled>";
			_enabledLabel.TextAlign                 = System.Drawing.ContentAlignment.MiddleRight;
			_enabledLabel.Dock                      = System.Windows.Forms.DockStyle.Fill;
			_enabledLabel.Margin                    = new System.Windows.Forms.Padding(0);
			_enabledLabel.Padding                   = new System.Windows.Forms.Padding(0, 0, 4, 0);

			// 
			// _synchronizationEnabledCheckBoxCheckBox
			// 
			_synchronizationEnabledCheckBoxCheckBox.Dock                     = System.Windows.Forms.DockStyle.Fill;
			_synchronizationEnabledCheckBoxCheckBox.Name                     = "_synchronizationEnabledCheckBoxCheckBox";
			_synchronizationEnabledCheckBoxCheckBox.Padding                  = new System.Windows.Forms.Padding(0, 0, 2, 0);
			_synchronizationEnabledCheckBoxCheckBox.TabIndex                 = 0;
			_synchronizationEnabledCheckBoxCheckBox.UseVisualStyleBackColor  = true;
			
			// 
			// _serverLabel
			// 
			_serverLabel.Name                    = "_serverLabel";
			_serverLabel.Text                    = "<server>";
			_serverLabel.TextAlign               = System.Drawing.ContentAlignment.MiddleRight;
      _serverLabel.Dock                    = System.Windows.Forms.DockStyle.Fill;
			_serverLabel.Margin                  = new System.Windows.Forms.Padding(0);
			_serverLabel.Padding                 = new System.Windows.Forms.Padding(0, 0, 4, 0);

			// 
			// _nodesComboBoxComboBox
			// 
			_nodesComboBoxComboBox.Dock              = System.Windows.Forms.DockStyle.Fill;
			_nodesComboBoxComboBox.DropDownStyle     = System.Windows.Forms.ComboBoxStyle.DropDownList;
			_nodesComboBoxComboBox.FlatStyle         = System.Windows.Forms.FlatStyle.Flat;
			_nodesComboBoxComboBox.FormattingEnabled = true;
			_nodesComboBoxComboBox.Margin            = new System.Windows.Forms.Padding(0);
			_nodesComboBoxComboBox.Name              = "Server Name";
			_nodesComboBoxComboBox.TabIndex          = 1;
						

			// 
			// _syncPeriodLabel
			// 
			_syncPeriodLabel.Name                    = "_syncPeriodLabel";
			_syncPeriodLabel.Text                    = "<sync period>";
			_syncPeriodLabel.TextAlign               = System.Drawing.ContentAlignment.MiddleRight;
			_syncPeriodLabel.Dock                    = System.Windows.Forms.DockStyle.Fill;
			_syncPeriodLabel.Margin                  = new System.Windows.Forms.Padding(0);
			_syncPeriodLabel.Padding                 = new System.Windows.Forms.Padding(0, 0, 4, 0);

			// 
			// _ldapSyncStatusPanel
			// 
			_ldapSyncStatusPanel.AutoSize                 = true;
			_ldapSyncStatusPanel.MinimumSize              = new System.Drawing.Size(550, 0);
			_ldapSyncStatusPanel.ColumnCount              = 1;
      _ldapSyncStatusPanel.ColumnStyles.Add(         new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      _ldapSyncStatusPanel.RowCount                 = 2;
			_ldapSyncStatusPanel.RowStyles.Add(            new System.Windows.Forms.RowStyle());
			_ldapSyncStatusPanel.RowStyles.Add(            new System.Windows.Forms.RowStyle());

			_ldapSyncStatusPanel.Controls.Add((System.Windows.Forms.Control)_statusCaptionLabel, 0, 0);
			_ldapSyncStatusPanel.Controls.Add((System.Windows.Forms.Control)_ldapSyncStatusLayoutPanel, 0, 1);
			
			_ldapSyncStatusPanel.Name                     = "_ldapSyncStatusPanel";
			_ldapSyncStatusPanel.Margin                   = new System.Windows.Forms.Padding(0);
			_ldapSyncStatusPanel.Padding                  = new System.Windows.Forms.Padding(0);

			// 
			// _statusCaptionLabel
			// 
			_statusCaptionLabel.Dock                      = System.Windows.Forms.DockStyle.Top;
			_statusCaptionLabel.MinimumSize               = new System.Drawing.Size(550, 0);
			_statusCaptionLabel.Gradient                  = System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal;
			_statusCaptionLabel.Margin                    = new System.Windows.Forms.Padding(0);
			_statusCaptionLabel.Padding                   = new System.Windows.Forms.Padding(0);
			_statusCaptionLabel.Name                      = "_statusCaptionLabel";
			_statusCaptionLabel.Text                      = "<status caption>";
			_statusCaptionLabel.ShowGradient              = true;
			_statusCaptionLabel.TextAlign                 = System.Drawing.ContentAlignment.MiddleCenter;
			_statusCaptionLabel.Height                    = 26;
			
			// 
			// _ldapSyncStatusLayoutPanel
			// 
			_ldapSyncStatusLayoutPanel.AutoSize                 = true;
			_ldapSyncStatusLayoutPanel.MinimumSize              = new System.Drawing.Size(550, 0);
			_ldapSyncStatusLayoutPanel.BackColor                = System.Drawing.Color.Transparent;
			_ldapSyncStatusLayoutPanel.CellBorderStyle          = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
			_ldapSyncStatusLayoutPanel.Margin                   = new System.Windows.Forms.Padding(0);
			_ldapSyncStatusLayoutPanel.Padding                  = new System.Windows.Forms.Padding(0);
			_ldapSyncStatusLayoutPanel.Name                     = "_autoSyncLayoutPanel";
			_ldapSyncStatusLayoutPanel.ColumnCount              = 2;
			_ldapSyncStatusLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			_ldapSyncStatusLayoutPanel.ColumnStyles.Add(        new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			_ldapSyncStatusLayoutPanel.RowCount                 = 3;
			_ldapSyncStatusLayoutPanel.RowStyles.Add(           new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
			_ldapSyncStatusLayoutPanel.RowStyles.Add(           new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));
			_ldapSyncStatusLayoutPanel.RowStyles.Add(           new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 26F));

			_ldapSyncStatusLayoutPanel.Controls.Add((System.Windows.Forms.Control)_syncStatusLabel, 0, 0);
			_ldapSyncStatusLayoutPanel.Controls.Add((System.Windows.Forms.Control)_syncStatusValueLabel, 1, 0);
			_ldapSyncStatusLayoutPanel.Controls.Add((System.Windows.Forms.Control)_lastSyncDateLabel, 0, 1);
			_ldapSyncStatusLayoutPanel.Controls.Add((System.Windows.Forms.Control)_lastSyncDateValueLabel, 1, 1);
			_ldapSyncStatusLayoutPanel.Controls.Add((System.Windows.Forms.Control)_btnManualSynchronization, 1, 2);
			
			// 
			// _syncStatusLabel
			// 
			_syncStatusLabel.Name                    = "_syncStatusLabel";
			_syncStatusLabel.Text                    = "<sync status>";
			_syncStatusLabel.TextAlign               = System.Drawing.ContentAlignment.MiddleRight;
			_syncStatusLabel.Dock                    = System.Windows.Forms.DockStyle.Fill;
			_syncStatusLabel.Margin                  = new System.Windows.Forms.Padding(0);
			_syncStatusLabel.Padding                 = new System.Windows.Forms.Padding(0, 0, 4, 0);
			// 
			// _syncStatusValueLabel
			// 
			_syncStatusValueLabel.Name                    = "_syncStatusValueLabel";
			_syncStatusValueLabel.TextAlign               = System.Drawing.ContentAlignment.MiddleLeft;
			_syncStatusValueLabel.Dock                    = System.Windows.Forms.DockStyle.Fill;
			_syncStatusValueLabel.Margin                  = new System.Windows.Forms.Padding(0);
			_syncStatusValueLabel.Padding                 = new System.Windows.Forms.Padding(4, 0, 0, 0);
			// 
			// _lastSyncDateLabel
			// 
			_lastSyncDateLabel.Name                      = "_lastSyncDateLabel";
			_lastSyncDateLabel.Text                      = "<last sync date>";
			_lastSyncDateLabel.TextAlign                 = System.Drawing.ContentAlignment.MiddleRight;
			_lastSyncDateLabel.Dock                      = System.Windows.Forms.DockStyle.Fill;
			_lastSyncDateLabel.Margin                    = new System.Windows.Forms.Padding(0);
			_lastSyncDateLabel.Padding                   = new System.Windows.Forms.Padding(0, 0, 4, 0);
			// 
			// _lastSyncDateValueLabel
			// 
			_lastSyncDateValueLabel.Name                      = "_lastSyncDateValueLabel";
			_lastSyncDateValueLabel.TextAlign                 = System.Drawing.ContentAlignment.MiddleLeft;
			_lastSyncDateValueLabel.Dock                      = System.Windows.Forms.DockStyle.Fill;
			_lastSyncDateValueLabel.Margin                    = new System.Windows.Forms.Padding(0);
			_lastSyncDateValueLabel.Padding                   = new System.Windows.Forms.Padding(4, 0, 0, 0);

			
			// 
			// _btnManualSynchronization
			// 
			_btnManualSynchronization.Dock = System.Windows.Forms.DockStyle.Fill;
			_btnManualSynchronization.Name = "_btnManualSynchronization";
			_btnManualSynchronization.TabIndex = 50;
			_btnManualSynchronization.UseVisualStyleBackColor = true;
			_btnManualSynchronization.Margin                  = new System.Windows.Forms.Padding(0);

			// 
			// LdapSynchronizationSettingsEditor
			// 
			this.AutoSize = true;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.Controls.Add((System.Windows.Forms.Control)_mainTablePanel);
			this.Name = "LdapCatalogsAutoSyncSettingsEditor";
			
			_mainTablePanel.ResumeLayout(false);
			_mainTablePanel.PerformLayout();
			_ldapCatalogSyncPanel.ResumeLayout(false);
			_ldapCatalogSyncPanel.PerformLayout();
			_autoSyncLayoutPanel.ResumeLayout(false);
			_autoSyncLayoutPanel.PerformLayout();
			_ldapSyncStatusPanel.ResumeLayout(false);
			_ldapSyncStatusPanel.PerformLayout();
			_ldapSyncStatusLayoutPanel.ResumeLayout(false);
			_ldapSyncStatusPanel.PerformLayout();
			
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
