namespace DRAREREX.Framework.UI.WinFormControls.ArchiveCreationWizardView.DiskSpaceSelector
{
	partial class DiskSpaceSelector
	{
		private System.ComponentModel.IContainer components;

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DiskSpaceSelector));
			this._useForArchiveCheckBox = new System.Windows.Forms.CheckBox();
			this._spaceSelectorUpDown = new System.Windows.Forms.NumericUpDown();
			this._usedSpaceLabel = new System.Windows.Forms.Label();
			this._freeSpaceLabel = new System.Windows.Forms.Label();
			this._errorInformation = new System.Windows.Forms.Label();
			this._layoutPanelAction = new NonFlickerTableLayoutPanel();
			this._layoutPanelSlider = new System.Windows.Forms.TableLayoutPanel();
			this._editorsSplitContainer = new System.Windows.Forms.SplitContainer();
			this._useExistsTableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
			this._useExistingVolumeCheckBox = new System.Windows.Forms.CheckBox();
			this._layoutPanelEditor = new System.Windows.Forms.TableLayoutPanel();
			this._freeSpaceSelectorUpDown = new System.Windows.Forms.NumericUpDown();
			this._layoutPanelStat = new System.Windows.Forms.TableLayoutPanel();
			this._totalSpaceLabel = new System.Windows.Forms.Label();
			this._panelLayout = new System.Windows.Forms.Panel();
			this._layoutPanelError = new System.Windows.Forms.TableLayoutPanel();
			this._diskSpaceSlider = new DiskSpaceSlider.DiskSpaceSlider();
			this._useExistingArchiveLabel = new Label3D(this.components);
			this._percentOfDiskSpaceLabel = new Label3D(this.components);
			this._percentOfFreeSpaceLabel = new Label3D(this.components);
			this._absoluteArchSizeLabel = new Label3D(this.components);
			this._numericControlAbsoluteArchSize = new NumericControl.InputNumberComponent(this.components);
			this._diskNameLabelTitle = new Label3D(this.components);
			this._useForArchiveLabel = new Label3D(this.components);
			this._totalSpaceLabelTitle = new Label3D(this.components);
			this._freeSpaceLabelTitle = new Label3D(this.components);
			this._usedSpaceLabelTitle = new Label3D(this.components);
			this._diskNameLabel = new Label3D(this.components);
			((System.ComponentModel.ISupportInitialize)(this._spaceSelectorUpDown)).BeginInit();
			this._layoutPanelAction.SuspendLayout();
			this._layoutPanelSlider.SuspendLayout();
			this._editorsSplitContainer.Panel1.SuspendLayout();
			this._editorsSplitContainer.Panel2.SuspendLayout();
			this._editorsSplitContainer.SuspendLayout();
			this._useExistsTableLayoutPanel.SuspendLayout();
			this._layoutPanelEditor.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this._freeSpaceSelectorUpDown)).BeginInit();
			this._layoutPanelStat.SuspendLayout();
			this._panelLayout.SuspendLayout();
			this._layoutPanelError.SuspendLayout();
			this.SuspendLayout();
			// 
			// _useForArchiveCheckBox
			// 
			this._useForArchiveCheckBox.BackColor = System.Drawing.Color.Transparent;
			this._useForArchiveCheckBox.CheckAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this._useForArchiveCheckBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this._useForArchiveCheckBox.Location = new System.Drawing.Point(130, 34);
			this._useForArchiveCheckBox.Name = "_useForArchiveCheckBox";
			this._useForArchiveCheckBox.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this._useForArchiveCheckBox.Size = new System.Drawing.Size(48, 21);
			this._useForArchiveCheckBox.TabIndex = 0;
			this._useForArchiveCheckBox.UseVisualStyleBackColor = false;
			// 
			// _spaceSelectorUpDown
			// 
			this._spaceSelectorUpDown.Anchor = System.Windows.Forms.AnchorStyles.None;
			this._spaceSelectorUpDown.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this._spaceSelectorUpDown.Location = new System.Drawing.Point(15, 38);
			this._spaceSelectorUpDown.Name = "_spaceSelectorUpDown";
			this._spaceSelectorUpDown.Size = new System.Drawing.Size(56, 20);
			this._spaceSelectorUpDown.TabIndex = 1;
			this._spaceSelectorUpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// _usedSpaceLabel
			// 
			this._usedSpaceLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this._usedSpaceLabel.BackColor = System.Drawing.Color.Transparent;
			this._usedSpaceLabel.Location = new System.Drawing.Point(130, 89);
			this._usedSpaceLabel.Name = "_usedSpaceLabel";
			this._usedSpaceLabel.Size = new System.Drawing.Size(48, 27);
			this._usedSpaceLabel.TabIndex = 6;
			this._usedSpaceLabel.Text = "100,00";
			this._usedSpaceLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// _freeSpaceLabel
			// 
			this._freeSpaceLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this._freeSpaceLabel.BackColor = System.Drawing.Color.Transparent;
			this._freeSpaceLabel.Location = new System.Drawing.Point(130, 118);
			this._freeSpaceLabel.Name = "_freeSpaceLabel";
			this._freeSpaceLabel.Size = new System.Drawing.Size(48, 30);
			this._freeSpaceLabel.TabIndex = 6;
			this._freeSpaceLabel.Text = "100,00";
			this._freeSpaceLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// _errorInformation
			// 
			this._errorInformation.Anchor = System.Windows.Forms.AnchorStyles.Left;
			this._errorInformation.AutoSize = true;
			this._errorInformation.BackColor = System.Drawing.Color.Transparent;
			this._errorInformation.ForeColor = System.Drawing.Color.Red;
			this._errorInformation.Location = new System.Drawing.Point(5, 4);
			this._errorInformation.Name = "_errorInformation";
			this._errorInformation.Size = new System.Drawing.Size(35, 13);
			this._errorInformation.TabIndex = 8;
			this._errorInformation.Text = "[Error]";
			// 
			// _layoutPanelAction
			// 
			this._layoutPanelAction.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_layoutPanelAction.BackgroundImage")));
			this._layoutPanelAction.ColumnCount = 1;
			this._layoutPanelAction.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._layoutPanelAction.Controls.Add(this._layoutPanelSlider, 0, 0);
			this._layoutPanelAction.Controls.Add(this._editorsSplitContainer, 0, 1);
			this._layoutPanelAction.Dock = System.Windows.Forms.DockStyle.Fill;
			this._layoutPanelAction.Location = new System.Drawing.Point(183, 0);
			this._layoutPanelAction.Name = "_layoutPanelAction";
			this._layoutPanelAction.Padding = new System.Windows.Forms.Padding(1, 0, 0, 0);
			this._layoutPanelAction.RowCount = 2;
			this._layoutPanelAction.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 57F));
			this._layoutPanelAction.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 43F));
			this._layoutPanelAction.Size = new System.Drawing.Size(442, 150);
			this._layoutPanelAction.TabIndex = 11;
			// 
			// _layoutPanelSlider
			// 
			this._layoutPanelSlider.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_layoutPanelSlider.BackgroundImage")));
			this._layoutPanelSlider.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Inset;
			this._layoutPanelSlider.ColumnCount = 1;
			this._layoutPanelSlider.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._layoutPanelSlider.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this._layoutPanelSlider.Controls.Add(this._diskSpaceSlider, 0, 0);
			this._layoutPanelSlider.Dock = System.Windows.Forms.DockStyle.Fill;
			this._layoutPanelSlider.Location = new System.Drawing.Point(1, 0);
			this._layoutPanelSlider.Margin = new System.Windows.Forms.Padding(0);
			this._layoutPanelSlider.Name = "_layoutPanelSlider";
			this._layoutPanelSlider.RowCount = 1;
			this._layoutPanelSlider.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._layoutPanelSlider.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 83F));
			this._layoutPanelSlider.Size = new System.Drawing.Size(441, 85);
			this._layoutPanelSlider.TabIndex = 2;
			// 
			// _editorsSplitContainer
			// 
			this._editorsSplitContainer.BackColor = System.Drawing.Color.Transparent;
			this._editorsSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
			this._editorsSplitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
			this._editorsSplitContainer.Location = new System.Drawing.Point(1, 85);
			this._editorsSplitContainer.Margin = new System.Windows.Forms.Padding(0);
			this._editorsSplitContainer.Name = "_editorsSplitContainer";
			// 
			// _editorsSplitContainer.Panel1
			// 
			this._editorsSplitContainer.Panel1.Controls.Add(this._useExistsTableLayoutPanel);
			// 
			// _editorsSplitContainer.Panel2
			// 
			this._editorsSplitContainer.Panel2.Controls.Add(this._layoutPanelEditor);
			this._editorsSplitContainer.Size = new System.Drawing.Size(441, 65);
			this._editorsSplitContainer.SplitterDistance = 124;
			this._editorsSplitContainer.SplitterWidth = 1;
			this._editorsSplitContainer.TabIndex = 3;
			// 
			// _useExistsTableLayoutPanel
			// 
			this._useExistsTableLayoutPanel.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Inset;
			this._useExistsTableLayoutPanel.ColumnCount = 1;
			this._useExistsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this._useExistsTableLayoutPanel.Controls.Add(this._useExistingVolumeCheckBox, 0, 1);
			this._useExistsTableLayoutPanel.Controls.Add(this._useExistingArchiveLabel, 0, 0);
			this._useExistsTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._useExistsTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
			this._useExistsTableLayoutPanel.Name = "_useExistsTableLayoutPanel";
			this._useExistsTableLayoutPanel.RowCount = 2;
			this._useExistsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this._useExistsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this._useExistsTableLayoutPanel.Size = new System.Drawing.Size(124, 65);
			this._useExistsTableLayoutPanel.TabIndex = 0;
			// 
			// _useExistingVolumeCheckBox
			// 
			this._useExistingVolumeCheckBox.Anchor = System.Windows.Forms.AnchorStyles.None;
			this._useExistingVolumeCheckBox.AutoSize = true;
			this._useExistingVolumeCheckBox.BackColor = System.Drawing.Color.Transparent;
			this._useExistingVolumeCheckBox.Checked = true;
			this._useExistingVolumeCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this._useExistingVolumeCheckBox.Location = new System.Drawing.Point(30, 39);
			this._useExistingVolumeCheckBox.Margin = new System.Windows.Forms.Padding(0);
			this._useExistingVolumeCheckBox.Name = "_useExistingVolumeCheckBox";
			this._useExistingVolumeCheckBox.Size = new System.Drawing.Size(64, 17);
			this._useExistingVolumeCheckBox.TabIndex = 12;
			this._useExistingVolumeCheckBox.Text = "0,00 Gb";
			this._useExistingVolumeCheckBox.UseVisualStyleBackColor = false;
			// 
			// _layoutPanelEditor
			// 
			this._layoutPanelEditor.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_layoutPanelEditor.BackgroundImage")));
			this._layoutPanelEditor.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Inset;
			this._layoutPanelEditor.ColumnCount = 3;
			this._layoutPanelEditor.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 27.06372F));
			this._layoutPanelEditor.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 39.74036F));
			this._layoutPanelEditor.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 33.19592F));
			this._layoutPanelEditor.Controls.Add(this._percentOfDiskSpaceLabel, 0, 0);
			this._layoutPanelEditor.Controls.Add(this._spaceSelectorUpDown, 0, 1);
			this._layoutPanelEditor.Controls.Add(this._percentOfFreeSpaceLabel, 1, 0);
			this._layoutPanelEditor.Controls.Add(this._freeSpaceSelectorUpDown, 1, 1);
			this._layoutPanelEditor.Controls.Add(this._absoluteArchSizeLabel, 2, 0);
			this._layoutPanelEditor.Controls.Add(this._numericControlAbsoluteArchSize, 2, 1);
			this._layoutPanelEditor.Dock = System.Windows.Forms.DockStyle.Fill;
			this._layoutPanelEditor.Location = new System.Drawing.Point(0, 0);
			this._layoutPanelEditor.Margin = new System.Windows.Forms.Padding(0);
			this._layoutPanelEditor.Name = "_layoutPanelEditor";
			this._layoutPanelEditor.RowCount = 2;
			this._layoutPanelEditor.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this._layoutPanelEditor.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this._layoutPanelEditor.Size = new System.Drawing.Size(316, 65);
			this._layoutPanelEditor.TabIndex = 1;
			// 
			// _freeSpaceSelectorUpDown
			// 
			this._freeSpaceSelectorUpDown.Anchor = System.Windows.Forms.AnchorStyles.None;
			this._freeSpaceSelectorUpDown.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this._freeSpaceSelectorUpDown.Location = new System.Drawing.Point(120, 38);
			this._freeSpaceSelectorUpDown.Name = "_freeSpaceSelectorUpDown";
			this._freeSpaceSelectorUpDown.Size = new System.Drawing.Size(56, 20);
			this._freeSpaceSelectorUpDown.TabIndex = 2;
			this._freeSpaceSelectorUpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// _layoutPanelStat
			// 
			this._layoutPanelStat.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_layoutPanelStat.BackgroundImage")));
			this._layoutPanelStat.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Inset;
			this._layoutPanelStat.ColumnCount = 2;
			this._layoutPanelStat.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 70F));
			this._layoutPanelStat.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
			this._layoutPanelStat.Controls.Add(this._totalSpaceLabel, 1, 2);
			this._layoutPanelStat.Controls.Add(this._diskNameLabelTitle, 0, 0);
			this._layoutPanelStat.Controls.Add(this._useForArchiveLabel, 0, 1);
			this._layoutPanelStat.Controls.Add(this._totalSpaceLabelTitle, 0, 2);
			this._layoutPanelStat.Controls.Add(this._freeSpaceLabelTitle, 0, 4);
			this._layoutPanelStat.Controls.Add(this._freeSpaceLabel, 1, 4);
			this._layoutPanelStat.Controls.Add(this._usedSpaceLabelTitle, 0, 3);
			this._layoutPanelStat.Controls.Add(this._usedSpaceLabel, 1, 3);
			this._layoutPanelStat.Controls.Add(this._useForArchiveCheckBox, 1, 1);
			this._layoutPanelStat.Controls.Add(this._diskNameLabel, 1, 0);
			this._layoutPanelStat.Dock = System.Windows.Forms.DockStyle.Left;
			this._layoutPanelStat.Location = new System.Drawing.Point(0, 0);
			this._layoutPanelStat.Margin = new System.Windows.Forms.Padding(0);
			this._layoutPanelStat.Name = "_layoutPanelStat";
			this._layoutPanelStat.RowCount = 5;
			this._layoutPanelStat.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
			this._layoutPanelStat.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
			this._layoutPanelStat.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
			this._layoutPanelStat.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
			this._layoutPanelStat.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
			this._layoutPanelStat.Size = new System.Drawing.Size(183, 150);
			this._layoutPanelStat.TabIndex = 12;
			// 
			// _totalSpaceLabel
			// 
			this._totalSpaceLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
			| System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
			this._totalSpaceLabel.BackColor = System.Drawing.Color.Transparent;
			this._totalSpaceLabel.Location = new System.Drawing.Point(130, 60);
			this._totalSpaceLabel.Name = "_totalSpaceLabel";
			this._totalSpaceLabel.Size = new System.Drawing.Size(48, 27);
			this._totalSpaceLabel.TabIndex = 15;
			this._totalSpaceLabel.Text = "100,00";
			this._totalSpaceLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// _panelLayout
			// 
			this._panelLayout.Controls.Add(this._layoutPanelAction);
			this._panelLayout.Controls.Add(this._layoutPanelStat);
			this._panelLayout.Dock = System.Windows.Forms.DockStyle.Top;
			this._panelLayout.Location = new System.Drawing.Point(0, 0);
			this._panelLayout.Margin = new System.Windows.Forms.Padding(0);
			this._panelLayout.Name = "_panelLayout";
			this._panelLayout.Size = new System.Drawing.Size(625, 150);
			this._panelLayout.TabIndex = 13;
			// 
			// _layoutPanelError
			// 
			this._layoutPanelError.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("_layoutPanelError.BackgroundImage")));
			this._layoutPanelError.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Inset;
			this._layoutPanelError.ColumnCount = 1;
			this._layoutPanelError.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._layoutPanelError.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this._layoutPanelError.Controls.Add(this._errorInformation, 0, 0);
			this._layoutPanelError.Dock = System.Windows.Forms.DockStyle.Top;
			this._layoutPanelError.Location = new System.Drawing.Point(0, 150);
			this._layoutPanelError.Name = "_layoutPanelError";
			this._layoutPanelError.RowCount = 1;
			this._layoutPanelError.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._layoutPanelError.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this._layoutPanelError.Size = new System.Drawing.Size(625, 22);
			this._layoutPanelError.TabIndex = 14;
			// 
			// _diskSpaceSlider
			// 
			this._diskSpaceSlider.Dock = System.Windows.Forms.DockStyle.Fill;
			this._diskSpaceSlider.FillSpaceAreaColorFrom = System.Drawing.Color.FromArgb(((int)(((byte)(136)))), ((int)(((byte)(141)))), ((int)(((byte)(153)))));
			this._diskSpaceSlider.FillSpaceAreaColorTo = System.Drawing.Color.WhiteSmoke;
			this._diskSpaceSlider.FillSpaceAreaGradient = System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal;
			this._diskSpaceSlider.Location = new System.Drawing.Point(2, 2);
			this._diskSpaceSlider.Margin = new System.Windows.Forms.Padding(0);
			this._diskSpaceSlider.Name = "_diskSpaceSlider";
			this._diskSpaceSlider.ProgressAreaColorFrom = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(133)))), ((int)(((byte)(32)))));
			this._diskSpaceSlider.ProgressAreaColorTo = System.Drawing.Color.WhiteSmoke;
			this._diskSpaceSlider.ProgressAreaGradient = System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal;
			this._diskSpaceSlider.SelectedSpaceInPercent = ((byte)(0));
			this._diskSpaceSlider.Size = new System.Drawing.Size(437, 81);
			this._diskSpaceSlider.TabIndex = 0;
			this._diskSpaceSlider.TabStop = false;
			// 
			// _useExistingArchiveLabel
			// 
			this._useExistingArchiveLabel.BackColor = System.Drawing.Color.Transparent;
			this._useExistingArchiveLabel.ColorFrom = System.Drawing.SystemColors.Control;
			this._useExistingArchiveLabel.ColorTo = System.Drawing.SystemColors.ControlDark;
			this._useExistingArchiveLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._useExistingArchiveLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
			this._useExistingArchiveLabel.Location = new System.Drawing.Point(5, 2);
			this._useExistingArchiveLabel.Name = "_useExistingArchiveLabel";
			this._useExistingArchiveLabel.Size = new System.Drawing.Size(114, 29);
			this._useExistingArchiveLabel.TabIndex = 9;
			this._useExistingArchiveLabel.Text = "[use existing volume]";
			this._useExistingArchiveLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this._useExistingArchiveLabel.TextStyle = Style3D.Indented;
			// 
			// _percentOfDiskSpaceLabel
			// 
			this._percentOfDiskSpaceLabel.BackColor = System.Drawing.Color.Transparent;
			this._percentOfDiskSpaceLabel.ColorFrom = System.Drawing.SystemColors.Control;
			this._percentOfDiskSpaceLabel.ColorTo = System.Drawing.SystemColors.ControlDark;
			this._percentOfDiskSpaceLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._percentOfDiskSpaceLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
			this._percentOfDiskSpaceLabel.Location = new System.Drawing.Point(5, 2);
			this._percentOfDiskSpaceLabel.Name = "_percentOfDiskSpaceLabel";
			this._percentOfDiskSpaceLabel.Size = new System.Drawing.Size(77, 29);
			this._percentOfDiskSpaceLabel.TabIndex = 6;
			this._percentOfDiskSpaceLabel.Text = "[% of disk]";
			this._percentOfDiskSpaceLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this._percentOfDiskSpaceLabel.TextStyle = Style3D.Indented;
			// 
			// _percentOfFreeSpaceLabel
			// 
			this._percentOfFreeSpaceLabel.BackColor = System.Drawing.Color.Transparent;
			this._percentOfFreeSpaceLabel.ColorFrom = System.Drawing.SystemColors.Control;
			this._percentOfFreeSpaceLabel.ColorTo = System.Drawing.SystemColors.ControlDark;
			this._percentOfFreeSpaceLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._percentOfFreeSpaceLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
			this._percentOfFreeSpaceLabel.Location = new System.Drawing.Point(90, 2);
			this._percentOfFreeSpaceLabel.Name = "_percentOfFreeSpaceLabel";
			this._percentOfFreeSpaceLabel.Size = new System.Drawing.Size(116, 29);
			this._percentOfFreeSpaceLabel.TabIndex = 7;
			this._percentOfFreeSpaceLabel.Text = "[% of free space]";
			this._percentOfFreeSpaceLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this._percentOfFreeSpaceLabel.TextStyle = Style3D.Indented;
			// 
			// _absoluteArchSizeLabel
			// 
			this._absoluteArchSizeLabel.BackColor = System.Drawing.Color.Transparent;
			this._absoluteArchSizeLabel.ColorFrom = System.Drawing.SystemColors.Control;
			this._absoluteArchSizeLabel.ColorTo = System.Drawing.SystemColors.ControlDark;
			this._absoluteArchSizeLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._absoluteArchSizeLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
			this._absoluteArchSizeLabel.Location = new System.Drawing.Point(214, 2);
			this._absoluteArchSizeLabel.Name = "_absoluteArchSizeLabel";
			this._absoluteArchSizeLabel.Size = new System.Drawing.Size(97, 29);
			this._absoluteArchSizeLabel.TabIndex = 8;
			this._absoluteArchSizeLabel.Text = "[value, Gb]";
			this._absoluteArchSizeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this._absoluteArchSizeLabel.TextStyle = Style3D.Indented;
			// 
			// _numericControlAbsoluteArchSize
			// 
			this._numericControlAbsoluteArchSize.Anchor = System.Windows.Forms.AnchorStyles.None;
			this._numericControlAbsoluteArchSize.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this._numericControlAbsoluteArchSize.FractionLenght = 2;
			this._numericControlAbsoluteArchSize.Location = new System.Drawing.Point(234, 38);
			this._numericControlAbsoluteArchSize.Name = "_numericControlAbsoluteArchSize";
			this._numericControlAbsoluteArchSize.NumericValue = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this._numericControlAbsoluteArchSize.Size = new System.Drawing.Size(56, 20);
			this._numericControlAbsoluteArchSize.TabIndex = 3;
			this._numericControlAbsoluteArchSize.Text = "1,00";
			this._numericControlAbsoluteArchSize.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// _diskNameLabelTitle
			// 
			this._diskNameLabelTitle.BackColor = System.Drawing.Color.Transparent;
			this._diskNameLabelTitle.ColorFrom = System.Drawing.SystemColors.Control;
			this._diskNameLabelTitle.ColorTo = System.Drawing.SystemColors.ControlDark;
			this._diskNameLabelTitle.Dock = System.Windows.Forms.DockStyle.Fill;
			this._diskNameLabelTitle.Gradient = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
			this._diskNameLabelTitle.Location = new System.Drawing.Point(5, 2);
			this._diskNameLabelTitle.Name = "_diskNameLabelTitle";
			this._diskNameLabelTitle.Size = new System.Drawing.Size(117, 27);
			this._diskNameLabelTitle.TabIndex = 15;
			this._diskNameLabelTitle.Text = "[disk name]";
			this._diskNameLabelTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this._diskNameLabelTitle.TextStyle = Style3D.Indented;
			// 
			// _useForArchiveLabel
			// 
			this._useForArchiveLabel.BackColor = System.Drawing.Color.Transparent;
			this._useForArchiveLabel.ColorFrom = System.Drawing.SystemColors.Control;
			this._useForArchiveLabel.ColorTo = System.Drawing.SystemColors.ControlDark;
			this._useForArchiveLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._useForArchiveLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
			this._useForArchiveLabel.Location = new System.Drawing.Point(5, 31);
			this._useForArchiveLabel.Name = "_useForArchiveLabel";
			this._useForArchiveLabel.Size = new System.Drawing.Size(117, 27);
			this._useForArchiveLabel.TabIndex = 15;
			this._useForArchiveLabel.Text = "[use for archive]";
			this._useForArchiveLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this._useForArchiveLabel.TextStyle = Style3D.Indented;
			// 
			// _totalSpaceLabelTitle
			// 
			this._totalSpaceLabelTitle.BackColor = System.Drawing.Color.Transparent;
			this._totalSpaceLabelTitle.ColorFrom = System.Drawing.SystemColors.Control;
			this._totalSpaceLabelTitle.ColorTo = System.Drawing.SystemColors.ControlDark;
			this._totalSpaceLabelTitle.Dock = System.Windows.Forms.DockStyle.Fill;
			this._totalSpaceLabelTitle.Gradient = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
			this._totalSpaceLabelTitle.Location = new System.Drawing.Point(5, 60);
			this._totalSpaceLabelTitle.Name = "_totalSpaceLabelTitle";
			this._totalSpaceLabelTitle.Size = new System.Drawing.Size(117, 27);
			this._totalSpaceLabelTitle.TabIndex = 15;
			this._totalSpaceLabelTitle.Text = "[total]";
			this._totalSpaceLabelTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this._totalSpaceLabelTitle.TextStyle = Style3D.Indented;
			// 
			// _freeSpaceLabelTitle
			// 
			this._freeSpaceLabelTitle.BackColor = System.Drawing.Color.Transparent;
			this._freeSpaceLabelTitle.ColorFrom = System.Drawing.SystemColors.Control;
			this._freeSpaceLabelTitle.ColorTo = System.Drawing.SystemColors.ControlDark;
			this._freeSpaceLabelTitle.Dock = System.Windows.Forms.DockStyle.Fill;
			this._freeSpaceLabelTitle.Gradient = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
			this._freeSpaceLabelTitle.Location = new System.Drawing.Point(5, 118);
			this._freeSpaceLabelTitle.Name = "_freeSpaceLabelTitle";
			this._freeSpaceLabelTitle.Size = new System.Drawing.Size(117, 30);
			this._freeSpaceLabelTitle.TabIndex = 8;
			this._freeSpaceLabelTitle.Text = "[available for archive]";
			this._freeSpaceLabelTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this._freeSpaceLabelTitle.TextStyle = Style3D.Indented;
			// 
			// _usedSpaceLabelTitle
			// 
			this._usedSpaceLabelTitle.BackColor = System.Drawing.Color.Transparent;
			this._usedSpaceLabelTitle.ColorFrom = System.Drawing.SystemColors.Control;
			this._usedSpaceLabelTitle.ColorTo = System.Drawing.SystemColors.ControlDark;
			this._usedSpaceLabelTitle.Dock = System.Windows.Forms.DockStyle.Fill;
			this._usedSpaceLabelTitle.Gradient = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
			this._usedSpaceLabelTitle.Location = new System.Drawing.Point(5, 89);
			this._usedSpaceLabelTitle.Name = "_usedSpaceLabelTitle";
			this._usedSpaceLabelTitle.Size = new System.Drawing.Size(117, 27);
			this._usedSpaceLabelTitle.TabIndex = 7;
			this._usedSpaceLabelTitle.Text = "[used]";
			this._usedSpaceLabelTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this._usedSpaceLabelTitle.TextStyle = Style3D.Indented;
			// 
			// _diskNameLabel
			// 
			this._diskNameLabel.ColorFrom = System.Drawing.Color.WhiteSmoke;
			this._diskNameLabel.ColorTo = System.Drawing.Color.FromArgb(((int)(((byte)(136)))), ((int)(((byte)(141)))), ((int)(((byte)(153)))));
			this._diskNameLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._diskNameLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal;
			this._diskNameLabel.Location = new System.Drawing.Point(127, 2);
			this._diskNameLabel.Margin = new System.Windows.Forms.Padding(0);
			this._diskNameLabel.Name = "_diskNameLabel";
			this._diskNameLabel.ShowGradient = true;
			this._diskNameLabel.Size = new System.Drawing.Size(54, 27);
			this._diskNameLabel.TabIndex = 2;
			this._diskNameLabel.Text = "[c:]";
			this._diskNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// DiskSpaceSelector
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._layoutPanelError);
			this.Controls.Add(this._panelLayout);
			this.Margin = new System.Windows.Forms.Padding(0);
			this.Name = "DiskSpaceSelector";
			this.Size = new System.Drawing.Size(625, 171);
			((System.ComponentModel.ISupportInitialize)(this._spaceSelectorUpDown)).EndInit();
			this._layoutPanelAction.ResumeLayout(false);
			this._layoutPanelSlider.ResumeLayout(false);
			this._editorsSplitContainer.Panel1.ResumeLayout(false);
			this._editorsSplitContainer.Panel2.ResumeLayout(false);
			this._editorsSplitContainer.ResumeLayout(false);
			this._useExistsTableLayoutPanel.ResumeLayout(false);
			this._useExistsTableLayoutPanel.PerformLayout();
			this._layoutPanelEditor.ResumeLayout(false);
			this._layoutPanelEditor.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this._freeSpaceSelectorUpDown)).EndInit();
			this._layoutPanelStat.ResumeLayout(false);
			this._panelLayout.ResumeLayout(false);
			this._layoutPanelError.ResumeLayout(false);
			this._layoutPanelError.PerformLayout();
			this.ResumeLayout(false);
		}

		private DiskSpaceSlider.DiskSpaceSlider _diskSpaceSlider;
		private System.Windows.Forms.CheckBox _useForArchiveCheckBox;
		private Label3D _diskNameLabel;
		private System.Windows.Forms.NumericUpDown _spaceSelectorUpDown;
		private Label3D _percentOfDiskSpaceLabel;
		private System.Windows.Forms.Label _usedSpaceLabel;
		private System.Windows.Forms.Label _freeSpaceLabel;
		private System.Windows.Forms.Label _errorInformation;
		private NumericControl.InputNumberComponent _numericControlAbsoluteArchSize;
		private NonFlickerTableLayoutPanel _layoutPanelAction;
		private System.Windows.Forms.TableLayoutPanel _layoutPanelEditor;
		private System.Windows.Forms.NumericUpDown _freeSpaceSelectorUpDown;
		private Label3D _absoluteArchSizeLabel;
		private Label3D _percentOfFreeSpaceLabel;
		private System.Windows.Forms.TableLayoutPanel _layoutPanelStat;
		private Label3D _freeSpaceLabelTitle;
		private Label3D _usedSpaceLabelTitle;
		private System.Windows.Forms.Panel _panelLayout;
		private System.Windows.Forms.TableLayoutPanel _layoutPanelError;
		private Label3D _totalSpaceLabelTitle;
		private System.Windows.Forms.Label _totalSpaceLabel;
		private Label3D _diskNameLabelTitle;
		private Label3D _useForArchiveLabel;
		private System.Windows.Forms.TableLayoutPanel _layoutPanelSlider;
		private Label3D _useExistingArchiveLabel;
		private System.Windows.Forms.CheckBox _useExistingVolumeCheckBox;
		private System.Windows.Forms.SplitContainer _editorsSplitContainer;
		private System.Windows.Forms.TableLayoutPanel _useExistsTableLayoutPanel;
	}
}
