/*
 * A settings panel for quick snapshot export, holding the output folder, output format,
 * analytics-track and bookmark-marker flags, which subtitle entities to burn in, and the text font
 * and color. The constructor builds the control tree, then setupControls localizes the labels,
 * links each subtitle entity to its checkbox and fixes the row heights. Output path and the two
 * flags travel through data bindings made in SetBindings and removed in ClearBindings. The format,
 * subtitle set, font and color are plain properties that raise OnPropertyChanged when the user
 * changes them. SetExportFormat must fill the format list before OutputFormat is read.
 */
using Norvivio.Bl.Mmexport;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using static Norvivio.Bl.Mmexport.SubtitleInfo.Types;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog
{
    public sealed class QuickExportSettingsEditor : BaseGeneralSettingsEditor
    {
        /// <summary>
        /// Names of DataSource properties used by SetBindings; each string must match a property on
        /// the bound object exactly, since WinForms binds by name.
        /// </summary>
        private const string BIND_PROPERTY_OUTPUT_PATH = "OutputPath";
        private const string BIND_PROPERTY_ADD_VIDEO_ANALITICS_TRACKS = "AddVideoAnaliticsTracks";
        private const string BIND_PROPERTY_ADD_BOOKMARK_MARKERS = "AddBookmarkMarkers";
        
        private readonly FolderBrowserDialog _folderBrowserDialog;
        /// <summary>
        /// Backing value for TextFont; it stays null until TextFont is first assigned, and the font
        /// dialog is seeded with that value.
        /// </summary>
        private Font _font;

        /// <summary>
        /// Entity-to-checkbox map that drives both directions of SubtitleCast; it includes
        /// AddEventSourceTitles, so that flag travels inside SubtitleInfo rather than through a
        /// data binding.
        /// </summary>
        private Dictionary<EEntity, CheckBox> _subtitleCastCheckBoxes;

        private IContainer components;
        private NonFlickerTableLayoutPanel _mainPanel;
        private HeaderLabel3D _exportingSnapshotCategoryLabel;
        private NonFlickerTableLayoutPanel _snapshotPathPanel;
        private System.Windows.Forms.TextBox _outputPathTextBox;
        private Button.ThemeableButton _snapshotExportDirectoryButton;
        private HeaderLabel3D _formatSettingsCategoryLabel;
        private NonFlickerTableLayoutPanel _formatSettingsPanel;
        private Label _outputFormatLabel;
        private ComboBox _outputFormatComboBox;
        private Label _videoAnaliticsTracksLabel;
        private CustomCheckBox _videoAnaliticsTracksCheckBox;
        private HeaderLabel3D _mainTitlesCategoryLabel;
        private NonFlickerTableLayoutPanel _mainTitlesPanel;
        private Label _timestampLabel;
        private Label _cameraIdLabel;
        private Label _cameraNameLabel;
        private Label _locationLabel;
        private Label _authorLabel;
        private Label _bookmarkLabel;
        private CustomCheckBox _timestampCheckBox;
        private CustomCheckBox _cameraIdCheckBox;
        private CustomCheckBox _cameraNameCheckBox;
        private CustomCheckBox _locationCheckBox;
        private CustomCheckBox _authorCheckBox;
        private CustomCheckBox _bookmarkCheckBox;
        private Button.ThemeableButton _colorButton;
        private Button.ThemeableButton _fontButton;
        private Label _textFont;
        private PictureBox _textColor;
        private HeaderLabel3D _eventSourceTitlesCategoryLabel;
        private NonFlickerTableLayoutPanel _eventSourceTitlesPanel;
        private Label _addEventSourceTitlesLabel;
        private Label _addBookmarkMarkersLabel;
        private CustomCheckBox _addEventSourceTitlesCheckBox;
        private CustomCheckBox _addBookmarkMarkersCheckBox;

        public QuickExportSettingsEditor()
        {
            _folderBrowserDialog = new FolderBrowserDialog();
            // InitializeComponent must come before setupControls, which dereferences every control
            // it creates.
            InitializeComponent();
            setupControls();
            WinFormControlAppearanceSetter.SetAppearance(this);
        }

        private void setupControls()
        {
            _exportingSnapshotCategoryLabel.Text = StringResources.QuickExportSettingsEditor_SnapshotExportGroupBox;
            _formatSettingsCategoryLabel.Text = StringResources.QuickExportSettingsEditor_FormatSettings;
            _mainTitlesCategoryLabel.Text = StringResources.ArchiveExport_TextOverlaySettings_MainTiltes;
            _eventSourceTitlesCategoryLabel.Text = StringResources.ArchiveExport_TextOverlaySettings_EventSourceTiltes;
            _videoAnaliticsTracksLabel.Text = StringResources.QuickExportSettingsEditor_VideoAnaliticsTracks;
            _outputFormatLabel.Text = StringResources.QuickExportSettingsEditor_OutputFormat;
            _addEventSourceTitlesLabel.Text = StringResources.ArchiveExport_TextOverlaySettings_AddEventSourceTiltes;
            _addBookmarkMarkersLabel.Text = StringResources.ArchiveExportNotes_ExportNotesDialog_AddBookmarkMarkers;
            _timestampLabel.Text = StringResources.ArchiveExport_TextOverlaySettings_SubtitleCast_Timestamp;
            _cameraIdLabel.Text = StringResources.ArchiveExport_TextOverlaySettings_SubtitleCast_CameraId;
            _cameraNameLabel.Text = StringResources.ArchiveExport_TextOverlaySettings_SubtitleCast_CameraName;
            _locationLabel.Text = StringResources.ArchiveExport_TextOverlaySettings_SubtitleCast_Location;
            _authorLabel.Text = StringResources.ArchiveExport_TextOverlaySettings_SubtitleCast_Author;
            _bookmarkLabel.Text = StringResources.ArchiveExport_TextOverlaySettings_SubtitleCast_Bookmark;
            _outputPathTextBox.BackColor = BackColor;

            _subtitleCastCheckBoxes = new Dictionary<EEntity, CheckBox>
            {
                { EEntity.SeTimestamp, _timestampCheckBox },
                { EEntity.SeCameraId, _cameraIdCheckBox },
                { EEntity.SeCameraName, _cameraNameCheckBox },
                { EEntity.SeAuthor, _authorCheckBox },
                { EEntity.SeLocation, _locationCheckBox },
                { EEntity.SeBookmark, _bookmarkCheckBox },
                { EEntity.AddEventSourceTitles, _addEventSourceTitlesCheckBox },
            };
            // Any toggled box reports SubtitleCast as changed, so the SubtitleCast setter can
            // raise several notifications in one assignment, one per box whose state actually
            // flips.
            _subtitleCastCheckBoxes.Values.ForEach(checkBox =>
            {
                checkBox.CheckedChanged += (s, e) => OnPropertyChanged(nameof(SubtitleCast));
            });
            var isKorean = GlobalizationUtils.IsKorean();
            // Rows are 22 pixels, or 27 when the UI culture is Korean; setRowHeight then applies
            // that height to every row of the three grids.
            var cellHeight = 22 + (isKorean ? 5 : 0);
            setRowHeight(_formatSettingsPanel, cellHeight);
            setRowHeight(_mainTitlesPanel, cellHeight);
            setRowHeight(_eventSourceTitlesPanel, cellHeight);
        }

        /// <summary>
        /// Casts SelectedItem, so it needs SetExportFormat to have bound and selected an
        /// ExportFormat first.
        /// </summary>
        public EOutputFormat OutputFormat => ((ExportFormat)_outputFormatComboBox.SelectedItem).Format;

        public SubtitleInfo SubtitleCast
        {
            get
            {
                // The result always starts with EEntity.None, and each checked entity is added
                // after it; with Timestamp and Author checked, Details holds None, SeTimestamp and
                // SeAuthor.
                var result = new SubtitleInfo { Details = { EEntity.None } };
                foreach (var pair in _subtitleCastCheckBoxes)
                {
                    if (pair.Value.Checked)
                        result.Details.Add(pair.Key);
                }
                return result;
            }
            set
            {
                // Clearing first means entities missing from value end up unchecked, while
                // entities with no checkbox, such as None, are skipped by TryGetValue.
                _subtitleCastCheckBoxes.Values.ForEach(ch => ch.Checked = false);
                foreach (var item in value.Details)
                {
                    if (_subtitleCastCheckBoxes.TryGetValue(item, out var checkBox))
                        checkBox.Checked = true;
                }
            }
        }

        public Font TextFont
        {
            get => _font;
            set
            {
                _font = value;
                // The preview label keeps the chosen family but a fixed 8-point size, while its
                // text shows the real size; choosing Arial 14 displays "Arial, 14" drawn in Arial
                // 8. The value must not be null, because its FontFamily is read here.
                _textFont.Font = new Font(_font.FontFamily, 8);
                _textFont.Text = $@"{StringResources.ExportSettingsEditor_PDFTextFont}: {value.FontFamily.Name}, {value.Size}";
            }
        }

        public Color TextColor
        {
            // The color lives only in the swatch's BackColor, with no separate field, and the
            // setter also tints the font preview text.
            get => _textColor.BackColor;
            set
            {
                _textColor.BackColor = value;
                _textFont.ForeColor = value;
            }
        }

        protected override void SetBindings()
        {
            // Base bindings go first, then the path text box and the two flag checkboxes are bound
            // to their DataSource properties.
            base.SetBindings();
            SetBinding(_outputPathTextBox.DataBindings, "Text", DataSource, BIND_PROPERTY_OUTPUT_PATH);
            SetBinding(_videoAnaliticsTracksCheckBox.DataBindings, "Checked", DataSource, BIND_PROPERTY_ADD_VIDEO_ANALITICS_TRACKS);
            SetBinding(_addBookmarkMarkersCheckBox.DataBindings, "Checked", DataSource, BIND_PROPERTY_ADD_BOOKMARK_MARKERS);
        }

        public void SetExportFormat(EOutputFormat selectedOutputFormat)
        {
            var items = new[]
            {
                ExportFormat.JPG,
            }.ToArray();
            _outputFormatComboBox.DisplayMember = nameof(ExportFormat.Text);
            _outputFormatComboBox.ValueMember = nameof(ExportFormat.Format);
            // Setting DataSource after DisplayMember and ValueMember lets SelectedValue match on
            // Format; filling the list also raises SelectedIndexChanged, which reports
            // OutputFormat as changed.
            _outputFormatComboBox.DataSource = items.Clone();
            _outputFormatComboBox.SelectedValue = selectedOutputFormat;
        }

        protected override void ClearBindings()
        {
            // Removing the bindings lets SetBindings run again against a new DataSource without
            // stacking duplicate bindings on the same controls.
            _outputPathTextBox.DataBindings.Clear();
            _addEventSourceTitlesCheckBox.DataBindings.Clear();
            _videoAnaliticsTracksCheckBox.DataBindings.Clear();
            _addBookmarkMarkersCheckBox.DataBindings.Clear();
        }

        private void snapshotExportDirectoryButton_Click(object sender, System.EventArgs e)
        {
            // The dialog opens at the current text, and only OK writes back; the text box is bound
            // to OutputPath, so the chosen folder reaches the data source through that binding.
            _folderBrowserDialog.RootFolder = System.Environment.SpecialFolder.MyComputer;
            _folderBrowserDialog.SelectedPath = _outputPathTextBox.Text;
            if (_folderBrowserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                _outputPathTextBox.Text = _folderBrowserDialog.SelectedPath;
            }
        }

        private void outputFormatComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            OnPropertyChanged(nameof(OutputFormat));
        }

        private void maskingPrivacyComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            OnPropertyChanged("MaskingPrivacy");
        }

        private void fontButton_Click(object sender, System.EventArgs e)
        {
            // A fresh dialog is made for each click and disposed afterwards; only OK updates
            // TextFont and raises the notification.
            using (var fontDialog = new FontDialog())
            {
                fontDialog.Font = TextFont;
                if (fontDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    TextFont = fontDialog.Font;
                    OnPropertyChanged(nameof(TextFont));
                }
            }
        }

        private void colorButton_Click(object sender, System.EventArgs e)
        {
            using (var colorDialog = new ColorDialog())
            {
                // The dialog is seeded from the swatch color; only OK stores the new color and
                // notifies listeners.
                colorDialog.Color = TextColor;
                if (colorDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    TextColor = colorDialog.Color;
                    OnPropertyChanged(nameof(TextColor));
                }
            }
        }

        private void setRowHeight(TableLayoutPanel panel, float height)
        {
            // The count is read before Clear so the same number of rows is rebuilt with the new
            // absolute height. The main-titles grid has eight styles, so under Korean it gets
            // eight 27-pixel rows.
            int count = panel.RowStyles.Count;
            panel.RowStyles.Clear();
            for (int i = 0; i < count; i++)
                panel.RowStyles.Add(new RowStyle(SizeType.Absolute, height));
        }

        protected override void Dispose(bool disposing)
        {
            // The container owns the header labels created with it, so disposing it releases them
            // along with the control.
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds one single-column main grid of eight auto-sized rows, alternating header labels
        /// and two-column label/control grids. Layout is suspended until every control is placed,
        /// and the placeholder texts are later replaced by setupControls.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this._snapshotExportDirectoryButton = new Button.ThemeableButton();
            this._exportingSnapshotCategoryLabel = new HeaderLabel3D(this.components);
            this._snapshotPathPanel = new NonFlickerTableLayoutPanel();
            this._outputPathTextBox = new System.Windows.Forms.TextBox();
            this._colorButton = new Button.ThemeableButton();
            this._fontButton = new Button.ThemeableButton();
            this._textFont = new Label();
            this._textColor = new PictureBox();
            this._mainTitlesPanel = new NonFlickerTableLayoutPanel();
            this._formatSettingsCategoryLabel = new HeaderLabel3D(this.components);
            this._formatSettingsPanel = new NonFlickerTableLayoutPanel();
            this._outputFormatLabel = new Label();
            this._outputFormatComboBox = new ComboBox();
            this._videoAnaliticsTracksCheckBox = new CustomCheckBox();
            this._videoAnaliticsTracksLabel = new Label();
            this._mainPanel = new NonFlickerTableLayoutPanel();
            this._mainTitlesCategoryLabel = new HeaderLabel3D(this.components);
            this._eventSourceTitlesCategoryLabel = new HeaderLabel3D(this.components);
            this._eventSourceTitlesPanel = new NonFlickerTableLayoutPanel();
            this._addEventSourceTitlesLabel = new Label();
            this._addEventSourceTitlesCheckBox = new CustomCheckBox();
            this._addBookmarkMarkersCheckBox = new CustomCheckBox();
            this._timestampLabel = new Label();
            this._cameraIdLabel = new Label();
            this._cameraNameLabel = new Label();
            this._locationLabel = new Label();
            this._authorLabel = new Label();
            this._bookmarkLabel = new Label();
            this._addBookmarkMarkersLabel = new Label();
            this._timestampCheckBox = new CustomCheckBox();
            this._cameraIdCheckBox = new CustomCheckBox();
            this._cameraNameCheckBox = new CustomCheckBox();
            this._locationCheckBox = new CustomCheckBox();
            this._authorCheckBox = new CustomCheckBox();
            this._bookmarkCheckBox = new CustomCheckBox();
            this._snapshotPathPanel.SuspendLayout();
            this._mainTitlesPanel.SuspendLayout();
            this._eventSourceTitlesPanel.SuspendLayout();
            ((ISupportInitialize)this._textColor).BeginInit();
            this._formatSettingsPanel.SuspendLayout();
            this._mainPanel.SuspendLayout();
            ((ISupportInitialize)this).BeginInit();
            this.SuspendLayout();
            // 
            // _snapshotExportDirectoryButton
            // 
            this._snapshotExportDirectoryButton.Margin = new Padding(0, 0, 0, 1);
            this._snapshotExportDirectoryButton.Name = "_snapshotExportDirectoryButton";
            this._snapshotExportDirectoryButton.Size = new Size(27, 20);
            this._snapshotExportDirectoryButton.TabIndex = 1;
            this._snapshotExportDirectoryButton.Text = "...";
            this._snapshotExportDirectoryButton.UseVisualStyleBackColor = true;
            this._snapshotExportDirectoryButton.Click += new System.EventHandler(this.snapshotExportDirectoryButton_Click);
            // 
            // _exportingSnapshotCategoryLabel
            // 
            this._exportingSnapshotCategoryLabel.Dock = DockStyle.Top;
            this._exportingSnapshotCategoryLabel.Gradient = LinearGradientMode.ForwardDiagonal;
            this._exportingSnapshotCategoryLabel.Margin = new Padding(0);
            this._exportingSnapshotCategoryLabel.Name = "_exportingSnapshotCategoryLabel";
            this._exportingSnapshotCategoryLabel.ShowGradient = true;
            this._exportingSnapshotCategoryLabel.Height = 22;
            this._exportingSnapshotCategoryLabel.TabIndex = 16;
            this._exportingSnapshotCategoryLabel.Text = "[Path to folder of exporting snapshot]";
            this._exportingSnapshotCategoryLabel.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // _snapshotPathPanel
            // 
            this._snapshotPathPanel.BackColor = Color.Transparent;
            this._snapshotPathPanel.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;
            this._snapshotPathPanel.ColumnCount = 2;
            this._snapshotPathPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this._snapshotPathPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 27F));
            this._snapshotPathPanel.Controls.Add(this._snapshotExportDirectoryButton, 1, 0);
            this._snapshotPathPanel.Controls.Add(this._outputPathTextBox, 0, 0);
            this._snapshotPathPanel.Location = new Point(0, 22);
            this._snapshotPathPanel.Margin = new Padding(0);
            this._snapshotPathPanel.Name = "_snapshotPathPanel";
            this._snapshotPathPanel.RowCount = 1;
            this._snapshotPathPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22F));
            this._snapshotPathPanel.Height = 22;
            this._snapshotPathPanel.Dock = DockStyle.Fill;
            this._snapshotPathPanel.TabIndex = 20;
            this._snapshotPathPanel.Padding = new Padding(0);
            this._snapshotPathPanel.Margin = new Padding(0);
            // 
            // _outputPathTextBox
            // 
            this._outputPathTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._outputPathTextBox.Dock = DockStyle.Fill;
            this._outputPathTextBox.Margin = new Padding(0);
            this._outputPathTextBox.Name = "_outputPathTextBox";
            this._outputPathTextBox.TabIndex = 0;
            // 
            // _formatSettingsCategoryLabel
            // 
            this._formatSettingsCategoryLabel.Dock = DockStyle.Top;
            this._formatSettingsCategoryLabel.Gradient = LinearGradientMode.ForwardDiagonal;
            this._formatSettingsCategoryLabel.Margin = new Padding(0);
            this._formatSettingsCategoryLabel.Name = "_formatSettingsCategoryLabel";
            this._formatSettingsCategoryLabel.ShowGradient = true;
            this._formatSettingsCategoryLabel.Height = 22;
            this._formatSettingsCategoryLabel.TabIndex = 37;
            this._formatSettingsCategoryLabel.Text = "[Export format]";
            this._formatSettingsCategoryLabel.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // _formatSettingsPanel
            // 
            this._formatSettingsPanel.AutoSize = true;
            this._formatSettingsPanel.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;
            this._formatSettingsPanel.ColumnCount = 2;
            this._formatSettingsPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this._formatSettingsPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this._formatSettingsPanel.Controls.Add(this._outputFormatLabel, 0, 0);
            this._formatSettingsPanel.Controls.Add(this._outputFormatComboBox, 1, 0);
            this._formatSettingsPanel.Controls.Add(this._videoAnaliticsTracksLabel, 0, 1);
            this._formatSettingsPanel.Controls.Add(this._videoAnaliticsTracksCheckBox, 1, 1);
            this._formatSettingsPanel.Controls.Add(this._addBookmarkMarkersLabel, 0, 2);
            this._formatSettingsPanel.Controls.Add(this._addBookmarkMarkersCheckBox, 1, 2);
            this._formatSettingsPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22F));
            this._formatSettingsPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22F));
            this._formatSettingsPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22F));
            this._formatSettingsPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22F));
            this._formatSettingsPanel.Location = new Point(0, 22);
            this._formatSettingsPanel.Name = "_formatSettingsPanel";
            this._formatSettingsPanel.RowCount = 2;
            this._formatSettingsPanel.TabIndex = 38;
            this._formatSettingsPanel.Padding = new Padding(0);
            this._formatSettingsPanel.Margin = new Padding(0);
            this._formatSettingsPanel.Dock = DockStyle.Fill;
            // 
            // _outputFormatLabel
            // 
            this._outputFormatLabel.Name = "_outputFormatLabel";
            this._outputFormatLabel.Text = "<output format>";
            this._outputFormatLabel.TextAlign = ContentAlignment.MiddleRight;
            this._outputFormatLabel.Dock = DockStyle.Fill;
            this._outputFormatLabel.Padding = new Padding(0, 0, 4, 0);
            this._outputFormatLabel.Margin = new Padding(0);
            // 
            // _outputFormatComboBox
            // 
            this._outputFormatComboBox.Dock = DockStyle.Fill;
            this._outputFormatComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this._outputFormatComboBox.FlatStyle = FlatStyle.Flat;
            this._outputFormatComboBox.FormattingEnabled = true;
            this._outputFormatComboBox.Margin = new Padding(0);
            this._outputFormatComboBox.Name = "_outputFormatComboBox";
            this._outputFormatComboBox.TabIndex = 1;
            this._outputFormatComboBox.SelectedIndexChanged += new System.EventHandler(this.outputFormatComboBox_SelectedIndexChanged);
            // 
            // _videoAnaliticsTracksLabel
            // 
            this._videoAnaliticsTracksLabel.Name = "_videoAnaliticsTracksLabel";
            this._videoAnaliticsTracksLabel.Text = "<add video analitics tracks>";
            this._videoAnaliticsTracksLabel.TextAlign = ContentAlignment.MiddleRight;
            this._videoAnaliticsTracksLabel.Dock = DockStyle.Fill;
            this._videoAnaliticsTracksLabel.Padding = new Padding(0, 0, 4, 0);
            this._videoAnaliticsTracksLabel.Margin = new Padding(0);
            // 
            // _videoAnaliticsTracksCheckBox
            // 
            this._videoAnaliticsTracksCheckBox.Dock = DockStyle.Fill;
            this._videoAnaliticsTracksCheckBox.Name = "_videoAnaliticsTracksCheckBox";
            this._videoAnaliticsTracksCheckBox.Padding = new Padding(0, 0, 4, 0);
            this._videoAnaliticsTracksCheckBox.TabIndex = 0;
            this._videoAnaliticsTracksCheckBox.UseVisualStyleBackColor = true;
            // 
            // _addBookmarkMarkersLabel
            // 
            this._addBookmarkMarkersLabel.Name = "_addBookmarkMarkersLabel";
            this._addBookmarkMarkersLabel.TextAlign = ContentAlignment.MiddleRight;
            this._addBookmarkMarkersLabel.Dock = DockStyle.Fill;
            this._addBookmarkMarkersLabel.Padding = new Padding(0, 0, 2, 0);
            // 
            // _addBookmarkMarkersCheckBox
            // 
            this._addBookmarkMarkersCheckBox.Dock = DockStyle.Fill;
            this._addBookmarkMarkersCheckBox.Name = "_addBookmarkMarkersCheckBox";
            this._addBookmarkMarkersCheckBox.Padding = new Padding(0, 0, 2, 0);
            this._addBookmarkMarkersCheckBox.TabIndex = 0;
            this._addBookmarkMarkersCheckBox.UseVisualStyleBackColor = true;
            // 
            // _mainTitlesCategoryLabel
            // 
            this._mainTitlesCategoryLabel.Dock = DockStyle.Top;
            this._mainTitlesCategoryLabel.Gradient = LinearGradientMode.ForwardDiagonal;
            this._mainTitlesCategoryLabel.Margin = new Padding(0);
            this._mainTitlesCategoryLabel.Name = "_exportingSnapshotCategoryLabel";
            this._mainTitlesCategoryLabel.ShowGradient = true;
            this._mainTitlesCategoryLabel.Height = 22;
            this._mainTitlesCategoryLabel.TabIndex = 16;
            this._mainTitlesCategoryLabel.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // _mainTitlesPanel
            // 
            this._mainTitlesPanel.AutoSize = true;
            this._mainTitlesPanel.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;
            this._mainTitlesPanel.ColumnCount = 2;
            this._mainTitlesPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this._mainTitlesPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this._mainTitlesPanel.Controls.Add(this._timestampLabel, 0, 0);
            this._mainTitlesPanel.Controls.Add(this._timestampCheckBox, 1, 0);
            this._mainTitlesPanel.Controls.Add(this._cameraIdLabel, 0, 1);
            this._mainTitlesPanel.Controls.Add(this._cameraIdCheckBox, 1, 1);
            this._mainTitlesPanel.Controls.Add(this._cameraNameLabel, 0, 2);
            this._mainTitlesPanel.Controls.Add(this._cameraNameCheckBox, 1, 2);
            this._mainTitlesPanel.Controls.Add(this._locationLabel, 0, 3);
            this._mainTitlesPanel.Controls.Add(this._locationCheckBox, 1, 3);
            this._mainTitlesPanel.Controls.Add(this._authorLabel, 0, 4);
            this._mainTitlesPanel.Controls.Add(this._authorCheckBox, 1, 4);
            this._mainTitlesPanel.Controls.Add(this._bookmarkLabel, 0, 5);
            this._mainTitlesPanel.Controls.Add(this._bookmarkCheckBox, 1, 5);
            this._mainTitlesPanel.Controls.Add(this._textFont, 0, 6);
            this._mainTitlesPanel.Controls.Add(this._fontButton, 1, 6);
            this._mainTitlesPanel.Controls.Add(this._textColor, 0, 7);
            this._mainTitlesPanel.Controls.Add(this._colorButton, 1, 7);
            this._mainTitlesPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22F));
            this._mainTitlesPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22F));
            this._mainTitlesPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22F));
            this._mainTitlesPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22F));
            this._mainTitlesPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22F));
            this._mainTitlesPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22F));
            this._mainTitlesPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22F));
            this._mainTitlesPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22F));
            this._mainTitlesPanel.Location = new Point(0, 22);
            this._mainTitlesPanel.Name = "_mainTitlesPanel";
            this._mainTitlesPanel.RowCount = 8;
            this._mainTitlesPanel.TabIndex = 38;
            this._mainTitlesPanel.Padding = new Padding(0);
            this._mainTitlesPanel.Margin = new Padding(0);
            this._mainTitlesPanel.Dock = DockStyle.Fill;
            // 
            // _timestampCheckBox
            // 
            this._timestampCheckBox.Dock = DockStyle.Fill;
            this._timestampCheckBox.Name = "_timestampCheckBox";
            this._timestampCheckBox.Padding = new Padding(0, 0, 4, 0);
            this._timestampCheckBox.TabIndex = 0;
            this._timestampCheckBox.UseVisualStyleBackColor = true;
            // 
            // _cameraIdCheckBox
            // 
            this._cameraIdCheckBox.Dock = DockStyle.Fill;
            this._cameraIdCheckBox.Name = "_cameraIdCheckBox";
            this._cameraIdCheckBox.Padding = new Padding(0, 0, 4, 0);
            this._cameraIdCheckBox.TabIndex = 0;
            this._cameraIdCheckBox.UseVisualStyleBackColor = true;
            // 
            // _cameraNameCheckBox
            // 
            this._cameraNameCheckBox.Dock = DockStyle.Fill;
            this._cameraNameCheckBox.Name = "_cameraNameCheckBox";
            this._cameraNameCheckBox.Padding = new Padding(0, 0, 4, 0);
            this._cameraNameCheckBox.TabIndex = 0;
            this._cameraNameCheckBox.UseVisualStyleBackColor = true;
            // 
            // _locationCheckBox
            // 
            this._locationCheckBox.Dock = DockStyle.Fill;
            this._locationCheckBox.Name = "_locationCheckBox";
            this._locationCheckBox.Padding = new Padding(0, 0, 4, 0);
            this._locationCheckBox.TabIndex = 0;
            this._locationCheckBox.UseVisualStyleBackColor = true;
            // 
            // _authorCheckBox
            // 
            this._authorCheckBox.Dock = DockStyle.Fill;
            this._authorCheckBox.Name = "_authorCheckBox";
            this._authorCheckBox.Padding = new Padding(0, 0, 4, 0);
            this._authorCheckBox.TabIndex = 0;
            this._authorCheckBox.UseVisualStyleBackColor = true;
            // 
            // _bookmarkCheckBox
            // 
            this._bookmarkCheckBox.Dock = DockStyle.Fill;
            this._bookmarkCheckBox.Name = "_bookmarkCheckBox";
            this._bookmarkCheckBox.Padding = new Padding(0, 0, 4, 0);
            this._bookmarkCheckBox.TabIndex = 0;
            this._bookmarkCheckBox.UseVisualStyleBackColor = true;
            // 
            // _timestampLabel
            // 
            this._timestampLabel.Name = "_timestampLabel";
            this._timestampLabel.Name = "<timestampLabel>";
            this._timestampLabel.TextAlign = ContentAlignment.MiddleRight;
            this._timestampLabel.Dock = DockStyle.Fill;
            this._timestampLabel.Padding = new Padding(0, 0, 4, 0);
            this._timestampLabel.Margin = new Padding(0);
            // 
            // _cameraIdLabel
            // 
            this._cameraIdLabel.Name = "_cameraIdLabel";
            this._cameraIdLabel.Text = "<cameraIdLabel>";
            this._cameraIdLabel.TextAlign = ContentAlignment.MiddleRight;
            this._cameraIdLabel.Dock = DockStyle.Fill;
            this._cameraIdLabel.Padding = new Padding(0, 0, 4, 0);
            this._cameraIdLabel.Margin = new Padding(0);
            // 
            // _cameraNameLabel
            // 
            this._cameraNameLabel.Name = "_cameraNameLabel";
            this._cameraNameLabel.Text = "<cameraNameLabel>";
            this._cameraNameLabel.TextAlign = ContentAlignment.MiddleRight;
            this._cameraNameLabel.Dock = DockStyle.Fill;
            this._cameraNameLabel.Padding = new Padding(0, 0, 4, 0);
            this._cameraNameLabel.Margin = new Padding(0);
            // 
            // _locationLabel
            // 
            this._locationLabel.Name = "_locationLabel";
            this._locationLabel.Text = "<locationLabel>";
            this._locationLabel.TextAlign = ContentAlignment.MiddleRight;
            this._locationLabel.Dock = DockStyle.Fill;
            this._locationLabel.Padding = new Padding(0, 0, 4, 0);
            this._locationLabel.Margin = new Padding(0);
            // 
            // _authorLabel
            // 
            this._authorLabel.Name = "_authorLabel";
            this._authorLabel.Text = "<authorLabel>";
            this._authorLabel.TextAlign = ContentAlignment.MiddleRight;
            this._authorLabel.Dock = DockStyle.Fill;
            this._authorLabel.Padding = new Padding(0, 0, 4, 0);
            this._authorLabel.Margin = new Padding(0);
            // 
            // _bookmarkLabel
            // 
            this._bookmarkLabel.Name = "_bookmarkLabel";
            this._bookmarkLabel.Text = "<bookmarkLabel>";
            this._bookmarkLabel.TextAlign = ContentAlignment.MiddleRight;
            this._bookmarkLabel.Dock = DockStyle.Fill;
            this._bookmarkLabel.Padding = new Padding(0, 0, 4, 0);
            this._bookmarkLabel.Margin = new Padding(0);
            // 
            // _textFont
            // 
            this._textFont.Dock = DockStyle.Fill;
            this._textFont.Name = "_textFont";
            this._textFont.TabIndex = 2;
            this._textFont.Text = "<Font>";
            this._textFont.TextAlign = ContentAlignment.MiddleRight;
            this._textFont.Padding = new Padding(0, 0, 4, 0);
            this._textFont.Margin = new Padding(0);
            // 
            // _fontButton
            // 
            this._fontButton.Margin = new Padding(1, 0, 0, 0);
            this._fontButton.Name = "_fontButton";
            this._fontButton.Size = new Size(27, 20);
            this._fontButton.TabIndex = 1;
            this._fontButton.Text = "...";
            this._fontButton.UseVisualStyleBackColor = true;
            this._fontButton.Click += new System.EventHandler(this.fontButton_Click);
            // 
            // _textColor
            // 
            this._textColor.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this._textColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._textColor.Name = "_textColor";
            this._textColor.Size = new Size(32, 15);
            this._textColor.TabIndex = 8;
            this._textColor.TabStop = false;
            this._textColor.Margin = new Padding(0, 3, 2, 3);
            // 
            // _colorButton
            // 
            this._colorButton.Margin = new Padding(1, 0, 0, 0);
            this._colorButton.Name = "_colorButton";
            this._colorButton.Size = new Size(27, 20);
            this._colorButton.TabIndex = 2;
            this._colorButton.Text = "...";
            this._colorButton.UseVisualStyleBackColor = true;
            this._colorButton.Click += new System.EventHandler(this.colorButton_Click);
            // 
            // _eventSourceTitlesCategoryLabel
            // 
            this._eventSourceTitlesCategoryLabel.Dock = DockStyle.Top;
            this._eventSourceTitlesCategoryLabel.Gradient = LinearGradientMode.ForwardDiagonal;
            this._eventSourceTitlesCategoryLabel.Margin = new Padding(0);
            this._eventSourceTitlesCategoryLabel.Name = "_exportingSnapshotCategoryLabel";
            this._eventSourceTitlesCategoryLabel.ShowGradient = true;
            this._eventSourceTitlesCategoryLabel.Height = 22;
            this._eventSourceTitlesCategoryLabel.TabIndex = 16;
            this._eventSourceTitlesCategoryLabel.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // _eventSourceTitlesPanel
            // 
            this._eventSourceTitlesPanel.AutoSize = true;
            this._eventSourceTitlesPanel.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;
            this._eventSourceTitlesPanel.ColumnCount = 2;
            this._eventSourceTitlesPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this._eventSourceTitlesPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this._eventSourceTitlesPanel.Controls.Add(this._addEventSourceTitlesLabel, 0, 0);
            this._eventSourceTitlesPanel.Controls.Add(this._addEventSourceTitlesCheckBox, 1, 0);
            this._eventSourceTitlesPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 22F));
            this._eventSourceTitlesPanel.Location = new Point(0, 22);
            this._eventSourceTitlesPanel.Name = "_eventSourceTitlesPanel";
            this._eventSourceTitlesPanel.RowCount = 1;
            this._eventSourceTitlesPanel.TabIndex = 38;
            this._eventSourceTitlesPanel.Padding = new Padding(0);
            this._eventSourceTitlesPanel.Margin = new Padding(0);
            this._eventSourceTitlesPanel.Dock = DockStyle.Fill;
            // 
            // _addEventSourceTitlesLabel
            // 
            this._addEventSourceTitlesLabel.Name = "_addEventSourceTitlesLabel";
            this._addEventSourceTitlesLabel.TextAlign = ContentAlignment.MiddleRight;
            this._addEventSourceTitlesLabel.Dock = DockStyle.Fill;
            this._addEventSourceTitlesLabel.Padding = new Padding(0, 0, 4, 0);
            this._addEventSourceTitlesLabel.Margin = new Padding(0);
            // 
            // _addEventSourceTitlesCheckBox
            // 
            this._addEventSourceTitlesCheckBox.Dock = DockStyle.Fill;
            this._addEventSourceTitlesCheckBox.Name = "_addEventSourceTitlesCheckBox";
            this._addEventSourceTitlesCheckBox.Padding = new Padding(0, 0, 4, 0);
            this._addEventSourceTitlesCheckBox.TabIndex = 0;
            this._addEventSourceTitlesCheckBox.UseVisualStyleBackColor = true;
            // 
            // _mainPanel
            // 
            this._mainPanel.AutoSize = true;
            this._mainPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._mainPanel.ColumnCount = 1;
            this._mainPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this._mainPanel.RowCount = 8;
            this._mainPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            this._mainPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            this._mainPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            this._mainPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            this._mainPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            this._mainPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            this._mainPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            this._mainPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            this._mainPanel.Padding = new Padding(0);
            this._mainPanel.Margin = new Padding(0);
            this._mainPanel.Controls.Add(this._exportingSnapshotCategoryLabel, 0, 0);
            this._mainPanel.Controls.Add(this._snapshotPathPanel, 0, 1);
            this._mainPanel.Controls.Add(this._formatSettingsCategoryLabel, 0, 2);
            this._mainPanel.Controls.Add(this._formatSettingsPanel, 0, 3);
            this._mainPanel.Controls.Add(this._mainTitlesCategoryLabel, 0, 4);
            this._mainPanel.Controls.Add(this._mainTitlesPanel, 0, 5);
            this._mainPanel.Controls.Add(this._eventSourceTitlesCategoryLabel, 0, 6);
            this._mainPanel.Controls.Add(this._eventSourceTitlesPanel, 0, 7);
            this._mainPanel.Location = new Point(0, 0);
            this._mainPanel.Name = "_mainPanel";
            this._mainPanel.Dock = DockStyle.Fill;
            this._mainPanel.TabIndex = 0;
            this._mainPanel.BackColor = Color.Blue;
            // 
            // QuickExportSettingsEditor
            // 
            this.AutoSize = true;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            this.Controls.Add(this._mainPanel);
            this.Margin = new Padding(0);
            this.Name = "QuickExportSettingsEditor";
            this._snapshotPathPanel.ResumeLayout(false);
            this._snapshotPathPanel.PerformLayout();
            ((ISupportInitialize)this._textColor).EndInit();
            this._formatSettingsPanel.ResumeLayout(false);
            this._mainTitlesPanel.ResumeLayout(false);
            this._eventSourceTitlesPanel.ResumeLayout(false);
            this._mainPanel.ResumeLayout(false);
            ((ISupportInitialize)this).EndInit();
            this.ResumeLayout(false);
        }
    }
}
