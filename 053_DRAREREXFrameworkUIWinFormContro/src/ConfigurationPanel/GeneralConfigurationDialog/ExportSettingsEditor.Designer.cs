namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog
{
    partial class ExportSettingsEditor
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
            // Забираем значение, если стоит корейский язык
            bool IsKorean = DRAREREX.Framework.BaseUtils.GlobalizationUtils.IsKorean();
            // Задаём минимальную высоту для кнопок в левом меню (увеличиввается в случае
            // выбора кореейского языка (для отображения букв))
            float MinButtonHeightInLeftMenu = 21 + (IsKorean ? 5 : 0);
            this.components = new System.ComponentModel.Container();
            this._videoExportDirectoryButton = new System.Windows.Forms.Button();
            this._PDFImageDirectoryButton = new System.Windows.Forms.Button();
            this._snapshotExportDirectoryButton = new System.Windows.Forms.Button();
            this._exportingSnapshotLabel = new DRAREREX.Framework.UI.WinFormControls.HeaderLabel3D(this.components);
            this._exportingSnapshotLayoutPanel = new DRAREREX.Framework.UI.WinFormControls.NonFlickerTableLayoutPanel(1);
            this._pathToDirectoryOfExportingSnapshotTextBox = new System.Windows.Forms.TextBox();
            this._PDFImageLayoutPanel = new DRAREREX.Framework.UI.WinFormControls.NonFlickerTableLayoutPanel(1);
            this._pathToPDFImageTextBox = new System.Windows.Forms.TextBox();
            this._exportingVideoLabel = new DRAREREX.Framework.UI.WinFormControls.HeaderLabel3D(this.components);
            this._pathToDirectoryOfExportingVideoLayoutPanel = new DRAREREX.Framework.UI.WinFormControls.NonFlickerTableLayoutPanel(1);
            this._pathToDirectoryOfExportingVideoTextBox = new System.Windows.Forms.TextBox();
            this._PDFSettingsGroup = new DRAREREX.Framework.UI.WinFormControls.NonFlickerTableLayoutPanel(1);
            this._PDFLayoutPanel = new DRAREREX.Framework.UI.WinFormControls.NonFlickerTableLayoutPanel(1);
            this._PDFColorButton = new System.Windows.Forms.Button();
            this._PDFFontButton = new System.Windows.Forms.Button();
            this._PDFLayoutCombobox = new System.Windows.Forms.ComboBox();
            this._PDFTextFont = new System.Windows.Forms.Label();
            this._PDFTextColor = new System.Windows.Forms.PictureBox();
            this._PDFLayoutLabel = new System.Windows.Forms.Label();
            this._PDFLabel = new DRAREREX.Framework.UI.WinFormControls.HeaderLabel3D(this.components);
            this._exportSettingsGroup = new System.Windows.Forms.UserControl();
            this._passwordLabel = new DRAREREX.Framework.UI.WinFormControls.Label3D(this.components);
            this._passwordTextBox = new System.Windows.Forms.TextBox();
            this._exportFormatLabel = new DRAREREX.Framework.UI.WinFormControls.HeaderLabel3D(this.components);
            this._exportFormatLayoutPanel = new DRAREREX.Framework.UI.WinFormControls.NonFlickerTableLayoutPanel(1);
            this._codecQualityLabel = new DRAREREX.Framework.UI.WinFormControls.Label3D(this.components);
            this._codecComboBox = new System.Windows.Forms.ComboBox();
            this._codecLabel = new DRAREREX.Framework.UI.WinFormControls.Label3D(this.components);
            this._videoRecordingLabel = new DRAREREX.Framework.UI.WinFormControls.Label3D(this.components);
            this._recompressionVideoLabel = new System.Windows.Forms.Label();
            this._videoFormatComboBox = new System.Windows.Forms.ComboBox();
            this._codecQuality = new System.Windows.Forms.ComboBox();
            this._exportLeftPaneGroup = new DRAREREX.Framework.UI.WinFormControls.NonFlickerTableLayoutPanel(1);
            this._additionalSettings = new DRAREREX.Framework.UI.WinFormControls.NonFlickerTableLayoutPanel(1);
            this._additionalExportingSettingsLabel = new DRAREREX.Framework.UI.WinFormControls.HeaderLabel3D(this.components);
            this._additionalLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._frameRateLabel = new DRAREREX.Framework.UI.WinFormControls.Label3D(this.components);
            this._videoFileSizeLabel = new DRAREREX.Framework.UI.WinFormControls.Label3D(this.components);
            this._videoFileSize = new System.Windows.Forms.NumericUpDown();
            this._isExportTitles = new DRAREREX.Framework.UI.WinFormControls.CustomCheckBox();
            this._frameRateComboBox = new System.Windows.Forms.ComboBox();
            this._fps = new System.Windows.Forms.TextBox();
            this._speed = new System.Windows.Forms.TextBox();
            this._fpsLabel = new DRAREREX.Framework.UI.WinFormControls.Label3D(this.components);
            this._speedLabel = new DRAREREX.Framework.UI.WinFormControls.Label3D(this.components);

            this._watermarkSettings = new System.Windows.Forms.UserControl();
            this._watermarkLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._watermarkSettingsLabel = new DRAREREX.Framework.UI.WinFormControls.HeaderLabel3D(this.components);
            this._watermarkPathLabel = new DRAREREX.Framework.UI.WinFormControls.Label3D(this.components);
            this._watermarkPathPanel = new System.Windows.Forms.Panel();
            this._watermarkPathTextBox = new System.Windows.Forms.TextBox();
            this._watermarkPathButton = new System.Windows.Forms.Button();
            this._watermarkOpacityLabel = new DRAREREX.Framework.UI.WinFormControls.Label3D(this.components);
            this._watermarkBorderBottomLabel = new DRAREREX.Framework.UI.WinFormControls.Label3D(this.components);
            this._watermarkBorderLeftLabel = new DRAREREX.Framework.UI.WinFormControls.Label3D(this.components);
            this._watermarkBorderRightLabel = new DRAREREX.Framework.UI.WinFormControls.Label3D(this.components);
            this._watermarkBorderTopLabel = new DRAREREX.Framework.UI.WinFormControls.Label3D(this.components);
            this._watermarkOpacity = new System.Windows.Forms.NumericUpDown();
            this._watermarkBorderTop = new System.Windows.Forms.NumericUpDown();
            this._watermarkBorderBottom = new System.Windows.Forms.NumericUpDown();
            this._watermarkBorderLeft = new System.Windows.Forms.NumericUpDown();
            this._watermarkBorderRight = new System.Windows.Forms.NumericUpDown();
            this._watermarkSettings.SuspendLayout();
            this._watermarkPathPanel.SuspendLayout();
            this._exportingSnapshotLayoutPanel.SuspendLayout();
            this._PDFImageLayoutPanel.SuspendLayout();
            this._pathToDirectoryOfExportingVideoLayoutPanel.SuspendLayout();
            this._PDFSettingsGroup.SuspendLayout();
            this._PDFLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._PDFTextColor)).BeginInit();
            this._exportSettingsGroup.SuspendLayout();
            this._exportFormatLayoutPanel.SuspendLayout();
            this._exportLeftPaneGroup.SuspendLayout();
            this._additionalSettings.SuspendLayout();
            this._additionalLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._videoFileSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // _videoExportDirectoryButton
            // 
            this._videoExportDirectoryButton.Location = new System.Drawing.Point(422, 1);
            this._videoExportDirectoryButton.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
            this._videoExportDirectoryButton.Name = "_videoExportDirectoryButton";
            this._videoExportDirectoryButton.Size = new System.Drawing.Size(27, 20);
            this._videoExportDirectoryButton.TabIndex = 1;
            this._videoExportDirectoryButton.Text = "...";
            this._videoExportDirectoryButton.UseVisualStyleBackColor = true;
            
            this._videoExportDirectoryButton.Click += new System.EventHandler(this.videoExportDirectoryButton_Click);
            
            // 
            // _PDFImageDirectoryButton
            // 
            this._PDFImageDirectoryButton.Location = new System.Drawing.Point(421, 0);
            this._PDFImageDirectoryButton.Margin = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this._PDFImageDirectoryButton.Name = "_PDFImageDirectoryButton";
            this._PDFImageDirectoryButton.Size = new System.Drawing.Size(27, 20);
            this._PDFImageDirectoryButton.TabIndex = 1;
            this._PDFImageDirectoryButton.Text = "...";
            this._PDFImageDirectoryButton.UseVisualStyleBackColor = true;
            
            this._PDFImageDirectoryButton.Click += new System.EventHandler(this._PDFImageDirectoryButton_Click);
            
            // 
            // _snapshotExportDirectoryButton
            // 
            this._snapshotExportDirectoryButton.Location = new System.Drawing.Point(422, 1);
            this._snapshotExportDirectoryButton.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
            this._snapshotExportDirectoryButton.Name = "_snapshotExportDirectoryButton";
            this._snapshotExportDirectoryButton.Size = new System.Drawing.Size(27, 20);
            this._snapshotExportDirectoryButton.TabIndex = 1;
            this._snapshotExportDirectoryButton.Text = "...";
            this._snapshotExportDirectoryButton.UseVisualStyleBackColor = true;
            
            this._snapshotExportDirectoryButton.Click += new System.EventHandler(this.snapshotExportDirectoryButton_Click);
            
            // 
            // _exportingSnapshotLabel
            // 
            this._exportingSnapshotLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this._exportingSnapshotLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal;
            this._exportingSnapshotLabel.Location = new System.Drawing.Point(0, 0);
            this._exportingSnapshotLabel.Margin = new System.Windows.Forms.Padding(0);
            this._exportingSnapshotLabel.Name = "_exportingSnapshotLabel";
            this._exportingSnapshotLabel.ShowGradient = true;
            this._exportingSnapshotLabel.Size = new System.Drawing.Size(450, 22);
            this._exportingSnapshotLabel.TabIndex = 16;
            this._exportingSnapshotLabel.Text = " [Path to folder of exporting snapshot] ";
            this._exportingSnapshotLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            
            // 
            // _exportingSnapshotLayoutPanel
            // 
            this._exportingSnapshotLayoutPanel.BackColor = System.Drawing.Color.Transparent;
            this._exportingSnapshotLayoutPanel.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            this._exportingSnapshotLayoutPanel.ColumnCount = 2;
            this._exportingSnapshotLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 420F));
            this._exportingSnapshotLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._exportingSnapshotLayoutPanel.Controls.Add(this._snapshotExportDirectoryButton, 1, 0);
            this._exportingSnapshotLayoutPanel.Controls.Add(this._pathToDirectoryOfExportingSnapshotTextBox, 0, 0);
            this._exportingSnapshotLayoutPanel.Location = new System.Drawing.Point(0, 22);
            this._exportingSnapshotLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this._exportingSnapshotLayoutPanel.Name = "_exportingSnapshotLayoutPanel";
            this._exportingSnapshotLayoutPanel.RowCount = 1;
            this._exportingSnapshotLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 65F));
            this._exportingSnapshotLayoutPanel.Size = new System.Drawing.Size(450, 22);
            this._exportingSnapshotLayoutPanel.TabIndex = 20;
            this._exportingSnapshotLayoutPanel.Padding = new System.Windows.Forms.Padding(0);
            this._exportingSnapshotLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            // 
            // _pathToDirectoryOfExportingSnapshotTextBox
            // 
            this._pathToDirectoryOfExportingSnapshotTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._pathToDirectoryOfExportingSnapshotTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._pathToDirectoryOfExportingSnapshotTextBox.Location = new System.Drawing.Point(1, 1);
            this._pathToDirectoryOfExportingSnapshotTextBox.Margin = new System.Windows.Forms.Padding(0);
            this._pathToDirectoryOfExportingSnapshotTextBox.Name = "_pathToDirectoryOfExportingSnapshotTextBox";
            this._pathToDirectoryOfExportingSnapshotTextBox.Size = new System.Drawing.Size(420, 20);
            this._pathToDirectoryOfExportingSnapshotTextBox.TabIndex = 0;
            // 
            // _PDFImageLayoutPanel
            // 
            this._PDFImageLayoutPanel.BackColor = System.Drawing.Color.Transparent;
            this._PDFImageLayoutPanel.ColumnCount = 2;
            this._PDFImageLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 420F));
            this._PDFImageLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._PDFImageLayoutPanel.Controls.Add(this._PDFImageDirectoryButton, 1, 0);
            this._PDFImageLayoutPanel.Controls.Add(this._pathToPDFImageTextBox, 0, 0);
            this._PDFImageLayoutPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this._PDFImageLayoutPanel.Location = new System.Drawing.Point(0, 22);
            this._PDFImageLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this._PDFImageLayoutPanel.Name = "_PDFImageLayoutPanel";
            this._PDFImageLayoutPanel.RowCount = 1;
            this._PDFImageLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 57F));
            this._PDFImageLayoutPanel.Size = new System.Drawing.Size(450, 20);
            this._PDFImageLayoutPanel.TabIndex = 20;
            // 
            // _pathToPDFImageTextBox
            // 
            this._pathToPDFImageTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._pathToPDFImageTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._pathToPDFImageTextBox.Location = new System.Drawing.Point(0, 0);
            this._pathToPDFImageTextBox.Margin = new System.Windows.Forms.Padding(0);
            this._pathToPDFImageTextBox.Name = "_pathToPDFImageTextBox";
            this._pathToPDFImageTextBox.Size = new System.Drawing.Size(420, 20);
            this._pathToPDFImageTextBox.TabIndex = 0;
            
            this._pathToPDFImageTextBox.Leave += new System.EventHandler(this._pathToPDFImageTextBox_Leave);
            
            // 
            // _exportingVideoLabel
            // 
            this._exportingVideoLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this._exportingVideoLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal;
            this._exportingVideoLabel.Location = new System.Drawing.Point(0, 44);
            this._exportingVideoLabel.Margin = new System.Windows.Forms.Padding(0);
            this._exportingVideoLabel.Name = "_exportingVideoLabel";
            this._exportingVideoLabel.ShowGradient = true;
            this._exportingVideoLabel.Size = new System.Drawing.Size(450, 22);
            this._exportingVideoLabel.TabIndex = 21;
            this._exportingVideoLabel.Text = " [Path to folder of exporting video] ";
            this._exportingVideoLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // _pathToDirectoryOfExportingVideoLayoutPanel
            // 
            this._pathToDirectoryOfExportingVideoLayoutPanel.BackColor = System.Drawing.Color.Transparent;
            this._pathToDirectoryOfExportingVideoLayoutPanel.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            this._pathToDirectoryOfExportingVideoLayoutPanel.ColumnCount = 2;
            this._pathToDirectoryOfExportingVideoLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 420F));
            this._pathToDirectoryOfExportingVideoLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._pathToDirectoryOfExportingVideoLayoutPanel.Controls.Add(this._videoExportDirectoryButton, 1, 0);
            this._pathToDirectoryOfExportingVideoLayoutPanel.Controls.Add(this._pathToDirectoryOfExportingVideoTextBox, 0, 0);
            this._pathToDirectoryOfExportingVideoLayoutPanel.Location = new System.Drawing.Point(0, 66);
            this._pathToDirectoryOfExportingVideoLayoutPanel.Name = "_pathToDirectoryOfExportingVideoLayoutPanel";
            this._pathToDirectoryOfExportingVideoLayoutPanel.RowCount = 1;
            this._pathToDirectoryOfExportingVideoLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 63F));
            this._pathToDirectoryOfExportingVideoLayoutPanel.Size = new System.Drawing.Size(450, 22);
            this._pathToDirectoryOfExportingVideoLayoutPanel.TabIndex = 22;
            this._pathToDirectoryOfExportingVideoLayoutPanel.Padding = new System.Windows.Forms.Padding(0);
            this._pathToDirectoryOfExportingVideoLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            // 
            // _pathToDirectoryOfExportingVideoTextBox
            // 
            this._pathToDirectoryOfExportingVideoTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._pathToDirectoryOfExportingVideoTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._pathToDirectoryOfExportingVideoTextBox.Location = new System.Drawing.Point(1, 1);
            this._pathToDirectoryOfExportingVideoTextBox.Margin = new System.Windows.Forms.Padding(0);
            this._pathToDirectoryOfExportingVideoTextBox.Name = "_pathToDirectoryOfExportingVideoTextBox";
            this._pathToDirectoryOfExportingVideoTextBox.Size = new System.Drawing.Size(420, 20);
            this._pathToDirectoryOfExportingVideoTextBox.TabIndex = 0;
            // 
            // _PDFSettingsGroup
            // 
            this._PDFSettingsGroup.AutoSize = true;
            this._PDFSettingsGroup.ColumnCount = 1;
            this._PDFSettingsGroup.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._PDFSettingsGroup.RowCount = 3;
            this._PDFSettingsGroup.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this._PDFSettingsGroup.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this._PDFSettingsGroup.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this._PDFSettingsGroup.Controls.Add(this._PDFImageLayoutPanel, 0, 1);
            this._PDFSettingsGroup.Controls.Add(this._PDFLayoutPanel, 0, 2);
            this._PDFSettingsGroup.Controls.Add(this._PDFLabel, 0, 0);
            this._PDFSettingsGroup.Name = "_PDFSettingsGroup";
            this._PDFSettingsGroup.TabIndex = 36;
            this._PDFSettingsGroup.TabStop = false;
            this._PDFSettingsGroup.Padding = new System.Windows.Forms.Padding(0);
            this._PDFSettingsGroup.Margin = new System.Windows.Forms.Padding(0);
            // 
            // _PDFLayoutPanel
            // 
            this._PDFLayoutPanel.AutoSize = true;
            this._PDFLayoutPanel.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            this._PDFLayoutPanel.ColumnCount = 2;
            this._PDFLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 225F));
            this._PDFLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._PDFLayoutPanel.Controls.Add(this._PDFLayoutCombobox, 1, 0);
            this._PDFLayoutPanel.Controls.Add(this._PDFLayoutLabel, 0, 0);
            this._PDFLayoutPanel.Name = "_PDFLayoutPanel";
            this._PDFLayoutPanel.RowCount = 1;
            this._PDFLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this._PDFLayoutPanel.TabIndex = 38;
            this._PDFLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this._PDFLayoutPanel.Padding = new System.Windows.Forms.Padding(0);
            // 
            // _PDFColorButton
            // 
            this._PDFColorButton.Location = new System.Drawing.Point(228, 45);
            this._PDFColorButton.Margin = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this._PDFColorButton.Name = "_PDFColorButton";
            this._PDFColorButton.Size = new System.Drawing.Size(27, 20);
            this._PDFColorButton.TabIndex = 2;
            this._PDFColorButton.Text = "...";
            this._PDFColorButton.UseVisualStyleBackColor = true;
            
            this._PDFColorButton.Click += new System.EventHandler(this._PDFColorButton_Click);
            // 
            // _PDFFontButton
            // 
            this._PDFFontButton.Location = new System.Drawing.Point(228, 23);
            this._PDFFontButton.Margin = new System.Windows.Forms.Padding(1, 0, 0, 0);
            this._PDFFontButton.Name = "_PDFFontButton";
            this._PDFFontButton.Size = new System.Drawing.Size(27, 20);
            this._PDFFontButton.TabIndex = 1;
            this._PDFFontButton.Text = "...";
            this._PDFFontButton.UseVisualStyleBackColor = true;
            
            this._PDFFontButton.Click += new System.EventHandler(this._PDFFontButton_Click);
            // 
            // _PDFLayoutCombobox
            // 
            this._PDFLayoutCombobox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._PDFLayoutCombobox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._PDFLayoutCombobox.FormattingEnabled = true;
            this._PDFLayoutCombobox.Location = new System.Drawing.Point(227, 1);
            this._PDFLayoutCombobox.Margin = new System.Windows.Forms.Padding(0);
            this._PDFLayoutCombobox.Name = "_PDFLayoutCombobox";
            this._PDFLayoutCombobox.Size = new System.Drawing.Size(221, 21);
            this._PDFLayoutCombobox.TabIndex = 0;
            
            this._PDFLayoutCombobox.SelectedIndexChanged += new System.EventHandler(this._PDFLayoutCombobox_SelectedIndexChanged);
            // 
            // _PDFTextFont
            // 
            this._PDFTextFont.AutoSize = true;
            this._PDFTextFont.Dock = System.Windows.Forms.DockStyle.Fill;
            this._PDFTextFont.Location = new System.Drawing.Point(4, 23);
            this._PDFTextFont.Name = "_PDFTextFont";
            this._PDFTextFont.Size = new System.Drawing.Size(219, 21);
            this._PDFTextFont.TabIndex = 2;
            this._PDFTextFont.Text = "<Font>";
            this._PDFTextFont.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _PDFTextColor
            // 
            this._PDFTextColor.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._PDFTextColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._PDFTextColor.Location = new System.Drawing.Point(191, 48);
            this._PDFTextColor.Name = "_PDFTextColor";
            this._PDFTextColor.Size = new System.Drawing.Size(32, 15);
            this._PDFTextColor.TabIndex = 8;
            this._PDFTextColor.TabStop = false;
            // 
            // _PDFLayoutLabel
            // 
            this._PDFLayoutLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._PDFLayoutLabel.Name = "_PDFLayoutLabel";
            this._PDFLayoutLabel.TabIndex = 9;
            this._PDFLayoutLabel.Text = "<Layout>";
            this._PDFLayoutLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _PDFLabel
            // 
            this._PDFLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this._PDFLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal;
            this._PDFLabel.Location = new System.Drawing.Point(0, 0);
            this._PDFLabel.Margin = new System.Windows.Forms.Padding(0);
            this._PDFLabel.Name = "_PDFLabel";
            this._PDFLabel.ShowGradient = true;
            this._PDFLabel.Size = new System.Drawing.Size(450, 22);
            this._PDFLabel.TabIndex = 37;
            this._PDFLabel.Text = " [PDF template] ";
            this._PDFLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // _exportSettingsGroup
            // 
            this._exportSettingsGroup.AutoSize = true;
            this._exportSettingsGroup.Controls.Add(this._exportFormatLabel);
            this._exportSettingsGroup.Controls.Add(this._exportFormatLayoutPanel);
            this._exportSettingsGroup.Name = "_exportSettingsGroup";
            this._exportSettingsGroup.TabIndex = 36;
            this._exportSettingsGroup.TabStop = false;
            this._exportSettingsGroup.Padding = new System.Windows.Forms.Padding(0);
            this._exportSettingsGroup.Margin = new System.Windows.Forms.Padding(0);
            // 
            // _exportFormatLabel
            // 
            this._exportFormatLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this._exportFormatLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal;
            this._exportFormatLabel.Location = new System.Drawing.Point(0, 0);
            this._exportFormatLabel.Margin = new System.Windows.Forms.Padding(0);
            this._exportFormatLabel.Name = "_exportFormatLabel";
            this._exportFormatLabel.ShowGradient = true;
            this._exportFormatLabel.Size = new System.Drawing.Size(450, 22);
            this._exportFormatLabel.TabIndex = 37;
            this._exportFormatLabel.Text = " [Export format] ";
            this._exportFormatLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // _exportFormatLayoutPanel
            // 
            this._exportFormatLayoutPanel.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            this._exportFormatLayoutPanel.ColumnCount = 2;
            this._exportFormatLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 225F));
            this._exportFormatLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._exportFormatLayoutPanel.Controls.Add(this._videoRecordingLabel, 0, 0);
            this._exportFormatLayoutPanel.Controls.Add(this._videoFormatComboBox, 1, 0);
            this._exportFormatLayoutPanel.Controls.Add(this._recompressionVideoLabel, 1, 1);
            this._exportFormatLayoutPanel.Controls.Add(this._passwordTextBox, 1, 2);
            this._exportFormatLayoutPanel.Controls.Add(this._passwordLabel, 0, 2);
            this._exportFormatLayoutPanel.Controls.Add(this._codecComboBox, 1, 3);
            this._exportFormatLayoutPanel.Controls.Add(this._codecLabel, 0, 3);
            this._exportFormatLayoutPanel.Controls.Add(this._codecQualityLabel, 0, 4);
            this._exportFormatLayoutPanel.Controls.Add(this._codecQuality, 1, 4);
            this._exportFormatLayoutPanel.Controls.Add(this._isExportTitles, 1, 5);
            this._exportFormatLayoutPanel.Controls.Add(this._PDFTextFont, 0, 6);
            this._exportFormatLayoutPanel.Controls.Add(this._PDFFontButton, 1, 6);
            this._exportFormatLayoutPanel.Controls.Add(this._PDFTextColor, 0, 7);
            this._exportFormatLayoutPanel.Controls.Add(this._PDFColorButton, 1, 7);
            this._exportFormatLayoutPanel.Location = new System.Drawing.Point(0, 22);
            this._exportFormatLayoutPanel.Name = "_exportFormatLayoutPanel";
            this._exportFormatLayoutPanel.RowCount = 8;
            this._exportFormatLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, MinButtonHeightInLeftMenu));
            this._exportFormatLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 44F));
            this._exportFormatLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, MinButtonHeightInLeftMenu));
            this._exportFormatLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, MinButtonHeightInLeftMenu));
            this._exportFormatLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, MinButtonHeightInLeftMenu));
            this._exportFormatLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this._exportFormatLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, MinButtonHeightInLeftMenu));
            this._exportFormatLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, MinButtonHeightInLeftMenu));
            
            this._exportFormatLayoutPanel.Size = new System.Drawing.Size(452, 225 + (IsKorean ? 30 : 0));
            this._exportFormatLayoutPanel.TabIndex = 38;
            // 
            // _passwordLabel
            // 
            this._passwordLabel.ColorFrom = System.Drawing.SystemColors.Window;
            this._passwordLabel.ColorTo = System.Drawing.SystemColors.ControlDark;
            this._passwordLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._passwordLabel.Font = DRAREREX.Framework.UI.GraphicControls.FontFactory.MakeShortSpaceFont(9.75F,  System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(1)));
            this._passwordLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal;
            this._passwordLabel.Location = new System.Drawing.Point(1, 112);
            this._passwordLabel.Margin = new System.Windows.Forms.Padding(0);
            this._passwordLabel.Name = "_codecQualityLabel";
            this._passwordLabel.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
            this._passwordLabel.Size = new System.Drawing.Size(225, 22);
            this._passwordLabel.TabIndex = 47;
            this._passwordLabel.Text = "<Password>";
            this._passwordLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            
            this._passwordTextBox.Location = new System.Drawing.Point(227, 90);
            this._passwordTextBox.Margin = new System.Windows.Forms.Padding(0);
            this._passwordTextBox.Name = "_codecComboBox";
            this._passwordTextBox.Size = new System.Drawing.Size(221, 21);
            this._passwordTextBox.TabIndex = 2;
            this._passwordTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._passwordTextBox.UseSystemPasswordChar = true;
 
            // 
            // _codecQualityLabel
            // 
            this._codecQualityLabel.ColorFrom = System.Drawing.SystemColors.Window;
            this._codecQualityLabel.ColorTo = System.Drawing.SystemColors.ControlDark;
            this._codecQualityLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._codecQualityLabel.Font = DRAREREX.Framework.UI.GraphicControls.FontFactory.MakeShortSpaceFont(9.75F,  System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(1)));
            this._codecQualityLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal;
            this._codecQualityLabel.Location = new System.Drawing.Point(1, 112);
            this._codecQualityLabel.Margin = new System.Windows.Forms.Padding(0);
            this._codecQualityLabel.Name = "_codecQualityLabel";
            this._codecQualityLabel.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
            this._codecQualityLabel.Size = new System.Drawing.Size(225, 22);
            this._codecQualityLabel.TabIndex = 47;
            this._codecQualityLabel.Text = "<AVI codec quality>";
            this._codecQualityLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _codecComboBox
            // 
            this._codecComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._codecComboBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._codecComboBox.FormattingEnabled = true;
            this._codecComboBox.Location = new System.Drawing.Point(227, 90);
            this._codecComboBox.Margin = new System.Windows.Forms.Padding(0);
            this._codecComboBox.Name = "_codecComboBox";
            this._codecComboBox.Size = new System.Drawing.Size(221, 21);
            this._codecComboBox.TabIndex = 2;
            
            this._codecComboBox.SelectedIndexChanged += new System.EventHandler(this.codecComboBox_SelectedIndexChanged);
            
            // 
            // _codecLabel
            // 
            this._codecLabel.ColorFrom = System.Drawing.SystemColors.Window;
            this._codecLabel.ColorTo = System.Drawing.SystemColors.ControlDark;
            this._codecLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._codecLabel.Font = DRAREREX.Framework.UI.GraphicControls.FontFactory.MakeShortSpaceFont(9.75F,  System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(1)));
            this._codecLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal;
            this._codecLabel.Location = new System.Drawing.Point(1, 90);
            this._codecLabel.Margin = new System.Windows.Forms.Padding(0);
            this._codecLabel.Name = "_codecLabel";
            this._codecLabel.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
            this._codecLabel.Size = new System.Drawing.Size(225, 21);
            this._codecLabel.TabIndex = 45;
            this._codecLabel.Text = "<AVI codec>";
            this._codecLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _videoRecordingLabel
            // 
            this._videoRecordingLabel.ColorFrom = System.Drawing.SystemColors.Window;
            this._videoRecordingLabel.ColorTo = System.Drawing.SystemColors.ControlDark;
            this._videoRecordingLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._videoRecordingLabel.Font = DRAREREX.Framework.UI.GraphicControls.FontFactory.MakeShortSpaceFont(9.75F,  System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(1)));
            this._videoRecordingLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal;
            this._videoRecordingLabel.Location = new System.Drawing.Point(1, 23);
            this._videoRecordingLabel.Margin = new System.Windows.Forms.Padding(0);
            this._videoRecordingLabel.Name = "_videoRecordingLabel";
            this._videoRecordingLabel.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
            this._videoRecordingLabel.Size = new System.Drawing.Size(225, 21);
            this._videoRecordingLabel.TabIndex = 39;
            this._videoRecordingLabel.Text = "<video recording>";
            this._videoRecordingLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _recompressionVideoLabel
            // 
            this._recompressionVideoLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._recompressionVideoLabel.Location = new System.Drawing.Point(230, 45);
            this._recompressionVideoLabel.Name = "_recompressionVideoLabel";
            this._recompressionVideoLabel.Padding = new System.Windows.Forms.Padding(0, 0, 5, 0);
            this._recompressionVideoLabel.Size = new System.Drawing.Size(218, 44);
            this._recompressionVideoLabel.TabIndex = 42;
            this._recompressionVideoLabel.Text = "[recompression video]";
            this._recompressionVideoLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // _videoFormatComboBox
            // 
            this._videoFormatComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._videoFormatComboBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._videoFormatComboBox.FormattingEnabled = true;
            this._videoFormatComboBox.Location = new System.Drawing.Point(227, 23);
            this._videoFormatComboBox.Margin = new System.Windows.Forms.Padding(0);
            this._videoFormatComboBox.Name = "_videoFormatComboBox";
            this._videoFormatComboBox.Size = new System.Drawing.Size(221, 21);
            this._videoFormatComboBox.TabIndex = 1;
            
            this._videoFormatComboBox.SelectedIndexChanged += new System.EventHandler(this.videoFormatComboBox_SelectedIndexChanged);
            
            // 
            // _codecQuality
            // 
            this._codecQuality.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._codecQuality.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._codecQuality.FormattingEnabled = true;
            this._codecQuality.Location = new System.Drawing.Point(227, 112);
            this._codecQuality.Margin = new System.Windows.Forms.Padding(0);
            this._codecQuality.Name = "_codecQuality";
            this._codecQuality.Size = new System.Drawing.Size(221, 21);
            this._codecQuality.TabIndex = 3;
            
            this._codecQuality.SelectedIndexChanged += new System.EventHandler(this.codecComboBox_SelectedIndexChanged);
            
            // 
            // _exportLeftPaneGroup
            // 
            this._exportLeftPaneGroup.AutoSize = true;
            this._exportLeftPaneGroup.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._exportLeftPaneGroup.ColumnCount = 1;
            this._exportLeftPaneGroup.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._exportLeftPaneGroup.RowCount = 8;
            this._exportLeftPaneGroup.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this._exportLeftPaneGroup.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this._exportLeftPaneGroup.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this._exportLeftPaneGroup.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this._exportLeftPaneGroup.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this._exportLeftPaneGroup.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this._exportLeftPaneGroup.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this._exportLeftPaneGroup.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this._exportLeftPaneGroup.Padding = new System.Windows.Forms.Padding(0);
            this._exportLeftPaneGroup.Margin = new System.Windows.Forms.Padding(0);
            this._exportLeftPaneGroup.Controls.Add(this._watermarkSettings, 0, 6);
            this._exportLeftPaneGroup.Controls.Add(this._additionalSettings, 0, 7);
            this._exportLeftPaneGroup.Controls.Add(this._PDFSettingsGroup, 0, 5);
            this._exportLeftPaneGroup.Controls.Add(this._exportSettingsGroup, 0, 4);
            this._exportLeftPaneGroup.Controls.Add(this._pathToDirectoryOfExportingVideoLayoutPanel, 0, 3);
            this._exportLeftPaneGroup.Controls.Add(this._exportingVideoLabel, 0, 2);
            this._exportLeftPaneGroup.Controls.Add(this._exportingSnapshotLayoutPanel, 0, 1);
            this._exportLeftPaneGroup.Controls.Add(this._exportingSnapshotLabel, 0, 0);
            this._exportLeftPaneGroup.Location = new System.Drawing.Point(0, 0);
            this._exportLeftPaneGroup.Name = "_exportLeftPaneGroup";
            this._exportLeftPaneGroup.Size = new System.Drawing.Size(452, 667);
            this._exportLeftPaneGroup.MinimumSize = new System.Drawing.Size(452, 667);
            this._exportLeftPaneGroup.MaximumSize = new System.Drawing.Size(452, 800);
            this._exportLeftPaneGroup.TabIndex = 0;
            // 
            // _additionalSettings
            // 
            this._additionalSettings.AutoSize = true;
            this._additionalSettings.ColumnCount = 1;
            this._additionalSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._additionalSettings.RowCount = 2;
            this._additionalSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this._additionalSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this._additionalSettings.Controls.Add(this._additionalExportingSettingsLabel);
            this._additionalSettings.Controls.Add(this._additionalLayoutPanel);
            this._additionalSettings.Margin = new System.Windows.Forms.Padding(0);
            this._additionalSettings.Name = "_additionalSettings";
            this._additionalSettings.TabIndex = 37;
            this._additionalSettings.TabStop = false;
            // 
            // _additionalExportingSettingsLabel
            // 
            this._additionalExportingSettingsLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this._additionalExportingSettingsLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal;
            this._additionalExportingSettingsLabel.Location = new System.Drawing.Point(0, 0);
            this._additionalExportingSettingsLabel.Margin = new System.Windows.Forms.Padding(0);
            this._additionalExportingSettingsLabel.Name = "_additionalExportingSettingsLabel";
            this._additionalExportingSettingsLabel.ShowGradient = true;
            this._additionalExportingSettingsLabel.Size = new System.Drawing.Size(450, 24);
            this._additionalExportingSettingsLabel.TabIndex = 48;
            this._additionalExportingSettingsLabel.Text = " [Additional settings of export] ";
            this._additionalExportingSettingsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // _additionalLayoutPanel
            // 
            this._additionalLayoutPanel.AutoSize = true;
            this._additionalLayoutPanel.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            this._additionalLayoutPanel.ColumnCount = 2;
            this._additionalLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 225F));
            this._additionalLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._additionalLayoutPanel.Controls.Add(this._frameRateLabel, 0, 0);
            this._additionalLayoutPanel.Controls.Add(this._frameRateComboBox, 1, 0);
            this._additionalLayoutPanel.Controls.Add(this._videoFileSizeLabel, 0, 1);
            this._additionalLayoutPanel.Controls.Add(this._videoFileSize, 1, 1);
            this._additionalLayoutPanel.Controls.Add(this._fpsLabel, 0, 2);
            this._additionalLayoutPanel.Controls.Add(this._fps, 1, 2);
            this._additionalLayoutPanel.Controls.Add(this._speedLabel, 0, 3);
            this._additionalLayoutPanel.Controls.Add(this._speed, 1, 3);
            this._additionalLayoutPanel.Location = new System.Drawing.Point(0, 24);
            this._additionalLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this._additionalLayoutPanel.Name = "_additionalLayoutPanel";
            this._additionalLayoutPanel.RowCount = 4;
            this._additionalLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, MinButtonHeightInLeftMenu));
            this._additionalLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, MinButtonHeightInLeftMenu));
            this._additionalLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, MinButtonHeightInLeftMenu));
            this._additionalLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, MinButtonHeightInLeftMenu));
            this._additionalLayoutPanel.TabIndex = 38;
            // 
            // _frameRateLabel
            // 
            this._frameRateLabel.ColorFrom = System.Drawing.SystemColors.Window;
            this._frameRateLabel.ColorTo = System.Drawing.SystemColors.ControlDark;
            this._frameRateLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._frameRateLabel.Font = DRAREREX.Framework.UI.GraphicControls.FontFactory.MakeShortSpaceFont(9.75F,  System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(1)));
            this._frameRateLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal;
            this._frameRateLabel.Location = new System.Drawing.Point(1, 46);
            this._frameRateLabel.Margin = new System.Windows.Forms.Padding(0);
            this._frameRateLabel.Name = "_frameRateLabel";
            this._frameRateLabel.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
            this._frameRateLabel.Size = new System.Drawing.Size(225, 21);
            this._frameRateLabel.TabIndex = 51;
            this._frameRateLabel.Text = "<frame rate video>";
            this._frameRateLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _videoFileSizeLabel
            // 
            this._videoFileSizeLabel.ColorFrom = System.Drawing.SystemColors.Window;
            this._videoFileSizeLabel.ColorTo = System.Drawing.SystemColors.ControlDark;
            this._videoFileSizeLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._videoFileSizeLabel.Font = DRAREREX.Framework.UI.GraphicControls.FontFactory.MakeShortSpaceFont(9.75F,  System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(1)));
            this._videoFileSizeLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal;
            this._videoFileSizeLabel.Location = new System.Drawing.Point(1, 68);
            this._videoFileSizeLabel.Margin = new System.Windows.Forms.Padding(0);
            this._videoFileSizeLabel.Name = "_videoFileSizeLabel";
            this._videoFileSizeLabel.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
            this._videoFileSizeLabel.Size = new System.Drawing.Size(225, 23);
            this._videoFileSizeLabel.TabIndex = 53;
            this._videoFileSizeLabel.Text = "<Video file sizel>";
            this._videoFileSizeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _videoFileSize
            // 
            this._videoFileSize.Location = new System.Drawing.Point(228, 69);
            this._videoFileSize.Margin = new System.Windows.Forms.Padding(1, 1, 3, 3);
            this._videoFileSize.Maximum = new decimal(new int[] {65536, 0, 0, 0});
            this._videoFileSize.Minimum = new decimal(new int[] {0, 0, 0, 0});
            this._videoFileSize.Name = "_videoFileSize";
            this._videoFileSize.Size = new System.Drawing.Size(93, 20);
            this._videoFileSize.TabIndex = 2;
            this._videoFileSize.Value = new decimal(new int[] {5, 0, 0, 0});
            
            this._videoFileSize.ValueChanged += new System.EventHandler(this.videoFileSize_ValueChanged);
            
            // 
            // _fpsLabel
            // 
            this._fpsLabel.ColorFrom = System.Drawing.SystemColors.Window;
            this._fpsLabel.ColorTo = System.Drawing.SystemColors.ControlDark;
            this._fpsLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._fpsLabel.Font = DRAREREX.Framework.UI.GraphicControls.FontFactory.MakeShortSpaceFont(9.75F,  System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(1)));
            this._fpsLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal;
            this._fpsLabel.Location = new System.Drawing.Point(1, 46);
            this._fpsLabel.Margin = new System.Windows.Forms.Padding(0);
            this._fpsLabel.Name = "_fpsLabel";
            this._fpsLabel.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
            this._fpsLabel.Size = new System.Drawing.Size(225, 21);
            this._fpsLabel.TabIndex = 54;
            this._fpsLabel.Text = "<fps>";
            this._fpsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _fps
            // 
            this._fps.Location = new System.Drawing.Point(227, 90);
            this._fps.Margin = new System.Windows.Forms.Padding(0);
            this._fps.Name = "_fps";
            this._fps.Size = new System.Drawing.Size(221, 21);
            this._fps.TabIndex = 55;
            this._fps.BorderStyle = System.Windows.Forms.BorderStyle.None; // hide textbox border
            
            this._fps.TextChanged += new System.EventHandler(this.fps_TextChanged);
            
            this._fps.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.fps_KeyPress);
            
            // 
            // _speedLabel
            // 
            this._speedLabel.ColorFrom = System.Drawing.SystemColors.Window;
            this._speedLabel.ColorTo = System.Drawing.SystemColors.ControlDark;
            this._speedLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._speedLabel.Font = DRAREREX.Framework.UI.GraphicControls.FontFactory.MakeShortSpaceFont(9.75F,  System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(1)));
            this._speedLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal;
            this._speedLabel.Location = new System.Drawing.Point(1, 46);
            this._speedLabel.Margin = new System.Windows.Forms.Padding(0);
            this._speedLabel.Name = "_speedLabel";
            this._speedLabel.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
            this._speedLabel.Size = new System.Drawing.Size(225, 21);
            this._speedLabel.TabIndex = 56;
            this._speedLabel.Text = "<speed>";
            this._speedLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _speed
            // 
            this._speed.Location = new System.Drawing.Point(227, 90);
            this._speed.Margin = new System.Windows.Forms.Padding(0);
            this._speed.Name = "_speed";
            this._speed.Size = new System.Drawing.Size(221, 21);
            this._speed.TabIndex = 57;
            this._speed.BorderStyle = System.Windows.Forms.BorderStyle.None; // hide textbox border
            
            this._speed.TextChanged += new System.EventHandler(this.speed_TextChanged);
            
            this._speed.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.speed_KeyPress);
            
            // 
            // _isExportTitles
            // 
            this._isExportTitles.Dock = System.Windows.Forms.DockStyle.Top;
            this._isExportTitles.Location = new System.Drawing.Point(230, 4);
            this._isExportTitles.Name = "_isExportTitles";
            this._isExportTitles.Padding = new System.Windows.Forms.Padding(0, 3, 2, 0);
            this._isExportTitles.Size = new System.Drawing.Size(220, 42);
            this._isExportTitles.TabIndex = 0;
            this._isExportTitles.Text = "<is export titles>";
            this._isExportTitles.UseVisualStyleBackColor = true;
            // 
            // _frameRateComboBox
            // 
            this._frameRateComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._frameRateComboBox.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this._frameRateComboBox.FormattingEnabled = true;
            this._frameRateComboBox.Location = new System.Drawing.Point(227, 46);
            this._frameRateComboBox.Margin = new System.Windows.Forms.Padding(0);
            this._frameRateComboBox.Name = "_frameRateComboBox";
            this._frameRateComboBox.Size = new System.Drawing.Size(221, 21);
            this._frameRateComboBox.TabIndex = 1;
            
            this._frameRateComboBox.SelectedIndexChanged += new System.EventHandler(this.frameRateComboBox_SelectedIndexChanged);
            
            // 
            // _watermarkSettings
            // 
            this._watermarkSettings.Controls.Add(this._watermarkSettingsLabel);
            this._watermarkSettings.Controls.Add(this._watermarkLayoutPanel);
            this._watermarkSettings.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._watermarkSettings.Location = new System.Drawing.Point(0, 395);
            this._watermarkSettings.Margin = new System.Windows.Forms.Padding(0);
            this._watermarkSettings.Name = "_watermarkSettings";
            this._watermarkSettings.Size = new System.Drawing.Size(450, 154 + (IsKorean ? 30 : 0));
            this._watermarkSettings.TabIndex = 37;
            this._watermarkSettings.TabStop = false;
            
            // 
            // _watermarkSettingsLabel
            // 
            this._watermarkSettingsLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this._watermarkSettingsLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal;
            this._watermarkSettingsLabel.Location = new System.Drawing.Point(0, 0);
            this._watermarkSettingsLabel.Margin = new System.Windows.Forms.Padding(0);
            this._watermarkSettingsLabel.Name = "_watermarkSettingsLabel";
            this._watermarkSettingsLabel.ShowGradient = true;
            this._watermarkSettingsLabel.Size = new System.Drawing.Size(450, 24);
            this._watermarkSettingsLabel.TabIndex = 48;
            this._watermarkSettingsLabel.Text = " [Watermark settings] ";
            this._watermarkSettingsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            
            // 
            // _watermarkLayoutPanel
            // 
            this._watermarkLayoutPanel.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            this._watermarkLayoutPanel.ColumnCount = 2;
            this._watermarkLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 225F));
            this._watermarkLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._watermarkLayoutPanel.Controls.Add(this._watermarkPathLabel, 0, 0);
            this._watermarkLayoutPanel.Controls.Add(this._watermarkPathPanel, 1, 0);
            this._watermarkLayoutPanel.Controls.Add(this._watermarkOpacityLabel, 0, 1);
            this._watermarkLayoutPanel.Controls.Add(this._watermarkOpacity, 1, 1);
            this._watermarkLayoutPanel.Controls.Add(this._watermarkBorderLeftLabel, 0, 2);
            this._watermarkLayoutPanel.Controls.Add(this._watermarkBorderLeft, 1, 2);
            this._watermarkLayoutPanel.Controls.Add(this._watermarkBorderTopLabel, 0, 3);
            this._watermarkLayoutPanel.Controls.Add(this._watermarkBorderTop, 1, 3);
            this._watermarkLayoutPanel.Controls.Add(this._watermarkBorderRightLabel, 0, 4);
            this._watermarkLayoutPanel.Controls.Add(this._watermarkBorderRight, 1, 4);
            this._watermarkLayoutPanel.Controls.Add(this._watermarkBorderBottomLabel, 0, 5);
            this._watermarkLayoutPanel.Controls.Add(this._watermarkBorderBottom, 1, 5);
            this._watermarkLayoutPanel.Location = new System.Drawing.Point(0, 24);
            this._watermarkLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this._watermarkLayoutPanel.Name = "_watermarkLayoutPanel";
            this._watermarkLayoutPanel.RowCount = 6;
            this._watermarkLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, MinButtonHeightInLeftMenu));
            this._watermarkLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, MinButtonHeightInLeftMenu));
            this._watermarkLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, MinButtonHeightInLeftMenu));
            this._watermarkLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, MinButtonHeightInLeftMenu));
            this._watermarkLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, MinButtonHeightInLeftMenu));
            this._watermarkLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, MinButtonHeightInLeftMenu));
            this._watermarkLayoutPanel.Size = new System.Drawing.Size(451, 134 + (IsKorean ? 30 : 0));
            this._watermarkLayoutPanel.TabIndex = 38;
            // 
            // _watermarkPathPanel
            // 
            this._watermarkPathPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            
            this._watermarkPathPanel.Controls.Add(this._watermarkPathButton);
            this._watermarkPathPanel.Controls.Add(this._watermarkPathTextBox);
            this._watermarkPathPanel.Margin = new System.Windows.Forms.Padding(0);
            this._watermarkPathPanel.Name = "_watermarkPathPanel";
            this._watermarkPathPanel.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
            
            this._watermarkPathLabel.ColorFrom = System.Drawing.SystemColors.Window;
            this._watermarkPathLabel.ColorTo = System.Drawing.SystemColors.ControlDark;
            this._watermarkPathLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._watermarkPathLabel.Font = DRAREREX.Framework.UI.GraphicControls.FontFactory.MakeShortSpaceFont(9.75F,  System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(1)));
            this._watermarkPathLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal;
            this._watermarkPathLabel.Margin = new System.Windows.Forms.Padding(0);
            this._watermarkPathLabel.Name = "_watermarkPathLabel";
            this._watermarkPathLabel.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
            this._watermarkPathLabel.TabIndex = 51;
            this._watermarkPathLabel.Text = "<Watermark path>";
            this._watermarkPathLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            
            this._watermarkOpacityLabel.ColorFrom = System.Drawing.SystemColors.Window;
            this._watermarkOpacityLabel.ColorTo = System.Drawing.SystemColors.ControlDark;
            this._watermarkOpacityLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._watermarkOpacityLabel.Font = DRAREREX.Framework.UI.GraphicControls.FontFactory.MakeShortSpaceFont(9.75F,  System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(1)));
            this._watermarkOpacityLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal;
            this._watermarkOpacityLabel.Margin = new System.Windows.Forms.Padding(0);
            this._watermarkOpacityLabel.Name = "_watermarkOpacityLabel";
            this._watermarkOpacityLabel.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
            this._watermarkOpacityLabel.TabIndex = 53;
            this._watermarkOpacityLabel.Text = "<Watermark opacity>";
            this._watermarkOpacityLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

            this._watermarkBorderTopLabel.ColorFrom = System.Drawing.SystemColors.Window;
            this._watermarkBorderTopLabel.ColorTo = System.Drawing.SystemColors.ControlDark;
            this._watermarkBorderTopLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._watermarkBorderTopLabel.Font = DRAREREX.Framework.UI.GraphicControls.FontFactory.MakeShortSpaceFont(9.75F,  System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(1)));
            this._watermarkBorderTopLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal;
            this._watermarkBorderTopLabel.Margin = new System.Windows.Forms.Padding(0);
            this._watermarkBorderTopLabel.Name = "_watermarkBorderTopLabel";
            this._watermarkBorderTopLabel.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
            this._watermarkBorderTopLabel.TabIndex = 53;
            this._watermarkBorderTopLabel.Text = "<Watermark border top>";
            this._watermarkBorderTopLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

            this._watermarkBorderLeftLabel.ColorFrom = System.Drawing.SystemColors.Window;
            this._watermarkBorderLeftLabel.ColorTo = System.Drawing.SystemColors.ControlDark;
            this._watermarkBorderLeftLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._watermarkBorderLeftLabel.Font = DRAREREX.Framework.UI.GraphicControls.FontFactory.MakeShortSpaceFont(9.75F,  System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(1)));
            this._watermarkBorderLeftLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal;
            this._watermarkBorderLeftLabel.Margin = new System.Windows.Forms.Padding(0);
            this._watermarkBorderLeftLabel.Name = "_watermarkBorderLeftLabel";
            this._watermarkBorderLeftLabel.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
            this._watermarkBorderLeftLabel.TabIndex = 53;
            this._watermarkBorderLeftLabel.Text = "<Watermark border left>";
            this._watermarkBorderLeftLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

            this._watermarkBorderRightLabel.ColorFrom = System.Drawing.SystemColors.Window;
            this._watermarkBorderRightLabel.ColorTo = System.Drawing.SystemColors.ControlDark;
            this._watermarkBorderRightLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._watermarkBorderRightLabel.Font = DRAREREX.Framework.UI.GraphicControls.FontFactory.MakeShortSpaceFont(9.75F,  System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(1)));
            this._watermarkBorderRightLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal;
            this._watermarkBorderRightLabel.Margin = new System.Windows.Forms.Padding(0);
            this._watermarkBorderRightLabel.Name = "_watermarkBorderRightLabel";
            this._watermarkBorderRightLabel.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
            this._watermarkBorderRightLabel.TabIndex = 53;
            this._watermarkBorderRightLabel.Text = "<Watermark border right>";
            this._watermarkBorderRightLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

            this._watermarkBorderBottomLabel.ColorFrom = System.Drawing.SystemColors.Window;
            this._watermarkBorderBottomLabel.ColorTo = System.Drawing.SystemColors.ControlDark;
            this._watermarkBorderBottomLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._watermarkBorderBottomLabel.Font = DRAREREX.Framework.UI.GraphicControls.FontFactory.MakeShortSpaceFont(9.75F,  System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(1)));
            this._watermarkBorderBottomLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal;
            this._watermarkBorderBottomLabel.Margin = new System.Windows.Forms.Padding(0);
            this._watermarkBorderBottomLabel.Name = "_watermarkBorderBottomLabel";
            this._watermarkBorderBottomLabel.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
            this._watermarkBorderBottomLabel.TabIndex = 53;
            this._watermarkBorderBottomLabel.Text = "<Watermark border bottom>";
            this._watermarkBorderBottomLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;

            this._watermarkPathButton.Location = new System.Drawing.Point(191, 0);
            this._watermarkPathButton.Margin = new System.Windows.Forms.Padding(0, 0, 0, 1);
            this._watermarkPathButton.Name = "_watermarkPathButton";
            this._watermarkPathButton.Size = new System.Drawing.Size(27, 20);
            this._watermarkPathButton.TabIndex = 1;
            this._watermarkPathButton.Text = "...";
            this._watermarkPathButton.Margin = new System.Windows.Forms.Padding(0);
            this._watermarkPathButton.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
            this._watermarkPathButton.UseVisualStyleBackColor = true;
            
            this._watermarkPathButton.Click += new System.EventHandler(this.watermarkPathButton_Click);
            
            this._watermarkPathTextBox.Location = new System.Drawing.Point(0, 0);
            this._watermarkPathTextBox.Margin = new System.Windows.Forms.Padding(0);
            this._watermarkPathTextBox.Name = "_watermarkPathTextBox";
            this._watermarkPathTextBox.Size = new System.Drawing.Size(190, 20);
            this._watermarkPathTextBox.Margin = new System.Windows.Forms.Padding(0);
            this._watermarkPathTextBox.Padding = new System.Windows.Forms.Padding(0, 0, 2, 0);
            this._watermarkPathTextBox.TabIndex = 2;
            this._watermarkPathTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
            
            this._watermarkPathTextBox.TextChanged += new System.EventHandler(this.watermarkPathTextBox_TextChanged);
            
            this._watermarkOpacity.Location = new System.Drawing.Point(228, 69);
            this._watermarkOpacity.Margin = new System.Windows.Forms.Padding(1, 1, 3, 3);
            this._watermarkOpacity.Maximum = new decimal(100);
            this._watermarkOpacity.Minimum = new decimal(0);
            this._watermarkOpacity.Name = "_watermarkOpacity";
            this._watermarkOpacity.Size = new System.Drawing.Size(93, 20);
            this._watermarkOpacity.TabIndex = 2;
            this._watermarkOpacity.Value = new decimal(100);
            
            this._watermarkOpacity.ValueChanged += new System.EventHandler(this.watermarkOpacity_ValueChanged);

            this._watermarkBorderTop.Location = new System.Drawing.Point(228, 69);
            this._watermarkBorderTop.Margin = new System.Windows.Forms.Padding(1, 1, 3, 3);
            this._watermarkBorderTop.Maximum = new decimal(100);
            this._watermarkBorderTop.Minimum = new decimal(0);
            this._watermarkBorderTop.Name = "_watermarkBorderTop";
            this._watermarkBorderTop.Size = new System.Drawing.Size(93, 20);
            this._watermarkBorderTop.TabIndex = 2;
            this._watermarkBorderTop.Value = new decimal(0);
            
            this._watermarkBorderTop.ValueChanged += new System.EventHandler(this.watermarkBorderTop_ValueChanged);

            this._watermarkBorderBottom.Location = new System.Drawing.Point(228, 69);
            this._watermarkBorderBottom.Margin = new System.Windows.Forms.Padding(1, 1, 3, 3);
            this._watermarkBorderBottom.Maximum = new decimal(100);
            this._watermarkBorderBottom.Minimum = new decimal(0);
            this._watermarkBorderBottom.Name = "_watermarkBorderBottom";
            this._watermarkBorderBottom.Size = new System.Drawing.Size(93, 20);
            this._watermarkBorderBottom.TabIndex = 2;
            this._watermarkBorderBottom.Value = new decimal(100);
            
            this._watermarkBorderBottom.ValueChanged += new System.EventHandler(this.watermarkBorderBottom_ValueChanged);

            this._watermarkBorderLeft.Location = new System.Drawing.Point(228, 69);
            this._watermarkBorderLeft.Margin = new System.Windows.Forms.Padding(1, 1, 3, 3);
            this._watermarkBorderLeft.Maximum = new decimal(100);
            this._watermarkBorderLeft.Minimum = new decimal(0);
            this._watermarkBorderLeft.Name = "_watermarkBorderLeft";
            this._watermarkBorderLeft.Size = new System.Drawing.Size(93, 20);
            this._watermarkBorderLeft.TabIndex = 2;
            this._watermarkBorderLeft.Value = new decimal(0);
            
            this._watermarkBorderLeft.ValueChanged += new System.EventHandler(this.watermarkBorderLeft_ValueChanged);

            this._watermarkBorderRight.Location = new System.Drawing.Point(228, 69);
            this._watermarkBorderRight.Margin = new System.Windows.Forms.Padding(1, 1, 3, 3);
            this._watermarkBorderRight.Maximum = new decimal(100);
            this._watermarkBorderRight.Minimum = new decimal(0);
            this._watermarkBorderRight.Name = "_watermarkBorderRight";
            this._watermarkBorderRight.Size = new System.Drawing.Size(93, 20);
            this._watermarkBorderRight.TabIndex = 2;
            this._watermarkBorderRight.Value = new decimal(100);
            
            this._watermarkBorderRight.ValueChanged += new System.EventHandler(this.watermarkBorderRight_ValueChanged);

            // 
            // ExportSettingsEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.Controls.Add(this._exportLeftPaneGroup);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "ExportSettingsEditor";
            this.Size = new System.Drawing.Size(1100, 800);
            this._exportingSnapshotLayoutPanel.ResumeLayout(false);
            this._exportingSnapshotLayoutPanel.PerformLayout();
            this._PDFImageLayoutPanel.ResumeLayout(false);
            this._PDFImageLayoutPanel.PerformLayout();
            this._pathToDirectoryOfExportingVideoLayoutPanel.ResumeLayout(false);
            this._pathToDirectoryOfExportingVideoLayoutPanel.PerformLayout();
            this._PDFSettingsGroup.ResumeLayout(false);
            this._PDFLayoutPanel.ResumeLayout(false);
            this._PDFLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._PDFTextColor)).EndInit();
            this._watermarkSettings.ResumeLayout(false);
            this._watermarkPathPanel.ResumeLayout(false);
            this._exportSettingsGroup.ResumeLayout(false);
            this._exportFormatLayoutPanel.ResumeLayout(false);
            this._exportLeftPaneGroup.ResumeLayout(false);
            this._additionalSettings.ResumeLayout(false);
            this._additionalLayoutPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._videoFileSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Button _PDFImageDirectoryButton;
        private System.Windows.Forms.Button _snapshotExportDirectoryButton;
        private System.Windows.Forms.Button _videoExportDirectoryButton;
        private DRAREREX.Framework.UI.WinFormControls.HeaderLabel3D _exportingSnapshotLabel;
        private System.Windows.Forms.TextBox _pathToPDFImageTextBox;
        private System.Windows.Forms.TextBox _pathToDirectoryOfExportingSnapshotTextBox;
        private DRAREREX.Framework.UI.WinFormControls.HeaderLabel3D _exportingVideoLabel;
        private System.Windows.Forms.TextBox _pathToDirectoryOfExportingVideoTextBox;
        private DRAREREX.Framework.UI.WinFormControls.NonFlickerTableLayoutPanel _PDFImageLayoutPanel;
        private DRAREREX.Framework.UI.WinFormControls.NonFlickerTableLayoutPanel _exportingSnapshotLayoutPanel;
        private DRAREREX.Framework.UI.WinFormControls.NonFlickerTableLayoutPanel _pathToDirectoryOfExportingVideoLayoutPanel;
        private DRAREREX.Framework.UI.WinFormControls.NonFlickerTableLayoutPanel _exportLeftPaneGroup;
        private DRAREREX.Framework.UI.WinFormControls.NonFlickerTableLayoutPanel _PDFSettingsGroup;
        private System.Windows.Forms.UserControl _exportSettingsGroup;
        private System.Windows.Forms.ComboBox _videoFormatComboBox;
        private DRAREREX.Framework.UI.WinFormControls.Label3D _videoRecordingLabel;
        private DRAREREX.Framework.UI.WinFormControls.HeaderLabel3D _exportFormatLabel;
        private DRAREREX.Framework.UI.WinFormControls.HeaderLabel3D _PDFLabel;
        private DRAREREX.Framework.UI.WinFormControls.NonFlickerTableLayoutPanel _additionalSettings;
        private System.Windows.Forms.NumericUpDown _videoFileSize;
        private DRAREREX.Framework.UI.WinFormControls.Label3D _videoFileSizeLabel;
        private System.Windows.Forms.ComboBox _frameRateComboBox;
        private DRAREREX.Framework.UI.WinFormControls.Label3D _frameRateLabel;
        private System.Windows.Forms.TextBox _fps;
        private DRAREREX.Framework.UI.WinFormControls.Label3D _fpsLabel;
        private System.Windows.Forms.TextBox _speed;
        private DRAREREX.Framework.UI.WinFormControls.Label3D _speedLabel;
        private DRAREREX.Framework.UI.WinFormControls.CustomCheckBox _isExportTitles;
        private DRAREREX.Framework.UI.WinFormControls.HeaderLabel3D _additionalExportingSettingsLabel;
        private System.Windows.Forms.Label _recompressionVideoLabel;
        private DRAREREX.Framework.UI.WinFormControls.Label3D _passwordLabel;
        private System.Windows.Forms.TextBox _passwordTextBox;
        private DRAREREX.Framework.UI.WinFormControls.Label3D _codecLabel;
        private System.Windows.Forms.ComboBox _codecComboBox;
        private DRAREREX.Framework.UI.WinFormControls.NonFlickerTableLayoutPanel _exportFormatLayoutPanel;
        private DRAREREX.Framework.UI.WinFormControls.NonFlickerTableLayoutPanel _PDFLayoutPanel;
        private System.Windows.Forms.TableLayoutPanel _additionalLayoutPanel;
        private DRAREREX.Framework.UI.WinFormControls.Label3D _codecQualityLabel;
        private System.Windows.Forms.ComboBox _codecQuality;
        private System.Windows.Forms.ComboBox _PDFLayoutCombobox;
        private System.Windows.Forms.Button _PDFColorButton;
        private System.Windows.Forms.Button _PDFFontButton;
        private System.Windows.Forms.Label _PDFTextFont;
        private System.Windows.Forms.PictureBox _PDFTextColor;
        private System.Windows.Forms.Label _PDFLayoutLabel;
        private System.Windows.Forms.UserControl _watermarkSettings;
        private System.Windows.Forms.TableLayoutPanel _watermarkLayoutPanel;
        private DRAREREX.Framework.UI.WinFormControls.HeaderLabel3D _watermarkSettingsLabel;
        private DRAREREX.Framework.UI.WinFormControls.Label3D _watermarkPathLabel;
        private DRAREREX.Framework.UI.WinFormControls.Label3D _watermarkOpacityLabel;
        private DRAREREX.Framework.UI.WinFormControls.Label3D _watermarkBorderLeftLabel;
        private DRAREREX.Framework.UI.WinFormControls.Label3D _watermarkBorderRightLabel;
        private DRAREREX.Framework.UI.WinFormControls.Label3D _watermarkBorderTopLabel;
        private DRAREREX.Framework.UI.WinFormControls.Label3D _watermarkBorderBottomLabel;
        private System.Windows.Forms.Panel _watermarkPathPanel;
        private System.Windows.Forms.TextBox _watermarkPathTextBox;
        private System.Windows.Forms.Button _watermarkPathButton;
        private System.Windows.Forms.NumericUpDown _watermarkOpacity;
        private System.Windows.Forms.NumericUpDown _watermarkBorderTop;
        private System.Windows.Forms.NumericUpDown _watermarkBorderBottom;
        private System.Windows.Forms.NumericUpDown _watermarkBorderLeft;
        private System.Windows.Forms.NumericUpDown _watermarkBorderRight;
    }
}
