using System.Drawing;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog
{
	public sealed partial class PasswordPolicySettingsEditor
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
			components = new System.ComponentModel.Container();
			_tableLayoutPanel = new DRAREREX.Framework.UI.WinFormControls.NonFlickerTableLayoutPanel();
			_passwordPolicyCaptionLabel = new DRAREREX.Framework.UI.WinFormControls.HeaderLabel3D(components);
			_minPaswordLengthLabel = new DRAREREX.Framework.UI.WinFormControls.Label3D(components);
			_minPaswordLengthPanel = new System.Windows.Forms.Panel();
			_minPaswordLengthDesciptionLabel = new DRAREREX.Framework.UI.WinFormControls.Label3D(components);
			_minPaswordLengthNumiric = new System.Windows.Forms.NumericUpDown();

			_passwordHistoryCountLabel = new DRAREREX.Framework.UI.WinFormControls.Label3D(components);
			_passwordHistoryCountPanel = new System.Windows.Forms.Panel();
			_passwordHistoryCountDesciptionLabel = new DRAREREX.Framework.UI.WinFormControls.Label3D(components);
			_passwordHistoryCountNumiric = new System.Windows.Forms.NumericUpDown();

			_maxPasswordAgeLabel = new DRAREREX.Framework.UI.WinFormControls.Label3D(components);
			_maxPasswordAgePanel = new System.Windows.Forms.Panel();
			_maxPasswordAgeDesciptionLabel = new DRAREREX.Framework.UI.WinFormControls.Label3D(components);
			_maxPasswordAgeNumiric = new System.Windows.Forms.NumericUpDown();

			_passwordComplixityRequirementLabel = new DRAREREX.Framework.UI.WinFormControls.Label3D(components);
			_passwordComplixityRequirementComboBox = new System.Windows.Forms.ComboBox();

			_multipleSessionsCheckBox = new DRAREREX.Framework.UI.WinFormControls.CustomCheckBox();
			_multipleSessionsLabel = new System.Windows.Forms.Label();

			_accountPolicyCaptionLabel = new DRAREREX.Framework.UI.WinFormControls.HeaderLabel3D(components);
			_maxFailedLogonAttemptsLabel = new DRAREREX.Framework.UI.WinFormControls.Label3D(components);
			_maxFailedLogonAttemptsPanel = new System.Windows.Forms.Panel();
			_maxFailedLogonAttemptsDesciptionLabel = new DRAREREX.Framework.UI.WinFormControls.Label3D(components);
			_maxFailedLogonAttemptsNumeric = new System.Windows.Forms.NumericUpDown();

			_accountLockoutDurationLabel = new DRAREREX.Framework.UI.WinFormControls.Label3D(components);
			_accountLockoutDurationPanel = new System.Windows.Forms.Panel();
			_accountLockoutDurationDesciptionLabel = new DRAREREX.Framework.UI.WinFormControls.Label3D(components);
			_accountLockoutDurationNumiric = new System.Windows.Forms.NumericUpDown();

			_systemIntegrityBlockingPolicyLabel = new DRAREREX.Framework.UI.WinFormControls.Label3D(components);
			_systemIntegrityBlockingPolicyComboBox = new System.Windows.Forms.ComboBox();
			_privacyMaskingCaptionLabel = new DRAREREX.Framework.UI.WinFormControls.HeaderLabel3D(components);
			_privacyMaskTypeLabel = new DRAREREX.Framework.UI.WinFormControls.Label3D(components);
			_privacyMaskTypeComboBox = new System.Windows.Forms.ComboBox();
			_watermarkCaptionLabel = new DRAREREX.Framework.UI.WinFormControls.HeaderLabel3D(components);
			_watermarkPresetLabel = new DRAREREX.Framework.UI.WinFormControls.Label3D(components);
			_watermarkPresetComboBox = new System.Windows.Forms.ComboBox();
			_watermarkPresetUnsupportedLabel = new System.Windows.Forms.Label();
			_watermarkPreviewLabel = new DRAREREX.Framework.UI.WinFormControls.Label3D(components);
			_watermarkPreviewButton = new DRAREREX.Framework.UI.WinFormControls.Button.ThemeableButton();
			_ipFilterCaptionLabel = new DRAREREX.Framework.UI.WinFormControls.HeaderLabel3D(components);
			_allowRememberMeCheckBox = new CustomCheckBox();
			_allowRememberMeLabel = new System.Windows.Forms.Label();
			_ipPrefixNumericUpDown = new System.Windows.Forms.NumericUpDown();
			_dataGridView = new DRAREREX.Framework.UI.WinFormControls.DataGridViewControls.DataGridViewWithCustomScrollBar();
			_removeColumn = new DRAREREX.Framework.UI.WinFormControls.DataGridViewControls.ButtonStyleImageColumn();
			_columnIpAddress = new System.Windows.Forms.DataGridViewTextBoxColumn();
			_columnIpAddressMaskLength = new System.Windows.Forms.DataGridViewTextBoxColumn();
			_columnIpAddressRange = new System.Windows.Forms.DataGridViewTextBoxColumn();
			_ipAddressTextBox = new System.Windows.Forms.TextBox();
			_tableLayoutPanel2 = new DRAREREX.Framework.UI.WinFormControls.NonFlickerTableLayoutPanel();
			_tableLayoutPanel3 = new DRAREREX.Framework.UI.WinFormControls.NonFlickerTableLayoutPanel();
			_labelIpAddress = new System.Windows.Forms.Label();
			_labelIpAddressPrefix = new System.Windows.Forms.Label();
			_buttonAddIpFilter = new DRAREREX.Framework.UI.WinFormControls.Button.ThemeableButton();
			_tableLayoutPanel.SuspendLayout();
			_minPaswordLengthPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(_minPaswordLengthNumiric)).BeginInit();
			_passwordHistoryCountPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(_passwordHistoryCountNumiric)).BeginInit();
			_maxPasswordAgePanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(_maxPasswordAgeNumiric)).BeginInit();
			_maxFailedLogonAttemptsPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(_maxFailedLogonAttemptsNumeric)).BeginInit();
			_accountLockoutDurationPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(_accountLockoutDurationNumiric)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(_ipPrefixNumericUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(_dataGridView)).BeginInit();
			_tableLayoutPanel2.SuspendLayout();
			_tableLayoutPanel3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			SuspendLayout();
			//
			// _tableLayoutPanel
			//
			_tableLayoutPanel.AutoSize = true;
			_tableLayoutPanel.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;
			_tableLayoutPanel.ColumnCount = 2;
			_tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 400F));
			_tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
			_tableLayoutPanel.Controls.Add(_passwordPolicyCaptionLabel, 0, 0);
			_tableLayoutPanel.Controls.Add(_minPaswordLengthLabel, 0, 1);
			_tableLayoutPanel.Controls.Add(_minPaswordLengthPanel, 1, 1);
			_tableLayoutPanel.Controls.Add(_passwordHistoryCountLabel, 0, 2);
			_tableLayoutPanel.Controls.Add(_passwordHistoryCountPanel, 1, 2);
			_tableLayoutPanel.Controls.Add(_maxPasswordAgeLabel, 0, 3);
			_tableLayoutPanel.Controls.Add(_maxPasswordAgePanel, 1, 3);
			_tableLayoutPanel.Controls.Add(_passwordComplixityRequirementLabel, 0, 4);
			_tableLayoutPanel.Controls.Add(_passwordComplixityRequirementComboBox, 1, 4);
			_tableLayoutPanel.Controls.Add(_multipleSessionsLabel, 0, 5);
			_tableLayoutPanel.Controls.Add(_multipleSessionsCheckBox, 1, 5);
			_tableLayoutPanel.Controls.Add(_allowRememberMeLabel, 0, 6);
			_tableLayoutPanel.Controls.Add(_allowRememberMeCheckBox, 1, 6);
			_tableLayoutPanel.Controls.Add(_accountPolicyCaptionLabel, 0, 7);
			_tableLayoutPanel.Controls.Add(_maxFailedLogonAttemptsLabel, 0, 8);
			_tableLayoutPanel.Controls.Add(_maxFailedLogonAttemptsPanel, 1, 8);
			_tableLayoutPanel.Controls.Add(_accountLockoutDurationLabel, 0, 9);
			_tableLayoutPanel.Controls.Add(_accountLockoutDurationPanel, 1, 9);
			_tableLayoutPanel.Controls.Add(_systemIntegrityBlockingPolicyLabel, 0, 10);
			_tableLayoutPanel.Controls.Add(_systemIntegrityBlockingPolicyComboBox, 1, 10);
			_tableLayoutPanel.Controls.Add(_privacyMaskingCaptionLabel, 0, 11);
			_tableLayoutPanel.Controls.Add(_privacyMaskTypeLabel, 0, 12);
			_tableLayoutPanel.Controls.Add(_privacyMaskTypeComboBox, 1, 12);
			_tableLayoutPanel.Controls.Add(_watermarkCaptionLabel, 0, 13);
			_tableLayoutPanel.Controls.Add(_watermarkPresetLabel, 0, 14);
			_tableLayoutPanel.Controls.Add(_watermarkPresetComboBox, 1, 14);
			_tableLayoutPanel.Controls.Add(_watermarkPresetUnsupportedLabel, 1, 14);
			_tableLayoutPanel.Controls.Add(_watermarkPreviewLabel, 0, 15);
			_tableLayoutPanel.Controls.Add(_watermarkPreviewButton, 1, 15);
			_tableLayoutPanel.Controls.Add(_ipFilterCaptionLabel, 0, 16);
			_tableLayoutPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left;
			_tableLayoutPanel.Dock = DockStyle.Top;
			_tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
			_tableLayoutPanel.Name = "_tableLayoutPanel";
			_tableLayoutPanel.RowCount = 17;
			_tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
			_tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
			_tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
			_tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
			_tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
			_tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
			_tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
			_tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
			_tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
			_tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
			_tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
			_tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
			_tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
			_tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
			_tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
			_tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
			_tableLayoutPanel.Size = new System.Drawing.Size(800, 333);
			_tableLayoutPanel.TabIndex = 25;
			//
			// _passwordPolicyCaptionLabel
			//
			_passwordPolicyCaptionLabel.ColorFrom = System.Drawing.SystemColors.Control;
			_passwordPolicyCaptionLabel.ColorTo = System.Drawing.SystemColors.ControlDark;
			_tableLayoutPanel.SetColumnSpan(_passwordPolicyCaptionLabel, 2);
			_passwordPolicyCaptionLabel.Dock = DockStyle.Top;
			_passwordPolicyCaptionLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal;
			_passwordPolicyCaptionLabel.Location = new System.Drawing.Point(1, 1);
			_passwordPolicyCaptionLabel.ManualColoring = false;
			_passwordPolicyCaptionLabel.Margin = new Padding(0);
			_passwordPolicyCaptionLabel.MirrorText = false;
			_passwordPolicyCaptionLabel.Name = "_passwordPolicyCaptionLabel";
			_passwordPolicyCaptionLabel.ShowGradient = true;
			_passwordPolicyCaptionLabel.SingleLineText = false;
			_passwordPolicyCaptionLabel.Size = new System.Drawing.Size(798, 20);
			_passwordPolicyCaptionLabel.TabIndex = 0;
			_passwordPolicyCaptionLabel.Text = "Password policy";
			_passwordPolicyCaptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			_passwordPolicyCaptionLabel.VerticalText = false;
			//
			// _minPaswordLengthLabel
			//
			_minPaswordLengthLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			_minPaswordLengthLabel.Location = new System.Drawing.Point(1, 22);
			_minPaswordLengthLabel.Margin = new System.Windows.Forms.Padding(0);
			_minPaswordLengthLabel.Name = "_minPaswordLengthLabel";
			_minPaswordLengthLabel.Padding = new System.Windows.Forms.Padding(0, 0, 4, 0);
			_minPaswordLengthLabel.Margin = new System.Windows.Forms.Padding(0);
			_minPaswordLengthLabel.Size = new System.Drawing.Size(400, 20);
			_minPaswordLengthLabel.TabIndex = 4;
			_minPaswordLengthLabel.Text = "Minimum password length";
			_minPaswordLengthLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			//
			// _minPaswordLengthPanel
			//
			_minPaswordLengthPanel.Controls.Add(_minPaswordLengthDesciptionLabel);
			_minPaswordLengthPanel.Controls.Add(_minPaswordLengthNumiric);
			_minPaswordLengthPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			_minPaswordLengthPanel.Location = new System.Drawing.Point(402, 22);
			_minPaswordLengthPanel.Margin = new System.Windows.Forms.Padding(0);
			_minPaswordLengthPanel.Name = "_minPaswordLengthPanel";
			_minPaswordLengthPanel.Padding = new System.Windows.Forms.Padding(1, 1, 0, 0);
			_minPaswordLengthPanel.Size = new System.Drawing.Size(397, 20);
			_minPaswordLengthPanel.TabIndex = 5;
			//
			// _minPaswordLengthDesciptionLabel
			//
			_minPaswordLengthDesciptionLabel.Dock = DockStyle.Fill;
			_minPaswordLengthDesciptionLabel.Location = new System.Drawing.Point(55, 1);
			_minPaswordLengthDesciptionLabel.Name = "_minPaswordLengthDesciptionLabel";
			_minPaswordLengthDesciptionLabel.Padding = new System.Windows.Forms.Padding(3, 0, 4, 0);
			_minPaswordLengthDesciptionLabel.Margin = new System.Windows.Forms.Padding(0);
			_minPaswordLengthDesciptionLabel.Size = new System.Drawing.Size(342, 19);
			_minPaswordLengthDesciptionLabel.TabIndex = 23;
			_minPaswordLengthDesciptionLabel.Text = "character(s)";
			_minPaswordLengthDesciptionLabel.TextAlign = ContentAlignment.MiddleLeft;
			//
			// _minPaswordLengthNumiric
			//
			_minPaswordLengthNumiric.BorderStyle = BorderStyle.FixedSingle;
			_minPaswordLengthNumiric.Dock = DockStyle.Left;
			_minPaswordLengthNumiric.Location = new System.Drawing.Point(1, 1);
			_minPaswordLengthNumiric.Maximum = new decimal(new int[] {
			20,
			0,
			0,
			0});
			_minPaswordLengthNumiric.Name = "_minPaswordLengthNumiric";
			_minPaswordLengthNumiric.Size = new System.Drawing.Size(54, 20);
			_minPaswordLengthNumiric.TabIndex = 24;
			//
			// _passwordHistoryCountLabel
			//
			_passwordHistoryCountLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			_passwordHistoryCountLabel.Location = new System.Drawing.Point(1, 43);
			_passwordHistoryCountLabel.Margin = new System.Windows.Forms.Padding(0);
			_passwordHistoryCountLabel.Name = "_passwordHistoryCountLabel";
			_passwordHistoryCountLabel.Padding = new System.Windows.Forms.Padding(0, 0, 4, 0);
			_passwordHistoryCountLabel.Margin = new System.Windows.Forms.Padding(0);
			_passwordHistoryCountLabel.Size = new System.Drawing.Size(400, 20);
			_passwordHistoryCountLabel.TabIndex = 4;
			_passwordHistoryCountLabel.Text = "Number of passwords in history";
			_passwordHistoryCountLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			//
			// _passwordHistoryCountPanel
			//
			_passwordHistoryCountPanel.Controls.Add(_passwordHistoryCountDesciptionLabel);
			_passwordHistoryCountPanel.Controls.Add(_passwordHistoryCountNumiric);
			_passwordHistoryCountPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			_passwordHistoryCountPanel.Location = new System.Drawing.Point(402, 43);
			_passwordHistoryCountPanel.Margin = new System.Windows.Forms.Padding(0);
			_passwordHistoryCountPanel.Name = "_passwordHistoryCountPanel";
			_passwordHistoryCountPanel.Padding = new System.Windows.Forms.Padding(1, 1, 0, 0);
			_passwordHistoryCountPanel.Size = new System.Drawing.Size(397, 20);
			_passwordHistoryCountPanel.TabIndex = 6;
			//
			// _passwordHistoryCountDesciptionLabel
			//
			_passwordHistoryCountDesciptionLabel.Dock = DockStyle.Fill;
			_passwordHistoryCountDesciptionLabel.Location = new System.Drawing.Point(55, 1);
			_passwordHistoryCountDesciptionLabel.Name = "_passwordHistoryCountDesciptionLabel";
			_passwordHistoryCountDesciptionLabel.Padding = new System.Windows.Forms.Padding(3, 0, 4, 0);
			_passwordHistoryCountDesciptionLabel.Margin = new System.Windows.Forms.Padding(0);
			_passwordHistoryCountDesciptionLabel.Size = new System.Drawing.Size(342, 19);
			_passwordHistoryCountDesciptionLabel.TabIndex = 23;
			_passwordHistoryCountDesciptionLabel.Text = "(0 - do not save password history)";
			_passwordHistoryCountDesciptionLabel.TextAlign = ContentAlignment.MiddleLeft;
			//
			// _passwordHistoryCountNumiric
			//
			_passwordHistoryCountNumiric.BorderStyle = BorderStyle.FixedSingle;
			_passwordHistoryCountNumiric.Dock = DockStyle.Left;
			_passwordHistoryCountNumiric.Location = new System.Drawing.Point(1, 1);
			_passwordHistoryCountNumiric.Maximum = new decimal(new int[] {
			24,
			0,
			0,
			0});
			_passwordHistoryCountNumiric.Name = "_passwordHistoryCountNumiric";
			_passwordHistoryCountNumiric.Size = new System.Drawing.Size(54, 20);
			_passwordHistoryCountNumiric.TabIndex = 24;
			//
			// _maxPasswordAgeLabel
			//
			_maxPasswordAgeLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			_maxPasswordAgeLabel.Location = new System.Drawing.Point(1, 64);
			_maxPasswordAgeLabel.Margin = new System.Windows.Forms.Padding(0);
			_maxPasswordAgeLabel.Name = "_maxPasswordAgeLabel";
			_maxPasswordAgeLabel.Padding = new System.Windows.Forms.Padding(0, 0, 4, 0);
			_maxPasswordAgeLabel.Margin = new System.Windows.Forms.Padding(0);
			_maxPasswordAgeLabel.Size = new System.Drawing.Size(400, 20);
			_maxPasswordAgeLabel.TabIndex = 4;
			_maxPasswordAgeLabel.Text = "Password validity period";
			_maxPasswordAgeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			//
			// _maxPasswordAgePanel
			//
			_maxPasswordAgePanel.Controls.Add(_maxPasswordAgeDesciptionLabel);
			_maxPasswordAgePanel.Controls.Add(_maxPasswordAgeNumiric);
			_maxPasswordAgePanel.Dock = System.Windows.Forms.DockStyle.Fill;
			_maxPasswordAgePanel.Location = new System.Drawing.Point(402, 64);
			_maxPasswordAgePanel.Margin = new System.Windows.Forms.Padding(0);
			_maxPasswordAgePanel.Name = "_maxPasswordAgePanel";
			_maxPasswordAgePanel.Padding = new System.Windows.Forms.Padding(1, 1, 0, 0);
			_maxPasswordAgePanel.Size = new System.Drawing.Size(397, 20);
			_maxPasswordAgePanel.TabIndex = 7;
			//
			// _maxPasswordAgeDesciptionLabel
			//
			_maxPasswordAgeDesciptionLabel.Dock = DockStyle.Fill;
			_maxPasswordAgeDesciptionLabel.Location = new System.Drawing.Point(55, 1);
			_maxPasswordAgeDesciptionLabel.Name = "_maxPasswordAgeDesciptionLabel";
			_maxPasswordAgeDesciptionLabel.Padding = new System.Windows.Forms.Padding(3, 0, 4, 0);
			_maxPasswordAgeDesciptionLabel.Margin = new System.Windows.Forms.Padding(0);
			_maxPasswordAgeDesciptionLabel.Size = new System.Drawing.Size(342, 19);
			_maxPasswordAgeDesciptionLabel.TabIndex = 23;
			_maxPasswordAgeDesciptionLabel.Text = "day(s) (0 - unlimited password validity period)";
			_maxPasswordAgeDesciptionLabel.TextAlign = ContentAlignment.MiddleLeft;
			//
			// _maxPasswordAgeNumiric
			//
			_maxPasswordAgeNumiric.BorderStyle = BorderStyle.FixedSingle;
			_maxPasswordAgeNumiric.Dock = DockStyle.Left;
			_maxPasswordAgeNumiric.Location = new System.Drawing.Point(1, 1);
			_maxPasswordAgeNumiric.Maximum = new decimal(new int[] {
			999,
			0,
			0,
			0});
			_maxPasswordAgeNumiric.Name = "_maxPasswordAgeNumiric";
			_maxPasswordAgeNumiric.Size = new System.Drawing.Size(54, 20);
			_maxPasswordAgeNumiric.TabIndex = 24;
			//
			// _passwordComplixityRequirementLabel
			//
			_passwordComplixityRequirementLabel.Dock = DockStyle.Fill;
			_passwordComplixityRequirementLabel.Location = new System.Drawing.Point(4, 85);
			_passwordComplixityRequirementLabel.Name = "_passwordComplixityRequirementLabel";
			_passwordComplixityRequirementLabel.Padding = new System.Windows.Forms.Padding(3, 0, 4, 0);
			_passwordComplixityRequirementLabel.Margin = new System.Windows.Forms.Padding(0);
			_passwordComplixityRequirementLabel.Size = new System.Drawing.Size(394, 20);
			_passwordComplixityRequirementLabel.TabIndex = 23;
			_passwordComplixityRequirementLabel.Text = "Username and password must meet complexity requirements";
			_passwordComplixityRequirementLabel.TextAlign = ContentAlignment.MiddleRight;
			//
			// _passwordComplixityRequirementComboBox
			//
			_passwordComplixityRequirementComboBox.Dock = DockStyle.Top;
			_passwordComplixityRequirementComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			_passwordComplixityRequirementComboBox.Location = new System.Drawing.Point(405, 88);
			_passwordComplixityRequirementComboBox.Name = "_passwordComplixityRequirementComboBox";
			_passwordComplixityRequirementComboBox.Size = new System.Drawing.Size(391, 21);
			_passwordComplixityRequirementComboBox.TabIndex = 24;
			//
			// _multipleSessionsLabel
			//
			_multipleSessionsLabel.Text = "Prevent multiple logins of the same user account";
			_multipleSessionsLabel.TextAlign = ContentAlignment.MiddleRight;
			_multipleSessionsLabel.Dock = DockStyle.Fill;
			_multipleSessionsLabel.Padding = new System.Windows.Forms.Padding(0, 0, 4, 0);
			_multipleSessionsLabel.Margin = new Padding(0);
			//
			// _multipleSessionsCheckBox
			//
			_multipleSessionsCheckBox.CheckedImage = null;
			_multipleSessionsCheckBox.Dock = DockStyle.Fill;
			_multipleSessionsCheckBox.HoverImage = null;
			_multipleSessionsCheckBox.IndeterminateImage = null;
			_multipleSessionsCheckBox.Location = new System.Drawing.Point(405, 106);
			_multipleSessionsCheckBox.ManualColoring = false;
			_multipleSessionsCheckBox.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
			_multipleSessionsCheckBox.Name = "_multipleSessionsCheckBox";
			_multipleSessionsCheckBox.NormalImage = null;
			_multipleSessionsCheckBox.PressedImage = null;
			_multipleSessionsCheckBox.Size = new System.Drawing.Size(394, 20);
			_multipleSessionsCheckBox.TabIndex = 24;
			_multipleSessionsCheckBox.UseVisualStyleBackColor = true;
			//
			// _accountPolicyCaptionLabel
			//
			_accountPolicyCaptionLabel.ColorFrom = System.Drawing.SystemColors.Control;
			_accountPolicyCaptionLabel.ColorTo = System.Drawing.SystemColors.ControlDark;
			_tableLayoutPanel.SetColumnSpan(_accountPolicyCaptionLabel, 2);
			_accountPolicyCaptionLabel.Dock = DockStyle.Top;
			_accountPolicyCaptionLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal;
			_accountPolicyCaptionLabel.Location = new System.Drawing.Point(1, 148);
			_accountPolicyCaptionLabel.ManualColoring = false;
			_accountPolicyCaptionLabel.Margin = new Padding(0);
			_accountPolicyCaptionLabel.MirrorText = false;
			_accountPolicyCaptionLabel.Name = "_accountPolicyCaptionLabel";
			_accountPolicyCaptionLabel.ShowGradient = true;
			_accountPolicyCaptionLabel.SingleLineText = false;
			_accountPolicyCaptionLabel.Size = new System.Drawing.Size(798, 20);
			_accountPolicyCaptionLabel.TabIndex = 15;
			_accountPolicyCaptionLabel.Text = "User account locking policy";
			_accountPolicyCaptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			_accountPolicyCaptionLabel.VerticalText = false;
			//
			// _maxFailedLogonAttemptsLabel
			//
			_maxFailedLogonAttemptsLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			_maxFailedLogonAttemptsLabel.Location = new System.Drawing.Point(1, 169);
			_maxFailedLogonAttemptsLabel.Margin = new System.Windows.Forms.Padding(0);
			_maxFailedLogonAttemptsLabel.Name = "_maxFailedLogonAttemptsLabel";
			_maxFailedLogonAttemptsLabel.Padding = new System.Windows.Forms.Padding(0, 0, 4, 0);
			_maxFailedLogonAttemptsLabel.Margin = new System.Windows.Forms.Padding(0);
			_maxFailedLogonAttemptsLabel.Size = new System.Drawing.Size(400, 20);
			_maxFailedLogonAttemptsLabel.TabIndex = 4;
			_maxFailedLogonAttemptsLabel.Text = "Maximum failed logon attempts";
			_maxFailedLogonAttemptsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			//
			// _maxFailedLogonAttemptsPanel
			//
			_maxFailedLogonAttemptsPanel.Controls.Add(_maxFailedLogonAttemptsDesciptionLabel);
			_maxFailedLogonAttemptsPanel.Controls.Add(_maxFailedLogonAttemptsNumeric);
			_maxFailedLogonAttemptsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			_maxFailedLogonAttemptsPanel.Location = new System.Drawing.Point(402, 169);
			_maxFailedLogonAttemptsPanel.Margin = new System.Windows.Forms.Padding(0);
			_maxFailedLogonAttemptsPanel.Name = "_maxFailedLogonAttemptsPanel";
			_maxFailedLogonAttemptsPanel.Padding = new System.Windows.Forms.Padding(1, 1, 0, 0);
			_maxFailedLogonAttemptsPanel.Size = new System.Drawing.Size(397, 20);
			_maxFailedLogonAttemptsPanel.TabIndex = 24;
			//
			// _maxFailedLogonAttemptsDesciptionLabel
			//
			_maxFailedLogonAttemptsDesciptionLabel.Dock = DockStyle.Fill;
			_maxFailedLogonAttemptsDesciptionLabel.Location = new System.Drawing.Point(55, 1);
			_maxFailedLogonAttemptsDesciptionLabel.Name = "_maxFailedLogonAttemptsDesciptionLabel";
			_maxFailedLogonAttemptsDesciptionLabel.Padding = new System.Windows.Forms.Padding(3, 0, 4, 0);
			_maxFailedLogonAttemptsDesciptionLabel.Margin = new System.Windows.Forms.Padding(0);
			_maxFailedLogonAttemptsDesciptionLabel.Size = new System.Drawing.Size(342, 19);
			_maxFailedLogonAttemptsDesciptionLabel.TabIndex = 23;
			_maxFailedLogonAttemptsDesciptionLabel.Text = "(0 - user account will not be locked)";
			_maxFailedLogonAttemptsDesciptionLabel.TextAlign = ContentAlignment.MiddleLeft;
			//
			// _maxFailedLogonAttemptsNumeric
			//
			_maxFailedLogonAttemptsNumeric.BorderStyle = BorderStyle.FixedSingle;
			_maxFailedLogonAttemptsNumeric.Dock = DockStyle.Left;
			_maxFailedLogonAttemptsNumeric.Location = new System.Drawing.Point(1, 1);
			_maxFailedLogonAttemptsNumeric.Maximum = new decimal(new int[] {
			999,
			0,
			0,
			0});
			_maxFailedLogonAttemptsNumeric.Name = "_maxFailedLogonAttemptsNumeric";
			_maxFailedLogonAttemptsNumeric.Size = new System.Drawing.Size(54, 20);
			_maxFailedLogonAttemptsNumeric.TabIndex = 24;
			_maxFailedLogonAttemptsNumeric.ValueChanged += new System.EventHandler(maxFailedLogonAttemptsNumericValueChanged);
			//
			// _accountLockoutDurationLabel
			//
			_accountLockoutDurationLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			_accountLockoutDurationLabel.Location = new System.Drawing.Point(1, 190);
			_accountLockoutDurationLabel.Margin = new System.Windows.Forms.Padding(0);
			_accountLockoutDurationLabel.Name = "_accountLockoutDurationLabel";
			_accountLockoutDurationLabel.Padding = new System.Windows.Forms.Padding(0, 0, 4, 0);
			_accountLockoutDurationLabel.Size = new System.Drawing.Size(400, 20);
			_accountLockoutDurationLabel.TabIndex = 4;
			_accountLockoutDurationLabel.Text = "Account lockout duration";
			_accountLockoutDurationLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			//
			// _accountLockoutDurationPanel
			//
			_accountLockoutDurationPanel.Controls.Add(_accountLockoutDurationDesciptionLabel);
			_accountLockoutDurationPanel.Controls.Add(_accountLockoutDurationNumiric);
			_accountLockoutDurationPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			_accountLockoutDurationPanel.Location = new System.Drawing.Point(402, 190);
			_accountLockoutDurationPanel.Margin = new System.Windows.Forms.Padding(0);
			_accountLockoutDurationPanel.Name = "_accountLockoutDurationPanel";
			_accountLockoutDurationPanel.Padding = new System.Windows.Forms.Padding(1, 1, 0, 0);
			_accountLockoutDurationPanel.Size = new System.Drawing.Size(397, 20);
			_accountLockoutDurationPanel.TabIndex = 25;
			//
			// _accountLockoutDurationDesciptionLabel
			//
			_accountLockoutDurationDesciptionLabel.Dock = DockStyle.Fill;
			_accountLockoutDurationDesciptionLabel.Location = new System.Drawing.Point(55, 1);
			_accountLockoutDurationDesciptionLabel.Name = "_accountLockoutDurationDesciptionLabel";
			_accountLockoutDurationDesciptionLabel.Padding = new System.Windows.Forms.Padding(3, 0, 4, 0);
			_accountLockoutDurationDesciptionLabel.Margin = new System.Windows.Forms.Padding(0);
			_accountLockoutDurationDesciptionLabel.Size = new System.Drawing.Size(342, 19);
			_accountLockoutDurationDesciptionLabel.TabIndex = 23;
			_accountLockoutDurationDesciptionLabel.Text = "minute(s) (0 - user account will be locked until lockout is removed)";
			_accountLockoutDurationDesciptionLabel.TextAlign = ContentAlignment.MiddleLeft;
			//
			// _accountLockoutDurationNumiric
			//
			_accountLockoutDurationNumiric.BorderStyle = BorderStyle.FixedSingle;
			_accountLockoutDurationNumiric.Dock = DockStyle.Left;
			_accountLockoutDurationNumiric.Location = new System.Drawing.Point(1, 1);
			_accountLockoutDurationNumiric.Maximum = new decimal(new int[] {
			99999,
			0,
			0,
			0});
			_accountLockoutDurationNumiric.Name = "_accountLockoutDurationNumiric";
			_accountLockoutDurationNumiric.Size = new System.Drawing.Size(54, 20);
			_accountLockoutDurationNumiric.TabIndex = 24;
			//
			// _systemIntegrityBlockingPolicyLabel
			//
			_systemIntegrityBlockingPolicyLabel.Dock = DockStyle.Fill;
			_systemIntegrityBlockingPolicyLabel.Location = new System.Drawing.Point(4, 211);
			_systemIntegrityBlockingPolicyLabel.Name = "_systemIntegrityBlockingPolicyLabel";
			_systemIntegrityBlockingPolicyLabel.Padding = new System.Windows.Forms.Padding(3, 0, 4, 0);
			_systemIntegrityBlockingPolicyLabel.Margin = new System.Windows.Forms.Padding(0);
			_systemIntegrityBlockingPolicyLabel.Size = new System.Drawing.Size(394, 20);
			_systemIntegrityBlockingPolicyLabel.TabIndex = 23;
			_systemIntegrityBlockingPolicyLabel.Text = "Provide next reaction when system integrity compromised";
			_systemIntegrityBlockingPolicyLabel.TextAlign = ContentAlignment.MiddleRight;
			//
			// _systemIntegrityBlockingPolicyComboBox
			//
			_systemIntegrityBlockingPolicyComboBox.Dock = DockStyle.Top;
			_systemIntegrityBlockingPolicyComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			_systemIntegrityBlockingPolicyComboBox.Location = new System.Drawing.Point(405, 214);
			_systemIntegrityBlockingPolicyComboBox.Name = "_systemIntegrityBlockingPolicyComboBox";
			_systemIntegrityBlockingPolicyComboBox.Size = new System.Drawing.Size(391, 21);
			_systemIntegrityBlockingPolicyComboBox.TabIndex = 0;
			//
			// _privacyMaskingCaptionLabel
			//
			_privacyMaskingCaptionLabel.ColorFrom = System.Drawing.SystemColors.Control;
			_privacyMaskingCaptionLabel.ColorTo = System.Drawing.SystemColors.ControlDark;
			_tableLayoutPanel.SetColumnSpan(_privacyMaskingCaptionLabel, 2);
			_privacyMaskingCaptionLabel.Dock = DockStyle.Top;
			_privacyMaskingCaptionLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal;
			_privacyMaskingCaptionLabel.Location = new System.Drawing.Point(1, 232);
			_privacyMaskingCaptionLabel.ManualColoring = false;
			_privacyMaskingCaptionLabel.Margin = new Padding(0);
			_privacyMaskingCaptionLabel.MirrorText = false;
			_privacyMaskingCaptionLabel.Name = "_privacyMaskingCaptionLabel";
			_privacyMaskingCaptionLabel.ShowGradient = true;
			_privacyMaskingCaptionLabel.SingleLineText = false;
			_privacyMaskingCaptionLabel.Size = new System.Drawing.Size(798, 20);
			_privacyMaskingCaptionLabel.TabIndex = 27;
			_privacyMaskingCaptionLabel.Text = "Privacy masking";
			_privacyMaskingCaptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			_privacyMaskingCaptionLabel.VerticalText = false;
			//
			// _privacyMaskTypeLabel
			//
			_privacyMaskTypeLabel.Dock = DockStyle.Fill;
			_privacyMaskTypeLabel.Location = new System.Drawing.Point(4, 253);
			_privacyMaskTypeLabel.Name = "_privacyMaskTypeLabel";
			_privacyMaskTypeLabel.Padding = new System.Windows.Forms.Padding(3, 0, 4, 0);
			_privacyMaskTypeLabel.Margin = new System.Windows.Forms.Padding(0);
			_privacyMaskTypeLabel.Size = new System.Drawing.Size(394, 20);
			_privacyMaskTypeLabel.TabIndex = 28;
			_privacyMaskTypeLabel.Text = "Privacy mask type";
			_privacyMaskTypeLabel.TextAlign = ContentAlignment.MiddleRight;
			//
			// _privacyMaskTypeComboBox
			//
			_privacyMaskTypeComboBox.Dock = DockStyle.Top;
			_privacyMaskTypeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			_privacyMaskTypeComboBox.Location = new System.Drawing.Point(405, 256);
			_privacyMaskTypeComboBox.Name = "_privacyMaskTypeComboBox";
			_privacyMaskTypeComboBox.Size = new System.Drawing.Size(391, 21);
			_privacyMaskTypeComboBox.TabIndex = 0;
			//
			// _watermarkCaptionLabel
			//
			_watermarkCaptionLabel.ColorFrom = System.Drawing.SystemColors.Control;
			_watermarkCaptionLabel.ColorTo = System.Drawing.SystemColors.ControlDark;
			_tableLayoutPanel.SetColumnSpan(_watermarkCaptionLabel, 2);
			_watermarkCaptionLabel.Dock = DockStyle.Fill;
			_watermarkCaptionLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal;
			_watermarkCaptionLabel.Location = new System.Drawing.Point(1, 274);
			_watermarkCaptionLabel.ManualColoring = false;
			_watermarkCaptionLabel.Margin = new Padding(0);
			_watermarkCaptionLabel.MirrorText = false;
			_watermarkCaptionLabel.Name = "_watermarkCaptionLabel";
			_watermarkCaptionLabel.ShowGradient = true;
			_watermarkCaptionLabel.SingleLineText = false;
			_watermarkCaptionLabel.Size = new System.Drawing.Size(798, 20);
			_watermarkCaptionLabel.TabIndex = 29;
			_watermarkCaptionLabel.TextAlign = ContentAlignment.MiddleCenter;
			_watermarkCaptionLabel.VerticalText = false;
			//
			// _watermarkPresetLabel
			//
			_watermarkPresetLabel.Dock = DockStyle.Fill;
			_watermarkPresetLabel.Location = new System.Drawing.Point(4, 295);
			_watermarkPresetLabel.Margin = new Padding(0);
			_watermarkPresetLabel.Name = "_watermarkPresetLabel";
			_watermarkPresetLabel.Padding = new System.Windows.Forms.Padding(3, 0, 4, 0);
			_watermarkPresetLabel.Size = new System.Drawing.Size(394, 20);
			_watermarkPresetLabel.TabIndex = 30;
			_watermarkPresetLabel.TextAlign = ContentAlignment.MiddleRight;
			//
			// _watermarkPresetComboBox
			//
			_watermarkPresetComboBox.Dock = DockStyle.Fill;
			_watermarkPresetComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
			_watermarkPresetComboBox.Location = new System.Drawing.Point(405, 298);
			_watermarkPresetComboBox.Name = "_watermarkPresetComboBox";
			_watermarkPresetComboBox.Size = new System.Drawing.Size(391, 21);
			_watermarkPresetComboBox.TabIndex = 31;
			_watermarkPresetComboBox.SelectedIndexChanged += new System.EventHandler(watermarkPresetComboBox_SelectedChanged);
			//
			// _watermarkPresetUnsupportedLabel
			//
			_watermarkPresetUnsupportedLabel.Dock = DockStyle.Fill;
			_watermarkPresetUnsupportedLabel.Location = new System.Drawing.Point(405, 298);
			_watermarkPresetUnsupportedLabel.Margin = new Padding(0);
			_watermarkPresetUnsupportedLabel.Name = "_watermarkPresetUnsupportedLabel";
			_watermarkPresetUnsupportedLabel.Size = new System.Drawing.Size(391, 20);
			_watermarkPresetUnsupportedLabel.TabIndex = 34;
			_watermarkPresetUnsupportedLabel.TextAlign = ContentAlignment.MiddleLeft;
			_watermarkPresetUnsupportedLabel.UseMnemonic = false;
			_watermarkPresetUnsupportedLabel.Visible = false;
			//
			// _watermarkPreviewLabel
			//
			_watermarkPreviewLabel.Dock = DockStyle.Fill;
			_watermarkPreviewLabel.Location = new System.Drawing.Point(4, 316);
			_watermarkPreviewLabel.Margin = new Padding(0);
			_watermarkPreviewLabel.Name = "_watermarkPreviewLabel";
			_watermarkPreviewLabel.Padding = new System.Windows.Forms.Padding(3, 0, 4, 0);
			_watermarkPreviewLabel.Size = new System.Drawing.Size(394, 20);
			_watermarkPreviewLabel.TabIndex = 32;
			_watermarkPreviewLabel.TextAlign = ContentAlignment.MiddleRight;
			//
			// _watermarkPreviewButton
			//
			_watermarkPreviewButton.Dock = DockStyle.Fill;
			_watermarkPreviewButton.Location = new System.Drawing.Point(405, 316);
			_watermarkPreviewButton.Margin = new Padding(0);
			_watermarkPreviewButton.Name = "_watermarkPreviewButton";
			_watermarkPreviewButton.Size = new System.Drawing.Size(391, 20);
			_watermarkPreviewButton.TabIndex = 33;
			_watermarkPreviewButton.UseVisualStyleBackColor = true;
			_watermarkPreviewButton.Click += new System.EventHandler(watermarkPreviewButton_Click);
			//
			// _ipFilterCaptionLabel
			//
			_ipFilterCaptionLabel.ColorFrom = System.Drawing.SystemColors.Control;
			_ipFilterCaptionLabel.ColorTo = System.Drawing.SystemColors.ControlDark;
			_tableLayoutPanel.SetColumnSpan(_ipFilterCaptionLabel, 2);
			_ipFilterCaptionLabel.Dock = DockStyle.Fill;
			_ipFilterCaptionLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal;
			_ipFilterCaptionLabel.Location = new System.Drawing.Point(1, 337);
			_ipFilterCaptionLabel.ManualColoring = false;
			_ipFilterCaptionLabel.Margin = new Padding(0);
			_ipFilterCaptionLabel.MirrorText = false;
			_ipFilterCaptionLabel.Name = "_ipFilterCaptionLabel";
			_ipFilterCaptionLabel.ShowGradient = true;
			_ipFilterCaptionLabel.SingleLineText = false;
			_ipFilterCaptionLabel.Size = new System.Drawing.Size(798, 20);
			_ipFilterCaptionLabel.TabIndex = 26;
			_ipFilterCaptionLabel.Text = "Filter of allowed IP addresses";
			_ipFilterCaptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			_ipFilterCaptionLabel.VerticalText = false;
			//
			// _allowRememberMeLabel
			//
			_allowRememberMeLabel.Text = "Allow access to Remember me feature";
			_allowRememberMeLabel.TextAlign = ContentAlignment.MiddleRight;
			_allowRememberMeLabel.Dock = DockStyle.Fill;
			_allowRememberMeLabel.Margin = new Padding(0);
			_allowRememberMeLabel.Padding = new System.Windows.Forms.Padding(0, 0, 4, 0);
			//
			// _allowRememberMeCheckBox
			//
			_allowRememberMeCheckBox.CheckedImage = null;
			_allowRememberMeCheckBox.Dock = DockStyle.Fill;
			_allowRememberMeCheckBox.HoverImage = null;
			_allowRememberMeCheckBox.IndeterminateImage = null;
			_allowRememberMeCheckBox.Location = new System.Drawing.Point(405, 127);
			_allowRememberMeCheckBox.ManualColoring = false;
			_allowRememberMeCheckBox.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
			_allowRememberMeCheckBox.Name = "_allowRememberMeCheckBox";
			_allowRememberMeCheckBox.NormalImage = null;
			_allowRememberMeCheckBox.PressedImage = null;
			_allowRememberMeCheckBox.Size = new System.Drawing.Size(394, 20);
			_allowRememberMeCheckBox.TabIndex = 24;
			_allowRememberMeCheckBox.UseVisualStyleBackColor = true;
			//
			// _ipPrefixNumericUpDown
			//
			_ipPrefixNumericUpDown.Dock = System.Windows.Forms.DockStyle.Top;
			_ipPrefixNumericUpDown.Location = new System.Drawing.Point(340, 25);
			_ipPrefixNumericUpDown.Margin = new System.Windows.Forms.Padding(0, 1, 0, 0);
			_ipPrefixNumericUpDown.Maximum = new decimal(new int[] {
			32,
			0,
			0,
			0});
			_ipPrefixNumericUpDown.Minimum = new decimal(new int[] {
			1,
			0,
			0,
			0});
			_ipPrefixNumericUpDown.Name = "_ipPrefixNumericUpDown";
			_ipPrefixNumericUpDown.Size = new System.Drawing.Size(54, 20);
			_ipPrefixNumericUpDown.TabIndex = 1;
			_ipPrefixNumericUpDown.Value = new decimal(new int[] {
			24,
			0,
			0,
			0});
			_ipPrefixNumericUpDown.ValueChanged += new System.EventHandler(ipPrefixNumericUpDown_ValueChanged);
			//
			// _dataGridView
			//
			_dataGridView.AllowUserToAddRows = false;
			_dataGridView.AllowUserToDeleteRows = false;
			_dataGridView.AllowUserToResizeColumns = false;
			_dataGridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
			_dataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			_dataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			_removeColumn,
			_columnIpAddress,
			_columnIpAddressMaskLength,
			_columnIpAddressRange});
			_dataGridView.Dock = System.Windows.Forms.DockStyle.Fill;
			_dataGridView.Location = new System.Drawing.Point(1, 1);
			_dataGridView.Margin = new System.Windows.Forms.Padding(0);
			_dataGridView.Name = "_dataGridView";
			_dataGridView.TabIndex = 0;
			_dataGridView.CellMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(dataGrid_CellMouseClick);
			//
			// _removeColumn
			//
			_removeColumn.MinimumWidth = 24;
			_removeColumn.Name = "_removeColumn";
			_removeColumn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			_removeColumn.Width = 90;
			//
			// _columnIpAddress
			//
			_columnIpAddress.DataPropertyName = "BaseAddress";
			_columnIpAddress.Name = "_columnIpAddress";
			_columnIpAddress.ReadOnly = true;
			_columnIpAddress.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			_columnIpAddress.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			_columnIpAddress.Width = 211;
			//
			// _columnIpAddressMaskLength
			//
			_columnIpAddressMaskLength.DataPropertyName = "MaskLength";
			_columnIpAddressMaskLength.Name = "_columnIpAddressMaskLength";
			_columnIpAddressMaskLength.ReadOnly = true;
			_columnIpAddressMaskLength.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			_columnIpAddressMaskLength.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			_columnIpAddressMaskLength.Width = 70;
			//
			// _columnIpAddressRange
			//
			_columnIpAddressRange.DataPropertyName = "DisplayText";
			_columnIpAddressRange.Name = "_columnIpAddressRange";
			_columnIpAddressRange.ReadOnly = true;
			_columnIpAddressRange.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			_columnIpAddressRange.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			_columnIpAddressRange.Width = 388;
			//
			// _ipAddressTextBox
			//
			_ipAddressTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
			_ipAddressTextBox.Location = new System.Drawing.Point(5, 24);
			_ipAddressTextBox.Margin = new System.Windows.Forms.Padding(5, 0, 0, 0);
			_ipAddressTextBox.Name = "_ipAddressTextBox";
			_ipAddressTextBox.Size = new System.Drawing.Size(320, 20);
			_ipAddressTextBox.TabIndex = 0;
			_ipAddressTextBox.TextChanged += new System.EventHandler(ipAddressTextBox_TextChanged);
			//
			// _tableLayoutPanel2
			//
			_tableLayoutPanel2.BackColor = System.Drawing.Color.Transparent;
			_tableLayoutPanel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			_tableLayoutPanel2.ColumnCount = 5;
			_tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 325F));
			_tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 15F));
			_tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 54F));
			_tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 15F));
			_tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			_tableLayoutPanel2.Controls.Add(_labelIpAddress, 0, 0);
			_tableLayoutPanel2.Controls.Add(_labelIpAddressPrefix, 2, 0);
			_tableLayoutPanel2.Controls.Add(_ipAddressTextBox, 0, 1);
			_tableLayoutPanel2.Controls.Add(_ipPrefixNumericUpDown, 2, 1);
			_tableLayoutPanel2.Controls.Add(_buttonAddIpFilter, 4, 1);
			_tableLayoutPanel2.Anchor = AnchorStyles.Top | AnchorStyles.Left;
			_tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Top;
			_tableLayoutPanel2.Location = new System.Drawing.Point(0, 333);
			_tableLayoutPanel2.Margin = new Padding(0);
			_tableLayoutPanel2.Name = "_tableLayoutPanel2";
			_tableLayoutPanel2.RowCount = 2;
			_tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 24F));
			_tableLayoutPanel2.RowStyles.Add(new RowStyle(SizeType.Absolute, 26F));
			_tableLayoutPanel2.TabIndex = 24;
			//
			// _tableLayoutPanel3
			//
			_tableLayoutPanel3.BackColor = System.Drawing.Color.Transparent;
			_tableLayoutPanel3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			_tableLayoutPanel3.ColumnCount = 1;
			_tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			_tableLayoutPanel3.Controls.Add(_dataGridView);
			_tableLayoutPanel3.Anchor = AnchorStyles.Top | AnchorStyles.Left;
			_tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Top;
			_tableLayoutPanel3.Location = new System.Drawing.Point(0, 393);
			_tableLayoutPanel3.Margin = new Padding(0);
			_tableLayoutPanel3.Name = "_tableLayoutPanel3";
			_tableLayoutPanel3.RowCount = 1;
			_tableLayoutPanel3.RowStyles.Add(new RowStyle(SizeType.Absolute, 208F));
			_tableLayoutPanel3.TabIndex = 24;
			//
			// _labelIpAddress
			//
			_labelIpAddress.Dock = System.Windows.Forms.DockStyle.Fill;
			_labelIpAddress.Location = new System.Drawing.Point(3, 0);
			_labelIpAddress.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
			_labelIpAddress.Name = "_labelIpAddress";
			_labelIpAddress.Size = new System.Drawing.Size(322, 24);
			_labelIpAddress.TabIndex = 1;
			_labelIpAddress.Text = "<IP address>";
			_labelIpAddress.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// _labelIpAddressPrefix
			//
			_labelIpAddressPrefix.Dock = System.Windows.Forms.DockStyle.Fill;
			_labelIpAddressPrefix.Location = new System.Drawing.Point(340, 0);
			_labelIpAddressPrefix.Margin = new System.Windows.Forms.Padding(0);
			_labelIpAddressPrefix.Name = "_labelIpAddressPrefix";
			_labelIpAddressPrefix.Size = new System.Drawing.Size(54, 24);
			_labelIpAddressPrefix.TabIndex = 2;
			_labelIpAddressPrefix.Text = "<Prefix>";
			_labelIpAddressPrefix.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// _buttonAddIpFilter
			//
			_buttonAddIpFilter.Location = new System.Drawing.Point(409, 24);
			_buttonAddIpFilter.Margin = new System.Windows.Forms.Padding(0, 0, 5, 0);
			_buttonAddIpFilter.Name = "_buttonAddIpFilter";
			_buttonAddIpFilter.Size = new System.Drawing.Size(100, 23);
			_buttonAddIpFilter.TabIndex = 2;
			_buttonAddIpFilter.UseVisualStyleBackColor = true;
			_buttonAddIpFilter.Click += new System.EventHandler(buttonAddIpFilter_Click);
			//
			// PasswordPolicySettingsEditor
			//
			AutoSize = true;
			Controls.Add(_tableLayoutPanel3);
			Controls.Add(_tableLayoutPanel2);
			Controls.Add(_tableLayoutPanel);
			MinimumSize = new System.Drawing.Size(800, 0);
			Name = "PasswordPolicySettingsEditor";
			Size = new System.Drawing.Size(800, 633);
			_tableLayoutPanel.ResumeLayout(false);
			_minPaswordLengthPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(_minPaswordLengthNumiric)).EndInit();
			_passwordHistoryCountPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(_passwordHistoryCountNumiric)).EndInit();
			_maxPasswordAgePanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(_maxPasswordAgeNumiric)).EndInit();
			_maxFailedLogonAttemptsPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(_maxFailedLogonAttemptsNumeric)).EndInit();
			_accountLockoutDurationPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(_accountLockoutDurationNumiric)).EndInit();
			((System.ComponentModel.ISupportInitialize)(_ipPrefixNumericUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(_dataGridView)).EndInit();
			_tableLayoutPanel2.ResumeLayout(false);
			_tableLayoutPanel2.PerformLayout();
			_tableLayoutPanel3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}

		#endregion

		private DRAREREX.Framework.UI.WinFormControls.HeaderLabel3D _passwordPolicyCaptionLabel;
		private DRAREREX.Framework.UI.WinFormControls.HeaderLabel3D _accountPolicyCaptionLabel;
		private DRAREREX.Framework.UI.WinFormControls.HeaderLabel3D _privacyMaskingCaptionLabel;
		private DRAREREX.Framework.UI.WinFormControls.HeaderLabel3D _watermarkCaptionLabel;
		private DRAREREX.Framework.UI.WinFormControls.Label3D _watermarkPresetLabel;
		private System.Windows.Forms.ComboBox _watermarkPresetComboBox;
		private System.Windows.Forms.Label _watermarkPresetUnsupportedLabel;
		private DRAREREX.Framework.UI.WinFormControls.Label3D _watermarkPreviewLabel;
		private DRAREREX.Framework.UI.WinFormControls.Button.ThemeableButton _watermarkPreviewButton;
		private DRAREREX.Framework.UI.WinFormControls.HeaderLabel3D _ipFilterCaptionLabel;
		private System.Windows.Forms.Label _minPaswordLengthLabel;
		private System.Windows.Forms.Label _passwordHistoryCountLabel;
		private System.Windows.Forms.Label _maxPasswordAgeLabel;
		private System.Windows.Forms.Label _maxFailedLogonAttemptsLabel;
		private System.Windows.Forms.Label _accountLockoutDurationLabel;
		private System.Windows.Forms.Label _privacyMaskTypeLabel;
		private System.Windows.Forms.NumericUpDown _minPaswordLengthNumiric;
		private System.Windows.Forms.NumericUpDown _passwordHistoryCountNumiric;
		private System.Windows.Forms.NumericUpDown _maxPasswordAgeNumiric;
		private System.Windows.Forms.NumericUpDown _maxFailedLogonAttemptsNumeric;
		private System.Windows.Forms.NumericUpDown _accountLockoutDurationNumiric;
		private System.Windows.Forms.ComboBox _passwordComplixityRequirementComboBox;
		private System.Windows.Forms.ComboBox _systemIntegrityBlockingPolicyComboBox;
		private System.Windows.Forms.ComboBox _privacyMaskTypeComboBox;
		private DRAREREX.Framework.UI.WinFormControls.CustomCheckBox _multipleSessionsCheckBox;
		private System.Windows.Forms.Label _multipleSessionsLabel;
		private System.Windows.Forms.Panel _minPaswordLengthPanel;
		private System.Windows.Forms.Panel _passwordHistoryCountPanel;
		private System.Windows.Forms.Panel _maxPasswordAgePanel;
		private System.Windows.Forms.Panel _maxFailedLogonAttemptsPanel;
		private System.Windows.Forms.Panel _accountLockoutDurationPanel;
		private System.Windows.Forms.Label _passwordComplixityRequirementLabel;
		private System.Windows.Forms.Label _systemIntegrityBlockingPolicyLabel;
		private System.Windows.Forms.Label _minPaswordLengthDesciptionLabel;
		private System.Windows.Forms.Label _passwordHistoryCountDesciptionLabel;
		private System.Windows.Forms.Label _maxPasswordAgeDesciptionLabel;
		private System.Windows.Forms.Label _maxFailedLogonAttemptsDesciptionLabel;
		private System.Windows.Forms.Label _accountLockoutDurationDesciptionLabel;
		private DRAREREX.Framework.UI.WinFormControls.NonFlickerTableLayoutPanel _tableLayoutPanel;

		private System.ComponentModel.IContainer _components;
		private System.Windows.Forms.DataGridViewTextBoxColumn _columnIpAddress;
		private System.Windows.Forms.DataGridViewTextBoxColumn _columnIpAddressMaskLength;
		private System.Windows.Forms.DataGridViewTextBoxColumn _columnIpAddressRange;
		private DRAREREX.Framework.UI.WinFormControls.DataGridViewControls.ButtonStyleImageColumn _removeColumn;
		private System.Windows.Forms.Label _labelIpAddress;
		private System.Windows.Forms.Label _labelIpAddressPrefix;
		private DRAREREX.Framework.UI.WinFormControls.Button.ThemeableButton _buttonAddIpFilter;
		private DRAREREX.Framework.UI.WinFormControls.DataGridViewControls.DataGridViewWithCustomScrollBar _dataGridView;
		private DRAREREX.Framework.UI.WinFormControls.NonFlickerTableLayoutPanel _tableLayoutPanel2;
		private System.Windows.Forms.NumericUpDown _ipPrefixNumericUpDown;
		private System.Windows.Forms.TextBox _ipAddressTextBox;
		private DRAREREX.Framework.UI.WinFormControls.CustomCheckBox _allowRememberMeCheckBox;
		private System.Windows.Forms.Label _allowRememberMeLabel;
		private DRAREREX.Framework.UI.WinFormControls.NonFlickerTableLayoutPanel _tableLayoutPanel3;
	}
}
