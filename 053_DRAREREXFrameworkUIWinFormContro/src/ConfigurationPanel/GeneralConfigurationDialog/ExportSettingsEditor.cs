/*
 * Editor control for export settings: snapshot and video folders, video format and AVI codec, PDF
 * template image, layout, font and color, watermark image and margins, and frame rate, fps, speed
 * and file size. Most public properties read and write the designer-built controls directly, while
 * the PDF areas live in an ExportPreviewPanel hosted in a WidgetHolder to the right of the left
 * pane. Control events report changes by name through OnPropertyChanged, and four controls are
 * bound to DataSource in SetBindings and released in ClearBindings. The frame-rate, codec, quality
 * and PDF layout lists are filled by the first property set, and the video format list comes from
 * SetExportFormatData.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.BusinessLayer.Contracts;
using EFrameFrequency = Norvivio.Bl.Mmexport.EFrameFrequency;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog
{
    public sealed partial class ExportSettingsEditor : BaseGeneralSettingsEditor
    {
        #region Private Members

        private const string BIND_PROPERTY_PATH_TO_DIRECTORY_OF_EXPORTING_SNAPSHOT = "PathToDirectoryOfExportingSnapshot";
        private const string BIND_PROPERTY_PATH_TO_DIRECTORY_OF_EXPORTING_VIDEO = "PathToDirectoryOfExportingVideo";
        private const string BIND_PROPERTY_PATH_TO_PDF_IMAGE = "PathToPDFImage";
        private const string BIND_PROPERTY_EXPORT_SNAPSHOT_ON_FREEZE = "IsExportSnapshotOnFreeze";
        private const string BIND_PROPERTY_EXPORT_TITLES = "IsExportTitles";
        /// <summary>
        /// One folder dialog shared by the snapshot and video browse buttons; each click reseeds
        /// SelectedPath from its own text box before showing it.
        /// </summary>
        private readonly FolderBrowserDialog _folderBrowserDialog;
        /// <summary>
        /// Holds the PDF preview whose image, snapshot, comment and timestamp areas back the PDF
        /// image and PDF position properties.
        /// </summary>
        private readonly ExportPreviewPanel _panel;
        private readonly WidgetHolder _preview;
        /// <summary>
        /// Full font chosen for PDF text; the label only shows it at 8 points, so this field is the
        /// value PDFTextFont returns.
        /// </summary>
        private Font _font;
        
        #endregion

        #region Constructor

        public ExportSettingsEditor(DRAREREX.Framework.UI.Contracts.Factories.IUIControlsFactory controlsFactory)
        {
            _folderBrowserDialog = new FolderBrowserDialog();

            // The preview must exist before InitializeComponent, because that method sets this
            // control's Size, the resulting OnSizeChanged calls calcPreviewSize, and
            // calcPreviewSize reads _preview.Left.
            _panel = new ExportPreviewPanel();
            _panel.ExportPreviewPrimitiveEditor.AreaDragged += _PDFAreaDragged;

            _preview = new WidgetHolder(_panel, null);
            // x = 465 puts the preview just right of the left pane, which the designer fixes at
            // 452 pixels wide.
            _preview.Location = new Point(465, 0);

            Controls.Add(_preview);
            
            InitializeComponent();

            // Localized texts are assigned after InitializeComponent so they replace the bracketed
            // placeholder texts the designer sets.
            AssignText(_exportingSnapshotLabel, StringResources.ExportSettingsEditor_SnapshotExportGroupBox);
            AssignText(_exportingVideoLabel, StringResources.ExportSettingsEditor_VideoExportGroupBox);
            AssignText(_additionalExportingSettingsLabel, StringResources.ExportSettingsEditor_AdditionalExportSettings);
            AssignText(_isExportTitles, StringResources.ExportSettingsEditor_ExportTitles);
            AssignText(_PDFLabel, StringResources.ExportSettingsEditor_PDFLabel);
            AssignText(_PDFLayoutLabel, StringResources.ExportSettingsEditor_PDFLayout);
            AssignText(_videoRecordingLabel, StringResources.ExportSettingsEditor_VideoRecording);
            AssignText(_frameRateLabel, StringResources.ExportSettingsEdito_FrameRate);
            AssignText(_fpsLabel, StringResources.CameraTableBuilder_FrameRate);
            AssignText(_speedLabel, StringResources.SearchPanel_Speed);
            AssignText(_videoFileSizeLabel, StringResources.ExportSettingsEdito_VideoFileSize);
            AssignText(_exportFormatLabel, StringResources.ExportSettingsEdito_ExportFormat);
            AssignText(_passwordLabel, StringResources.ArchiveExportNotes_ExportNotesDialog_Password);
            AssignText(_codecLabel, StringResources.ExportSettingsEditor_Codec);
            AssignText(_codecQualityLabel, StringResources.ExportSettingsEditor_CodecQuality);
            AssignText(_recompressionVideoLabel, StringResources.ExportSettingsEditor_NoRecompression);
            AssignText(_passwordTextBox, StringResources.ExportSettingsEditor_Password);

            AssignText(_watermarkSettingsLabel, StringResources.ExportSettingsEditor_WatermarkSettings);
            AssignText(_watermarkPathLabel, StringResources.ExportSettingsEditor_WatermarkPath);
            AssignText(_watermarkOpacityLabel, StringResources.ExportSettingsEditor_WatermarkOpacity);
            AssignText(_watermarkBorderTopLabel, StringResources.ExportSettingsEditor_WatermarkBorderTop);
            AssignText(_watermarkBorderLeftLabel, StringResources.ExportSettingsEditor_WatermarkBorderLeft);
            AssignText(_watermarkBorderRightLabel, StringResources.ExportSettingsEditor_WatermarkBorderRight);
            AssignText(_watermarkBorderBottomLabel, StringResources.ExportSettingsEditor_WatermarkBorderBottom);

            _pathToDirectoryOfExportingSnapshotTextBox.BackColor = BackColor;
            _pathToDirectoryOfExportingVideoTextBox.BackColor = BackColor;

            // Runs last so the shared appearance is applied to every control already added above.
            WinFormControlAppearanceSetter.SetAppearance(this);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            calcPreviewSize();
        }

        /// <summary>
        /// Fits the preview into the space right of the left pane, keeping a 4:3 ratio: wider than
        /// tall for Album, taller than wide otherwise.
        /// </summary>
        private void calcPreviewSize()
        {
            const float dynamicPreviewWeight = 1.3333334f;
            // 10 pixels are kept free at the right and bottom. With the designer size 1100x800 and
            // Left 465: maxWidth = 625, maxHeight = 790.
            var maxWidth = Width - _preview.Left - 10;
            var maxHeight = Height - 10;

            // Album traced: 790 * 1.3333334 is about 1053, not below 625, so the size becomes 625
            // x 468, limited by width.
            if (PDFLayout == EPdfLayout.Album)
            {
                _preview.Size = maxHeight*dynamicPreviewWeight < maxWidth
                    ? new Size((int) (maxHeight*dynamicPreviewWeight), maxHeight)
                    : new Size(maxWidth, (int) (maxWidth/dynamicPreviewWeight));
            }
            else
            {
                // Portrait traced: 790 / 1.3333334 is about 592, below 625, so the size becomes
                // 592 x 790, limited by height. An empty layout list gives index -1 and lands here
                // unless Album equals -1.
                _preview.Size = maxHeight/dynamicPreviewWeight < maxWidth
                    ? new Size((int) (maxHeight/dynamicPreviewWeight), maxHeight)
                    : new Size(maxWidth, (int) (maxWidth*dynamicPreviewWeight));
            }
        }

        #endregion

        #region Public Properties

        public int FileSize
        {
            get { return (Int32) _videoFileSize.Value; }
            // NumericUpDown rejects values outside its designer range 0 to 65536 with
            // ArgumentOutOfRangeException.
            set { _videoFileSize.Value = value; }
        }

        public float Fps
        {
            get
            {
                float fps;
                // Parsed with the current culture, matching the setter's ToString; empty or
                // unparsable text reads as 0.
                return float.TryParse(_fps.Text, out fps) ? fps : 0;
            }
            set
            {
                _fps.Text = value.ToString();
            }
        }

        public float Speed
        {
            get
            {
                float speed;
                return float.TryParse(_speed.Text, out speed) ? speed : 0;
            }
            set
            {
                _speed.Text = value.ToString();
            }
        }

        public EFrameFrequency FrameRate
        {
            get
            {
                var data = _frameRateComboBox.SelectedItem as FrameFrequency;
                return data.Frequency;
            }
            // Adds the four frequency choices on the first set only, then selects the item created
            // for value.
            set
            {
                if (_frameRateComboBox.Items.Count == 0)
                {
                    _frameRateComboBox.Items.Add(FrameFrequency.Create(EFrameFrequency.FfOriginal));
                    _frameRateComboBox.Items.Add(FrameFrequency.Create(EFrameFrequency.FfHalf));
                    _frameRateComboBox.Items.Add(FrameFrequency.Create(EFrameFrequency.FfQuarter));
                    _frameRateComboBox.Items.Add(FrameFrequency.Create(EFrameFrequency.FfOctant));
                }
                _frameRateComboBox.SelectedItem = FrameFrequency.Create(value);
            }
        }

        public Pair<string, int> AVICodec
        {
            // Second is the quality index, 0 for the lowest level up to 6 for the highest, or -1
            // when nothing is selected.
            get
            {
                return new Pair<string, int>(_codecComboBox.Text, _codecQuality.SelectedIndex);
            }
            set
            {
                // Both lists are filled only on the first set, so later sets just change the
                // selection.
                if (_codecComboBox.Items.Count == 0)
                    _codecComboBox.Items.AddRange(new object[] {"MPEG4", "MJPEG", "h264"});

                if (_codecQuality.Items.Count == 0)
                    _codecQuality.Items.AddRange(
                          new object[] 
                            { 
                                StringResources.ExportSettingsEditor_CodecQuality_Lowest, 
                                StringResources.ExportSettingsEditor_CodecQuality_Low, 
                                StringResources.ExportSettingsEditor_CodecQuality_Medium_Low, 
                                StringResources.ExportSettingsEditor_CodecQuality_Medium, 
                                StringResources.ExportSettingsEditor_CodecQuality_Medium_High, 
                                StringResources.ExportSettingsEditor_CodecQuality_High, 
                                StringResources.ExportSettingsEditor_CodecQuality_Highest 
                            });
                // These assignments raise SelectedIndexChanged on the combo boxes, whose shared
                // handler reports AVICodec and refreshes the codec text as well.
                _codecComboBox.Text = value.First;
                // An index outside -1 to 6 makes the combo box throw ArgumentOutOfRangeException.
                _codecQuality.SelectedIndex = value.Second;

                // Reads SelectedVideoFormat, so a video format needs to be selected through
                // SetExportFormatData before this property is set.
                updateCodecInformation();
            }
        }

        public ExportFormat SelectedVideoFormat
        {
            get { return (ExportFormat) _videoFormatComboBox.SelectedItem; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Fills the text beside the video format choice: non-AVI formats get the no-recompression
        /// text, and AVI gets the text for the selected codec.
        /// </summary>
        public void updateCodecInformation()
        {
            if(SelectedVideoFormat.Format != EOutputFormat.Avi)
            {
                _recompressionVideoLabel.Text = StringResources.ExportSettingsEditor_NoRecompression;
                return;
            }

            // A codec name outside these three leaves the previous text unchanged.
            if (AVICodec.First == "MJPEG")
                _recompressionVideoLabel.Text = StringResources.ExportSettingsEditor_MJPEGRecompression;
            else if (AVICodec.First == "MPEG4")
                _recompressionVideoLabel.Text = StringResources.ExportSettingsEditor_MPEG4Recompression;
            else if (AVICodec.First == "h264")
                _recompressionVideoLabel.Text = StringResources.ExportSettingsEditor_H264Recompression;
        }

        #endregion

        #region BaseGeneralSettingsEditor Members

        /// <summary>
        /// Binds four controls to DataSource members named by the constants above and the literal
        /// "Password"; ClearBindings must release the same four controls.
        /// </summary>
        protected override void SetBindings()
        {
            base.SetBindings();

            SetBinding(_pathToDirectoryOfExportingSnapshotTextBox.DataBindings, "Text", DataSource, BIND_PROPERTY_PATH_TO_DIRECTORY_OF_EXPORTING_SNAPSHOT);
            SetBinding(_pathToDirectoryOfExportingVideoTextBox.DataBindings, "Text", DataSource, BIND_PROPERTY_PATH_TO_DIRECTORY_OF_EXPORTING_VIDEO);
            SetBinding(_isExportTitles.DataBindings, "Checked", DataSource, BIND_PROPERTY_EXPORT_TITLES);
            SetBinding(_passwordTextBox.DataBindings, "Text", DataSource, "Password");
        }

        private void pathToDirectoryOfExportingSnapshotTextBox_TextChanged(object sender, EventArgs e)
        {
            OnPropertyChanged(BIND_PROPERTY_PATH_TO_DIRECTORY_OF_EXPORTING_SNAPSHOT);
        }

        private void pathToDirectoryOfExportingVideoTextBox_TextChanged(object sender, EventArgs e)
        {
            OnPropertyChanged(BIND_PROPERTY_PATH_TO_DIRECTORY_OF_EXPORTING_VIDEO);
        }

        #endregion

        #region Public Property Methods

        /// <summary>
        /// Rebuilds the video format list and selects a format; the snapshot arguments are accepted
        /// alongside.
        /// </summary>
        public void SetExportFormatData(
                        IList<ExportFormat> videoFormats
                        , ExportFormat selectedVideoFormat
                        , IList<ExportFormat> snapshotFormats
                        , ExportFormat selectedSnapshotFormat)
        {
            _videoFormatComboBox.Items.Clear();

            foreach (ExportFormat videoFormat in videoFormats)
                _videoFormatComboBox.Items.Add(videoFormat);

            // Each selection here raises videoFormatComboBox_SelectedIndexChanged, which reports
            // SelectedVideoFormat and refreshes the codec text.
            _videoFormatComboBox.SelectedItem = selectedVideoFormat;

            // If selectedVideoFormat is not among the items, the selection stays empty and the
            // first format is chosen; an empty list makes First() throw InvalidOperationException.
            if(_videoFormatComboBox.SelectedItem == null)
                _videoFormatComboBox.SelectedItem = videoFormats.First();

            updateCodecInformation();
        }

        #endregion

        #region RemoveBindings Method

        /// <summary>
        /// Mirrors SetBindings control by control, so a control bound there but not cleared here
        /// would keep its old binding.
        /// </summary>
        protected override void ClearBindings()
        {
            _pathToDirectoryOfExportingSnapshotTextBox.DataBindings.Clear();
            _pathToDirectoryOfExportingVideoTextBox.DataBindings.Clear();
            _isExportTitles.DataBindings.Clear();
            _passwordTextBox.DataBindings.Clear();
        }

        #endregion

        #region Public Fields

        public string Password
        {
            get { return _passwordTextBox.Text; }
            set { _passwordTextBox.Text = value; }
        }

        /// <summary>
        /// Получает или задает директорию, где будут храниться снимки
        /// </summary>
        public string PathToDirectoryOfExportingSnapshot
        {
            get { return _pathToDirectoryOfExportingSnapshotTextBox.Text; }
            set { _pathToDirectoryOfExportingSnapshotTextBox.Text = value; }
        }

        /// <summary>
        /// Получает или задает директорию, где будут храниться видео-файлы
        /// </summary>
        public string PathToDirectoryOfExportingVideo
        {
            get { return _pathToDirectoryOfExportingVideoTextBox.Text; }
            set { _pathToDirectoryOfExportingVideoTextBox.Text = value; }
        }

        /// <summary>
        /// Получает или задает директорию, где будут храниться изображения для экспорта
        /// </summary>
        public string PathToPDFImage
        {
            get { return _pathToPDFImageTextBox.Text; }
            set
            {
                _pathToPDFImageTextBox.Text = value;
                // The preview reloads the image each time the path is set in code; typed paths are
                // loaded in _pathToPDFImageTextBox_Leave instead.
                _panel.LoadImage(_pathToPDFImageTextBox.Text);
            }
        }

        public RectangleF PDFSnapshotPosition
        {
            get { return _panel.ExportPreviewPrimitiveEditor.ImageArea; }
            set { _panel.ExportPreviewPrimitiveEditor.ImageArea = value; }
        }

        public RectangleF PDFCommentPosition
        {
            get { return _panel.ExportPreviewPrimitiveEditor.CommentArea; }
            set { _panel.ExportPreviewPrimitiveEditor.CommentArea = value; }
        }

        public RectangleF PDFTimestampPosition
        {
            get { return _panel.ExportPreviewPrimitiveEditor.TimestampArea; }
            set { _panel.ExportPreviewPrimitiveEditor.TimestampArea = value; }
        }

        public Font PDFTextFont
        {
            get { return _font; }
            set
            {
                _font = value;
                // The label previews the family at a fixed 8 points, and its text shows family and
                // real size, for example "Arial, 12"; a null value throws on _font.FontFamily.
                _PDFTextFont.Font = new Font(_font.FontFamily, 8);
                _PDFTextFont.Text = string.Format("{0}: {1}, {2}", StringResources.ExportSettingsEditor_PDFTextFont, value.FontFamily.Name, value.Size);
            }
        }

        public Color PDFTextColor
        {
            // The swatch's BackColor is where the color is stored; the font label's ForeColor only
            // mirrors it.
            get { return _PDFTextColor.BackColor; }
            set
            {
                _PDFTextColor.BackColor = value;
                _PDFTextFont.ForeColor = value;
            }
        }

        /// <summary>
        /// Получает или задает тип расположения PDF html-страницы
        /// </summary>
        public EPdfLayout PDFLayout
        {
            // Index 0 is the portrait entry and 1 the album entry, following the order the setter
            // adds them, so EPdfLayout values must follow that order.
            get { return (EPdfLayout) _PDFLayoutCombobox.SelectedIndex; }
            set
            {
                if (_PDFLayoutCombobox.Items.Count==0)
                    _PDFLayoutCombobox.Items.AddRange(new object[]
                    {
                        StringResources.ExportSettingsEditor_PDFPortrait,
                        StringResources.ExportSettingsEditor_PDFAlbum
                    });

                // Raises _PDFLayoutCombobox_SelectedIndexChanged when the index changes, which
                // reports PDFLayout and resizes the preview.
                _PDFLayoutCombobox.SelectedIndex = (int)value;
            }
        }

        /// <summary>
        /// Получает или задает признак экпорта снимка на паузе
        /// </summary>
        public bool IsExportSnapshotOnFreeze { get; set; }
        public bool IsExportTitles
        {
            get { return _isExportTitles.Checked; }
            set { _isExportTitles.Checked = value; }
        }

        public string WatermarkPath
        {
            get { return _watermarkPathTextBox.Text; }
            set { _watermarkPathTextBox.Text = value; }
        }

        public int WatermarkOpacity
        {
            get { return (int) _watermarkOpacity.Value;  }
            // The designer limits opacity and all four borders to 0 to 100; other values make
            // NumericUpDown throw ArgumentOutOfRangeException.
            set { _watermarkOpacity.Value = value; }
        }

        public int WatermarkBorderTop
        {
            get { return (int) _watermarkBorderTop.Value;  }
            set { _watermarkBorderTop.Value = value; }
        }

        public int WatermarkBorderRight
        {
            get { return (int) _watermarkBorderRight.Value;  }
            set { _watermarkBorderRight.Value = value; }
        }

        public int WatermarkBorderBottom
        {
            get { return (int) _watermarkBorderBottom.Value;  }
            set { _watermarkBorderBottom.Value = value; }
        }

        public int WatermarkBorderLeft
        {
            get { return (int) _watermarkBorderLeft.Value;  }
            set { _watermarkBorderLeft.Value = value; }
        }

        #endregion

        #region Events Handling

        private void videoExportDirectoryButton_Click(object sender, EventArgs e)
        {
            _folderBrowserDialog.RootFolder = Environment.SpecialFolder.MyComputer;
            // The dialog starts at the folder already typed, within My Computer as its root.
            _folderBrowserDialog.SelectedPath = _pathToDirectoryOfExportingVideoTextBox.Text;
            if (_folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                // Only an OK result replaces the path; cancelling keeps the old text.
                _pathToDirectoryOfExportingVideoTextBox.Text = _folderBrowserDialog.SelectedPath;
            }
        }

        private void snapshotExportDirectoryButton_Click(object sender, EventArgs e)
        {
            _folderBrowserDialog.RootFolder = Environment.SpecialFolder.MyComputer;
            _folderBrowserDialog.SelectedPath = _pathToDirectoryOfExportingSnapshotTextBox.Text;
            if (_folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                _pathToDirectoryOfExportingSnapshotTextBox.Text = _folderBrowserDialog.SelectedPath;
            }
        }

        private void videoFormatComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            OnPropertyChanged("SelectedVideoFormat");
            updateCodecInformation();
        }

        private void videoFileSize_ValueChanged(object sender, EventArgs e)
        {
            OnPropertyChanged("FileSize");
        }

        private void frameRateComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Changing the frame-rate choice clears any custom fps value to 0.
            Fps = 0;
            OnPropertyChanged("FrameRate");
        }

        private void fps_TextChanged(object sender, EventArgs e)
        {
            // The lambda keeps the text within range and ExecPropertyUpdate is given the name
            // "Fps" for the change.
            ExecPropertyUpdate(()=>
            {
                float fps;
                if(!float.TryParse(((System.Windows.Forms.TextBox)sender).Text, out fps))
                {
                    // Unparsable text, including an emptied box, is reset to "0"; that raises
                    // TextChanged again, which then parses and stops.
                    Fps = 0;
                    return;
                }

                // Values above 300 are cut down, so typing "450" leaves "300". Negative values
                // cannot be typed, because onTextBoxKeyPress rejects the minus sign.
                if(fps > 300)
                    Fps = 300;
            }, "Fps");
        }

        private void speed_TextChanged(object sender, EventArgs e)
        {
            ExecPropertyUpdate(()=>
            {
                float speed;
                if(!float.TryParse(((System.Windows.Forms.TextBox)sender).Text, out speed))
                {
                    Speed = 0;
                    return;
                }

                // Values above 128 are cut down in the same way, so "200" becomes "128".
                if(speed > 128)
                    Speed = 128;
            }, "Speed");
        }

        private void fps_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Typing into fps switches the frame rate choice to the original rate.
            FrameRate = EFrameFrequency.FfOriginal;
            // This runs after the frame-rate switch, so even a rejected key selects the original
            // frame rate.
            onTextBoxKeyPress(sender, e);
        }

        private void speed_KeyPress(object sender, KeyPressEventArgs e)
        {
            onTextBoxKeyPress(sender, e);
        }

        private void onTextBoxKeyPress(object sender, KeyPressEventArgs e)
        {
            // Uses the first character of the culture's decimal separator, for example ',' under a
            // German culture, so typed values parse with float.TryParse in the same culture.
            char separator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator.First();
            // Lets through control keys such as Backspace, digits and the separator; any other key
            // is swallowed by setting Handled.
            if (!Char.IsControl(e.KeyChar)
                && !Char.IsDigit(e.KeyChar)
                && (e.KeyChar != separator))
            {
                e.Handled = true;
            }

            // only allow one decimal point
            string text = ((System.Windows.Forms.TextBox)sender).Text;
            // A separator is rejected when the text already holds one, so "12.5" cannot become
            // "12.5.".
            if ((e.KeyChar == separator)
                && (text.IndexOf(separator) > -1))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Shared by the codec and quality combo boxes, since both feed the single AVICodec pair.
        /// </summary>
        private void codecComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            OnPropertyChanged("AVICodec");
            updateCodecInformation();
        }

        private void _PDFLayoutCombobox_SelectedIndexChanged(object sender, EventArgs e)
        {
            OnPropertyChanged("PDFLayout");
            // The preview's aspect ratio depends on the layout, so it is resized at once.
            calcPreviewSize();
        }

        private void _PDFImageDirectoryButton_Click(object sender, EventArgs e)
        {
            // Only PNG files are offered, and the dialog opens in the folder taken from the
            // current path text.
            var dialog = new OpenFileDialog
            {
                Filter = "PNG files (*.png)|*.png",
                InitialDirectory = _pathToPDFImageTextBox.Text
            };
            
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                // Goes through the PathToPDFImage setter so the preview loads the new image, and
                // the change is reported explicitly because the text box has no TextChanged
                // handler.
                PathToPDFImage = dialog.FileName;
                OnPropertyChanged(BIND_PROPERTY_PATH_TO_PDF_IMAGE);
            }
        }

        private void _PDFFontButton_Click(object sender, EventArgs e)
        {
            // The dialog opens with the current font preselected; only OK replaces it, and the
            // change is reported under the name "Font".
            var dialog = new System.Windows.Forms.FontDialog() { Font = PDFTextFont };
            if(dialog.ShowDialog() == DialogResult.OK)
            {
                PDFTextFont = dialog.Font;
                OnPropertyChanged("Font");
            }
        }

        private void _PDFColorButton_Click(object sender, EventArgs e)
        {
            // The dialog opens with the current color; only OK replaces it, and the change is
            // reported under the name "Color".
            var dialog = new System.Windows.Forms.ColorDialog() { Color = PDFTextColor };
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                PDFTextColor = dialog.Color;
                OnPropertyChanged("Color");
            }
        }

        private void _PDFAreaDragged(object sender, EventArgs e)
        {
            // Dragging any area in the preview reports the single name "DPFArea" for all three PDF
            // positions.
            OnPropertyChanged("DPFArea");
        }

        private void _pathToPDFImageTextBox_Leave(object sender, EventArgs e)
        {
            OnPropertyChanged(BIND_PROPERTY_PATH_TO_PDF_IMAGE);
            // A path typed by hand is reported and loaded only when focus leaves the box, not on
            // every keystroke.
            _panel.LoadImage(_pathToPDFImageTextBox.Text);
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

        private void watermarkPathButton_Click(object sender, EventArgs e)
        {
            // Starts from the current path, offers only existing image files, and builds its
            // filter from the localized description followed by the png, jpeg, jpg and bmp
            // patterns.
            var dlg = new OpenFileDialog {
                                    FileName = _watermarkPathTextBox.Text,
                                    CheckFileExists = true,
                                    Filter = StringResources.ExportAgentTypeDescriptor_FilterDescription + @"|*.png;*.jpeg;*.jpg;*.bmp"
                                 };
            if(dlg.ShowDialog() == DialogResult.OK)
            {
                // Setting the text also raises watermarkPathTextBox_TextChanged, which reports
                // WatermarkPath before the explicit call below.
                _watermarkPathTextBox.Text = dlg.FileName;
                OnPropertyChanged("WatermarkPath");
            }
        }

        private void watermarkPathTextBox_TextChanged(object sender, EventArgs e)
        {
            OnPropertyChanged("WatermarkPath");
        }


        #endregion
    }
}
