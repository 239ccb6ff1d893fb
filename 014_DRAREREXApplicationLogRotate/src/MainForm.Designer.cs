namespace DRAREREX.Application.LogRotate
{
    partial class MainForm
    {
        /// <summary>
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TabControl _tabControl;
        private System.Windows.Forms.TabPage _serverTabPage;
        private System.Windows.Forms.TabPage _logLevelTabPage;
        private System.Windows.Forms.TabPage _clientTabPage;
        private System.Windows.Forms.PropertyGrid _servicesGrid;
        private System.Windows.Forms.GroupBox _storageOptionsGroupBox;
        private System.Windows.Forms.TextBox _storageOptionsLocationTextBox;
        private System.Windows.Forms.Label _storageOptionsLocationLabel;
        private System.Windows.Forms.Label _storageOptionsIntervalLabel;
        private System.Windows.Forms.NumericUpDown _storageOptionsPeriodNumeric;
        private System.Windows.Forms.Label _storageOptionsIntervalHoursLabel;
        private System.Windows.Forms.Label _storageOptionsMaxFileSizeLabel;
        private System.Windows.Forms.NumericUpDown _storageOptionsFileSizeNumeric;
        private System.Windows.Forms.Label _storageOptionsMaxFileSizeMbLabel;
        private System.Windows.Forms.TextBox _archivingOptionsLocationTextBox;
        private System.Windows.Forms.Button _archivingOptionsSetLocationButton;
        private System.Windows.Forms.Label _archivingOptionsLocationLabel;
        private System.Windows.Forms.GroupBox _archivingOptionsGroupBox;
        private System.Windows.Forms.CheckBox _archivingOptionsSpaceCheckBox;
        private System.Windows.Forms.NumericUpDown _archivingOptionsSpaceLimitNumeric;
        private System.Windows.Forms.Label _archivingOptionsRotateSizeMbLabel;
        private System.Windows.Forms.CheckBox _archivingOptionsPeriodCheckBox;
        private System.Windows.Forms.NumericUpDown _archivingOptionsPeriodNumeric;
        private System.Windows.Forms.Label _archivingOptionsDaysLimitLabel;
        private System.Windows.Forms.NumericUpDown _clientOptionsMaxFileSizeNumeric;
        private System.Windows.Forms.NumericUpDown _clientOptionsMaxSizeNumeric;
        private System.Windows.Forms.Label _clientOptionsMaxSizeLabel;
        private System.Windows.Forms.Label _clientOptionsMaxLogFileSizeLabel;
        private System.Windows.Forms.Label _clientOptionsMaxSizeUnitsLabel;
        private System.Windows.Forms.Label _clientOptionsLocationLabel;
        private System.Windows.Forms.TextBox _clientOptionsLocationTextBox;
        private System.Windows.Forms.GroupBox _clientStorageOptionsGroupBox;
        private System.Windows.Forms.Label _waitTextLabel;
        private System.Windows.Forms.Button _okButton;
        private System.Windows.Forms.Button _cancelButton;
        private System.Windows.Forms.FlowLayoutPanel _buttonsLayoutPanel;

        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором форм Windows

        /// <summary>
        /// Обязательный метод для поддержки конструктора - не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this._storageOptionsGroupBox = new System.Windows.Forms.GroupBox();
            this._storageOptionsLocationLabel = new System.Windows.Forms.Label();
            this._storageOptionsLocationTextBox = new System.Windows.Forms.TextBox();
            this._storageOptionsIntervalLabel = new System.Windows.Forms.Label();
            this._storageOptionsPeriodNumeric = new System.Windows.Forms.NumericUpDown();
            this._storageOptionsIntervalHoursLabel = new System.Windows.Forms.Label();
            this._storageOptionsMaxFileSizeLabel = new System.Windows.Forms.Label();
            this._storageOptionsFileSizeNumeric = new System.Windows.Forms.NumericUpDown();
            this._storageOptionsMaxFileSizeMbLabel = new System.Windows.Forms.Label();
            this._archivingOptionsGroupBox = new System.Windows.Forms.GroupBox();
            this._archivingOptionsLocationLabel = new System.Windows.Forms.Label();
            this._archivingOptionsLocationTextBox = new System.Windows.Forms.TextBox();
            this._archivingOptionsSetLocationButton = new System.Windows.Forms.Button();
            this._archivingOptionsPeriodCheckBox = new System.Windows.Forms.CheckBox();
            this._archivingOptionsPeriodNumeric = new System.Windows.Forms.NumericUpDown();
            this._archivingOptionsDaysLimitLabel = new System.Windows.Forms.Label();
            this._archivingOptionsSpaceCheckBox = new System.Windows.Forms.CheckBox();
            this._archivingOptionsSpaceLimitNumeric = new System.Windows.Forms.NumericUpDown();
            this._archivingOptionsRotateSizeMbLabel = new System.Windows.Forms.Label();
            this._clientStorageOptionsGroupBox = new System.Windows.Forms.GroupBox();
            this._clientOptionsMaxFileSizeNumeric = new System.Windows.Forms.NumericUpDown();
            this._clientOptionsMaxSizeNumeric = new System.Windows.Forms.NumericUpDown();
            this._clientOptionsMaxSizeLabel = new System.Windows.Forms.Label();
            this._clientOptionsLocationLabel = new System.Windows.Forms.Label();
            this._clientOptionsMaxLogFileSizeLabel = new System.Windows.Forms.Label();
            this._clientOptionsLocationTextBox = new System.Windows.Forms.TextBox();
            this._clientOptionsMaxSizeUnitsLabel = new System.Windows.Forms.Label();
            this._tabControl = new System.Windows.Forms.TabControl();
            this._serverTabPage = new System.Windows.Forms.TabPage();
            this._clientTabPage = new System.Windows.Forms.TabPage();
            this._logLevelTabPage = new System.Windows.Forms.TabPage();
            this._waitTextLabel = new System.Windows.Forms.Label();
            this._servicesGrid = new System.Windows.Forms.PropertyGrid();
            this._okButton = new System.Windows.Forms.Button();
            this._cancelButton = new System.Windows.Forms.Button();
            this._buttonsLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this._tabControl.SuspendLayout();
            this._serverTabPage.SuspendLayout();
            this._archivingOptionsGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._archivingOptionsSpaceLimitNumeric)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._storageOptionsFileSizeNumeric)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._storageOptionsPeriodNumeric)).BeginInit();
            this._storageOptionsGroupBox.SuspendLayout();
            this._clientStorageOptionsGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._archivingOptionsPeriodNumeric)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._clientOptionsMaxFileSizeNumeric)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._clientOptionsMaxSizeNumeric)).BeginInit();
            this._logLevelTabPage.SuspendLayout();
            this._clientTabPage.SuspendLayout();
            this._buttonsLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _waitTextLabel
            // 
            this._waitTextLabel.AutoSize = false;
            this._waitTextLabel.Text = "Please wait...";
            this._waitTextLabel.Name = "_waitTextLabel";
            this._waitTextLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._waitTextLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this._waitTextLabel.Visible = false;
            // 
            // _tabControl
            // 
            this._tabControl.TabIndex = 0;
            this._tabControl.Controls.Add(this._serverTabPage);
            this._tabControl.Controls.Add(this._clientTabPage);
            this._tabControl.Controls.Add(this._logLevelTabPage);
            this._tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tabControl.Margin = new System.Windows.Forms.Padding(0);
            this._tabControl.Size = new System.Drawing.Size(354, 299);
            this._tabControl.Name = "_tabControl";
            this._tabControl.SelectedIndex = 0;
            // 
            // _serverTabPage
            // 
            this._serverTabPage.Controls.Add(this._archivingOptionsGroupBox);
            this._serverTabPage.Controls.Add(this._storageOptionsGroupBox);
            this._serverTabPage.Location = new System.Drawing.Point(4, 22);
            this._serverTabPage.Padding = new System.Windows.Forms.Padding(3);
            this._serverTabPage.Size = new System.Drawing.Size(346, 273);
            this._serverTabPage.Text = "<Настройки>";
            this._serverTabPage.Name = "_serverTabPage";
            this._serverTabPage.UseVisualStyleBackColor = true;
            // 
            // _logLevelTabPage
            // 
            this._logLevelTabPage.Controls.Add(this._servicesGrid);
            this._logLevelTabPage.Location = new System.Drawing.Point(4, 22);
            this._logLevelTabPage.Padding = new System.Windows.Forms.Padding(3);
            this._logLevelTabPage.Size = new System.Drawing.Size(346, 243);
            this._logLevelTabPage.Text = "<Уровни логирования>";
            this._logLevelTabPage.Name = "_logLevelTabPage";
            // 
            // _clientTabPage
            // 
            this._clientTabPage.Controls.Add(this._clientStorageOptionsGroupBox);
            this._clientTabPage.Location = new System.Drawing.Point(4, 22);
            this._clientTabPage.Padding = new System.Windows.Forms.Padding(3);
            this._clientTabPage.Size = new System.Drawing.Size(346, 243);
            this._clientTabPage.Text = "<Клиент>";
            this._clientTabPage.Name = "_clientTabPage";
            this._clientTabPage.UseVisualStyleBackColor = true;
            // 
            // _storageOptionsLocationLabel
            // 
            this._storageOptionsLocationLabel.AutoSize = true;
            this._storageOptionsLocationLabel.Location = new System.Drawing.Point(8, 23);
            this._storageOptionsLocationLabel.Size = new System.Drawing.Size(86, 13);
            this._storageOptionsLocationLabel.Text = "<Расположение:>";
            this._storageOptionsLocationLabel.Name = "_storageOptionsLocationLabel";
            // 
            // _storageOptionsLocationTextBox
            // 
            this._storageOptionsLocationTextBox.TabIndex = 10;
            this._storageOptionsLocationTextBox.Location = new System.Drawing.Point(11, 39);
            this._storageOptionsLocationTextBox.Size = new System.Drawing.Size(293, 20);
            this._storageOptionsLocationTextBox.ReadOnly = true;
            this._storageOptionsLocationTextBox.Name = "_storageOptionsLocationTextBox";
            // 
            // _storageOptionsIntervalLabel
            // 
            this._storageOptionsIntervalLabel.AutoSize = true;
            this._storageOptionsIntervalLabel.Location = new System.Drawing.Point(8, 73);
            this._storageOptionsIntervalLabel.Size = new System.Drawing.Size(111, 13);
            this._storageOptionsIntervalLabel.Name = "_storageOptionsIntervalLabel";
            // 
            // _storageOptionsPeriodNumeric
            // 
            this._storageOptionsPeriodNumeric.TabIndex = 20;
            this._storageOptionsPeriodNumeric.Location = new System.Drawing.Point(246, 71);
            this._storageOptionsPeriodNumeric.Size = new System.Drawing.Size(58, 20);
            this._storageOptionsPeriodNumeric.Maximum = new decimal(new int[] {
            999999,
            0,
            0,
            0});
            this._storageOptionsPeriodNumeric.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this._storageOptionsPeriodNumeric.Name = "_storageOptionsPeriodNumeric";
            this._storageOptionsPeriodNumeric.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // _storageOptionsIntervalHoursLabel
            // 
            this._storageOptionsIntervalHoursLabel.AutoSize = true;
            this._storageOptionsIntervalHoursLabel.Location = new System.Drawing.Point(310, 73);
            this._storageOptionsIntervalHoursLabel.Size = new System.Drawing.Size(33, 13);
            this._storageOptionsIntervalHoursLabel.Name = "_archivingOptionsIntervalHoursLabel";
            // 
            // _storageOptionsMaxFileSizeLabel
            // 
            this._storageOptionsMaxFileSizeLabel.AutoSize = true;
            this._storageOptionsMaxFileSizeLabel.Location = new System.Drawing.Point(8, 99);
            this._storageOptionsMaxFileSizeLabel.Size = new System.Drawing.Size(111, 13);
            this._storageOptionsMaxFileSizeLabel.Name = "_storageOptionsMaxFileSizeLabel";
            this._storageOptionsMaxFileSizeLabel.MaximumSize = new System.Drawing.Size(236, 0);
            // 
            // _storageOptionsFileSizeNumeric
            // 
            this._storageOptionsFileSizeNumeric.TabIndex = 30;
            this._storageOptionsFileSizeNumeric.Location = new System.Drawing.Point(246, 99);
            this._storageOptionsFileSizeNumeric.Size = new System.Drawing.Size(58, 20);
            this._storageOptionsFileSizeNumeric.Maximum = new decimal(new int[] {
            999999,
            0,
            0,
            0});
            this._storageOptionsFileSizeNumeric.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this._storageOptionsFileSizeNumeric.Name = "_storageOptionsFileSizeNumeric";
            this._storageOptionsFileSizeNumeric.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // _storageOptionsMaxFileSizeMbLabel
            // 
            this._storageOptionsMaxFileSizeMbLabel.TabIndex = 40;
            this._storageOptionsMaxFileSizeMbLabel.AutoSize = true;
            this._storageOptionsMaxFileSizeMbLabel.Location = new System.Drawing.Point(310, 104);
            this._storageOptionsMaxFileSizeMbLabel.Name = "_storageOptionsMaxFileSizeMbLabel";
            // 
            // _storageOptionsGroupBox
            // 
            this._storageOptionsGroupBox.TabIndex = 0;
            this._storageOptionsGroupBox.Location = new System.Drawing.Point(8, 12);
            this._storageOptionsGroupBox.Size = new System.Drawing.Size(355, 134);
            this._storageOptionsGroupBox.Text = "<Параметры хранения логов>";
            this._storageOptionsGroupBox.Name = "_storageOptionsGroupBox";
            this._storageOptionsGroupBox.TabStop = false;
            this._storageOptionsGroupBox.Controls.Add(this._storageOptionsLocationLabel);
            this._storageOptionsGroupBox.Controls.Add(this._storageOptionsLocationTextBox);
            this._storageOptionsGroupBox.Controls.Add(this._storageOptionsIntervalLabel);
            this._storageOptionsGroupBox.Controls.Add(this._storageOptionsPeriodNumeric);
            this._storageOptionsGroupBox.Controls.Add(this._storageOptionsIntervalHoursLabel);
            this._storageOptionsGroupBox.Controls.Add(this._storageOptionsMaxFileSizeLabel);
            this._storageOptionsGroupBox.Controls.Add(this._storageOptionsFileSizeNumeric);
            this._storageOptionsGroupBox.Controls.Add(this._storageOptionsMaxFileSizeMbLabel);
            // 
            // _archivingOptionsLocationLabel
            // 
            this._archivingOptionsLocationLabel.AutoSize = true;
            this._archivingOptionsLocationLabel.Location = new System.Drawing.Point(8, 23);
            this._archivingOptionsLocationLabel.Size = new System.Drawing.Size(86, 13);
            this._archivingOptionsLocationLabel.Text = "<Расположение:>";
            this._archivingOptionsLocationLabel.Name = "_archivingOptionsLocationLabel";
            // 
            // _archivingOptionsLocationTextBox
            // 
            this._archivingOptionsLocationTextBox.TabIndex = 0;
            this._archivingOptionsLocationTextBox.Location = new System.Drawing.Point(11, 39);
            this._archivingOptionsLocationTextBox.Size = new System.Drawing.Size(293, 20);
            this._archivingOptionsLocationTextBox.Name = "_archivingOptionsLocationTextBox";
            // 
            // _archivingOptionsSetLocationButton
            // 
            this._archivingOptionsSetLocationButton.TabIndex = 10;
            this._archivingOptionsSetLocationButton.Location = new System.Drawing.Point(315, 38);
            this._archivingOptionsSetLocationButton.Size = new System.Drawing.Size(24, 20);
            this._archivingOptionsSetLocationButton.Text = "...";
            this._archivingOptionsSetLocationButton.Name = "_archivingOptionsSetLocationButton";
            this._archivingOptionsSetLocationButton.UseVisualStyleBackColor = true;
            this._archivingOptionsSetLocationButton.Click += new System.EventHandler(this.locationButton_Click);
            // 
            // _archivingOptionsPeriodCheckBox
            // 
            this._archivingOptionsPeriodCheckBox.TabIndex = 20;
            this._archivingOptionsPeriodCheckBox.Location = new System.Drawing.Point(14, 67);
            this._archivingOptionsPeriodCheckBox.Size = new System.Drawing.Size(230, 34);
            this._archivingOptionsPeriodCheckBox.Name = "_archivingOptionsPeriodCheckBox";
            this._archivingOptionsPeriodCheckBox.UseVisualStyleBackColor = true;
            // 
            // _archivingOptionsPeriodNumeric
            // 
            this._archivingOptionsPeriodNumeric.TabIndex = 30;
            this._archivingOptionsPeriodNumeric.Location = new System.Drawing.Point(246, 74);
            this._archivingOptionsPeriodNumeric.Size = new System.Drawing.Size(58, 20);
            this._archivingOptionsPeriodNumeric.Maximum = new decimal(new int[] {
            999999,
            0,
            0,
            0});
            this._archivingOptionsPeriodNumeric.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this._archivingOptionsPeriodNumeric.Name = "_archivingOptionsPeriodNumeric";
            this._archivingOptionsPeriodNumeric.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // _archivingOptionsDaysLimitLabel
            // 
            this._archivingOptionsDaysLimitLabel.AutoSize = true;
            this._archivingOptionsDaysLimitLabel.Location = new System.Drawing.Point(310, 76);
            this._archivingOptionsDaysLimitLabel.Name = "_archivingOptionsDaysLimitLabel";
            // 
            // _archivingOptionsSpaceCheckBox
            // 
            this._archivingOptionsSpaceCheckBox.TabIndex = 40;
            this._archivingOptionsSpaceCheckBox.Location = new System.Drawing.Point(14, 95);
            this._archivingOptionsSpaceCheckBox.Size = new System.Drawing.Size(230, 34);
            this._archivingOptionsSpaceCheckBox.Name = "_archivingOptionsSpaceCheckBox";
            this._archivingOptionsSpaceCheckBox.UseVisualStyleBackColor = true;
            this._archivingOptionsSpaceCheckBox.Text = "This is just sample text\r\nto set checkboxt text\r\nto multiline mode";
            // 
            // _archivingOptionsSpaceLimitNumeric
            // 
            this._archivingOptionsSpaceLimitNumeric.TabIndex = 50;
            this._archivingOptionsSpaceLimitNumeric.Location = new System.Drawing.Point(246, 102);
            this._archivingOptionsSpaceLimitNumeric.Size = new System.Drawing.Size(58, 20);
            this._archivingOptionsSpaceLimitNumeric.Maximum = new decimal(new int[] {
            999999,
            0,
            0,
            0});
            this._archivingOptionsSpaceLimitNumeric.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this._archivingOptionsSpaceLimitNumeric.Name = "_archivingOptionsSpaceLimitNumeric";
            this._archivingOptionsSpaceLimitNumeric.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // _archivingOptionsRotateSizeMbLabel
            // 
            this._archivingOptionsRotateSizeMbLabel.Location = new System.Drawing.Point(310, 105);
            this._archivingOptionsRotateSizeMbLabel.AutoSize = true;
            this._archivingOptionsRotateSizeMbLabel.Name = "_archivingOptionsRotateSizeMbLabel";
            // 
            // _archivingOptionsGroupBox
            // 
            this._archivingOptionsGroupBox.TabIndex = 100;
            this._archivingOptionsGroupBox.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._archivingOptionsGroupBox.Location = new System.Drawing.Point(8, 157);
            this._archivingOptionsGroupBox.Size = new System.Drawing.Size(355, 138);
            this._archivingOptionsGroupBox.Text = "<Ограничения архива логов>";
            this._archivingOptionsGroupBox.Name = "_archivingOptionsGroupBox";
            this._archivingOptionsGroupBox.TabStop = false;
            this._archivingOptionsGroupBox.Controls.Add(this._archivingOptionsLocationLabel);
            this._archivingOptionsGroupBox.Controls.Add(this._archivingOptionsLocationTextBox);
            this._archivingOptionsGroupBox.Controls.Add(this._archivingOptionsSetLocationButton);
            this._archivingOptionsGroupBox.Controls.Add(this._archivingOptionsPeriodCheckBox);
            this._archivingOptionsGroupBox.Controls.Add(this._archivingOptionsPeriodNumeric);
            this._archivingOptionsGroupBox.Controls.Add(this._archivingOptionsDaysLimitLabel);
            this._archivingOptionsGroupBox.Controls.Add(this._archivingOptionsSpaceCheckBox);
            this._archivingOptionsGroupBox.Controls.Add(this._archivingOptionsSpaceLimitNumeric);
            this._archivingOptionsGroupBox.Controls.Add(this._archivingOptionsRotateSizeMbLabel);
            // 
            // _clientOptionsLocationLabel
            // 
            this._clientOptionsLocationLabel.AutoSize = true;
            this._clientOptionsLocationLabel.Location = new System.Drawing.Point(8, 23);
            this._clientOptionsLocationLabel.Size = new System.Drawing.Size(86, 13);
            this._clientOptionsLocationLabel.Text = "<Расположение:>";
            this._clientOptionsLocationLabel.Name = "_clientOptionsLocationLabel";
            // 
            // _clientOptionsLocationTextBox
            // 
            this._clientOptionsLocationTextBox.TabIndex = 0;
            this._clientOptionsLocationTextBox.Location = new System.Drawing.Point(11, 39);
            this._clientOptionsLocationTextBox.Size = new System.Drawing.Size(293, 20);
            this._clientOptionsLocationTextBox.ReadOnly = true;
            this._clientOptionsLocationTextBox.Name = "_clientOptionsLocationTextBox";
            // 
            // _clientOptionsMaxSizeLabel
            // 
            this._clientOptionsMaxSizeLabel.AutoSize = true;
            this._clientOptionsMaxSizeLabel.Location = new System.Drawing.Point(8, 85);
            this._clientOptionsMaxSizeLabel.Name = "_clientOptionsMaxSizeLabel";
            this._clientOptionsMaxSizeLabel.MaximumSize = new System.Drawing.Size(236, 100);
            // 
            // _clientOptionsMaxSizeNumeric
            // 
            this._clientOptionsMaxSizeNumeric.TabIndex = 10;
            this._clientOptionsMaxSizeNumeric.Location = new System.Drawing.Point(246, 84);
            this._clientOptionsMaxSizeNumeric.Size = new System.Drawing.Size(58, 20);
            this._clientOptionsMaxSizeNumeric.Maximum = new decimal(new int[] {
            999999,
            0,
            0,
            0});
            this._clientOptionsMaxSizeNumeric.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this._clientOptionsMaxSizeNumeric.Name = "_clientOptionsMaxSizeNumeric";
            this._clientOptionsMaxSizeNumeric.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // _clientOptionsMaxLogFileSizeLabel
            // 
            this._clientOptionsMaxLogFileSizeLabel.AutoSize = true;
            this._clientOptionsMaxLogFileSizeLabel.Location = new System.Drawing.Point(8, 114);
            this._clientOptionsMaxLogFileSizeLabel.Name = "_clientOptionsMaxLogFileSizeLabel";
            // 
            // _clientOptionsMaxFileSizeNumeric
            // 
            this._clientOptionsMaxFileSizeNumeric.TabIndex = 20;
            this._clientOptionsMaxFileSizeNumeric.Location = new System.Drawing.Point(246, 114);
            this._clientOptionsMaxFileSizeNumeric.Size = new System.Drawing.Size(58, 20);
            this._clientOptionsMaxFileSizeNumeric.Maximum = new decimal(new int[] {
            999999,
            0,
            0,
            0});
            this._clientOptionsMaxFileSizeNumeric.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this._clientOptionsMaxFileSizeNumeric.Name = "_clientOptionsMaxFileSizeNumeric";
            this._clientOptionsMaxFileSizeNumeric.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // _clientOptionsMaxSizeUnitsLabel
            // 
            this._clientOptionsMaxSizeUnitsLabel.AutoSize = true;
            this._clientOptionsMaxSizeUnitsLabel.Location = new System.Drawing.Point(308, 117);
            this._clientOptionsMaxSizeUnitsLabel.Name = "_clientOptionsMaxSizeUnitsLabel";
            // 
            // _clientStorageOptionsGroupBox
            // 
            this._clientStorageOptionsGroupBox.TabIndex = 0;
            this._clientStorageOptionsGroupBox.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._clientStorageOptionsGroupBox.TabStop = false;
            this._clientStorageOptionsGroupBox.Location = new System.Drawing.Point(8, 12);
            this._clientStorageOptionsGroupBox.Size = new System.Drawing.Size(355, 155);
            this._clientStorageOptionsGroupBox.Name = "_clientStorageOptionsGroupBox";
            this._clientStorageOptionsGroupBox.Text = "<!!!>";
            this._clientStorageOptionsGroupBox.Controls.Add(this._clientOptionsLocationLabel);
            this._clientStorageOptionsGroupBox.Controls.Add(this._clientOptionsLocationTextBox);
            this._clientStorageOptionsGroupBox.Controls.Add(this._clientOptionsMaxSizeLabel);
            this._clientStorageOptionsGroupBox.Controls.Add(this._clientOptionsMaxSizeNumeric);
            this._clientStorageOptionsGroupBox.Controls.Add(this._clientOptionsMaxLogFileSizeLabel);
            this._clientStorageOptionsGroupBox.Controls.Add(this._clientOptionsMaxFileSizeNumeric);
            this._clientStorageOptionsGroupBox.Controls.Add(this._clientOptionsMaxSizeUnitsLabel);
            // 
            // _servicesGrid
            // 
            this._servicesGrid.TabIndex = 0;
            this._servicesGrid.Name = "_servicesGrid";
            this._servicesGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._servicesGrid.HelpVisible = false;
            this._servicesGrid.PropertySort = System.Windows.Forms.PropertySort.Alphabetical;
            this._servicesGrid.ToolbarVisible = false;
            // 
            // _okButton
            // 
            this._okButton.TabIndex = 5000;
            this._okButton.AutoSize = true;
            this._okButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._okButton.Location = new System.Drawing.Point(195, 3);
            this._okButton.MinimumSize = new System.Drawing.Size(75, 0);
            this._okButton.Size = new System.Drawing.Size(75, 23);
            this._okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._okButton.Name = "_okButton";
            this._okButton.UseVisualStyleBackColor = true;
            this._okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // _cancelButton
            // 
            this._cancelButton.TabIndex = 6000;
            this._cancelButton.AutoSize = true;
            this._cancelButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._cancelButton.Location = new System.Drawing.Point(276, 3);
            this._cancelButton.MinimumSize = new System.Drawing.Size(75, 0);
            this._cancelButton.Size = new System.Drawing.Size(75, 23);
            this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.UseVisualStyleBackColor = true;
            this._cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // _buttonsLayoutPanel
            // 
            this._buttonsLayoutPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._buttonsLayoutPanel.Size = new System.Drawing.Size(354, 29);
            this._buttonsLayoutPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this._buttonsLayoutPanel.Margin = new System.Windows.Forms.Padding(3);
            this._buttonsLayoutPanel.Controls.Add(this._cancelButton);
            this._buttonsLayoutPanel.Controls.Add(this._okButton);
            this._buttonsLayoutPanel.Name = "_buttonsLayoutPanel";
            // 
            // MainForm
            // 
            this.AcceptButton = this._okButton;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(380, 360);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.CancelButton = this._cancelButton;
            this.Controls.Add(this._waitTextLabel);
            this.Controls.Add(this._tabControl);
            this.Controls.Add(this._buttonsLayoutPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MainForm";
            this._tabControl.ResumeLayout(false);
            this._serverTabPage.ResumeLayout(false);
            this._archivingOptionsGroupBox.ResumeLayout(false);
            this._archivingOptionsGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._storageOptionsFileSizeNumeric)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._archivingOptionsSpaceLimitNumeric)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._archivingOptionsPeriodNumeric)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._storageOptionsFileSizeNumeric)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._archivingOptionsSpaceLimitNumeric)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._archivingOptionsPeriodNumeric)).EndInit();
            this._storageOptionsGroupBox.ResumeLayout(false);
            this._storageOptionsGroupBox.PerformLayout();
            this._clientStorageOptionsGroupBox.ResumeLayout(false);
            this._clientStorageOptionsGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._storageOptionsPeriodNumeric)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._clientOptionsMaxFileSizeNumeric)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._clientOptionsMaxSizeNumeric)).EndInit();
            this._logLevelTabPage.ResumeLayout(false);
            this._clientTabPage.ResumeLayout(false);
            this._buttonsLayoutPanel.ResumeLayout(false);
            this._buttonsLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
