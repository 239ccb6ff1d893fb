namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog
{
	public sealed partial class JournalSettingsEditor
	{
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.NumericUpDown _depthOfStoringSystemJournalNumeric;
		private System.Windows.Forms.NumericUpDown _depthOfStoringVmdaMetadataNumeric;
		private System.Windows.Forms.NumericUpDown _cleanupPeriodNumeric;
		private NonFlickerTableLayoutPanel _substratePanel;
		private Label3D _depthOfStoringSystemJournalLabel;
		private Label3D _depthOfStoringVmdaMetadataLabel;
		private Label3D _cleanupPeriodLabel;
		private HeaderLabel3D _systemJournalCaptionLabel;
		private HeaderLabel3D _vmdaMetadataCaptionLabel;
		private System.Windows.Forms.Panel _cleanupPeriodPanel;
		private Label3D _unitOfCleanupPeriodLabel;
		private System.Windows.Forms.Panel _depthOfStoringSystemJournalPanel;
		private System.Windows.Forms.Panel _depthOfStoringVmdaMetadataPanel;
		private Label3D _unitOfStoringSystemJournalLabel;
		private Label3D _unitOfStoringVmdaMetadataLabel;
		private Label3D _vmdaMetadataPathLabel;
		private Label3D _vmdaMetadataPathUsernameLabel;
		private Label3D _vmdaMetadataPathPasswordLabel;
		private System.Windows.Forms.TextBox _vmdaMetadataPathTextBox;
		private System.Windows.Forms.TextBox _vmdaMetadataPathUsernameTextBox;
		private System.Windows.Forms.TextBox _vmdaMetadataPathPasswordTextBox;
		private NonFlickerTableLayoutPanel _systemJournalSettingsPanel;
		private NonFlickerTableLayoutPanel _vmdaMetadataSettingsPanel;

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
			this._cleanupPeriodNumeric = new System.Windows.Forms.NumericUpDown();
			this._depthOfStoringSystemJournalNumeric = new System.Windows.Forms.NumericUpDown();
			this._depthOfStoringVmdaMetadataNumeric = new System.Windows.Forms.NumericUpDown();
			this._substratePanel = new DRAREREX.Framework.UI.WinFormControls.NonFlickerTableLayoutPanel();
			this._vmdaMetadataSettingsPanel = new DRAREREX.Framework.UI.WinFormControls.NonFlickerTableLayoutPanel();
			this._systemJournalSettingsPanel = new DRAREREX.Framework.UI.WinFormControls.NonFlickerTableLayoutPanel();
			this._depthOfStoringSystemJournalLabel = new DRAREREX.Framework.UI.WinFormControls.Label3D(this.components);
			this._depthOfStoringVmdaMetadataLabel = new DRAREREX.Framework.UI.WinFormControls.Label3D(this.components);
			this._cleanupPeriodLabel = new DRAREREX.Framework.UI.WinFormControls.Label3D(this.components);
			this._cleanupPeriodPanel = new System.Windows.Forms.Panel();
			this._unitOfCleanupPeriodLabel = new DRAREREX.Framework.UI.WinFormControls.Label3D(this.components);
			this._depthOfStoringSystemJournalPanel = new System.Windows.Forms.Panel();
			this._depthOfStoringVmdaMetadataPanel = new System.Windows.Forms.Panel();
			this._unitOfStoringSystemJournalLabel = new DRAREREX.Framework.UI.WinFormControls.Label3D(this.components);
			this._unitOfStoringVmdaMetadataLabel = new DRAREREX.Framework.UI.WinFormControls.Label3D(this.components);
			this._systemJournalCaptionLabel = new DRAREREX.Framework.UI.WinFormControls.HeaderLabel3D(this.components);
			this._vmdaMetadataCaptionLabel = new DRAREREX.Framework.UI.WinFormControls.HeaderLabel3D(this.components);
			this._vmdaMetadataPathLabel = new DRAREREX.Framework.UI.WinFormControls.Label3D(this.components);
			this._vmdaMetadataPathTextBox = new System.Windows.Forms.TextBox();
			this._vmdaMetadataPathUsernameLabel = new DRAREREX.Framework.UI.WinFormControls.Label3D(this.components);
			this._vmdaMetadataPathUsernameTextBox = new System.Windows.Forms.TextBox();
			this._vmdaMetadataPathPasswordLabel = new DRAREREX.Framework.UI.WinFormControls.Label3D(this.components);
			this._vmdaMetadataPathPasswordTextBox = new System.Windows.Forms.TextBox();
			((System.ComponentModel.ISupportInitialize)(this._cleanupPeriodNumeric)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._depthOfStoringSystemJournalNumeric)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this._depthOfStoringVmdaMetadataNumeric)).BeginInit();
			this._substratePanel.SuspendLayout();
			this._vmdaMetadataSettingsPanel.SuspendLayout();
			this._systemJournalSettingsPanel.SuspendLayout();
			this._cleanupPeriodPanel.SuspendLayout();
			this._depthOfStoringSystemJournalPanel.SuspendLayout();
			this._depthOfStoringVmdaMetadataPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
			this.SuspendLayout();
			// 
			// _cleanupPeriodNumeric
			// 
			this._cleanupPeriodNumeric.Location = new System.Drawing.Point(1, 1);
			this._cleanupPeriodNumeric.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
			this._cleanupPeriodNumeric.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this._cleanupPeriodNumeric.Name = "_cleanupPeriodNumeric";
			this._cleanupPeriodNumeric.Size = new System.Drawing.Size(54, 20);
			this._cleanupPeriodNumeric.TabIndex = 0;
			this._cleanupPeriodNumeric.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this._cleanupPeriodNumeric.Dock = System.Windows.Forms.DockStyle.Left;
			// 
			// _depthOfStoringSystemJournalNumeric
			// 
			this._depthOfStoringSystemJournalNumeric.Location = new System.Drawing.Point(1, 1);
			this._depthOfStoringSystemJournalNumeric.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
			this._depthOfStoringSystemJournalNumeric.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
			this._depthOfStoringSystemJournalNumeric.Name = "_depthOfStoringSystemJournalNumeric";
			this._depthOfStoringSystemJournalNumeric.Size = new System.Drawing.Size(54, 20);
			this._depthOfStoringSystemJournalNumeric.TabIndex = 0;
			this._depthOfStoringSystemJournalNumeric.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this._depthOfStoringSystemJournalNumeric.Dock = System.Windows.Forms.DockStyle.Left;
			// 
			// _depthOfStoringVmdaMetadataNumeric
			// 
			this._depthOfStoringVmdaMetadataNumeric.Location = new System.Drawing.Point(1, 1);
			this._depthOfStoringVmdaMetadataNumeric.Maximum = new decimal(new int[] {
			1000,
			0,
			0,
			0});
			this._depthOfStoringVmdaMetadataNumeric.Minimum = new decimal(new int[] {
			0,
			0,
			0,
			0});
			this._depthOfStoringVmdaMetadataNumeric.Name = "_depthOfStoringVmdaMetadataNumeric";
			this._depthOfStoringVmdaMetadataNumeric.Size = new System.Drawing.Size(54, 20);
			this._depthOfStoringVmdaMetadataNumeric.TabIndex = 0;
			this._depthOfStoringVmdaMetadataNumeric.Value = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this._depthOfStoringVmdaMetadataNumeric.Dock = System.Windows.Forms.DockStyle.Left;
			// 
			// _substratePanel
			// 
			this._substratePanel.AutoSize = true;
			this._substratePanel.ColumnCount = 1;
			this._substratePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._substratePanel.RowCount = 4;
			this._substratePanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
			this._substratePanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
			this._substratePanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
			this._substratePanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this._substratePanel.Controls.Add(this._vmdaMetadataSettingsPanel, 0, 3);
            this._substratePanel.Controls.Add(this._vmdaMetadataCaptionLabel, 0, 2);
            this._substratePanel.Controls.Add(this._systemJournalSettingsPanel, 0, 1);
			this._substratePanel.Controls.Add(this._systemJournalCaptionLabel, 0, 0);
			this._substratePanel.Padding = new System.Windows.Forms.Padding(0);
			this._substratePanel.Margin = new System.Windows.Forms.Padding(0);
			this._substratePanel.Name = "_substratePanel";
			this._substratePanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._substratePanel.TabIndex = 21;
			// 
			// _vmdaMetadataSettingsPanel
			// 
			this._vmdaMetadataSettingsPanel.AutoSize = true;
			this._vmdaMetadataSettingsPanel.BackColor = System.Drawing.Color.Transparent;
			this._vmdaMetadataSettingsPanel.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
			this._vmdaMetadataSettingsPanel.ColumnCount = 2;
			this._vmdaMetadataSettingsPanel.RowCount = 4;
			this._vmdaMetadataSettingsPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this._vmdaMetadataSettingsPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this._vmdaMetadataSettingsPanel.Controls.Add(this._depthOfStoringVmdaMetadataLabel, 0, 0);
			this._vmdaMetadataSettingsPanel.Controls.Add(this._depthOfStoringVmdaMetadataPanel, 1, 0);
			this._vmdaMetadataSettingsPanel.Controls.Add(this._vmdaMetadataPathLabel, 0, 1);
			this._vmdaMetadataSettingsPanel.Controls.Add(this._vmdaMetadataPathTextBox, 1, 1);
			this._vmdaMetadataSettingsPanel.Controls.Add(this._vmdaMetadataPathUsernameLabel, 0, 2);
			this._vmdaMetadataSettingsPanel.Controls.Add(this._vmdaMetadataPathUsernameTextBox, 1, 2);
			this._vmdaMetadataSettingsPanel.Controls.Add(this._vmdaMetadataPathPasswordLabel, 0, 3);
			this._vmdaMetadataSettingsPanel.Controls.Add(this._vmdaMetadataPathPasswordTextBox, 1, 3);
			this._vmdaMetadataSettingsPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this._vmdaMetadataSettingsPanel.Location = new System.Drawing.Point(0, 22);
			this._vmdaMetadataSettingsPanel.Name = "_vmdaMetadataSettingsPanel";
			this._vmdaMetadataSettingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
			this._vmdaMetadataSettingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
			this._vmdaMetadataSettingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
			this._vmdaMetadataSettingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
			this._vmdaMetadataSettingsPanel.TabIndex = 15;
			this._vmdaMetadataSettingsPanel.Margin = new System.Windows.Forms.Padding(0);
            // 
			// _systemJournalSettingsPanel
            // 
			this._systemJournalSettingsPanel.AutoSize = true;
            this._systemJournalSettingsPanel.MinimumSize = new System.Drawing.Size(SETTING_PANEL_DEFAULT_WIDTH, 0);
			this._systemJournalSettingsPanel.BackColor = System.Drawing.Color.Transparent;
            this._systemJournalSettingsPanel.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
			this._systemJournalSettingsPanel.ColumnCount = 2;
			this._systemJournalSettingsPanel.RowCount = 2;
			this._systemJournalSettingsPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._systemJournalSettingsPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this._systemJournalSettingsPanel.Controls.Add(this._depthOfStoringSystemJournalLabel, 0, 0);
			this._systemJournalSettingsPanel.Controls.Add(this._depthOfStoringSystemJournalPanel, 1, 0);
			this._systemJournalSettingsPanel.Controls.Add(this._cleanupPeriodLabel, 0, 1);
			this._systemJournalSettingsPanel.Controls.Add(this._cleanupPeriodPanel, 1, 1);
			this._systemJournalSettingsPanel.Location = new System.Drawing.Point(0, 22);
			this._systemJournalSettingsPanel.Name = "_systemJournalSettingsPanel";
			this._systemJournalSettingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
			this._systemJournalSettingsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
			this._systemJournalSettingsPanel.Height = 50;
			this._systemJournalSettingsPanel.TabIndex = 15;
			this._systemJournalSettingsPanel.Margin = new System.Windows.Forms.Padding(0);
            // 
            // _depthOfStoringSystemJournalLabel
            // 
            this._depthOfStoringSystemJournalLabel.ColorFrom = System.Drawing.SystemColors.Window;
            this._depthOfStoringSystemJournalLabel.ColorTo = System.Drawing.SystemColors.ControlDark;
            this._depthOfStoringSystemJournalLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._depthOfStoringSystemJournalLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal;
            this._depthOfStoringSystemJournalLabel.Margin = new System.Windows.Forms.Padding(0);
            this._depthOfStoringSystemJournalLabel.Name = "_depthOfStoringSystemJournalLabel";
			this._depthOfStoringSystemJournalLabel.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
            this._depthOfStoringSystemJournalLabel.TabIndex = 2;
            this._depthOfStoringSystemJournalLabel.Text = "<Period:>";
            this._depthOfStoringSystemJournalLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// _depthOfStoringVmdaMetadataLabel
			// 
			this._depthOfStoringVmdaMetadataLabel.ColorFrom = System.Drawing.SystemColors.Window;
			this._depthOfStoringVmdaMetadataLabel.ColorTo = System.Drawing.SystemColors.ControlDark;
			this._depthOfStoringVmdaMetadataLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._depthOfStoringVmdaMetadataLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal;
			this._depthOfStoringVmdaMetadataLabel.Margin = new System.Windows.Forms.Padding(0);
			this._depthOfStoringVmdaMetadataLabel.Name = "_depthOfStoringVmdaMetadataLabel";
			this._depthOfStoringVmdaMetadataLabel.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
			this._depthOfStoringVmdaMetadataLabel.TabIndex = 2;
			this._depthOfStoringVmdaMetadataLabel.Text = "<Period:>";
			this._depthOfStoringVmdaMetadataLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// _cleanupPeriodLabel
			// 
			this._cleanupPeriodLabel.ColorFrom = System.Drawing.SystemColors.Window;
			this._cleanupPeriodLabel.ColorTo = System.Drawing.SystemColors.ControlDark;
			this._cleanupPeriodLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal;
			this._cleanupPeriodLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._cleanupPeriodLabel.Margin = new System.Windows.Forms.Padding(0);
			this._cleanupPeriodLabel.Name = "_cleanupPeriodLabel";
			this._cleanupPeriodLabel.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
			this._cleanupPeriodLabel.TabIndex = 4;
			this._cleanupPeriodLabel.Text = "<Cleanup period:>";
			this._cleanupPeriodLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// _vmdaMetadataPathLabel
			// 
			this._vmdaMetadataPathLabel.ColorFrom = System.Drawing.SystemColors.Window;
			this._vmdaMetadataPathLabel.ColorTo = System.Drawing.SystemColors.ControlDark;
			this._vmdaMetadataPathLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal;
			this._vmdaMetadataPathLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._vmdaMetadataPathLabel.Margin = new System.Windows.Forms.Padding(0);
			this._vmdaMetadataPathLabel.Name = "_vmdaMetadataPathLabel";
			this._vmdaMetadataPathLabel.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
			this._vmdaMetadataPathLabel.TabIndex = 4;
			this._vmdaMetadataPathLabel.Text = "<Network path for storing metadata:>";
			this._vmdaMetadataPathLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// _vmdaMetadataPathTextBox
			// 
			this._vmdaMetadataPathTextBox.Name = "_vmdaMetadataPathTextBox";
			this._vmdaMetadataPathTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this._vmdaMetadataPathTextBox.TabIndex = 0;
			this._vmdaMetadataPathTextBox.Margin = new System.Windows.Forms.Padding(1);
			// 
			// _vmdaMetadataPathUsernameLabel
			// 
			this._vmdaMetadataPathUsernameLabel.ColorFrom = System.Drawing.SystemColors.Window;
			this._vmdaMetadataPathUsernameLabel.ColorTo = System.Drawing.SystemColors.ControlDark;
			this._vmdaMetadataPathUsernameLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal;
			this._vmdaMetadataPathUsernameLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._vmdaMetadataPathUsernameLabel.Margin = new System.Windows.Forms.Padding(0);
			this._vmdaMetadataPathUsernameLabel.Name = "_vmdaMetadataPathUsernameLabel";
			this._vmdaMetadataPathUsernameLabel.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
			this._vmdaMetadataPathUsernameLabel.TabIndex = 4;
			this._vmdaMetadataPathUsernameLabel.Text = "<Username for network path access:>";
			this._vmdaMetadataPathUsernameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// _vmdaMetadataPathUsernameTextBox
			// 
			this._vmdaMetadataPathUsernameTextBox.Name = "_vmdaMetadataPathUsernameTextBox";
			this._vmdaMetadataPathUsernameTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this._vmdaMetadataPathUsernameTextBox.TabIndex = 0;
			this._vmdaMetadataPathUsernameTextBox.Margin = new System.Windows.Forms.Padding(1);
			// 
			// _vmdaMetadataPathPasswordLabel
			// 
			this._vmdaMetadataPathPasswordLabel.ColorFrom = System.Drawing.SystemColors.Window;
			this._vmdaMetadataPathPasswordLabel.ColorTo = System.Drawing.SystemColors.ControlDark;
			this._vmdaMetadataPathPasswordLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal;
			this._vmdaMetadataPathPasswordLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._vmdaMetadataPathPasswordLabel.Margin = new System.Windows.Forms.Padding(0);
			this._vmdaMetadataPathPasswordLabel.Name = "_vmdaMetadataPathPasswordLabel";
			this._vmdaMetadataPathPasswordLabel.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
			this._vmdaMetadataPathPasswordLabel.TabIndex = 4;
			this._vmdaMetadataPathPasswordLabel.Text = "<Password for access via network path:>";
			this._vmdaMetadataPathPasswordLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// _vmdaMetadataPathPasswordTextBox
			// 
			this._vmdaMetadataPathPasswordTextBox.Name = "_vmdaMetadataPathPasswordTextBox";
			this._vmdaMetadataPathPasswordTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this._vmdaMetadataPathPasswordTextBox.Margin = new System.Windows.Forms.Padding(1);
			this._vmdaMetadataPathPasswordTextBox.TabIndex = 0;
			this._vmdaMetadataPathPasswordTextBox.PasswordChar = '*';
			//
			// _cleanupPeriodPanel
			//
			this._cleanupPeriodPanel.Controls.Add(this._unitOfCleanupPeriodLabel);
			this._cleanupPeriodPanel.Controls.Add(this._cleanupPeriodNumeric);
			this._cleanupPeriodPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._cleanupPeriodPanel.Margin = new System.Windows.Forms.Padding(0);
			this._cleanupPeriodPanel.Name = "_cleanupPeriodPanel";
			this._cleanupPeriodPanel.Padding = new System.Windows.Forms.Padding(1, 0, 0, 0);
			this._cleanupPeriodPanel.Height = 22;
			this._cleanupPeriodPanel.TabIndex = 12;

			// 
			// _unitOfCleanupPeriodLabel
			// 
			this._unitOfCleanupPeriodLabel.ColorFrom = System.Drawing.SystemColors.Window;
			this._unitOfCleanupPeriodLabel.ColorTo = System.Drawing.SystemColors.ControlDark;
			this._unitOfCleanupPeriodLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal;
			this._unitOfCleanupPeriodLabel.Location = new System.Drawing.Point(56, 2);
			this._unitOfCleanupPeriodLabel.Margin = new System.Windows.Forms.Padding(0);
			this._unitOfCleanupPeriodLabel.Name = "_unitOfCleanupPeriodLabel";
			this._unitOfCleanupPeriodLabel.Height = 19;
			this._unitOfCleanupPeriodLabel.TabIndex = 23;
			this._unitOfCleanupPeriodLabel.Text = "<(hours)>";
			this._unitOfCleanupPeriodLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this._unitOfCleanupPeriodLabel.Dock = System.Windows.Forms.DockStyle.Left;
			//
			// _depthOfStoringSystemJournalPanel
			//
			this._depthOfStoringSystemJournalPanel.Controls.Add(this._unitOfStoringSystemJournalLabel);
			this._depthOfStoringSystemJournalPanel.Controls.Add(this._depthOfStoringSystemJournalNumeric);
			this._depthOfStoringSystemJournalPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._depthOfStoringSystemJournalPanel.Margin = new System.Windows.Forms.Padding(0);
			this._depthOfStoringSystemJournalPanel.Name = "_depthOfStoringSystemJournalPanel";
			this._depthOfStoringSystemJournalPanel.Padding = new System.Windows.Forms.Padding(1, 0, 0, 0);
			this._depthOfStoringSystemJournalPanel.Height = 22;
			this._depthOfStoringSystemJournalPanel.TabIndex = 13;
			//
			// _depthOfStoringVmdaMetadataPanel
			//
			this._depthOfStoringVmdaMetadataPanel.Controls.Add(this._unitOfStoringVmdaMetadataLabel);
			this._depthOfStoringVmdaMetadataPanel.Controls.Add(this._depthOfStoringVmdaMetadataNumeric);
			this._depthOfStoringVmdaMetadataPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._depthOfStoringVmdaMetadataPanel.Margin = new System.Windows.Forms.Padding(0);
			this._depthOfStoringVmdaMetadataPanel.Name = "_depthOfStoringVmdaMetadataPanel";
			this._depthOfStoringVmdaMetadataPanel.Padding = new System.Windows.Forms.Padding(1, 0, 0, 0);
			this._depthOfStoringVmdaMetadataPanel.Height = 22;
			this._depthOfStoringVmdaMetadataPanel.TabIndex = 13;

			// 
			// _unitOfStoringSystemJournalLabel
			// 
			this._unitOfStoringSystemJournalLabel.ColorFrom = System.Drawing.SystemColors.Window;
			this._unitOfStoringSystemJournalLabel.ColorTo = System.Drawing.SystemColors.ControlDark;
			this._unitOfStoringSystemJournalLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal;
			this._unitOfStoringSystemJournalLabel.Location = new System.Drawing.Point(56, 2);
			this._unitOfStoringSystemJournalLabel.Margin = new System.Windows.Forms.Padding(0);
			this._unitOfStoringSystemJournalLabel.Name = "_unitOfStoringSystemJournalLabel";
			this._unitOfStoringSystemJournalLabel.Height = 19;
			this._unitOfStoringSystemJournalLabel.TabIndex = 22;
			this._unitOfStoringSystemJournalLabel.Text = "<(days)>";
			this._unitOfStoringSystemJournalLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this._unitOfStoringSystemJournalLabel.Dock = System.Windows.Forms.DockStyle.Left;

			// 
			// _unitOfStoringVmdaMetadataLabel
			// 
			this._unitOfStoringVmdaMetadataLabel.ColorFrom = System.Drawing.SystemColors.Window;
			this._unitOfStoringVmdaMetadataLabel.ColorTo = System.Drawing.SystemColors.ControlDark;
			this._unitOfStoringVmdaMetadataLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal;
			this._unitOfStoringVmdaMetadataLabel.Location = new System.Drawing.Point(56, 2);
			this._unitOfStoringVmdaMetadataLabel.Margin = new System.Windows.Forms.Padding(0);
			this._unitOfStoringVmdaMetadataLabel.Name = "_unitOfStoringVmdaMetadataLabel";
			this._unitOfStoringVmdaMetadataLabel.Height = 19;
			this._unitOfStoringVmdaMetadataLabel.TabIndex = 22;
			this._unitOfStoringVmdaMetadataLabel.Text = "<(days)>";
			this._unitOfStoringVmdaMetadataLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this._unitOfStoringVmdaMetadataLabel.Dock = System.Windows.Forms.DockStyle.Left;
			//
			// _systemJournalCaptionLabel
			//
			this._systemJournalCaptionLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._systemJournalCaptionLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal;
			this._systemJournalCaptionLabel.Margin = new System.Windows.Forms.Padding(0);
			this._systemJournalCaptionLabel.Name = "_systemJournalCaptionLabel";
			this._systemJournalCaptionLabel.ShowGradient = true;
			this._systemJournalCaptionLabel.TabIndex = 15;
			this._systemJournalCaptionLabel.Text = "<System log storage depth>";
			this._systemJournalCaptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

			// 
			// _vmdaMetadataCaptionLabel
			// 
			this._vmdaMetadataCaptionLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._vmdaMetadataCaptionLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal;
			this._vmdaMetadataCaptionLabel.Margin = new System.Windows.Forms.Padding(0);
			this._vmdaMetadataCaptionLabel.Name = "_vmdaMetadataCaptionLabel";
			this._vmdaMetadataCaptionLabel.ShowGradient = true;
			this._vmdaMetadataCaptionLabel.TabIndex = 16;
			this._vmdaMetadataCaptionLabel.Text = "<vmda storage depth>";
			this._vmdaMetadataCaptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;

            // 
            // JournalSettingsEditor
            // 
            this.AutoSize = true;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.Controls.Add(this._substratePanel);
			this.Name = "JournalSettingsEditor";
			((System.ComponentModel.ISupportInitialize)(this._cleanupPeriodNumeric)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._depthOfStoringSystemJournalNumeric)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this._depthOfStoringVmdaMetadataNumeric)).EndInit();
			this._substratePanel.ResumeLayout();
            this._vmdaMetadataSettingsPanel.ResumeLayout();
            this._systemJournalSettingsPanel.ResumeLayout();
			this._cleanupPeriodPanel.ResumeLayout();
			this._depthOfStoringSystemJournalPanel.ResumeLayout();
			this._depthOfStoringVmdaMetadataPanel.ResumeLayout();
			((System.ComponentModel.ISupportInitialize)(this)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion Component Designer generated code
	}
}
