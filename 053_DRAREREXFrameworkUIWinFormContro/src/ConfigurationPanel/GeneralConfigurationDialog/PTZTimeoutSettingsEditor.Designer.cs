using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog.AlertTimeoutDialog;
using DRAREREX.Framework.UI.WinFormControls.ArchiveCreationWizardView;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog
{
    partial class PTZTimeoutSettingsEditor
    {
        private System.ComponentModel.IContainer components = null;
        private Label3D _ptzMaxIdleTimeInSecondsLabel;
        private Label3D _ptzMaxIdleTimeInSecondsUnitLabel;
        private TimeIntervalPicker _ptzMaxIdleTimeInSecondsNumeric;
        private HeaderLabel3D _captionLabel;
        private CustomCheckBox _isShowControllingUserInfo;
        private System.Windows.Forms.Label _isShowControllingUserInfoLabel;
        private System.Windows.Forms.Panel _cleanupPeriodPanel;
        private NonFlickerTableLayoutPanel _substrateLayoutPanel;
        private Label3D _deviceSensitivityLabel;
        private System.Windows.Forms.NumericUpDown _joystickDeviceSensitivity;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            components = new Container();
            _ptzMaxIdleTimeInSecondsNumeric = new TimeIntervalPicker();
            _substrateLayoutPanel = new NonFlickerTableLayoutPanel();
            _ptzMaxIdleTimeInSecondsLabel = new Label3D(components);
            _ptzMaxIdleTimeInSecondsUnitLabel = new Label3D(components);
            _cleanupPeriodPanel = new System.Windows.Forms.Panel();
            _captionLabel = new HeaderLabel3D(components);
            _isShowControllingUserInfoLabel = new System.Windows.Forms.Label();
            _isShowControllingUserInfo = new CustomCheckBox();
            _deviceSensitivityLabel = new Label3D(components);
            _joystickDeviceSensitivity = new System.Windows.Forms.NumericUpDown();
            _cleanupPeriodPanel.SuspendLayout();
            _substrateLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            SuspendLayout();

            _ptzMaxIdleTimeInSecondsNumeric.Anchor = AnchorStyles.Left;
            _ptzMaxIdleTimeInSecondsNumeric.AutoSize = true;
            _ptzMaxIdleTimeInSecondsNumeric.Margin = new Padding(0);
            _ptzMaxIdleTimeInSecondsNumeric.Padding = new Padding(0);
            _ptzMaxIdleTimeInSecondsNumeric.Name = "_ptzMaxIdleTimeInSecondsNumeric";
            _ptzMaxIdleTimeInSecondsNumeric.Height = 24;
            _ptzMaxIdleTimeInSecondsNumeric.TabIndex = 100;
            _ptzMaxIdleTimeInSecondsNumeric.Value = 0;

            _substrateLayoutPanel.AutoSize = true;
            _substrateLayoutPanel.BackColor = Color.Transparent;
            _substrateLayoutPanel.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;
            _substrateLayoutPanel.ColumnCount = 2;
            _substrateLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 58F));
            _substrateLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 42F));
            _substrateLayoutPanel.Controls.Add(_captionLabel, 0, 0);
            _substrateLayoutPanel.Controls.Add(_ptzMaxIdleTimeInSecondsLabel, 0, 1);
            _substrateLayoutPanel.Controls.Add(_cleanupPeriodPanel, 1, 1);
            _substrateLayoutPanel.Controls.Add(_isShowControllingUserInfoLabel, 0, 2);
            _substrateLayoutPanel.Controls.Add(_isShowControllingUserInfo, 1, 2);
            _substrateLayoutPanel.Controls.Add(_deviceSensitivityLabel, 0, 3);
            _substrateLayoutPanel.Controls.Add(_joystickDeviceSensitivity, 1, 3);
            _substrateLayoutPanel.Dock = DockStyle.Fill;
            _substrateLayoutPanel.Name = "_substrateLayoutPanel";
            _substrateLayoutPanel.RowCount = 4;
            _substrateLayoutPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            _substrateLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            _substrateLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            _substrateLayoutPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            _substrateLayoutPanel.TabIndex = 15;
            _substrateLayoutPanel.SetColumnSpan(_captionLabel, 2);

            _ptzMaxIdleTimeInSecondsLabel.ColorFrom = SystemColors.Window;
            _ptzMaxIdleTimeInSecondsLabel.ColorTo = SystemColors.ControlDark;
            _ptzMaxIdleTimeInSecondsLabel.Dock = DockStyle.Fill;
            _ptzMaxIdleTimeInSecondsLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal;
            _ptzMaxIdleTimeInSecondsLabel.Margin = new Padding(0);
            _ptzMaxIdleTimeInSecondsLabel.Name = "_ptzMaxIdleTimeInSecondsLabel";
            _ptzMaxIdleTimeInSecondsLabel.Padding = new Padding(0, 0, 4, 0);
            _ptzMaxIdleTimeInSecondsLabel.TabIndex = 4;
            _ptzMaxIdleTimeInSecondsLabel.Text = @"<>";
            _ptzMaxIdleTimeInSecondsLabel.TextAlign = ContentAlignment.MiddleRight;

            _ptzMaxIdleTimeInSecondsUnitLabel.ColorFrom = SystemColors.Window;
            _ptzMaxIdleTimeInSecondsUnitLabel.ColorTo = SystemColors.ControlDark;
            _ptzMaxIdleTimeInSecondsUnitLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal;
            _ptzMaxIdleTimeInSecondsUnitLabel.Dock = DockStyle.Fill;
            _ptzMaxIdleTimeInSecondsUnitLabel.Margin = new Padding(0);
            _ptzMaxIdleTimeInSecondsUnitLabel.Name = "_ptzMaxIdleTimeInSecondsUnitLabel";
            _ptzMaxIdleTimeInSecondsUnitLabel.TabIndex = 1;
            _ptzMaxIdleTimeInSecondsUnitLabel.Text = @"<(seconds)>";
            _ptzMaxIdleTimeInSecondsUnitLabel.TextAlign = ContentAlignment.MiddleLeft;
            _ptzMaxIdleTimeInSecondsUnitLabel.TextStyle = Style3D.Indented;

            _cleanupPeriodPanel.Controls.Add(_ptzMaxIdleTimeInSecondsNumeric);
            _cleanupPeriodPanel.Dock = DockStyle.Fill;
            _cleanupPeriodPanel.Margin = new Padding(0);
            _cleanupPeriodPanel.Name = "_cleanupPeriodPanel";
            _cleanupPeriodPanel.Size = new Size(256, 24);
            _cleanupPeriodPanel.TabIndex = 12;

            _captionLabel.Dock = DockStyle.Top;
            _captionLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal;
            _captionLabel.Margin = new Padding(0);
            _captionLabel.Name = "_captionLabel";
            _captionLabel.ShowGradient = true;
            _captionLabel.Height = 26;
            _captionLabel.TabIndex = 15;
            _captionLabel.Text = @"<System log storage depth>";
            _captionLabel.TextAlign = ContentAlignment.MiddleCenter;
            _isShowControllingUserInfoLabel.Text = @" <> ";
            _isShowControllingUserInfoLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            _isShowControllingUserInfoLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            _isShowControllingUserInfoLabel.Margin = new Padding(0);
            _isShowControllingUserInfoLabel.Padding = new Padding(0, 0, 4, 0);
            _isShowControllingUserInfo.AutoSize = true;
            _isShowControllingUserInfo.Dock = DockStyle.Fill;
            _isShowControllingUserInfo.Name = "_warningCheckBox";
            _isShowControllingUserInfo.TabIndex = 200;
            _isShowControllingUserInfo.UseVisualStyleBackColor = true;
            _deviceSensitivityLabel.ColorFrom = SystemColors.Window;
            _deviceSensitivityLabel.ColorTo = SystemColors.ControlDark;
            _deviceSensitivityLabel.Dock = DockStyle.Fill;
            _deviceSensitivityLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal;
            _deviceSensitivityLabel.Margin = new Padding(0);
            _deviceSensitivityLabel.Name = "_deviceSensitivityLabel";
            _deviceSensitivityLabel.Padding = new Padding(0, 0, 4, 0);
            _deviceSensitivityLabel.Height = 22;
            _deviceSensitivityLabel.TabIndex = 300;
            _deviceSensitivityLabel.Text = @"<>";
            _deviceSensitivityLabel.TextAlign = ContentAlignment.MiddleRight;
            _joystickDeviceSensitivity.Name = "_deviceSensitivity";
            _joystickDeviceSensitivity.Size = new System.Drawing.Size(50, 24);
            _joystickDeviceSensitivity.TabIndex = 300;
            _joystickDeviceSensitivity.Text = "50";
            _joystickDeviceSensitivity.Minimum = 1 ;
            _joystickDeviceSensitivity.Maximum = 100;
            _joystickDeviceSensitivity.Margin = new Padding(1);
            AutoSize = true;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BorderStyle = BorderStyle.FixedSingle;
            Controls.Add(_substrateLayoutPanel);
            Height = 70;
            Name = "PTZTimeoutSettingsEditor";
            _substrateLayoutPanel.ResumeLayout(false);
            _cleanupPeriodPanel.ResumeLayout(false);
            _cleanupPeriodPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            ResumeLayout(false);
        }
        #endregion
    }
}
