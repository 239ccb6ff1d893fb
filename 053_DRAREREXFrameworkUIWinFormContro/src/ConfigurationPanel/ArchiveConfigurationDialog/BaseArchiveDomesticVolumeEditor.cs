/*
 * Provides the shared editor for one archive volume in the system configuration. The caption shows
 * the volume name, its total size and a remove button. Row 0 of the body holds a file picker or
 * partition label, followed by a space slider and a grid of used, archive and free sizes, plus a
 * validation summary panel. SetBindings copies values from DataSource into the controls, refreshes
 * the dependent controls through UpdateStateOfControl, and only then subscribes to events. From
 * then on, slider and numeric-box edits flow back into DataSource.CapacityBytes, clamped to
 * GetAvailableSpaceForArchive, and data source property changes are forwarded to the
 * OnDataSourcePropertyChanged hook. When the data source is replaced, events are detached in
 * OnDataSourceUpdating and reattached after a refresh in OnDataSourceUpdated. Subclasses supply
 * the legend images, the used-space percentage and the available space.
 */
namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.ArchiveConfigurationDialog
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Forms;
    using Norvivio.Bl.Config;

    using DRAREREX.BusinessLayer.Contracts.Configuration;
    using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
    using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ArchiveConfigurationDialog;
    using DRAREREX.Framework.UI.LocalizableResources;
    using DRAREREX.Framework.UI.OEM;
    using DRAREREX.Framework.UI.Utility;
    using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
    using DRAREREX.Framework.UI.WinFormControls.Button;
    using DRAREREX.Framework.UI.WinFormControls.Pickers;
    using DRAREREX.Framework.UI.WinFormControls.Pickers.RemoteFileAppearancce;
    using DRAREREX.Framework.Utility;

    /// <summary>
    /// Common part of objects edition in System configuration.
    /// </summary>
    /// <typeparam name="T">Object data source type.</typeparam>
    public abstract class BaseArchiveDomesticVolumeEditor<T> : BaseObjectEditor<T>
        where T : class, IArchiveDomesticVolume
    {
        /// <summary>
        /// A one-pixel-high control docked under the caption row that draws a line in BorderColor.
        /// OnSkinApplied sets its color again after the appearance pass, so the line ends up
        /// matching BorderColor.
        /// </summary>
        private readonly Control _captionUnderline = new Control();

        /// <summary>
        /// Shows the volume's total space as whole gigabytes in parentheses after the name. Both
        /// UpdateStateOfControl and UpdateArchiveSizeControls set its text.
        /// </summary>
        private readonly Label _totalSpaceLabel = new Label();

        /// <summary>
        /// File picker picker.
        /// </summary>
        protected readonly RemoteFilePicker FilePicker = new RemoteFilePicker();

        /// <summary>
        /// Placed at row 0 of ContentLayoutPanel in place of FilePicker when the volume's file type
        /// is Partition.
        /// </summary>
        private readonly Label _partitionLabel = new Label();

        /// <summary>
        /// Дисковое пространство отведено под данный архив
        /// </summary>
        protected readonly VolumeSpaceSlider VolumeSpaceSlider = new VolumeSpaceSlider();

        /// <summary>
        /// Имя диска.
        /// </summary>
        protected readonly Label VolumeNameLabel = new Label();

        /// <summary>
        /// Label used space
        /// </summary>
        protected readonly LegendLabel UsedSpaceTitleLabel = new LegendLabel();

        /// <summary>
        /// Label size of archive
        /// </summary>
        protected readonly LegendLabel ArchiveSizeTitleLabel = new LegendLabel();

        /// <summary>
        /// Label free space
        /// </summary>
        protected readonly LegendLabel FreeSpaceTitleLabel = new LegendLabel();

        /// <summary>
        /// Дисковое пространство, занятое архивом (Gb).
        /// </summary>
        protected readonly Label UsedSpaceValueLabel = new Label();

        /// <summary>
        /// Указанное дисковое пространство под архивы (Gb).
        /// </summary>
        protected readonly Label ArchiveSizeValueLabel = new Label();

        /// <summary>
        /// Label that displays archive size error.
        /// </summary>
        protected readonly Label ArchiveSizeErrorLabel = new Label();

        /// <summary>
        /// Свободное дисковое пространство (Gb).
        /// </summary>
        protected readonly Label FreeSpaceValueLabel = new Label();

        /// <summary>
        /// <see cref="TableLayoutPanel"/> that display caption, body and validation summary panel.
        /// </summary>
        protected readonly TableLayoutPanel MainLayoutPanel = new NonFlickerTableLayoutPanel();

        /// <summary>
        /// The caption row, with three auto-size columns holding the volume name, the total space
        /// and the remove button.
        /// </summary>
        private readonly TableLayoutPanel _captionLayoutPanel = new NonFlickerTableLayoutPanel();

        /// <summary>
        /// <see cref="TableLayoutPanel"/> that display panel with sizes.
        /// </summary>
        protected readonly TableLayoutPanel SizesLayoutPanel = new NonFlickerTableLayoutPanel();

        /// <summary>
        /// <see cref="TableLayoutPanel"/> that display all object data source controls.
        /// </summary>
        protected readonly TableLayoutPanel ContentLayoutPanel = new NonFlickerTableLayoutPanel();

        /// <summary>
        /// Caption button whose Click starts removal through removeButton_Click and
        /// OnRemoveVolumeRequested. Its constructor argument is passed as it stands.
        /// </summary>
        private readonly SimpleImageButton _removeButton = new SimpleImageButton("{17434214-41EE-4B64-AC0D-BB7D43F00C5F}");

        /// <summary>
        /// <seealso cref="NumericUpDown"/> that allows users to change archive size.
        /// </summary>
        protected readonly NumericUpDown ArchiveSizeValueTextBox = new NumericUpDown();

        /// <summary>
        /// Carries the volume-size validation message for both ArchiveSizeErrorLabel and
        /// ArchiveSizeValueTextBox. It is not a child control, so Dispose releases it explicitly.
        /// </summary>
        private readonly ToolTip _errorToolTip = new ToolTip();

        /// <summary>
        /// <see cref="ValidationSummaryPanel"/> that displays all object data source validation messages.
        /// </summary>
        protected readonly ValidationSummaryPanel ValidationSummaryPanel = new ValidationSummaryPanel { AutoSize = true };

        /// <summary>
        /// Filter description and expression for archive files, given to FilePicker when the volume
        /// uses a block file system. They are static fields of a generic class, so each closed type
        /// of T holds its own copy.
        /// </summary>
        private static readonly string _afsFileFilterDescription;
        private static readonly string _afsFileFilterExpression;

        /// <summary>
        /// Runs once per closed generic type, before first use, so initializeFileTypeControls can
        /// reuse the computed filter strings instead of rebuilding them on every refresh.
        /// </summary>
        static BaseArchiveDomesticVolumeEditor()
        {
            // A one-entry map from the localized archive-file filter name to its single "afs"
            // extension, which is the shape FileFilterHelper.GetFilterDescription takes.
            var afsFileFilterMap = new Dictionary<string, string[]>
                {
                    { StringResources.FilterName_ArchiveFile, new[] { "afs" } }
                };
            _afsFileFilterDescription = FileFilterHelper.GetFilterDescription(afsFileFilterMap);
            _afsFileFilterExpression = FileFilterHelper.FileBrowserFilterExpression("afs");
        }

        #region Abstract

        /// <summary>
        /// Gets file image name.
        /// </summary>
        /// <returns>File image name.</returns>
        protected abstract string GetFreeSpaceLegendImage();

        /// <summary>
        /// Gets archive image name.
        /// </summary>
        /// <returns>Archive image name.</returns>
        protected abstract string GetArchiveSpaceLegendImage();

        /// <summary>
        /// Вычислить, какой % диска занят (данными архива).
        /// </summary>
        /// <returns>Процент использованного дискового пространства.</returns>
        protected abstract byte UsedSpaceToPercent();

        /// <summary>
        /// Вычислить какое количество дискового пространства доступно под данные.
        /// </summary>
        /// <returns>
        /// Оставшееся свободное место для данных
        /// </returns>
        protected abstract ulong GetAvailableSpaceForArchive();

        /// <summary>
        /// The used disk space shown beside the slider, the same space as its used part.
        /// </summary>
        protected virtual ulong GetShownUsedSpace() => DataSource.UsedSpace;

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the font for bold labels.
        /// </summary>
        /// <value>
        /// The bold label font.
        /// </value>
        [Browsable(false)]
        public Font BoldLabelFont { get; set; }

        /// <summary>
        /// Gets or sets the font for legend labels.
        /// </summary>
        /// <value>
        /// The legend label font.
        /// </value>
        [Browsable(false)]
        public Font LegendLabelFont { get; set; }

        /// <summary>
        /// Gets or sets the total space label font.
        /// </summary>
        /// <value>
        /// The total space label font.
        /// </value>
        [Browsable(false)]
        public Font TotalSpaceLabelFont { get; set; }

        /// <summary>
        /// Gets or sets unready Back Color.
        /// </summary>
        /// <value>
        /// The Back Color.
        /// </value>
        [Browsable(false)]
        public Color UnreadyBackColor { get; set; }

        /// <summary>
        /// Gets or sets failover volume back color.
        /// </summary>
        /// <value>
        /// The Back Color.
        /// </value>
        [Browsable(false)]
        public Color FailoverBackColor { get; set; }

        /// <summary>
        /// Gets or sets error volume Back Color.
        /// </summary>
        /// <value>
        /// The Back Color.
        /// </value>
        [Browsable(false)]
        public Color ErrorBackColor { get; set; }

        /// <summary>
        /// Gets or sets volume space landend free image.
        /// </summary>
        [Editor(typeof(SkinPropertyNameEditor), typeof(UITypeEditor)),
        TypeConverter(typeof(ExpandableObjectConverter))]
        public string VolumeSpaceLegendFreeImage { get; set; }

        /// <summary>
        /// Gets or sets volume space landend selected image.
        /// </summary>
        [Editor(typeof(SkinPropertyNameEditor), typeof(UITypeEditor)),
        TypeConverter(typeof(ExpandableObjectConverter))]
        public string VolumeSpaceLegendUnreadyImage { get; set; }

        /// <summary>
        /// Gets or sets volume space landend used image.
        /// </summary>
        [Editor(typeof(SkinPropertyNameEditor), typeof(UITypeEditor)),
        TypeConverter(typeof(ExpandableObjectConverter))]
        public string VolumeSpaceLegendUsedImage { get; set; }

        /// <summary>
        /// Gets or sets status error image.
        /// </summary>
        [Editor(typeof(SkinPropertyNameEditor), typeof(UITypeEditor)),
        TypeConverter(typeof(ExpandableObjectConverter))]
        public string PropertyErrorStatusImage { get; set; }

        /// <summary>
        /// Gets or sets the file picker drop down button back image.
        /// </summary>
        /// <value>
        /// The file picker drop down button back image.
        /// </value>
        [Editor(typeof(SkinPropertyNameEditor), typeof(UITypeEditor)),
        TypeConverter(typeof(ExpandableObjectConverter))]
        public string FilePickerDropDownButtonBackImage { get; set; }

        /// <summary>
        /// Gets or sets the color of the free space slider portion.
        /// </summary>
        /// <value>
        /// The color of the free space slider portion.
        /// </value>
        [Browsable(false)]
        public Color DiskSpaceSliderFreeSpaceColor { get; set; }

        /// <summary>
        /// Used for the outline drawn in OnPaint, the caption underline and the slider border.
        /// Initialize overwrites it with the style's border color each time it runs, so a value set
        /// before the skin is applied does not last.
        /// </summary>
        [Browsable(false)]
        public Color BorderColor { get; set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Signals the object that initialization is starting.
        /// </summary>
        public override void BeginInit()
        {
            // The base starts initialization first, then every panel and finally this control
            // suspend layout. EndInit resumes them in reverse, so one layout pass follows a batch
            // of changes such as the one in UpdateErrorStatus.
            base.BeginInit();

            _captionLayoutPanel.SuspendLayout();
            SizesLayoutPanel.SuspendLayout();
            ContentLayoutPanel.SuspendLayout();
            MainLayoutPanel.SuspendLayout();
            ValidationSummaryPanel.SuspendLayout();
            SuspendLayout();
        }

        /// <summary>
        /// Signals the object that initialization is complete.
        /// </summary>
        public override void EndInit()
        {
            // The child panels resume before this control, and base.EndInit runs last, mirroring
            // the order in BeginInit.
            _captionLayoutPanel.ResumeLayout();
            SizesLayoutPanel.ResumeLayout();
            ValidationSummaryPanel.ResumeLayout();
            ContentLayoutPanel.ResumeLayout();
            MainLayoutPanel.ResumeLayout();
            ResumeLayout();

            base.EndInit();
        }

        /// <summary>
        /// Unbind controls and remove data source values.
        /// </summary>
        public override void Unbind()
        {
            // Handlers are detached before the base unbinds. UnsubscribeFromEvents checks
            // DataSource for null, so this works even when no data source was ever set.
            UnsubscribeFromEvents();
            base.Unbind();
        }

        /// <summary>
        /// To use impreciseness of appearance cloning of parent use translate methods.
        /// </summary>
        protected override void ApplySkinOnParentChange()
        {
            //Do nothing.
        }

        /// <summary>
        /// Fills the controls from DataSource after the base binding: the picker's file system, the
        /// used and free labels, and the slider's used part. UpdateStateOfControl then sets the
        /// rest. Events are subscribed last, so any change events raised while the controls are
        /// filled do not reach the handlers that write CapacityBytes back.
        /// </summary>
        protected override void SetBindings()
        {
            base.SetBindings();

            FilePicker.FileSystem = DataSource.FileSystem;
            UsedSpaceValueLabel.Text = UnitsConverter.FormatSizeAsFloatGigabytes(GetShownUsedSpace());
            FreeSpaceValueLabel.Text = UnitsConverter.FormatSizeAsFloatGigabytes(DataSource.FreeSpace);

            VolumeSpaceSlider.UsedSpacePercent = UsedSpaceToPercent();

            UpdateStateOfControl();
            SubscribeToEvents();
        }

        /// <summary>
        /// Builds the whole layout. It is called from OnSkinApplied because it reads skin-provided
        /// values such as PropertyErrorStatusImage, FilePickerDropDownButtonBackImage and
        /// BoldLabelFont, which must be set before it runs.
        /// </summary>
        protected virtual void Initialize()
        {
            BorderColor = WinFormControlAppearanceSetter.Style.BorderColor;

            // The same image serves as the picker's error status image, fixes the width of the
            // second column in SizesLayoutPanel, and is the image and size of
            // ArchiveSizeErrorLabel.
            var errorImage = ResourceManager.GetResource(PropertyErrorStatusImage);

            _removeButton.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _removeButton.Margin = new Padding(0, 0, 7, 0);

            _totalSpaceLabel.AutoSize = true;
            _totalSpaceLabel.BackColor = Color.Transparent;
            _totalSpaceLabel.Margin = new Padding(0, 2, 0, 0);
            _totalSpaceLabel.Name = "_totalSpaceLabel";
            _totalSpaceLabel.TextAlign = ContentAlignment.TopLeft;

            VolumeNameLabel.AutoSize = true;
            VolumeNameLabel.BackColor = Color.Transparent;
            VolumeNameLabel.Margin = new Padding(6, 2, 0, 0);
            VolumeNameLabel.Name = "VolumeNameLabel";
            VolumeNameLabel.TabIndex = 0;
            // Together with AutoEllipsis, this caps a long volume name at 230 pixels and shows it
            // cut short with an ellipsis instead of pushing the other caption items aside.
            VolumeNameLabel.MaximumSize = new Size(230, 25);
            VolumeNameLabel.AutoEllipsis = true;

            // Three auto-size columns: the name in column 0, the total space in column 1 and the
            // remove button in column 2, anchored top-right.
            _captionLayoutPanel.ColumnCount = 3;
            _captionLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            _captionLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            _captionLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            _captionLayoutPanel.Controls.Add(VolumeNameLabel, 0, 0);
            _captionLayoutPanel.Controls.Add(_totalSpaceLabel, 1, 0);
            _captionLayoutPanel.Controls.Add(_removeButton, 2, 0);
            _captionLayoutPanel.Dock = DockStyle.Top;
            _captionLayoutPanel.Location = new Point(0, 0);
            _captionLayoutPanel.Margin = new Padding(0);
            _captionLayoutPanel.Name = "_previewPanel";
            _captionLayoutPanel.RowCount = 1;
            _captionLayoutPanel.RowStyles.Add(new RowStyle());
            _captionLayoutPanel.Size = new Size(372, 20);
            _captionLayoutPanel.TabIndex = 0;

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
                PropertyErrorStatusImage = errorImage,
            };

            _partitionLabel.AutoSize = true;
            _partitionLabel.Name = "PartitionLabel";
            _partitionLabel.Margin = new Padding(3, 7, 0, 0);
            _partitionLabel.Text = StringResources.ArchiveTypeDescriptor_PartitionTypeProperty_Partition;

            // The second column is exactly as wide as the error image, so ArchiveSizeErrorLabel
            // can fit beside the archive size. UsedSpaceTitleLabel spans columns 0 and 1 to cover
            // it in the title row. In row 1 only the used value (column 0) and free value (column
            // 3) are placed here, and columns 1 and 2 are not filled.
            SizesLayoutPanel.ColumnCount = 4;
            SizesLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.3f));
            SizesLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, errorImage.Width));
            SizesLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.3f));
            SizesLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.3f));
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
            SizesLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 27));
            SizesLayoutPanel.Padding = new Padding(0);
            // With FixedSize, the grid stays at 4 by 2 cells, and WinForms throws when a control
            // is added without a free cell, so subclasses must place their controls into existing
            // cells.
            SizesLayoutPanel.LayoutSettings.GrowStyle = TableLayoutPanelGrowStyle.FixedSize;
            SizesLayoutPanel.Size = new Size(285, 47);
            SizesLayoutPanel.AutoSize = true;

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

            // Property changes are batched between BeginInit and EndInit on the numeric box.
            ArchiveSizeValueTextBox.BeginInit();
            ArchiveSizeValueTextBox.Margin = new Padding(3, 1, 3, 0);
            ArchiveSizeValueTextBox.Name = "_archiveSizeValueTextBox";
            ArchiveSizeValueTextBox.Dock = DockStyle.Top;

            // Blocks typing of the culture's negative sign and turns Enter on an empty box back
            // into the last value.
            ArchiveSizeValueTextBox.KeyPress += archiveSizeValueTextBox_KeyPress;
            // The size is edited in gigabytes with two decimals. The maximum is raised to
            // int.MaxValue, and the minimum keeps the NumericUpDown default of zero.
            ArchiveSizeValueTextBox.DecimalPlaces = 2;
            ArchiveSizeValueTextBox.Font = BoldLabelFont;
            ArchiveSizeValueTextBox.Maximum = int.MaxValue;

            ArchiveSizeValueTextBox.EndInit();

            // Stays hidden and shows only the error image until setVolumeSizeError receives a
            // non-empty message.
            ArchiveSizeErrorLabel.Name = "ArchiveSizeErrorLabel";
            ArchiveSizeErrorLabel.Margin = new Padding(0);
            ArchiveSizeErrorLabel.Visible = false;
            ArchiveSizeErrorLabel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom;
            ArchiveSizeErrorLabel.Image = errorImage;
            ArchiveSizeErrorLabel.Size = errorImage.Size;

            FreeSpaceValueLabel.AutoSize = true;
            FreeSpaceValueLabel.Name = "FreeSpaceValueLabel";
            FreeSpaceValueLabel.Margin = new Padding(0, 3, 0, 0);

            // A single full-width column: the caption in row 0 and the underline in row 1. Row 2
            // is not filled here.
            MainLayoutPanel.ColumnCount = 1;
            MainLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            MainLayoutPanel.Controls.Add(_captionLayoutPanel, 0, 0);
            MainLayoutPanel.Controls.Add(_captionUnderline, 0, 1);
            MainLayoutPanel.Dock = DockStyle.Top;
            MainLayoutPanel.Margin = new Padding(0);
            MainLayoutPanel.Name = "MainLayoutPanel";
            MainLayoutPanel.RowCount = 3;
            MainLayoutPanel.RowStyles.Add(new RowStyle());
            MainLayoutPanel.RowStyles.Add(new RowStyle());
            MainLayoutPanel.RowStyles.Add(new RowStyle());
            MainLayoutPanel.Size = new Size(372, 131);
            MainLayoutPanel.AutoSize = true;
            Controls.Add(MainLayoutPanel);

            // Seven rows. Row 0 takes FilePicker or _partitionLabel through
            // initializeFileTypeControls, row 1 the slider and row 2 the sizes grid. Rows 3 to 6
            // are not filled here, and this panel is not added to MainLayoutPanel here.
            ContentLayoutPanel.ColumnCount = 1;
            ContentLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            ContentLayoutPanel.Controls.Add(VolumeSpaceSlider, 0, 1);
            ContentLayoutPanel.Controls.Add(SizesLayoutPanel, 0, 2);
            ContentLayoutPanel.Dock = DockStyle.Top;
            ContentLayoutPanel.Margin = new Padding(0);
            ContentLayoutPanel.Name = "BodyLayoutPanel";
            ContentLayoutPanel.RowCount = 7;
            ContentLayoutPanel.RowStyles.Add(new RowStyle());
            ContentLayoutPanel.RowStyles.Add(new RowStyle());
            ContentLayoutPanel.RowStyles.Add(new RowStyle());
            ContentLayoutPanel.RowStyles.Add(new RowStyle());
            ContentLayoutPanel.RowStyles.Add(new RowStyle());
            ContentLayoutPanel.RowStyles.Add(new RowStyle());
            ContentLayoutPanel.RowStyles.Add(new RowStyle());
            ContentLayoutPanel.Size = new Size(372, 131);
            ContentLayoutPanel.AutoSize = true;

            VolumeSpaceSlider.BorderColor = BorderColor;
            VolumeSpaceSlider.Dock = DockStyle.Top;
            VolumeSpaceSlider.Location = new Point(3, 40);
            VolumeSpaceSlider.Margin = new Padding(3, 5, 3, 0);
            VolumeSpaceSlider.Name = "VolumeSpaceSlider";
            VolumeSpaceSlider.Size = new Size(366, 21);
            VolumeSpaceSlider.TabIndex = 0;
            // The slider is left out of tab navigation, so keyboard focus moves to the numeric box
            // instead.
            VolumeSpaceSlider.TabStop = false;

            AutoSize = true;
            BackColor = SystemColors.Control;
            Margin = Padding.Empty;
            Padding = new Padding(1, 5, 1, 1);

            // Starts hidden with zero size, and it is not added to any parent here.
            ValidationSummaryPanel.Size = Size.Empty;
            ValidationSummaryPanel.Margin = Padding.Empty;
            ValidationSummaryPanel.Padding = Padding.Empty;
            ValidationSummaryPanel.Dock = DockStyle.Top;
            ValidationSummaryPanel.Visible = false;
        }

        /// <summary>
        /// Handles the <see cref="AppearanceControl.SkinApplied"/> event.
        /// </summary>
        protected override void OnSkinApplied()
        {
            base.OnSkinApplied();

            // A NumericUpDown's font does not reach its text part by itself, so the font is set on
            // its inner TextBox directly. First throws if no TextBox child exists.
            ArchiveSizeValueTextBox.Controls.OfType<TextBox>().First().Font = BoldLabelFont;

            // Runs after the base skin pass so the skin-provided fonts, image names and colors it
            // reads are already set.
            Initialize();

            WinFormControlAppearanceSetter.SetAppearance(this);
            // Set again after SetAppearance, so the underline ends up in BorderColor whatever the
            // appearance pass assigned.
            _captionUnderline.BackColor = BorderColor;

            // Only the used-space legend image comes from a property. The free and archive legends
            // come from the abstract getters in UpdateStateOfControl.
            SetLegendImage(UsedSpaceTitleLabel, VolumeSpaceLegendUsedImage);

            // Titles use LegendLabelFont, and the volume name and all size values use
            // BoldLabelFont, which the numeric box also uses.
            UsedSpaceTitleLabel.Font = ArchiveSizeTitleLabel.Font = FreeSpaceTitleLabel.Font = LegendLabelFont;
            VolumeNameLabel.Font = UsedSpaceValueLabel.Font = ArchiveSizeValueLabel.Font = FreeSpaceValueLabel.Font = BoldLabelFont;

            _totalSpaceLabel.Font = TotalSpaceLabelFont;

            UsedSpaceTitleLabel.ForeColor = ArchiveSizeTitleLabel.ForeColor = FreeSpaceTitleLabel.ForeColor =
                OemUiTuning.LabelTextColor;
        }

        /// <summary>
        /// Raises the <see cref="Control.BackColorChanged" /> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs" /> that contains the event data.</param>
        protected override void OnBackColorChanged(EventArgs e)
        {
            // The new back color is copied to the picker and every panel before the base raises
            // the event, so handlers already see a uniform background.
            FilePicker.BackColor = BackColor;
            _captionLayoutPanel.BackColor = BackColor;
            MainLayoutPanel.BackColor = BackColor;
            SizesLayoutPanel.BackColor = BackColor;
            ContentLayoutPanel.BackColor = BackColor;

            base.OnBackColorChanged(e);
        }

        /// <summary>
        /// Update state of control.
        /// </summary>
        protected virtual void UpdateStateOfControl()
        {
            // Refreshes the parts that depend on the current data source: name, total size, row 0
            // content, the slider's archive part, legend images and the enabled state. It runs
            // from SetBindings and after every data source update.
            VolumeNameLabel.Text = GetVolumeName();
            _totalSpaceLabel.Text = @"(" + UnitsConverter.FormatSizeAsIntegerGigabytes(DataSource.TotalSpace) + @")";
            initializeFileTypeControls();

            // The slider's archive part is the capacity as a share of GetAvailableSpaceForArchive,
            // not of the total disk space.
            VolumeSpaceSlider.ArchiveSpacePercent = ArchiveSizeToPercent();
            SetLegendImage(FreeSpaceTitleLabel, GetFreeSpaceLegendImage());
            SetLegendImage(ArchiveSizeTitleLabel, GetArchiveSpaceLegendImage());

            UpdateVolumeSizeEnabled();
        }

        /// <summary>
        /// Update volume section enabled state.
        /// </summary>
        protected virtual void UpdateVolumeSizeEnabled()
        {
            // One flag enables or disables both the slider and the numeric box, so the two ways of
            // changing the size never disagree.
            ArchiveSizeValueTextBox.Enabled = VolumeSpaceSlider.Enabled = DataSource.IsVolumeSizeEditorEnabled;
        }

        /// <summary>
        /// Переводит размер архива в проценты.
        /// </summary>
        /// <returns>Размер архива в процентах.</returns>
        protected byte ArchiveSizeToPercent()
        {
            // For example, 50,000,000,000 capacity bytes with 200,000,000,000 available gives 25.
            // When nothing is available, CalculatePercentage returns 100.
            return CalculatePercentage(DataSource.CapacityBytes, GetAvailableSpaceForArchive());
        }

        /// <summary>
        /// Переводит размера архива в Гб.
        /// </summary>
        /// <returns>Размер архива в ГБ.</returns>
        protected decimal ArchiveSizeToGb()
        {
            // Converts the capacity bytes to gigabytes through UnitsConverter, then to decimal to
            // match NumericUpDown.Value.
            return Convert.ToDecimal(UnitsConverter.ConvertBytesToGigabytes(DataSource.CapacityBytes));
        }

        /// <summary>
        /// Subscribe to the object data souce events and to the controls' events.
        /// </summary>
        protected virtual void SubscribeToEvents()
        {
            // Pairs with UnsubscribeFromEvents. SetBindings and OnDataSourceUpdated each call it
            // after the controls have been refreshed.
            DataSource.PropertyChanged += dataSource_PropertyChanged;
            _removeButton.Click += removeButton_Click;
            VolumeSpaceSlider.ValueChanged += volumeSpaceSlider_ValueChanged;
            ArchiveSizeValueTextBox.ValueChanged += archiveSizeValueTextBox_ValueChanged;
            ArchiveSizeValueTextBox.LostFocus += archiveSizeValueTextBox_LostFocus;
        }

        /// <summary>
        /// Unsubscribe from the object data souce events and from the controls' events.
        /// </summary>
        protected virtual void UnsubscribeFromEvents()
        {
            VolumeSpaceSlider.ValueChanged -= volumeSpaceSlider_ValueChanged;
            ArchiveSizeValueTextBox.ValueChanged -= archiveSizeValueTextBox_ValueChanged;
            ArchiveSizeValueTextBox.LostFocus -= archiveSizeValueTextBox_LostFocus;
            // Only the data source event needs a null check. The control and button handlers are
            // detached whether or not a data source exists.
            if (DataSource != null)
            {
                DataSource.PropertyChanged -= dataSource_PropertyChanged;
            }
            _removeButton.Click -= removeButton_Click;
        }

        /// <summary>
        /// When the user clears the box and leaves it, the text is rebuilt from Value, which still
        /// holds the last accepted number, so the box never stays blank.
        /// </summary>
        private void archiveSizeValueTextBox_LostFocus(object sender, EventArgs e)
        {
            if (ArchiveSizeValueTextBox.Text == String.Empty)
            {
                ArchiveSizeValueTextBox.Text = ArchiveSizeValueTextBox.Value.ToString();
            }
        }

        /// <summary>
        /// Converts the box's decimal gigabytes to double and then to bytes through UnitsConverter.
        /// </summary>
        private ulong fromTextBoxArchiveSizeGetter()
        {
            return UnitsConverter.ConvertGigabytesToBytes(Convert.ToDouble(ArchiveSizeValueTextBox.Value));
        }

        /// <summary>
        /// Scales the slider percentage to bytes of available space, with the 100.0 literal making
        /// the division floating-point. For example, 25 percent of 200,000,000,000 bytes gives
        /// 50,000,000,000. The cast to ulong drops any fraction.
        /// </summary>
        private ulong fromDiskSpaceSliderArchiveSizeGetter()
        {
            return (ulong)(VolumeSpaceSlider.ArchiveSpacePercent / 100.0 * GetAvailableSpaceForArchive());
        }

        /// <summary>
        /// Slider moves are converted to bytes and stored through the same clamping path as typed
        /// values.
        /// </summary>
        private void volumeSpaceSlider_ValueChanged(object sender, EventArgs e)
        {
            setArchiveSizePropertyValue(fromDiskSpaceSliderArchiveSizeGetter());
        }

        private void archiveSizeValueTextBox_ValueChanged(object sender, EventArgs e)
        {
            setArchiveSizePropertyValue(fromTextBoxArchiveSizeGetter());
        }

        /// <summary>
        /// Both the slider and the numeric box end here, so a typed size above the available space
        /// is also cut down to it. The numeric box itself is not reset in this method.
        /// </summary>
        private void setArchiveSizePropertyValue(ulong newSize)
        {
            // some providers report free space error because of imprecise calculation GetAvailableSpaceForArchive
            // though on the moment of the saving it is rounded up.
            // In addition, when slider is moved more than maximum available space, limit it to the maximum.
            DataSource.CapacityBytes = Math.Min(newSize, GetAvailableSpaceForArchive());
        }

        /// <summary>
        /// Puts the control that matches DataSource.FileType into row 0. Removing a control that is
        /// absent does nothing, and the Contains checks keep repeated calls from adding it twice.
        /// Any other file type leaves row 0 empty.
        /// </summary>
        private void initializeFileTypeControls()
        {
            switch (DataSource.FileType)
            {
                case ArchiveFileType.Partition:
                    ContentLayoutPanel.Controls.Remove(FilePicker);
                    if (!ContentLayoutPanel.Controls.Contains(_partitionLabel))
                    {
                        ContentLayoutPanel.Controls.Add(_partitionLabel, 0, 0);
                    }
                    break;
                case ArchiveFileType.File:
                    ContentLayoutPanel.Controls.Remove(_partitionLabel);
                    if (!ContentLayoutPanel.Controls.Contains(FilePicker))
                    {
                        ContentLayoutPanel.Controls.Add(FilePicker, 0, 0);
                    }

                    // The picker's value is reloaded from the data source on every refresh, not
                    // only when the picker is first added.
                    FilePicker.Value = DataSource.File;
                    // A block file system makes the picker choose a single .afs file. Any other
                    // file system type switches it to choosing a directory, with the
                    // folder-browser description.
                    if (DataSource.FileSystemType == EArchiveFileSystemType.Block)
                    {
                        FilePicker.DefaultFileExtension = "afs";
                        FilePicker.FilterDescription = _afsFileFilterDescription;
                        FilePicker.FilterExpression = _afsFileFilterExpression;
                        FilePicker.FileType = EFileType.EF_File;
                    }
                    else
                    {
                        FilePicker.FilterDescription = StringResources.FolderBrowserAttributeCreator_FilterDescription;
                        FilePicker.FilterExpression = "^$";
                        FilePicker.FileType = EFileType.EF_Directory;
                    }
                    break;
                default:
                    ContentLayoutPanel.Controls.Remove(_partitionLabel);
                    ContentLayoutPanel.Controls.Remove(FilePicker);
                    break;
            }
        }

        /// <summary>
        /// Processes <see cref="INotifyPropertyChanged.PropertyChanged"/> notification from
        /// underlying dtasource.
        /// </summary>
        /// <param name="e">
        /// Event arguments.
        /// </param>
        protected virtual void OnDataSourcePropertyChanged(PropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// After normal painting, a one-pixel solid border is drawn around the whole client area in
        /// BorderColor.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            ControlPaint.DrawBorder(e.Graphics, ClientRectangle, BorderColor, ButtonBorderStyle.Solid);
        }

        /// <summary>
        /// Calculates the percentage.
        /// </summary>
        /// <param name="numerator">The numerator.</param>
        /// <param name="denominator">The denominator.</param>
        /// <returns></returns>
        protected static byte CalculatePercentage(ulong numerator, ulong denominator)
        {
            // The parameters are ulong, so this test catches only zero, and a zero denominator
            // counts as full (100).
            if (denominator <= 0)
            {
                return 100;
            }
            // The ratio is rounded to the nearest whole percent, passed through FitToInterval with
            // bounds 0 and 100, then cast to byte. For example, 1 of 3 gives 33.33, which rounds
            // to 33.
            return (byte)((int)Math.Round((double)numerator / denominator * 100)).FitToInterval(0, 100);
        }

        /// <summary>
        /// The legend image is looked up by name through ResourceManager on every call.
        /// </summary>
        protected void SetLegendImage(LegendLabel legend, string imageName)
        {
            legend.Image = ResourceManager.GetResource(imageName);
        }

        /// <summary>
        /// Returns Archive name.
        /// </summary>
        /// <returns>Name of Archive.</returns>
        protected string GetVolumeName()
        {
            // Volumes that are not SMB shares get the localized disk header and a space before
            // their name. SMB shares show the name alone.
            if (!DataSource.IsSmbShare)
            {
                return (StringResources.ArchiveCreationWizardView_DiskHeaderLabel_Text + " " + DataSource.Name);
            }

            return (DataSource.Name);
        }

        #endregion

        #region Event handlers

        private void dataSource_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The PropertyChanged arguments are captured in the lambda and passed unchanged to
            // OnDataSourcePropertyChanged, which does nothing here and is meant for subclasses.
            // The call is routed through CallHelper.AsyncMarshalToUiIfRequired.
            CallHelper.AsyncMarshalToUiIfRequired(
                () => OnDataSourcePropertyChanged(e));
        }

        /// <summary>
        /// Handlers come off before the data source is swapped, so the old object stops driving
        /// this editor and the controls stop writing into it.
        /// </summary>
        protected override void OnDataSourceUpdating()
        {
            base.OnDataSourceUpdating();
            UnsubscribeFromEvents();
        }

        /// <summary>
        /// After the swap, the controls are refreshed first and events are reattached last, the
        /// same order SetBindings uses.
        /// </summary>
        protected override void OnDataSourceUpdated()
        {
            base.OnDataSourceUpdated();
            UpdateStateOfControl();
            SubscribeToEvents();
        }

        void removeButton_Click(object sender, EventArgs e)
        {
            OnRemoveVolumeRequested();
        }

        /// <summary>
        /// Marks the volume for removal only after the user confirms, and leaves the control on
        /// screen. Overrides can add behavior around this.
        /// </summary>
        protected virtual void OnRemoveVolumeRequested(){
            if (!confirmVolumeDeletion()) {
                return;
            }
            DataSource.IsRemoving = true;
        }

        private bool confirmVolumeDeletion()
        {
            // The dialog names the volume file's display path, falling back to the volume name
            // when there is no file or no display path.
            var fileNameToDelete = (DataSource.File?.DisplayPath ?? DataSource.Name);
            
            var warningMessage =
                StringResources.Archive_DeleteVolume_Warning +
                Environment.NewLine + Environment.NewLine +
                StringResources.Archive_DeleteVolume_Question +
                " '" + fileNameToDelete + "'?";
            var checkboxMessage = StringResources.Archive_DeleteVolume_Checkbox;
            bool isRemoveFile;
            
            // The warning dialog is owned by the containing form and also reports whether its
            // checkbox was ticked.
            var dialogResult =
                ConfirmationMessageBox.ShowWarning(FindForm(), warningMessage, checkboxMessage, out isRemoveFile);

            // Any result other than OK cancels, before anything on the data source has changed.
            if (dialogResult != DialogResult.OK)
            {
                return false;
            }

            // The checkbox only matters for IUsedArchiveDomesticVolume. A block unit gets
            // RemoveVolumeFile and an object unit gets EraseVolumeData. For any other unit or
            // volume the flag is ignored and removal still goes ahead.
            if (isRemoveFile)
            {
                var volume = DataSource as IUsedArchiveDomesticVolume;
                if (volume != null)
                {
                    var blockUnit = volume.Unit as IArchiveBlockVolumeUnitTypeDescriptor;
                    if (blockUnit != null)
                    {
                        blockUnit.RemoveVolumeFile = true;
                    }
                    else
                    {
                        var objectUnit = volume.Unit as IArchiveObjectVolumeUnitTypeDescriptor;
                        if (objectUnit != null)
                        {
                            objectUnit.EraseVolumeData = true;
                        }
                    }
                }
            }

            return true;
        }

        #endregion

        /// <summary>
        /// Read on every key press, so a change of the current culture takes effect at once.
        /// </summary>
        private static string getNegativeSign()
        {
            return CultureInfo.CurrentCulture.NumberFormat.NegativeSign;
        }

        private void archiveSizeValueTextBox_KeyPress(object sender, KeyPressEventArgs keyPressEventArgs)
        {
            // Any key character contained in the culture's negative sign is swallowed. For
            // example, with the sign "-", pressing '-' sets Handled and the box never receives it,
            // so the size cannot be typed as negative.
            if (getNegativeSign().Contains(keyPressEventArgs.KeyChar.ToString()))
            {
                keyPressEventArgs.Handled = true;
            }

            // Enter on an empty box refills it from Value, the same recovery that LostFocus
            // performs.
            if (ArchiveSizeValueTextBox.Text == String.Empty && keyPressEventArgs.KeyChar == '\r')
            {
                ArchiveSizeValueTextBox.Text = ArchiveSizeValueTextBox.Value.ToString();
            }
        }

        /// <summary>
        /// Refreshes every size display from DataSource and is meant for subclasses to call after
        /// the capacity or space changes. If events are subscribed, setting Value raises
        /// ValueChanged when the number differs, which writes CapacityBytes back through
        /// setArchiveSizePropertyValue. A value outside 0 to int.MaxValue makes NumericUpDown
        /// throw.
        /// </summary>
        protected void UpdateArchiveSizeControls()
        {
            ArchiveSizeValueTextBox.Value = ArchiveSizeToGb();
            ArchiveSizeValueLabel.Text = UnitsConverter.FormatSizeAsFloatGigabytes(DataSource.CapacityBytes);

            UsedSpaceValueLabel.Text = UnitsConverter.FormatSizeAsFloatGigabytes(GetShownUsedSpace());

            FreeSpaceValueLabel.Text = UnitsConverter.FormatSizeAsFloatGigabytes(DataSource.FreeSpace);
            VolumeSpaceSlider.ArchiveSpacePercent = ArchiveSizeToPercent();
            VolumeSpaceSlider.UsedSpacePercent = UsedSpaceToPercent();

            _totalSpaceLabel.Text = @"(" + UnitsConverter.FormatSizeAsIntegerGigabytes(DataSource.TotalSpace) + @")";
        }

        /// <summary>
        /// Wraps all updates in BeginInit and EndInit so layout runs once, and the finally block
        /// resumes layout even if a step throws.
        /// </summary>
        protected void UpdateErrorStatus()
        {
            BeginInit();

            try
            {
                string fileError = null;
                string sizeError = null;

                var errors = new List<ValidationSummaryMessage>();

                // Each pair holds a property id in First, cast to PropertyName, and a message in
                // Second. Every message goes to the summary as an error. The file and size
                // controls keep only the last message for their property, and get null when there
                // is none, which clears their error.
                foreach (var pair in DataSource.ValidationSummary)
                {
                    errors.Add(new ValidationSummaryMessage {
                        Message = pair.Second,
                        MessageType = ValidationSummaryPanelMessageType.Error
                    });

                    if ((PropertyName)pair.First == PropertyName.Volume)
                    {
                        fileError = pair.Second;
                    }
                    else if ((PropertyName)pair.First == PropertyName.VolumeSize)
                    {
                        sizeError = pair.Second;
                    }
                }

                ValidationSummaryPanel.SetMessages(errors);
                FilePicker.SetError(fileError);
                setVolumeSizeError(sizeError);
            }
            finally
            {
                EndInit();
            }
        }

        /// <summary>
        /// A null or empty message hides the error icon. Both tooltips are set to the message
        /// either way, so an old text never outlives its error.
        /// </summary>
        private void setVolumeSizeError(string sizeError)
        {
            ArchiveSizeErrorLabel.Visible = !string.IsNullOrEmpty(sizeError);
            _errorToolTip.SetToolTip(ArchiveSizeErrorLabel, sizeError);
            _errorToolTip.SetToolTip(ArchiveSizeValueTextBox, sizeError);
        }

        /// <summary>
        /// Base disposal handles the child controls. The tooltip is a component that is not a
        /// child, so it is released here, and only on explicit disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _errorToolTip.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
