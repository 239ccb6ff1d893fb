/*
 * Abstract WinForms editor for one archive volume's disk space. It shows a caption checkbox with
 * the total size, a slider with the used and archive percentages, a row of used, archive and free
 * size labels, and a file picker or partition label that depends on the volume's file type.
 * Initialize builds the layout and is run from OnSkinApplied, before fonts and the underline
 * colour are applied. SetBindings fills the texts and percentages from DataSource and subscribes
 * to its PropertyChanged. The handler is removed on Unbind and before a data source swap, and
 * attached again after the swap, so it follows the current source. Subclasses supply the free and
 * archive legend images and react to changes through OnDataSourcePropertyChanged.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using garvito.ngp.BusinessLayer;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.WinFormControls.Pickers;
using DRAREREX.Framework.UI.WinFormControls.Pickers.RemoteFileAppearancce;
using DRAREREX.Framework.Utility;

using IArchiveVolume = DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog.Older.IArchiveVolume;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.ArchiveConfigurationDialog
{
    /// <summary>
    /// T must be a reference type implementing IArchiveVolume; every size, name, file and file type
    /// read through DataSource comes from that contract.
    /// </summary>
    public abstract class BaseArchiveVolumeEditor<T> : BaseObjectEditor<T> where T : class, IArchiveVolume
    {
        protected const int NUMBER_OF_DIGITS_FOR_ARCHIVE_SIZE = 2;

        /// <summary>
        /// Shows the total volume size in parentheses beside the caption checkbox.
        /// </summary>
        private readonly Label _totalSpaceLabel;
        /// <summary>
        /// One-pixel bar in BorderColor drawn under the caption row.
        /// </summary>
        private readonly Control _captionUnderline;

        /// <summary>
        /// Created in the constructor and styled in Initialize. ArchiveSizeValueLabel and
        /// ArchiveSizeErrorLabel are styled there but are not added to any panel in this class.
        /// </summary>
        protected RemoteFilePicker FilePicker;
        protected Label PartitionLabel;
        protected VolumeSpaceSlider VolumeSpaceSlider;
        protected CheckBox UseForArchiveCheckBox;
        protected LegendLabel UsedSpaceTitleLabel;
        protected LegendLabel ArchiveSizeTitleLabel;
        protected LegendLabel FreeSpaceTitleLabel;
        protected Label UsedSpaceValueLabel;
        protected Label ArchiveSizeValueLabel;
        protected Label ArchiveSizeErrorLabel;
        protected Label FreeSpaceValueLabel;
        protected TableLayoutPanel MainLayoutPanel;
        protected TableLayoutPanel CaptionLayoutPanel;
        protected TableLayoutPanel SizesLayoutPanel;

        /// <summary>
        /// Returns a resource name. UpdateStateOfControl resolves it through
        /// ResourceManager.GetResource for the free-space legend.
        /// </summary>
        protected abstract string GetFreeSpaceLegendImage();

        protected abstract string GetArchiveSpaceLegendImage();

        public Font BoldLabelFont { get; set; }

        public Font LegendLabelFont { get; set; }

        public Font TotalSpaceLabelFont { get; set; }

        public Color UnreadyBackColor { get; set; }

        public Color FailoverBackColor { get; set; }

        public Color ErrorBackColor { get; set; }

        public string VolumeSpaceLegendFreeImage { get; set; }

        public string VolumeSpaceLegendUnreadyImage { get; set; }

        public string VolumeSpaceLegendUsedImage { get; set; }

        /// <summary>
        /// Resource name resolved in Initialize, so it must be set before Initialize runs.
        /// </summary>
        public string PropertyErrorStatusImage { get; set; }

        public string FilePickerDropDownButtonBackImage { get; set; }

        public Color DiskSpaceSliderFreeSpaceColor { get; set; }

        /// <summary>
        /// Initialize overwrites this with the shared style's border colour. OnPaint and the
        /// caption underline read it.
        /// </summary>
        public Color BorderColor { get; set; }

        /// <summary>
        /// Read back from the slider, which UpdateStateOfControl sets from ArchiveSizeToPercent.
        /// </summary>
        public byte ArchiveSpacePercent
        {
            get { return VolumeSpaceSlider.ArchiveSpacePercent; }
        }

        /// <summary>
        /// Only creates the child controls. Layout, styling and texts come later, from Initialize
        /// and SetBindings.
        /// </summary>
        protected BaseArchiveVolumeEditor()
        {
            UseForArchiveCheckBox = new CheckBox();
            FreeSpaceValueLabel = new Label();
            _captionUnderline = new Control();
            FilePicker = new RemoteFilePicker();
            PartitionLabel = new Label();
            SizesLayoutPanel = new NonFlickerTableLayoutPanel();
            UsedSpaceTitleLabel = new LegendLabel();
            ArchiveSizeTitleLabel = new LegendLabel();
            FreeSpaceTitleLabel = new LegendLabel();
            ArchiveSizeValueLabel = new Label();
            ArchiveSizeErrorLabel = new Label();
            UsedSpaceValueLabel = new Label();
            CaptionLayoutPanel = new NonFlickerTableLayoutPanel();
            _totalSpaceLabel = new Label();
            MainLayoutPanel = new NonFlickerTableLayoutPanel();
            VolumeSpaceSlider = new VolumeSpaceSlider();
        }

        /// <summary>
        /// Suspends layout on the three panels and the editor itself, so that batched changes lay
        /// out once when EndInit resumes them.
        /// </summary>
        public override void BeginInit()
        {
            base.BeginInit();
            CaptionLayoutPanel.SuspendLayout();
            SizesLayoutPanel.SuspendLayout();
            MainLayoutPanel.SuspendLayout();
            SuspendLayout();
        }

        /// <summary>
        /// Resumes layout in the same order that BeginInit suspended it, and calls the base only
        /// after the layout is live again.
        /// </summary>
        public override void EndInit()
        {
            CaptionLayoutPanel.ResumeLayout();
            SizesLayoutPanel.ResumeLayout();
            MainLayoutPanel.ResumeLayout();
            ResumeLayout();
            base.EndInit();
        }

        /// <summary>
        /// Needs a non-null DataSource. Fills the texts, sets the used percentage, refreshes the
        /// file-type controls and legends, and only then subscribes to property changes.
        /// </summary>
        protected override void SetBindings()
        {
            base.SetBindings();

            // When the volume's file is shared, the name is replaced by an empty string, leaving
            // only the header text and a trailing space.
            UseForArchiveCheckBox.Text = String.Format("{0} {1}", StringResources.ArchiveCreationWizardView_DiskHeaderLabel_Text,
                DataSource.File.IsShared() ? string.Empty : DataSource.Name);

            // The total size is formatted as whole gigabytes, while used and free space use the
            // fractional gigabyte format.
            _totalSpaceLabel.Text = string.Format("({0})", UnitsConverter.FormatSizeAsIntegerGigabytes((ulong)DataSource.TotalSpace));
            UsedSpaceValueLabel.Text = UnitsConverter.FormatSizeAsFloatGigabytes((ulong)DataSource.UsedSpace);
            FreeSpaceValueLabel.Text = UnitsConverter.FormatSizeAsFloatGigabytes((ulong)DataSource.FreeSpace);

            VolumeSpaceSlider.UsedSpacePercent = UsedSpaceToPercent();
            UpdateStateOfControl();
            SubscribeToEvents();
        }

        protected virtual void Initialize()
        {
            BorderColor = WinFormControlAppearanceSetter.Style.BorderColor;
            // Holds the image loaded for PropertyErrorStatusImage. Its width fixes the narrow
            // column in SizesLayoutPanel, and its size sets the size of ArchiveSizeErrorLabel and
            // the file picker's error image.
            var arrowSize = ResourceManager.GetResource(PropertyErrorStatusImage);

            UseForArchiveCheckBox.AutoSize = true;
            UseForArchiveCheckBox.BackColor = Color.Transparent;
            UseForArchiveCheckBox.Margin = new Padding(6, 1, 0, 0);
            UseForArchiveCheckBox.Name = "_bindToArchiveCheckBox";
            UseForArchiveCheckBox.TabIndex = 0;
            UseForArchiveCheckBox.UseVisualStyleBackColor = true;

            _totalSpaceLabel.AutoSize = true;
            _totalSpaceLabel.BackColor = Color.Transparent;
            _totalSpaceLabel.Margin = new Padding(0, 2, 0, 0);
            _totalSpaceLabel.Name = "_totalSpaceLabel";
            _totalSpaceLabel.TextAlign = ContentAlignment.TopLeft;

            CaptionLayoutPanel.AutoSize = true;
            // Three columns: column 0 is auto-sized and left empty, the checkbox sits in column 1
            // and the total-size label in column 2.
            CaptionLayoutPanel.ColumnCount = 3;
            CaptionLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            CaptionLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            CaptionLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            CaptionLayoutPanel.Controls.Add(UseForArchiveCheckBox, 1, 0);
            CaptionLayoutPanel.Controls.Add(_totalSpaceLabel, 2, 0);
            CaptionLayoutPanel.Dock = DockStyle.Top;
            CaptionLayoutPanel.Location = new Point(0, 0);
            CaptionLayoutPanel.Margin = new Padding(0);
            CaptionLayoutPanel.Name = "_previewPanel";
            CaptionLayoutPanel.RowCount = 1;
            CaptionLayoutPanel.RowStyles.Add(new RowStyle());
            CaptionLayoutPanel.Size = new Size(372, 20);
            CaptionLayoutPanel.TabIndex = 0;

            _captionUnderline.BackColor = BorderColor;
            _captionUnderline.Dock = DockStyle.Top;
            _captionUnderline.Margin = new Padding(3, 2, 3, 1);
            _captionUnderline.Name = "_captionUnderline";
            _captionUnderline.Size = new Size(372, 1);

            FilePicker.Name = "FilePicker";
            FilePicker.Size = new Size(150, 21);
            FilePicker.Margin = new Padding(6, 4, 6, 0);
            FilePicker.Dock = DockStyle.Top;
            FilePicker.DisplayAdapter = new RemoteFilePickerDisplayAdapter
            {
                DropDownImage = ResourceManager.GetResource(FilePickerDropDownButtonBackImage),
                PropertyErrorStatusImage = arrowSize,
            };

            PartitionLabel.AutoSize = true;
            PartitionLabel.Name = "PartitionLabel";
            PartitionLabel.Margin = new Padding(3, 7, 0, 0);
            PartitionLabel.Text = StringResources.ArchiveTypeDescriptor_PartitionTypeProperty_Partition;

            // Four columns: three of 33.3 percent, plus a fixed column at index 1 as wide as the
            // error image. The used-space title spans columns 0 and 1, and the value row is fixed
            // at 27 px.
            SizesLayoutPanel.ColumnCount = 4;
            SizesLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.3F));
            SizesLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, arrowSize.Width));
            SizesLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.3F));
            SizesLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.3F));
            SizesLayoutPanel.Controls.Add(UsedSpaceTitleLabel, 0, 0);
            SizesLayoutPanel.SetColumnSpan(UsedSpaceTitleLabel, 2);
            SizesLayoutPanel.Controls.Add(ArchiveSizeTitleLabel, 2, 0);
            SizesLayoutPanel.Controls.Add(FreeSpaceTitleLabel, 3, 0);
            SizesLayoutPanel.Controls.Add(UsedSpaceValueLabel, 0, 1);
            SizesLayoutPanel.Controls.Add(FreeSpaceValueLabel, 3, 1);
            SizesLayoutPanel.Dock = DockStyle.Top;
            SizesLayoutPanel.Margin = new Padding(3, 0, 6, 0);
            SizesLayoutPanel.Name = "_recordSettingsPanel";
            SizesLayoutPanel.RowCount = 2;
            SizesLayoutPanel.RowStyles.Add(new RowStyle());
            SizesLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 27F));
            SizesLayoutPanel.Padding = new Padding(0);
            // FixedSize keeps the grid at its 4 by 2 cells instead of adding rows for extra
            // controls.
            SizesLayoutPanel.LayoutSettings.GrowStyle = TableLayoutPanelGrowStyle.FixedSize;
            SizesLayoutPanel.Size = new Size(285, 47);

            UsedSpaceTitleLabel.AutoSize = true;
            UsedSpaceTitleLabel.Name = "UsedSpaceTitleLabel";
            UsedSpaceTitleLabel.Text = StringResources.ArchiveVolumeEditor_UsedSpaceTitle;
            UsedSpaceTitleLabel.Margin = new Padding(3, 4, 0, 4);
            UsedSpaceTitleLabel.Dock = DockStyle.Top;

            ArchiveSizeTitleLabel.AutoSize = true;
            ArchiveSizeTitleLabel.Name = "ArchiveSizeTitleLabel";
            ArchiveSizeTitleLabel.Text = StringResources.ArchiveVolumeEditor_ArchiveSizeTitle;
            ArchiveSizeTitleLabel.Margin = new Padding(3, 4, 0, 4);
            ArchiveSizeTitleLabel.Dock = DockStyle.Top;

            FreeSpaceTitleLabel.AutoSize = true;
            FreeSpaceTitleLabel.Name = "FreeSpaceTitleLabel";
            FreeSpaceTitleLabel.Text = StringResources.ArchiveVolumeEditor_FreeSpaceTitle;
            FreeSpaceTitleLabel.Margin = new Padding(3, 4, 0, 4);
            FreeSpaceTitleLabel.Dock = DockStyle.Top;

            UsedSpaceValueLabel.AutoSize = true;
            UsedSpaceValueLabel.Name = "UsedSpaceValueLabel";
            UsedSpaceValueLabel.Margin = new Padding(0, 3, 0, 0);

            ArchiveSizeValueLabel.AutoSize = true;
            ArchiveSizeValueLabel.Name = "ArchiveSizeValueLabel";
            ArchiveSizeValueLabel.Margin = new Padding(0, 3, 0, 0);

            ArchiveSizeErrorLabel.Name = "ArchiveSizeErrorLabel";
            ArchiveSizeErrorLabel.Margin = new Padding(0);
            ArchiveSizeErrorLabel.Visible = false;
            ArchiveSizeErrorLabel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom;
            ArchiveSizeErrorLabel.Image = arrowSize;
            ArchiveSizeErrorLabel.Size = arrowSize.Size;

            FreeSpaceValueLabel.AutoSize = true;
            FreeSpaceValueLabel.Name = "FreeSpaceValueLabel";
            FreeSpaceValueLabel.Margin = new Padding(0, 3, 0, 0);

            // Seven auto-sized rows in a single column: caption in 0, underline in 1, and row 2 is
            // filled by InitializeFileTypeControls with the picker or partition label. The slider
            // is in 3, the sizes grid in 4, and rows 5 and 6 are left empty here.
            MainLayoutPanel.AutoSize = true;
            MainLayoutPanel.ColumnCount = 1;
            MainLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            MainLayoutPanel.Controls.Add(CaptionLayoutPanel, 0, 0);
            MainLayoutPanel.Controls.Add(_captionUnderline, 0, 1);
            MainLayoutPanel.Controls.Add(VolumeSpaceSlider, 0, 3);
            MainLayoutPanel.Controls.Add(SizesLayoutPanel, 0, 4);
            MainLayoutPanel.Dock = DockStyle.Top;
            MainLayoutPanel.Margin = new Padding(0);
            MainLayoutPanel.Name = "MainLayoutPanel";
            MainLayoutPanel.RowCount = 7;
            MainLayoutPanel.RowStyles.Add(new RowStyle());
            MainLayoutPanel.RowStyles.Add(new RowStyle());
            MainLayoutPanel.RowStyles.Add(new RowStyle());
            MainLayoutPanel.RowStyles.Add(new RowStyle());
            MainLayoutPanel.RowStyles.Add(new RowStyle());
            MainLayoutPanel.RowStyles.Add(new RowStyle());
            MainLayoutPanel.RowStyles.Add(new RowStyle());
            MainLayoutPanel.Size = new Size(372, 131);

            VolumeSpaceSlider.BorderColor = BorderColor;
            VolumeSpaceSlider.Dock = DockStyle.Top;
            VolumeSpaceSlider.Location = new Point(3, 40);
            VolumeSpaceSlider.Margin = new Padding(3, 5, 3, 0);
            VolumeSpaceSlider.Name = "VolumeSpaceSlider";
            VolumeSpaceSlider.Size = new Size(366, 21);
            VolumeSpaceSlider.TabIndex = 0;
            VolumeSpaceSlider.TabStop = false;


            AutoSize = true;
            BackColor = SystemColors.Control;
            Margin = Padding.Empty;
            // The one-pixel side and bottom padding keeps child controls off the border that
            // OnPaint draws.
            Padding = new Padding(1, 5, 1, 1);
            Controls.Add(MainLayoutPanel);
        }

        /// <summary>
        /// Unsubscribes before the base unbinds, while DataSource still refers to the source the
        /// handler was attached to.
        /// </summary>
        public override void Unbind()
        {
            UnsubscribeFromEvents();
            base.Unbind();
        }

        /// <summary>
        /// Runs Initialize after the base skin step, then the appearance setter. The underline
        /// colour is set again afterwards from BorderColor as it stands at that point.
        /// </summary>
        protected override void OnSkinApplied()
        {
            base.OnSkinApplied();

            Initialize();
            WinFormControlAppearanceSetter.SetAppearance(this);

            _captionUnderline.BackColor = BorderColor;

            // Only the used-space legend is fixed here. The free and archive legends depend on the
            // subclass and are set in UpdateStateOfControl.
            SetLegendImage(UsedSpaceTitleLabel, VolumeSpaceLegendUsedImage);

            UsedSpaceTitleLabel.Font = LegendLabelFont;
            ArchiveSizeTitleLabel.Font = LegendLabelFont;
            FreeSpaceTitleLabel.Font = LegendLabelFont;
            UseForArchiveCheckBox.Font = BoldLabelFont;
            UsedSpaceValueLabel.Font = BoldLabelFont;
            ArchiveSizeValueLabel.Font = BoldLabelFont;
            FreeSpaceValueLabel.Font = BoldLabelFont;
            _totalSpaceLabel.Font = TotalSpaceLabelFont;
        }

        /// <summary>
        /// Keeps the file picker's background in step with the editor's background.
        /// </summary>
        protected override void OnBackColorChanged(EventArgs e)
        {
            FilePicker.BackColor = BackColor;
            base.OnBackColorChanged(e);
        }

        /// <summary>
        /// Order: row 2 controls for the file type, then the slider's archive percentage, then the
        /// two subclass legend images. DataSource must not be null.
        /// </summary>
        protected virtual void UpdateStateOfControl()
        {
            InitializeFileTypeControls();
            VolumeSpaceSlider.ArchiveSpacePercent = ArchiveSizeToPercent();
            SetLegendImage(FreeSpaceTitleLabel, GetFreeSpaceLegendImage());
            SetLegendImage(ArchiveSizeTitleLabel, GetArchiveSpaceLegendImage());
        }

        /// <summary>
        /// Used space as a share of total space, in the range 0 to 100.
        /// </summary>
        protected byte UsedSpaceToPercent()
        {
            return CalculatePercentage(DataSource.UsedSpace, DataSource.TotalSpace);
        }

        /// <summary>
        /// Archive size as a share of free space, not of total space. For example, a 20 GB archive
        /// on 80 GB free gives 25.
        /// </summary>
        protected byte ArchiveSizeToPercent()
        {
            return CalculatePercentage(DataSource.ArchiveSizeInBytes, DataSource.FreeSpace);
        }

        /// <summary>
        /// Converts the archive size to gigabytes through UnitsConverter and widens the result to
        /// decimal.
        /// </summary>
        protected decimal ArchiveSizeToGb()
        {
            return Convert.ToDecimal(UnitsConverter.ConvertBytesToGigabytes((ulong)DataSource.ArchiveSizeInBytes));
        }

        protected virtual void SubscribeToEvents()
        {
            // Assumes DataSource is set. SetBindings and OnDataSourceUpdated both call this.
            DataSource.PropertyChanged += dataSource_PropertyChanged;
        }

        protected virtual void UnsubscribeFromEvents()
        {
            // Skips the call when no source is bound.
            if (DataSource != null)
                DataSource.PropertyChanged -= dataSource_PropertyChanged;
        }

        /// <summary>
        /// Row 2 of MainLayoutPanel shows the file picker for File volumes and the partition label
        /// for Partition volumes. Any other type removes both. The Contains checks stop a control
        /// from being added twice when this is called again.
        /// </summary>
        protected virtual void InitializeFileTypeControls()
        {
            if(DataSource.FileType == ArchiveFileType.File)
            {
                MainLayoutPanel.Controls.Remove(PartitionLabel);

                if (!MainLayoutPanel.Controls.Contains(FilePicker))
                {
                    MainLayoutPanel.Controls.Add(FilePicker, 0, 2);
                }

                // The picker gets a new FileInfo built from the volume file's Path and Name, or
                // null when the volume has no file.
                FilePicker.Value = DataSource.File == null ? null : new Norvivio.Bl.Config.FileInfo { Path = DataSource.File.Path, Name = DataSource.File.Name };
            }
            else if(DataSource.FileType == ArchiveFileType.Partition)
            {
                MainLayoutPanel.Controls.Remove(FilePicker);

                if(!MainLayoutPanel.Controls.Contains(PartitionLabel))
                {
                    MainLayoutPanel.Controls.Add(PartitionLabel, 0, 2);
                }
            }
            else
            {
                MainLayoutPanel.Controls.Remove(PartitionLabel);
                MainLayoutPanel.Controls.Remove(FilePicker);
            }
        }

        /// <summary>
        /// Hook for subclasses. It is called for every PropertyChanged on the bound source, and the
        /// default does nothing.
        /// </summary>
        protected virtual void OnDataSourcePropertyChanged(PropertyChangedEventArgs e)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            ControlPaint.DrawBorder(e.Graphics, ClientRectangle, BorderColor, ButtonBorderStyle.Solid);
        }


        /// <summary>
        /// A zero or negative denominator gives 100. Otherwise the ratio times 100 is rounded and
        /// bounded to 0..100 by FitToInterval before the byte cast. For example, 30 of 40 gives 75,
        /// and 50 of 40 gives 125, which is bounded to 100. Math.Round rounds halves to even, so 1
        /// of 40 (2.5) gives 2.
        /// </summary>
        protected static byte CalculatePercentage(long numerator, long denominator)
        {
            if(denominator <= 0)
            {
                return 100;
            }

            return (byte)MathHelper.FitToInterval((int) Math.Round(numerator/(double) denominator*100), 0, 100);
        }

        /// <summary>
        /// Treats the string as a resource name and loads the image through ResourceManager.
        /// </summary>
        protected void SetLegendImage(LegendLabel legend, string imageName)
        {
            legend.Image = ResourceManager.GetResource(imageName);
        }

        private void dataSource_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnDataSourcePropertyChanged(e);
        }

        /// <summary>
        /// Detaches from the outgoing source before the base replaces it.
        /// </summary>
        protected override void OnDataSourceUpdating()
        {
            base.OnDataSourceUpdating();
            UnsubscribeFromEvents();
        }

        /// <summary>
        /// Attaches to the new source once the base has set it.
        /// </summary>
        protected override void OnDataSourceUpdated()
        {
            base.OnDataSourceUpdated();
            SubscribeToEvents();
        }
    }
}
