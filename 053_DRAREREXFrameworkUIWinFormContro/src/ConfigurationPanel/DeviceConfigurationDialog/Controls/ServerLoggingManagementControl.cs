/*
 * A themed panel with a header, a two-by-two table holding a button that clears the server logs
 * and a log-level combo box, and a warning label underneath. The combo box is filled by reflection
 * over LogLevel's public static fields. Both inputs start disabled until UpdateControlsState
 * enables them. The two public events subscribe directly to the inner button and combo box, so
 * handlers receive those controls as sender.
 */
using System;
using System.Linq;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using Label = DRAREREX.Framework.UI.WinFormControls.HeaderLabel3D;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog.Controls
{
	public class ServerLoggingManagementControl: ThemeableUserControl
	{
		private System.ComponentModel.IContainer components = null;

		private Label _serverLabel;
		private System.Windows.Forms.TableLayoutPanel _serverPanel;
		private Label3D _dropServerLogLabel;
		private System.Windows.Forms.Button _dropServerLogs;
		private Label3D _logLevelServerLabel;
		private System.Windows.Forms.ComboBox _logLevelServerComboBox;
		private NonFlickerTableLayoutPanel _warningGroupBox;
		private WarningLabel _warningLabel;
		private NonFlickerTableLayoutPanel _mainPanel;

		public ServerLoggingManagementControl()
		{
			InitializeComponent();
			// Both inputs stay disabled until UpdateControlsState(true) is called.
			_logLevelServerComboBox.Enabled = _dropServerLogs.Enabled = false;
			// Public static fields of an enum are its named members. A member is listed unless it
			// carries [Browsable(false)], and a member with no BrowsableAttribute is kept.
			typeof(LogLevel).GetFields(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static)
					   .Where(fieldInfo =>
					   {
						   var attribute = fieldInfo.GetCustomAttributes(true).OfType<System.ComponentModel.BrowsableAttribute>().FirstOrDefault();
						   // Equals(null, attribute) is true when the field has no
						   // BrowsableAttribute.
						   return Equals(null, attribute) || attribute.Browsable;
					   })
					   .Select(fieldInfo => (LogLevel)fieldInfo.GetValue(null))
					   .ForEach(level => _logLevelServerComboBox.Items.Add(level));
			_dropServerLogs.Text = StringResources.SystemJournal_Button_Clear;
			_serverLabel.Text = StringResources.ExportSettingsEditor_ServerLabel;
			_dropServerLogLabel.Text = StringResources.ExportSettingsEditor_DropServerLogLabel;
			_logLevelServerLabel.Text = StringResources.ExportSettingsEditor_LogLevelServerLabel;
			_warningLabel.Text = StringResources.ServerLogging_LogLevel_ToolTip;
			// Runs after the localized texts are assigned.
			WinFormControlAppearanceSetter.SetAppearance(this);
		}

		public event EventHandler DropLogsClicked
		{
			add { _dropServerLogs.Click += value; }
			remove { _dropServerLogs.Click -= value; }
		}

		public event EventHandler SelectedLogLevelChanged
		{
			add { _logLevelServerComboBox.SelectedValueChanged += value; }
			remove { _logLevelServerComboBox.SelectedValueChanged -= value; }
		}

		public void UpdateLogLevel(LogLevel logLevel)
		{
			// When this changes the selection, SelectedValueChanged fires, so
			// SelectedLogLevelChanged handlers also run for programmatic updates.
			_logLevelServerComboBox.SelectedItem = logLevel;
		}

		public void UpdateControlsState(bool enabled)
		{
			_dropServerLogs.Enabled = _logLevelServerComboBox.Enabled = enabled;
		}

		#region Component Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The warning box goes in row 2, below the header in row 0 and the settings table in row
		/// 1.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			_serverLabel = new Label(components);
			_serverPanel = new System.Windows.Forms.TableLayoutPanel();
			_dropServerLogLabel = new Label3D(components);
			_dropServerLogs = new System.Windows.Forms.Button();
			_logLevelServerLabel = new Label3D(components);
			_logLevelServerComboBox = new System.Windows.Forms.ComboBox();
			_warningGroupBox = new NonFlickerTableLayoutPanel();
			_warningLabel = new WarningLabel();
			_mainPanel = new NonFlickerTableLayoutPanel();
			_mainPanel.SuspendLayout();
			_serverPanel.SuspendLayout();
			this.SuspendLayout();
			_serverLabel.Dock = System.Windows.Forms.DockStyle.Top;
			_serverLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal;
			_serverLabel.Location = new System.Drawing.Point(0, 0);
			_serverLabel.Margin = new System.Windows.Forms.Padding(0);
			_serverLabel.Name = "_ServerLabel";
			_serverLabel.ShowGradient = true;
			_serverLabel.Size = new System.Drawing.Size(0, 26);
			_serverLabel.Text = "[logging management server]";
			_serverLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			_dropServerLogLabel.ColorFrom = System.Drawing.SystemColors.Window;
			_dropServerLogLabel.ColorTo = System.Drawing.SystemColors.ControlDark;
			_dropServerLogLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			_dropServerLogLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal;
			_dropServerLogLabel.Location = new System.Drawing.Point(1, 1);
			_dropServerLogLabel.Margin = new System.Windows.Forms.Padding(0);
			_dropServerLogLabel.Name = "_DropServerLogLabel";
			_dropServerLogLabel.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
			_dropServerLogLabel.Size = new System.Drawing.Size(275, 22);
			_dropServerLogLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			_dropServerLogs.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			_dropServerLogs.Dock = System.Windows.Forms.DockStyle.Fill;
			_dropServerLogs.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
			_dropServerLogs.Name = "_dropServerLogs";
			_dropServerLogs.AutoSize = false;
			_dropServerLogs.TabIndex = 8;
			_logLevelServerComboBox.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
			);
			_logLevelServerComboBox.Location = new System.Drawing.Point(1, 1);
			_logLevelServerComboBox.Name = "_logLevelServerPeriodNumeric";
			_logLevelServerComboBox.Size = new System.Drawing.Size(70, 23);
			_logLevelServerComboBox.TabIndex = 9;
			_logLevelServerComboBox.Dock = System.Windows.Forms.DockStyle.Fill;
			_logLevelServerComboBox.Margin = new System.Windows.Forms.Padding(1);
			_logLevelServerLabel.ColorFrom = System.Drawing.SystemColors.Window;
			_logLevelServerLabel.ColorTo = System.Drawing.SystemColors.ControlDark;
			_logLevelServerLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			_logLevelServerLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal;
			_logLevelServerLabel.Location = new System.Drawing.Point(1, 1);
			_logLevelServerLabel.Margin = new System.Windows.Forms.Padding(0);
			_logLevelServerLabel.Name = "_LogLevelServerLabel";
			_logLevelServerLabel.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
			_logLevelServerLabel.Size = new System.Drawing.Size(275, 22);
			_logLevelServerLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			_serverPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			_serverPanel.BackColor = System.Drawing.Color.Transparent;
			_serverPanel.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
			_serverPanel.ColumnCount = 2;
			_serverPanel.Location = new System.Drawing.Point(0, 22);
			_serverPanel.Name = "_ServerPanel";
			_serverPanel.RowCount = 2;
			_serverPanel.Size = new System.Drawing.Size(0, 49);
			_serverPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			_serverPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			_serverPanel.Controls.Add(_dropServerLogLabel, 0, 0);
			_serverPanel.Controls.Add(_dropServerLogs, 1, 0);
			_serverPanel.Controls.Add(_logLevelServerLabel, 0, 1);
			_serverPanel.Controls.Add(_logLevelServerComboBox, 1, 1);
			_serverPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
			_serverPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
			_serverPanel.Margin = new System.Windows.Forms.Padding(0);
			_warningGroupBox.Controls.Add(_warningLabel, 0, 0);
			_warningGroupBox.ColumnCount = 1;
			_warningGroupBox.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			_warningGroupBox.RowCount = 1;
			_warningGroupBox.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
			_warningGroupBox.Dock = System.Windows.Forms.DockStyle.Top;
			_warningGroupBox.Name = "_warningGroupBox";
			_warningGroupBox.TabIndex = 0;
			_warningGroupBox.TabStop = false;
			_warningGroupBox.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
			_warningGroupBox.BackColor = System.Drawing.Color.Transparent;
			_warningGroupBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
			_warningGroupBox.Margin = new System.Windows.Forms.Padding(0);
			_warningGroupBox.Padding = new System.Windows.Forms.Padding(0);
			_warningLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			_warningLabel.Name = "_warningLabel";
			_warningLabel.Padding = new System.Windows.Forms.Padding(3, 0, 3, 0);
			_warningLabel.TabIndex = 0;
			_warningLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			_mainPanel.AutoSize = true;
			_mainPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			_mainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			_mainPanel.ColumnCount = 1;
			_mainPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			_mainPanel.RowCount = 2;
			_mainPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
			_mainPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
			_mainPanel.Controls.Add(_serverPanel, 0, 1);
			_mainPanel.Controls.Add(_serverLabel, 0, 0);
			_mainPanel.Controls.Add(_warningGroupBox, 0, 2);
			_mainPanel.Margin = new System.Windows.Forms.Padding(0);
			_mainPanel.Padding = new System.Windows.Forms.Padding(0);
			_mainPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.Controls.Add(_mainPanel);
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Name = "ServerLoggingManagementControl";
			_serverPanel.ResumeLayout(false);
			_mainPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion
	}
}
