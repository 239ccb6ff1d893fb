/*
 * A settings editor for the PDF export template and the watermark. It has two areas: a left column
 * of table layouts with path boxes, a layout combo box, font and color pickers and percent
 * up-downs, and, to its right, a preview panel that grows with the control and follows the chosen
 * page layout. The public properties read and write the child controls directly. Each control
 * event handler calls OnPropertyChanged with a property name, and that is how edits are reported
 * to the owner. The browse buttons reject image files over one megabyte. A picked font is kept
 * only if a platform-specific helper returns its font file bytes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using DRAREREX.Framework.Utility.Portability;
using DRAREREX.Framework.BaseUtils.Logging;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog
{
    public sealed class CommonExportSettingsEditor : BaseGeneralSettingsEditor
    {
        /// <summary>
        /// Built once per process from a single entry that maps the image-file filter name to the
        /// watermark extensions; both browse dialogs share it.
        /// </summary>
        private static readonly string _supportedFilesFilter = Framework.Utility.FileFilterHelper.GetFilesFilter(
            new Dictionary<String, String[]> { { LocalizableResources.StringResources.FilterName_ImageFile, Framework.Utility.FileSystemConsts.WATERMARK_FILE_EXTENSIONS } });

        /// <summary>
        /// Max allowed file size for PDF background and Watermark images in MB
        /// </summary>
        private const Int32 MAX_IMAGE_FILE_SIZE_MB = 1;
        /// <summary>
        /// 0x00100000 is 1,048,576 bytes, the byte form of MAX_IMAGE_FILE_SIZE_MB, which itself
        /// appears only in the warning text.
        /// </summary>
        private const Int64 MAX_IMAGE_FILE_SIZE_BYTE = 0x00100000;
        /// <summary>
        /// Suffix put beside the opacity and each border up-down by setupControls.
        /// </summary>
        private const String PERCENT_SIGN = "%";

        /// <summary>
        /// Hosts the primitive editor whose image, comment and timestamp areas back the
        /// Pdf*Position properties; its drag event is wired in the constructor.
        /// </summary>
        private readonly ExportPreviewPanel _panel;
        /// <summary>
        /// Stays null until the constructor creates it, while InitializeComponent can already
        /// resize the control; OnSizeChanged checks for this.
        /// </summary>
        private readonly WidgetHolder _preview;
        /// <summary>
        /// Backing field of PdfTextFont; null means the label shows the default font description.
        /// </summary>
        private Font _font;

        private IContainer components;
        private NonFlickerTableLayoutPanel _leftPanel;
        private NonFlickerTableLayoutPanel _pdfLayoutPanel;
        private NonFlickerTableLayoutPanel _watermarkLayoutPanel;
        private NonFlickerTableLayoutPanel _watermarkPathPanel;
        private NonFlickerTableLayoutPanel _pdfBackgroundPathPanel;
        private NonFlickerTableLayoutPanel _opacityPanel;
        private NonFlickerTableLayoutPanel _leftBorderPanel;
        private NonFlickerTableLayoutPanel _topBorderPanel;
        private NonFlickerTableLayoutPanel _rightBorderPanel;
        private NonFlickerTableLayoutPanel _bottomBorderPanel;
        private Label _pdfBackgroundPathLabel;
        private Label _watermarkPathLabel;
        private Label _watermarkOpacityLabel;
        private Label _watermarkBorderLeftLabel;
        private Label _watermarkBorderRightLabel;
        private Label _watermarkBorderTopLabel;
        private Label _watermarkBorderBottomLabel;
        private Label _opacityPercentLabel;
        private Label _leftBorderPercentLabel;
        private Label _topBorderPercentLabel;
        private Label _rightBorderPercentLabel;
        private Label _bottomBorderPercentLabel;
        private Label _pdfLayoutLabel;
        private Label _pdfFontLabel;
        private HeaderLabel3D _watermarkSettingsLabel;
        private HeaderLabel3D _pdfLabel;
        private ComboBox _pdfLayoutCombobox;
        private System.Windows.Forms.TextBox _watermarkPathTextBox;
        private System.Windows.Forms.TextBox _pdfBackgroundPathTextBox;
        private NumericUpDown _watermarkOpacity;
        private NumericUpDown _watermarkBorderTop;
        private NumericUpDown _watermarkBorderBottom;
        private NumericUpDown _watermarkBorderLeft;
        private NumericUpDown _watermarkBorderRight;
        private Button.ThemeableButton _pdfColorButton;
        private Button.ThemeableButton _pdfFontButton;
        private Button.ThemeableButton _pdfBackgroundPathButton;
        private Button.ThemeableButton _watermarkPathButton;
        private PictureBox _pdfColorPictureBox;

        public CommonExportSettingsEditor()
        {
            // Child controls must exist before the preview is placed next to them and before
            // setupControls sets their texts, fonts and row styles.
            InitializeComponent();
            _panel = new ExportPreviewPanel();
            // Any area drag in the preview is reported as the single name "PdfArea" through
            // pdfAreaDragged.
            _panel.ExportPreviewPrimitiveEditor.AreaDragged += pdfAreaDragged;
            _preview = new WidgetHolder(_panel, null);
            // x = 565 places the preview to the right of the settings column; calcPreviewSize
            // measures the free width from this left edge.
            _preview.Location = new Point(565, 0);
            Controls.Add(_preview);
            setupControls();
            // Runs last so the appearance reaches every control, the preview included.
            WinFormControlAppearanceSetter.SetAppearance(this);
        }

        /// <summary>
        /// Puts localized texts on the labels, gives the row labels a shared font, and rebuilds the
        /// row styles of both grids so their fixed rows grow for Korean text.
        /// </summary>
        private void setupControls()
        {
            AssignText(_pdfLabel, LocalizableResources.StringResources.ExportSettingsEditor_PDFLabel);
            AssignText(_pdfLayoutLabel, LocalizableResources.StringResources.ExportSettingsEditor_PDFLayout);
            AssignText(_pdfBackgroundPathLabel, LocalizableResources.StringResources.ExportSettingsEditor_PDFBackgroundPath);
            AssignText(_watermarkSettingsLabel, LocalizableResources.StringResources.ExportSettingsEditor_WatermarkSettings);
            AssignText(_watermarkPathLabel, LocalizableResources.StringResources.ExportSettingsEditor_WatermarkPath);
            AssignText(_watermarkOpacityLabel, LocalizableResources.StringResources.ExportSettingsEditor_WatermarkOpacity);
            AssignText(_watermarkBorderTopLabel, LocalizableResources.StringResources.ExportSettingsEditor_WatermarkBorderTop);
            AssignText(_watermarkBorderLeftLabel, LocalizableResources.StringResources.ExportSettingsEditor_WatermarkBorderLeft);
            AssignText(_watermarkBorderRightLabel, LocalizableResources.StringResources.ExportSettingsEditor_WatermarkBorderRight);
            AssignText(_watermarkBorderBottomLabel, LocalizableResources.StringResources.ExportSettingsEditor_WatermarkBorderBottom);
            AssignText(_leftBorderPercentLabel, PERCENT_SIGN);
            AssignText(_opacityPercentLabel, PERCENT_SIGN);
            AssignText(_topBorderPercentLabel, PERCENT_SIGN);
            AssignText(_bottomBorderPercentLabel, PERCENT_SIGN);
            AssignText(_rightBorderPercentLabel, PERCENT_SIGN);

            // One font instance is shared by the seven row labels; the PDF font label is left out
            // because PdfTextFont manages its font.
            var labelFont = Framework.UI.GraphicControls.FontFactory.MakeShortSpaceFont(9.75f, FontStyle.Regular, GraphicsUnit.Point);
            _pdfLayoutLabel.Font = labelFont;
            _watermarkPathLabel.Font = labelFont;
            _watermarkOpacityLabel.Font = labelFont;
            _watermarkBorderTopLabel.Font = labelFont;
            _watermarkBorderLeftLabel.Font = labelFont;
            _watermarkBorderRightLabel.Font = labelFont;
            _watermarkBorderBottomLabel.Font = labelFont;

            var isKorean = Framework.BaseUtils.GlobalizationUtils.IsKorean();
            // 21 pixels per row, or 26 when the UI language is Korean.
            var rowHeight = 21 + (isKorean ? 5 : 0);

            // Header row auto-sized, then four fixed rows for background path, layout, font and
            // color; this matches RowCount = 5 set in InitializeComponent.
            _pdfLayoutPanel.RowStyles.Clear();
            _pdfLayoutPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            _pdfLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, rowHeight));
            _pdfLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, rowHeight));
            _pdfLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, rowHeight));
            _pdfLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, rowHeight));

            // Header row plus six fixed rows for path, opacity and the four borders, matching
            // RowCount = 7.
            _watermarkLayoutPanel.RowStyles.Clear();
            _watermarkLayoutPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            _watermarkLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, rowHeight));
            _watermarkLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, rowHeight));
            _watermarkLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, rowHeight));
            _watermarkLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, rowHeight));
            _watermarkLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, rowHeight));
            _watermarkLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, rowHeight));

            // To prevent the panel shrink to zero size when used in GeneralConfigurationControl
            _leftPanel.MinimumSize = new Size(SETTING_PANEL_DEFAULT_WIDTH, 0);
            // To prevent the panel replacing other components to other tab pages
            MinimumSize = new Size(1200, 0);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            // InitializeComponent sets Height = 800 before the constructor assigns _preview, so an
            // early resize must not reach calcPreviewSize.
            if (_preview == null)
            {
                return;
            }
            calcPreviewSize();
        }

        /// <summary>
        /// Fits the largest 4:3 page into the space right of _preview.Left minus a 10 pixel margin.
        /// Example: Width 1200, Left 565, Height 800 gives max 625 × 790. Album wants 790 × 4/3 =
        /// 1053 wide, which does not fit, so the size becomes 625 × 468. Portrait wants 790 / (4/3)
        /// = 592 wide, which fits, so the size becomes 592 × 790.
        /// </summary>
        private void calcPreviewSize()
        {
            float pageRatio = 4f / 3f;

            int maxPreviewWidth = Width - _preview.Left - 10;
            int maxPreviewHeight = Height - 10;

            // With no combo selection the index is -1, which is not Album, so the portrait branch
            // is used.
            if (PdfLayout == Utility.EPdfLayout.Album)
            {
                _preview.Size = (int)(maxPreviewHeight * pageRatio) < maxPreviewWidth
                    ? new Size((int)(maxPreviewHeight * pageRatio), maxPreviewHeight)
                    : new Size(maxPreviewWidth, (int)(maxPreviewWidth / pageRatio));
            }
            else
            {
                _preview.Size = (int)(maxPreviewHeight / pageRatio) < maxPreviewWidth
                    ? new Size((int)(maxPreviewHeight / pageRatio), maxPreviewHeight)
                    : new Size(maxPreviewWidth, (int)(maxPreviewWidth * pageRatio));
            }
        }

        /// <summary>
        /// Assigning the text box also runs pathToPdfImageTextBox_TextChanged when the text
        /// changes, which loads the image and reports "PathToPdfImage" as well.
        /// </summary>
        public String PathToPdfImage
        {
            get { return _pdfBackgroundPathTextBox.Text; }
            set
            {
                _pdfBackgroundPathTextBox.Text = value;
                _panel.LoadImage(_pdfBackgroundPathTextBox.Text);
            }
        }

        /// <summary>
        /// The three position properties pass straight through to the preview editor; drags inside
        /// the preview change them and report only "PdfArea".
        /// </summary>
        public RectangleF PdfSnapshotPosition
        {
            get
            {
                return _panel.ExportPreviewPrimitiveEditor.ImageArea;
            }
            set
            {
                _panel.ExportPreviewPrimitiveEditor.ImageArea = value;
            }
        }

        public RectangleF PdfCommentPosition
        {
            get
            {
                return _panel.ExportPreviewPrimitiveEditor.CommentArea;
            }
            set
            {
                _panel.ExportPreviewPrimitiveEditor.CommentArea = value;
            }
        }

        public RectangleF PdfTimestampPosition
        {
            get
            {
                return _panel.ExportPreviewPrimitiveEditor.TimestampArea;
            }
            set
            {
                _panel.ExportPreviewPrimitiveEditor.TimestampArea = value;
            }
        }

        /// <summary>
        /// The getter casts the selected index, so item order must follow the enum: index 0 is
        /// portrait and index 1 is album. The setter adds the items on first use. Selecting an
        /// index runs pdfLayoutCombobox_SelectedIndexChanged, which reports the change and resizes
        /// the preview. Read before any set, the value is -1 cast to the enum.
        /// </summary>
        public Utility.EPdfLayout PdfLayout
        {
            get { return (Utility.EPdfLayout)_pdfLayoutCombobox.SelectedIndex; }
            set
            {
                if (_pdfLayoutCombobox.Items.Count == 0)
                {
                    _pdfLayoutCombobox.Items.AddRange(new object[]
                    {
                        LocalizableResources.StringResources.ExportSettingsEditor_PDFPortrait,
                        LocalizableResources.StringResources.ExportSettingsEditor_PDFAlbum
                    });
                }
                _pdfLayoutCombobox.SelectedIndex = (Int32)value;
            }
        }

        /// <summary>
        /// A non-null font sets the label to that family at 8 points, with text such as "Arial,
        /// 12". Null shows the default description, or an empty one if that resource is null, and
        /// leaves the label's last font in place. PdfFontData and PdfFontIndex are not touched
        /// here.
        /// </summary>
        public Font PdfTextFont
        {
            get { return _font; }
            set
            {
                _font = value;
                String fontDescription = LocalizableResources.StringResources.ExportSettingsEditor_PDFTextFontDefault ?? "";
                if (value != null)
                {
                    _pdfFontLabel.Font = new Font(value.FontFamily, 8);
                    fontDescription = String.Format("{0}, {1}", value.FontFamily.Name, value.Size);
                }

                _pdfFontLabel.Text = LocalizableResources.StringResources.ExportSettingsEditor_PDFTextFont + ": " + fontDescription;
            }
        }

        /// <summary>
        /// Assigned together with PdfTextFont only in pdfFontButton_Click; callers that set the
        /// font directly must supply the matching data and index themselves.
        /// </summary>
        public Byte[] PdfFontData { get; set; }

        public Int32 PdfFontIndex { get; set; }

        /// <summary>
        /// The color is stored only as the swatch background and is copied to the font label so the
        /// sample text shows it.
        /// </summary>
        public Color PdfTextColor
        {
            get { return _pdfColorPictureBox.BackColor; }
            set
            {
                _pdfColorPictureBox.BackColor = value;
                _pdfFontLabel.ForeColor = value;
            }
        }

        public String WatermarkPath
        {
            get
            {
                return _watermarkPathTextBox.Text;
            }
            set
            {
                _watermarkPathTextBox.Text = value;
            }
        }

        /// <summary>
        /// NumericUpDown.Value throws ArgumentOutOfRangeException outside Minimum..Maximum, here
        /// 0..100 for opacity and every border. The getter truncates the decimal to an integer.
        /// </summary>
        public Int32 WatermarkOpacity
        {
            get
            {
                return (Int32)_watermarkOpacity.Value;
            }
            set
            {
                _watermarkOpacity.Value = value;
            }
        }

        public Int32 WatermarkBorderTop
        {
            get
            {
                return (Int32)_watermarkBorderTop.Value;
            }
            set
            {
                _watermarkBorderTop.Value = value;
            }
        }

        public Int32 WatermarkBorderRight
        {
            get
            {
                return (Int32)_watermarkBorderRight.Value;
            }
            set
            {
                _watermarkBorderRight.Value = value;
            }
        }

        public Int32 WatermarkBorderBottom
        {
            get
            {
                return (Int32)_watermarkBorderBottom.Value;
            }
            set
            {
                _watermarkBorderBottom.Value = value;
            }
        }

        public Int32 WatermarkBorderLeft
        {
            get
            {
                return (Int32)_watermarkBorderLeft.Value;
            }
            set
            {
                _watermarkBorderLeft.Value = value;
            }
        }

        /// <summary>
        /// Runs both for user picks and for the PdfLayout setter, so the preview shape follows
        /// every layout change.
        /// </summary>
        private void pdfLayoutCombobox_SelectedIndexChanged(object sender, EventArgs e)
        {
            OnPropertyChanged("PdfLayout");
            calcPreviewSize();
        }

        /// <summary>
        /// The dialog opens on the current path. If the chosen file is over the size limit, a
        /// warning is shown and the old path stays. Otherwise the path is set, which reloads the
        /// image.
        /// </summary>
        private void pdfImageDirectoryButton_Click(object sender, EventArgs e)
        {
            var dialog = new OpenFileDialog
            {
                FileName = PathToPdfImage,
                CheckFileExists = true,
                Filter = _supportedFilesFilter
            };

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                if (!checkImageFileSize(dialog.FileName))
                {
                    return;
                }
                PathToPdfImage = dialog.FileName;
                OnPropertyChanged("PathToPdfImage");
            }
        }

        /// <summary>
        /// A single name covers the snapshot, comment and timestamp areas; listeners must reread
        /// all three.
        /// </summary>
        private void pdfAreaDragged(object sender, EventArgs e)
        {
            OnPropertyChanged("PdfArea");
        }

        /// <summary>
        /// Reports every keystroke and reloads the preview image from the typed path.
        /// </summary>
        private void pathToPdfImageTextBox_TextChanged(object sender, EventArgs e)
        {
            OnPropertyChanged("PathToPdfImage");
            _panel.LoadImage(_pdfBackgroundPathTextBox.Text);
        }

        private void watermarkOpacity_ValueChanged(object sender, EventArgs e)
        {
            OnPropertyChanged("WatermarkOpacity");
        }

        private void watermarkBorderTop_ValueChanged(object sender, EventArgs e)
        {
            OnPropertyChanged("WatermarkBorderTop");
        }

        private void watermarkBorderBottom_ValueChanged(object sender, EventArgs e)
        {
            OnPropertyChanged("WatermarkBorderBottom");
        }

        private void watermarkBorderLeft_ValueChanged(object sender, EventArgs e)
        {
            OnPropertyChanged("WatermarkBorderLeft");
        }

        private void watermarkBorderRight_ValueChanged(object sender, EventArgs e)
        {
            OnPropertyChanged("WatermarkBorderRight");
        }

        /// <summary>
        /// Works like the PDF background browse, but setting WatermarkPath does not load any
        /// preview.
        /// </summary>
        private void watermarkPathButton_Click(object sender, EventArgs e)
        {
            var dialog = new OpenFileDialog
            {
                FileName = WatermarkPath,
                CheckFileExists = true,
                Filter = _supportedFilesFilter
            };

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                if (!checkImageFileSize(dialog.FileName))
                {
                    return;
                }
                WatermarkPath = dialog.FileName;
                OnPropertyChanged("WatermarkPath");
            }
        }

        /// <summary>
        /// Uses a strict greater-than, so a file of exactly 1,048,576 bytes passes. The file exists
        /// because both dialogs set CheckFileExists.
        /// </summary>
        private Boolean checkImageFileSize(String filePath)
        {
            var fileInfo = new FileInfo(filePath);
            if (fileInfo.Length > MAX_IMAGE_FILE_SIZE_BYTE)
            {
                Utility.ExtendedMessageBox.ShowWarning(this, LocalizableResources.StringResources.ExportSettingsEditor_ImageSizeWarningFormat(MAX_IMAGE_FILE_SIZE_MB));
                return false;
            }
            return true;
        }

        /// <summary>
        /// The explicit report in watermarkPathButton_Click comes on top of this one whenever the
        /// path text changes.
        /// </summary>
        private void watermarkPathTextBox_TextChanged(object sender, EventArgs e)
        {
            OnPropertyChanged("WatermarkPath");
        }

        /// <summary>
        /// Opens on the current font, or on the label font when none is set. The font data is
        /// fetched before anything is stored; on failure an error is shown and the previous font,
        /// data and index are kept.
        /// </summary>
        private void pdfFontButton_Click(object sender, EventArgs e)
        {
            var dialog = new FontDialog();
            dialog.Font = PdfTextFont ?? _pdfFontLabel.Font;

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                byte[] fontData;
                int fontIndex;
                if (!TryGetFontData(dialog.Font, out fontData, out fontIndex))
                {
                    Utility.ExtendedMessageBox.ShowError(this, LocalizableResources.StringResources.ExportSettingsEditor_GetFontDataFailed);
                    return;
                }

                // The font, its file bytes and its face index are stored together so they stay
                // consistent for export.
                PdfTextFont = dialog.Font;
                PdfFontData = fontData;
                PdfFontIndex = fontIndex;

                OnPropertyChanged("PdfTextFont");
            }
        }

        private void pdfColorButton_Click(object sender, EventArgs e)
        {
            var dialog = new ColorDialog();
            // Opens on the swatch's current color; cancelling leaves everything unchanged.
            dialog.Color = PdfTextColor;

            if (dialog.ShowDialog() == DialogResult.OK)
            {
                PdfTextColor = dialog.Color;

                OnPropertyChanged("PdfTextColor");
            }
        }

        /// <summary>
        /// Chooses the Linux or Windows helper at run time. The helper's own return value is
        /// ignored, and success means fontData is non-null. A null font returns true with null
        /// data. Any exception is logged and gives false, with fontData and fontIndex left at
        /// whatever the helper had set before failing.
        /// </summary>
        private bool TryGetFontData(Font font, out byte[] fontData, out int fontIndex)
        {
            fontData = null;
            fontIndex = 0;
            try
            {
                if (PortabilityUtils.IsRunUnderUnix)
                    UI.Utility.FontHelper.TryGetLinuxFontData(font, out fontData, out fontIndex);
                else
                    UI.Utility.FontHelper.TryGetWindowsFontData(font, out fontData, out fontIndex);

                if (font != null && fontData == null)
                {
                    Log.Error("There is no PDF Font file for the font with name \"" + font.Name + "\".");
                    return false;
                }

                return true;
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Error while preparing PDF font data.");
            }

            return false;
        }

        /// <summary>
        /// The components container owns the two header labels created with it, so disposing it
        /// releases them.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the control tree with layout suspended: two grids stacked in the left column,
        /// each row pairing a label with an editor or a small panel, and the up-downs set to
        /// 0..100. Opacity and the right and bottom borders start at 100; the left and top borders
        /// start at 0.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            _pdfLayoutPanel = new NonFlickerTableLayoutPanel();
            _leftPanel = new NonFlickerTableLayoutPanel();
            _watermarkLayoutPanel = new NonFlickerTableLayoutPanel();
            _watermarkPathPanel = new NonFlickerTableLayoutPanel();
            _pdfBackgroundPathPanel = new NonFlickerTableLayoutPanel();
            _opacityPanel = new NonFlickerTableLayoutPanel();
            _leftBorderPanel = new NonFlickerTableLayoutPanel();
            _topBorderPanel = new NonFlickerTableLayoutPanel();
            _rightBorderPanel = new NonFlickerTableLayoutPanel();
            _bottomBorderPanel = new NonFlickerTableLayoutPanel();
            _pdfLayoutCombobox = new ComboBox();
            _pdfLabel = new HeaderLabel3D(components);
            _watermarkSettingsLabel = new HeaderLabel3D(components);
            _pdfLayoutLabel = new Label();
            _pdfFontLabel = new Label();
            _watermarkPathLabel = new Label();
            _watermarkOpacityLabel = new Label();
            _watermarkBorderBottomLabel = new Label();
            _watermarkBorderLeftLabel = new Label();
            _watermarkBorderRightLabel = new Label();
            _watermarkBorderTopLabel = new Label();
            _opacityPercentLabel = new Label();
            _leftBorderPercentLabel = new Label();
            _topBorderPercentLabel = new Label();
            _rightBorderPercentLabel = new Label();
            _bottomBorderPercentLabel = new Label();
            _pdfBackgroundPathLabel = new Label();
            _watermarkOpacity = new NumericUpDown();
            _watermarkBorderTop = new NumericUpDown();
            _watermarkBorderBottom = new NumericUpDown();
            _watermarkBorderLeft = new NumericUpDown();
            _watermarkBorderRight = new NumericUpDown();
            _watermarkPathTextBox = new System.Windows.Forms.TextBox();
            _pdfBackgroundPathTextBox = new System.Windows.Forms.TextBox();
            _watermarkPathButton = new Button.ThemeableButton();
            _pdfColorButton = new Button.ThemeableButton();
            _pdfFontButton = new Button.ThemeableButton();
            _pdfBackgroundPathButton = new Button.ThemeableButton();
            _pdfColorPictureBox = new PictureBox();
            _watermarkPathPanel.SuspendLayout();
            _pdfLayoutPanel.SuspendLayout();
            _pdfBackgroundPathPanel.SuspendLayout();
            _opacityPanel.SuspendLayout();
            _leftBorderPanel.SuspendLayout();
            _topBorderPanel.SuspendLayout();
            _rightBorderPanel.SuspendLayout();
            _bottomBorderPanel.SuspendLayout();
            _leftPanel.SuspendLayout();
            ((ISupportInitialize)this).BeginInit();
            SuspendLayout();
            //
            // _pdfLayoutPanel
            //
            _pdfLayoutPanel.AutoSize = true;
            _pdfLayoutPanel.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;
            _pdfLayoutPanel.ColumnCount = 2;
            _pdfLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            _pdfLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            _pdfLayoutPanel.Controls.Add(_pdfColorButton, 1, 4);
            _pdfLayoutPanel.Controls.Add(_pdfColorPictureBox, 0, 4);
            _pdfLayoutPanel.Controls.Add(_pdfFontButton, 1, 3);
            _pdfLayoutPanel.Controls.Add(_pdfFontLabel, 0, 3);
            _pdfLayoutPanel.Controls.Add(_pdfLayoutCombobox, 1, 2);
            _pdfLayoutPanel.Controls.Add(_pdfLayoutLabel, 0, 2);
            _pdfLayoutPanel.Controls.Add(_pdfBackgroundPathPanel, 1, 1);
            _pdfLayoutPanel.Controls.Add(_pdfBackgroundPathLabel, 0, 1);
            _pdfLayoutPanel.Controls.Add(_pdfLabel, 0, 0);
            _pdfLayoutPanel.Name = "_pdfLayoutPanel";
            _pdfLayoutPanel.RowCount = 5;
            _pdfLayoutPanel.TabIndex = 1;
            _pdfLayoutPanel.Margin = new Padding(0);
            _pdfLayoutPanel.Padding = new Padding(0);
            _pdfLayoutPanel.Dock = DockStyle.Fill;
            _pdfLayoutPanel.SetColumnSpan(_pdfLabel, 2);
            //
            // _pdfLayoutCombobox
            //
            _pdfLayoutCombobox.Dock = DockStyle.Fill;
            _pdfLayoutCombobox.DropDownStyle = ComboBoxStyle.DropDownList;
            _pdfLayoutCombobox.FlatStyle = FlatStyle.Flat;
            _pdfLayoutCombobox.FormattingEnabled = true;
            _pdfLayoutCombobox.Margin = new Padding(0);
            _pdfLayoutCombobox.Name = "_pdfLayoutCombobox";
            _pdfLayoutCombobox.TabIndex = 1;
            _pdfLayoutCombobox.SelectedIndexChanged += pdfLayoutCombobox_SelectedIndexChanged;
            //
            // _pdfLayoutLabel
            //
            _pdfLayoutLabel.Dock = DockStyle.Fill;
            _pdfLayoutLabel.Name = "_pdfLayoutLabel";
            _pdfLayoutLabel.TabIndex = 9;
            _pdfLayoutLabel.Text = "<Layout>";
            _pdfLayoutLabel.TextAlign = ContentAlignment.MiddleRight;
            //
            // _pdfLabel
            //
            _pdfLabel.Dock = DockStyle.Top;
            _pdfLabel.Gradient = LinearGradientMode.ForwardDiagonal;
            _pdfLabel.Margin = new Padding(0);
            _pdfLabel.Name = "_pdfLabel";
            _pdfLabel.ShowGradient = true;
            _pdfLabel.Height = 22;
            _pdfLabel.TabIndex = 37;
            _pdfLabel.Text = "[PDF template]";
            _pdfLabel.TextAlign = ContentAlignment.MiddleCenter;
            //
            // _pdfFontLabel
            //
            _pdfFontLabel.AutoSize = true;
            _pdfFontLabel.Dock = DockStyle.Fill;
            _pdfFontLabel.Name = "_pdfFontLabel";
            _pdfFontLabel.TabIndex = 2;
            _pdfFontLabel.Text = "<Font>";
            _pdfFontLabel.TextAlign = ContentAlignment.MiddleRight;
            //
            // _pdfFontButton
            //
            _pdfFontButton.Margin = new Padding(1, 0, 0, 0);
            _pdfFontButton.Name = "_pdfFontButton";
            _pdfFontButton.Size = new Size(27, 20);
            _pdfFontButton.TabIndex = 2;
            _pdfFontButton.Text = "...";
            _pdfFontButton.UseVisualStyleBackColor = true;
            _pdfFontButton.Click += pdfFontButton_Click;
            //
            // _pdfColorPictureBox
            //
            _pdfColorPictureBox.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            _pdfColorPictureBox.BorderStyle = BorderStyle.FixedSingle;
            _pdfColorPictureBox.Name = "_pdfColorPictureBox";
            _pdfColorPictureBox.Size = new Size(32, 15);
            _pdfColorPictureBox.TabIndex = 8;
            _pdfColorPictureBox.TabStop = false;
            //
            // _pdfColorButton
            //
            _pdfColorButton.Margin = new Padding(1, 0, 0, 0);
            _pdfColorButton.Name = "_pdfColorButton";
            _pdfColorButton.Size = new Size(27, 20);
            _pdfColorButton.TabIndex = 3;
            _pdfColorButton.Text = "...";
            _pdfColorButton.UseVisualStyleBackColor = true;
            _pdfColorButton.Click += pdfColorButton_Click;
            //
            // _leftPanel
            //
            _leftPanel.AutoSize = true;
            _leftPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _leftPanel.BorderStyle = BorderStyle.FixedSingle;
            _leftPanel.ColumnCount = 1;
            _leftPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _leftPanel.RowCount = 2;
            _leftPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            _leftPanel.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            _leftPanel.Padding = new Padding(0);
            _leftPanel.Margin = new Padding(0);
            _leftPanel.Controls.Add(_pdfLayoutPanel, 0, 0);
            _leftPanel.Controls.Add(_watermarkLayoutPanel, 0, 1);
            _leftPanel.Name = "_leftPanel";
            _leftPanel.TabIndex = 0;
            //
            // _watermarkSettingsLabel
            //
            _watermarkSettingsLabel.Dock = DockStyle.Top;
            _watermarkSettingsLabel.Gradient = LinearGradientMode.ForwardDiagonal;
            _watermarkSettingsLabel.Margin = new Padding(0);
            _watermarkSettingsLabel.Name = "_watermarkSettingsLabel";
            _watermarkSettingsLabel.ShowGradient = true;
            _watermarkSettingsLabel.Height = 24;
            _watermarkSettingsLabel.TabIndex = 48;
            _watermarkSettingsLabel.Text = "[Watermark settings]";
            _watermarkSettingsLabel.TextAlign = ContentAlignment.MiddleCenter;
            //
            // _watermarkLayoutPanel
            //
            _watermarkLayoutPanel.AutoSize = true;
            _watermarkLayoutPanel.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;
            _watermarkLayoutPanel.ColumnCount = 2;
            _watermarkLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            _watermarkLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            _watermarkLayoutPanel.Controls.Add(_watermarkSettingsLabel, 0, 0);
            _watermarkLayoutPanel.Controls.Add(_watermarkPathLabel, 0, 1);
            _watermarkLayoutPanel.Controls.Add(_watermarkPathPanel, 1, 1);
            _watermarkLayoutPanel.Controls.Add(_watermarkOpacityLabel, 0, 2);
            _watermarkLayoutPanel.Controls.Add(_opacityPanel, 1, 2);
            _watermarkLayoutPanel.Controls.Add(_watermarkBorderLeftLabel, 0, 3);
            _watermarkLayoutPanel.Controls.Add(_leftBorderPanel, 1, 3);
            _watermarkLayoutPanel.Controls.Add(_watermarkBorderTopLabel, 0, 4);
            _watermarkLayoutPanel.Controls.Add(_topBorderPanel, 1, 4);
            _watermarkLayoutPanel.Controls.Add(_watermarkBorderRightLabel, 0, 5);
            _watermarkLayoutPanel.Controls.Add(_rightBorderPanel, 1, 5);
            _watermarkLayoutPanel.Controls.Add(_watermarkBorderBottomLabel, 0, 6);
            _watermarkLayoutPanel.Controls.Add(_bottomBorderPanel, 1, 6);
            _watermarkLayoutPanel.Name = "_watermarkLayoutPanel";
            _watermarkLayoutPanel.RowCount = 7;
            _watermarkLayoutPanel.TabIndex = 2;
            _watermarkLayoutPanel.Margin = new Padding(0);
            _watermarkLayoutPanel.Padding = new Padding(0);
            _watermarkLayoutPanel.Dock = DockStyle.Fill;
            _watermarkLayoutPanel.SetColumnSpan(_watermarkSettingsLabel, 2);
            //
            // _watermarkPathPanel
            //
            _watermarkPathPanel.BackColor = Color.Transparent;
            _watermarkPathPanel.ColumnCount = 2;
            _watermarkPathPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _watermarkPathPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 29F));
            _watermarkPathPanel.Controls.Add(_watermarkPathButton, 1, 0);
            _watermarkPathPanel.Controls.Add(_watermarkPathTextBox, 0, 0);
            _watermarkPathPanel.Dock = DockStyle.Fill;
            _watermarkPathPanel.Margin = new Padding(0);
            _watermarkPathPanel.Name = "_watermarkPathPanel";
            _watermarkPathPanel.RowCount = 1;
            _watermarkPathPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            _watermarkPathPanel.Height = 20;
            _watermarkPathPanel.TabIndex = 0;
            //
            // _watermarkPathLabel
            //
            _watermarkPathLabel.Dock = DockStyle.Fill;
            _watermarkPathLabel.Margin = new Padding(0);
            _watermarkPathLabel.Name = "_watermarkPathLabel";
            _watermarkPathLabel.Padding = new Padding(0, 0, 2, 0);
            _watermarkPathLabel.TabIndex = 51;
            _watermarkPathLabel.Text = "<Watermark path>";
            _watermarkPathLabel.TextAlign = ContentAlignment.MiddleRight;
            //
            // _watermarkOpacityLabel
            //
            _watermarkOpacityLabel.Dock = DockStyle.Fill;
            _watermarkOpacityLabel.Margin = new Padding(0);
            _watermarkOpacityLabel.Name = "_watermarkOpacityLabel";
            _watermarkOpacityLabel.Padding = new Padding(0, 0, 2, 0);
            _watermarkOpacityLabel.TabIndex = 53;
            _watermarkOpacityLabel.Text = "<Watermark opacity>";
            _watermarkOpacityLabel.TextAlign = ContentAlignment.MiddleRight;
            //
            // _watermarkBorderTopLabel
            //
            _watermarkBorderTopLabel.Dock = DockStyle.Fill;
            _watermarkBorderTopLabel.Margin = new Padding(0);
            _watermarkBorderTopLabel.Name = "_watermarkBorderTopLabel";
            _watermarkBorderTopLabel.Padding = new Padding(0, 0, 2, 0);
            _watermarkBorderTopLabel.TabIndex = 53;
            _watermarkBorderTopLabel.Text = "<Watermark border top>";
            _watermarkBorderTopLabel.TextAlign = ContentAlignment.MiddleRight;
            //
            // _watermarkBorderLeftLabel
            //
            _watermarkBorderLeftLabel.Dock = DockStyle.Fill;
            _watermarkBorderLeftLabel.Margin = new Padding(0);
            _watermarkBorderLeftLabel.Name = "_watermarkBorderLeftLabel";
            _watermarkBorderLeftLabel.Padding = new Padding(0, 0, 2, 0);
            _watermarkBorderLeftLabel.TabIndex = 53;
            _watermarkBorderLeftLabel.Text = "<Watermark border left>";
            _watermarkBorderLeftLabel.TextAlign = ContentAlignment.MiddleRight;
            //
            // _watermarkBorderRightLabel
            //
            _watermarkBorderRightLabel.Dock = DockStyle.Fill;
            _watermarkBorderRightLabel.Margin = new Padding(0);
            _watermarkBorderRightLabel.Name = "_watermarkBorderRightLabel";
            _watermarkBorderRightLabel.Padding = new Padding(0, 0, 2, 0);
            _watermarkBorderRightLabel.TabIndex = 53;
            _watermarkBorderRightLabel.Text = "<Watermark border right>";
            _watermarkBorderRightLabel.TextAlign = ContentAlignment.MiddleRight;
            //
            // _watermarkBorderBottomLabel
            //
            _watermarkBorderBottomLabel.Dock = DockStyle.Fill;
            _watermarkBorderBottomLabel.Margin = new Padding(0);
            _watermarkBorderBottomLabel.Name = "_watermarkBorderBottomLabel";
            _watermarkBorderBottomLabel.Padding = new Padding(0, 0, 2, 0);
            _watermarkBorderBottomLabel.TabIndex = 53;
            _watermarkBorderBottomLabel.Text = "<Watermark border bottom>";
            _watermarkBorderBottomLabel.TextAlign = ContentAlignment.MiddleRight;
            //
            // _watermarkPathButton
            //
            _watermarkPathButton.Margin = new Padding(2, 0, 0, 0);
            _watermarkPathButton.Name = "_watermarkPathButton";
            _watermarkPathButton.Size = new Size(27, 20);
            _watermarkPathButton.TabIndex = 1;
            _watermarkPathButton.Text = "...";
            _watermarkPathButton.UseVisualStyleBackColor = true;
            _watermarkPathButton.Click += watermarkPathButton_Click;
            //
            // _watermarkPathTextBox
            //
            _watermarkPathTextBox.Name = "_watermarkPathTextBox";
            _watermarkPathTextBox.Dock = DockStyle.Fill;
            _watermarkPathTextBox.Padding = new Padding(0);
            _watermarkPathTextBox.Margin = new Padding(0);
            _watermarkPathTextBox.Height = 20;
            _watermarkPathTextBox.TabIndex = 0;
            _watermarkPathTextBox.BorderStyle = BorderStyle.None;
            _watermarkPathTextBox.TextChanged += watermarkPathTextBox_TextChanged;
            //
            // _watermarkOpacity
            //
            _watermarkOpacity.Margin = new Padding(1, 1, 3, 3);
            _watermarkOpacity.Maximum = 100;
            _watermarkOpacity.Minimum = 0;
            _watermarkOpacity.Name = "_watermarkOpacity";
            _watermarkOpacity.Size = new Size(93, 20);
            _watermarkOpacity.TabIndex = 2;
            _watermarkOpacity.Value = 100;
            _watermarkOpacity.ValueChanged += watermarkOpacity_ValueChanged;
            //
            // _opacityPercentLabel
            //
            _opacityPercentLabel.Dock = DockStyle.Fill;
            _opacityPercentLabel.Margin = new Padding(0);
            _opacityPercentLabel.Name = "_watermarkOpacityLabel";
            _opacityPercentLabel.Padding = new Padding(0, 0, 0, 3);
            _opacityPercentLabel.TabIndex = 54;
            _opacityPercentLabel.TextAlign = ContentAlignment.MiddleLeft;
            //
            // _opacityPanel
            //
            _opacityPanel.ColumnCount = 2;
            _opacityPanel.ColumnStyles.Add(new ColumnStyle());
            _opacityPanel.ColumnStyles.Add(new ColumnStyle());
            _opacityPanel.Controls.Add(_watermarkOpacity, 0, 0);
            _opacityPanel.Controls.Add(_opacityPercentLabel, 1, 0);
            _opacityPanel.Dock = DockStyle.Fill;
            _opacityPanel.RowCount = 1;
            _opacityPanel.RowStyles.Add(new RowStyle());
            _opacityPanel.Name = "_opacityPanel";
            _opacityPanel.Margin = new Padding(1);
            //
            // _watermarkBorderTop
            //
            _watermarkBorderTop.Margin = new Padding(1, 1, 3, 3);
            _watermarkBorderTop.Maximum = 100;
            _watermarkBorderTop.Minimum = 0;
            _watermarkBorderTop.Name = "_watermarkBorderTop";
            _watermarkBorderTop.Size = new Size(93, 20);
            _watermarkBorderTop.TabIndex = 2;
            _watermarkBorderTop.Value = 0;
            _watermarkBorderTop.ValueChanged += watermarkBorderTop_ValueChanged;
            //
            // _topBorderPercentLabel
            //
            _topBorderPercentLabel.Dock = DockStyle.Fill;
            _topBorderPercentLabel.Margin = new Padding(0);
            _topBorderPercentLabel.Name = "_topBorderPercentLabel";
            _topBorderPercentLabel.Padding = new Padding(0, 0, 0, 3);
            _topBorderPercentLabel.TabIndex = 56;
            _topBorderPercentLabel.TextAlign = ContentAlignment.MiddleLeft;
            //
            // _topBorderPanel
            //
            _topBorderPanel.ColumnCount = 2;
            _topBorderPanel.ColumnStyles.Add(new ColumnStyle());
            _topBorderPanel.ColumnStyles.Add(new ColumnStyle());
            _topBorderPanel.Controls.Add(_watermarkBorderTop, 0, 0);
            _topBorderPanel.Controls.Add(_topBorderPercentLabel, 1, 0);
            _topBorderPanel.Dock = DockStyle.Fill;
            _topBorderPanel.RowCount = 1;
            _topBorderPanel.RowStyles.Add(new RowStyle());
            _topBorderPanel.Name = "_topBorderPanel";
            _topBorderPanel.Margin = new Padding(1);
            //
            // _watermarkBorderBottom
            //
            _watermarkBorderBottom.Margin = new Padding(1, 1, 3, 3);
            _watermarkBorderBottom.Maximum = 100;
            _watermarkBorderBottom.Minimum = 0;
            _watermarkBorderBottom.Name = "_watermarkBorderBottom";
            _watermarkBorderBottom.Size = new Size(93, 20);
            _watermarkBorderBottom.TabIndex = 2;
            _watermarkBorderBottom.Value = 100;
            _watermarkBorderBottom.ValueChanged += watermarkBorderBottom_ValueChanged;
            //
            // _bottomBorderPercentLabel
            //
            _bottomBorderPercentLabel.Dock = DockStyle.Fill;
            _bottomBorderPercentLabel.Margin = new Padding(0);
            _bottomBorderPercentLabel.Name = "_bottomBorderPercentLabel";
            _bottomBorderPercentLabel.Padding = new Padding(0, 0, 0, 3);
            _bottomBorderPercentLabel.TabIndex = 58;
            _bottomBorderPercentLabel.TextAlign = ContentAlignment.MiddleLeft;
            //
            // _bottomBorderPanel
            //
            _bottomBorderPanel.ColumnCount = 2;
            _bottomBorderPanel.ColumnStyles.Add(new ColumnStyle());
            _bottomBorderPanel.ColumnStyles.Add(new ColumnStyle());
            _bottomBorderPanel.Controls.Add(_watermarkBorderBottom, 0, 0);
            _bottomBorderPanel.Controls.Add(_bottomBorderPercentLabel, 1, 0);
            _bottomBorderPanel.Dock = DockStyle.Fill;
            _bottomBorderPanel.RowCount = 1;
            _bottomBorderPanel.RowStyles.Add(new RowStyle());
            _bottomBorderPanel.Name = "_bottomBorderPanel";
            _bottomBorderPanel.Margin = new Padding(1);
            //
            // _watermarkBorderLeft
            //
            _watermarkBorderLeft.Margin = new Padding(1, 1, 3, 3);
            _watermarkBorderLeft.Maximum = 100;
            _watermarkBorderLeft.Minimum = 0;
            _watermarkBorderLeft.Name = "_watermarkBorderLeft";
            _watermarkBorderLeft.Size = new Size(93, 20);
            _watermarkBorderLeft.TabIndex = 2;
            _watermarkBorderLeft.Value = 0;
            _watermarkBorderLeft.ValueChanged += watermarkBorderLeft_ValueChanged;
            //
            // _leftBorderPercentLabel
            //
            _leftBorderPercentLabel.Dock = DockStyle.Fill;
            _leftBorderPercentLabel.Margin = new Padding(0);
            _leftBorderPercentLabel.Name = "_leftBorderPercentLabel";
            _leftBorderPercentLabel.Padding = new Padding(0, 0, 0, 3);
            _leftBorderPercentLabel.TabIndex = 55;
            _leftBorderPercentLabel.TextAlign = ContentAlignment.MiddleLeft;
            //
            // _leftBorderPanel
            //
            _leftBorderPanel.ColumnCount = 2;
            _leftBorderPanel.ColumnStyles.Add(new ColumnStyle());
            _leftBorderPanel.ColumnStyles.Add(new ColumnStyle());
            _leftBorderPanel.Controls.Add(_watermarkBorderLeft, 0, 0);
            _leftBorderPanel.Controls.Add(_leftBorderPercentLabel, 1, 0);
            _leftBorderPanel.Dock = DockStyle.Fill;
            _leftBorderPanel.RowCount = 1;
            _leftBorderPanel.RowStyles.Add(new RowStyle());
            _leftBorderPanel.Name = "_leftBorderPanel";
            _leftBorderPanel.Margin = new Padding(1);
            //
            // _watermarkBorderRight
            //
            _watermarkBorderRight.Margin = new Padding(1, 1, 3, 3);
            _watermarkBorderRight.Maximum = 100;
            _watermarkBorderRight.Minimum = 0;
            _watermarkBorderRight.Name = "_watermarkBorderRight";
            _watermarkBorderRight.Size = new Size(93, 20);
            _watermarkBorderRight.TabIndex = 2;
            _watermarkBorderRight.Value = 100;
            _watermarkBorderRight.ValueChanged += watermarkBorderRight_ValueChanged;
            //
            // _rightBorderPercentLabel
            //
            _rightBorderPercentLabel.Dock = DockStyle.Fill;
            _rightBorderPercentLabel.Margin = new Padding(0);
            _rightBorderPercentLabel.Name = "_rightBorderPercentLabel";
            _rightBorderPercentLabel.Padding = new Padding(0, 0, 0, 3);
            _rightBorderPercentLabel.TabIndex = 57;
            _rightBorderPercentLabel.TextAlign = ContentAlignment.MiddleLeft;
            //
            // _rightBorderPanel
            //
            _rightBorderPanel.ColumnCount = 2;
            _rightBorderPanel.ColumnStyles.Add(new ColumnStyle());
            _rightBorderPanel.ColumnStyles.Add(new ColumnStyle());
            _rightBorderPanel.Controls.Add(_watermarkBorderRight, 0, 0);
            _rightBorderPanel.Controls.Add(_rightBorderPercentLabel, 1, 0);
            _rightBorderPanel.Dock = DockStyle.Fill;
            _rightBorderPanel.RowCount = 1;
            _rightBorderPanel.RowStyles.Add(new RowStyle());
            _rightBorderPanel.Name = "_rightBorderPanel";
            _rightBorderPanel.Margin = new Padding(1);
            //
            // _pdfBackgroundPathButton
            //
            _pdfBackgroundPathButton.Margin = new Padding(2, 0, 0, 0);
            _pdfBackgroundPathButton.Name = "_pdfBackgroundPathButton";
            _pdfBackgroundPathButton.Size = new Size(27, 20);
            _pdfBackgroundPathButton.TabIndex = 1;
            _pdfBackgroundPathButton.Text = "...";
            _pdfBackgroundPathButton.UseVisualStyleBackColor = true;
            _pdfBackgroundPathButton.Click += pdfImageDirectoryButton_Click;
            //
            // _pdfBackgroundPathTextBox
            //
            _pdfBackgroundPathTextBox.Name = "_pdfBackgroundPathTextBox";
            _pdfBackgroundPathTextBox.Dock = DockStyle.Fill;
            _pdfBackgroundPathTextBox.Padding = new Padding(0);
            _pdfBackgroundPathTextBox.Margin = new Padding(0);
            _pdfBackgroundPathTextBox.TabIndex = 0;
            _pdfBackgroundPathTextBox.BorderStyle = BorderStyle.None;
            _pdfBackgroundPathTextBox.TextChanged += pathToPdfImageTextBox_TextChanged;
            //
            // _pdfBackgroundPathPanel
            //
            _pdfBackgroundPathPanel.BackColor = Color.Transparent;
            _pdfBackgroundPathPanel.ColumnCount = 2;
            _pdfBackgroundPathPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _pdfBackgroundPathPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 29F));
            _pdfBackgroundPathPanel.Controls.Add(_pdfBackgroundPathButton, 1, 0);
            _pdfBackgroundPathPanel.Controls.Add(_pdfBackgroundPathTextBox, 0, 0);
            _pdfBackgroundPathPanel.Dock = DockStyle.Fill;
            _pdfBackgroundPathPanel.Margin = new Padding(0);
            _pdfBackgroundPathPanel.Name = "_pdfBackgroundPathPanel";
            _pdfBackgroundPathPanel.RowCount = 1;
            _pdfBackgroundPathPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            _pdfBackgroundPathPanel.Height = 20;
            _pdfBackgroundPathPanel.TabIndex = 0;
            //
            // _pdfBackgroundPathLabel
            //
            _pdfBackgroundPathLabel.Dock = DockStyle.Fill;
            _pdfBackgroundPathLabel.Margin = new Padding(0);
            _pdfBackgroundPathLabel.Name = "_pdfBackgroundPathLabel";
            _pdfBackgroundPathLabel.Padding = new Padding(0, 0, 2, 0);
            _pdfBackgroundPathLabel.TabIndex = 51;
            _pdfBackgroundPathLabel.Text = "<pdf path>";
            _pdfBackgroundPathLabel.TextAlign = ContentAlignment.MiddleRight;
            //
            // CommonExportSettingsEditor
            //
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.None;
            Anchor = AnchorStyles.Top | AnchorStyles.Left;
            Controls.Add(_leftPanel);
            Margin = new Padding(0);
            Name = "CommonExportSettingsEditor";
            Height = 800;
            _pdfLayoutPanel.ResumeLayout(false);
            _pdfBackgroundPathPanel.ResumeLayout(false);
            _watermarkPathPanel.ResumeLayout(false);
            _leftPanel.ResumeLayout(false);
            _opacityPanel.ResumeLayout(false);
            _leftBorderPanel.ResumeLayout(false);
            _topBorderPanel.ResumeLayout(false);
            _rightBorderPanel.ResumeLayout(false);
            _bottomBorderPanel.ResumeLayout(false);
            ((ISupportInitialize)this).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
