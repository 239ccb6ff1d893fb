/*
 * Shows a bindable list of video source descriptors in a read-only grid, under a title that
 * reports the row count. Links in the title let the user ask for a camera search and export the
 * grid to a CSV file. SetData swaps the grid's data source and moves the ListChanged subscription
 * from the old list to the new one, so each list change refreshes the title count and the column
 * widths. In the Korean culture, header texts are rewrapped word by word into explicit line
 * breaks, and the header row height is fixed to fit the tallest header. The headers are then drawn
 * centred with ellipsis. The search itself is left to subscribers of SearchCamerasRequested.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.OEM;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.WinFormControls.DataGridViewControls;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Portability;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog.Controls
{
    /// <summary>
    /// Device configuration dialog. Signal source table for cameras discovery.
    /// </summary>
    public class HostVideoSourceTable : UserControl, IHostVideoSourceTable
    {
        // Tight padding for fitting multi-line headers
        private const int HEADER_HORIZONTAL_PADDING = 8;
        /// <summary>
        /// Added once to the header row height, whatever the number of lines.
        /// </summary>
        private const int HEADER_VERTICAL_PADDING = 10;
        /// <summary>
        /// Added for each header line on top of the font height, so each wrapped line costs font
        /// height plus 2 pixels.
        /// </summary>
        private const int HEADER_LINE_SPACING = 2;

        private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<HostVideoSourceTable>();

        /// <summary>
        /// Never null, because SetServerName maps null to empty. The CSV export uses it to prefix
        /// the suggested file name and in its error log.
        /// </summary>
        private string _serverName = string.Empty;

        #region IHostVideoSourceTable members

        public event EventHandler SearchCamerasRequested;

        /// <summary>
        /// Only the title changes. The grid keeps its rows until SetData replaces the title with
        /// the count.
        /// </summary>
        public void SetWaitingForDataState()
        {
            _title.Text = StringResources.Global_Loading;
        }

        public void SetData(BindingList<IHostVideoSourceDescriptor> data)
        {
            // Unsubscribing from the previous list first stops a replaced list from refreshing
            // this table when it changes later.
            var iBindingListOld = _gridView.DataSource as IBindingList;
            if (iBindingListOld != null)
            {
                iBindingListOld.ListChanged -= data_ListChanged;
            }

            _gridView.DataSource = data;
            data.ListChanged += data_ListChanged;
            // The new rows are counted and sized straight away, since the ListChanged handler only
            // runs on later changes.
            refreshTitleAndColumns();

            // For the Korean culture, the headers of the newly bound columns are wrapped and the
            // header row is sized right away.
            if (GlobalizationUtils.IsKorean())
            {
                UpdateHeadersText();
                UpdateHeadersHeight();
            }
        }

        public void SetServerName(string serverName)
        {
            _serverName = serverName ?? string.Empty;
        }

        #endregion

        #region Initialization

        public HostVideoSourceTable()
        {
            InitializeComponent();

            _title.Text = StringResources.DeviceConfigurationDialog_ConnectedDevices;
            _findCameras.Text = StringResources.DeviceConfigurationDialog_FindCameras;
            _saveToCsv.Text = StringResources.DeviceConfigurationDialog_SaveToCsv;

            if (PortabilityUtils.IsRunUnderUnix)
            {
                _findCameras.Text += '\u00A0';
                _saveToCsv.Text += '\u00A0';
            }

            // Turning off the grid's own header wrap hands wrapping to UpdateHeadersText, which
            // inserts explicit line breaks. The two handlers rewrap after each width change and
            // draw the headers centred.
            if (GlobalizationUtils.IsKorean())
            {
                _gridView.ColumnHeadersDefaultCellStyle.WrapMode = DataGridViewTriState.False;
                _gridView.ColumnWidthChanged += GridView_ColumnWidthChanged;
                _gridView.CellPainting += GridView_CellPainting;
            }

            // Link colours are applied again on Load, after construction, from the same header
            // colour the designer uses.
            Load += HostVideoSourceTable_Load;
        }

        private void updateTitle()
        {
            // For example, three rows give the connected-devices text followed by ": 3".
            _title.Text = string.Format("{0}: {1}", StringResources.DeviceConfigurationDialog_ConnectedDevices, _gridView.RowCount);
        }

        private void refreshTitleAndColumns()
        {
            updateTitle();
            // AllCells fits each column to its header and all its cells. In the Korean culture,
            // any width this changes also fires the header rewrap handler.
            _gridView.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
        }
        #endregion

        #region Event handlers

        private void HostVideoSourceTable_Load(object sender, EventArgs e)
        {
            _findCameras.LinkColor = OemUiTuning.HeaderTextColor;
            _saveToCsv.LinkColor = OemUiTuning.HeaderTextColor;
        }

        private void data_ListChanged(object sender, ListChangedEventArgs e)
        {
            refreshTitleAndColumns();
        }

        private void findCameras_Click(object sender, EventArgs e)
        {
            // Raises SearchCamerasRequested with this control as sender. The table does no
            // searching itself.
            CallHelper.Call(SearchCamerasRequested, this);
        }

        private void saveToCsv_Click(object sender, EventArgs e)
        {
            // An empty grid exports nothing and shows no dialog.
            if (_gridView.RowCount == 0)
                return;

            // One filter entry for delimited files, which the helper turns into a SaveFileDialog
            // filter string.
            var dict = new Dictionary<string, string[]>
            {
                { StringResources.FilterName_FilesWithDelimiters, new[] { "csv" } }
            };

            var filter = FileFilterHelper.GetFilesFilter(dict);

            // For a server named SRV1 the suggestion is "SRV1_" plus the devices text. Without a
            // server name, only the devices text is used.
            var name =  string.IsNullOrEmpty(_serverName) ?
                    StringResources.DeviceConfigurationDialog_Devices :
                    _serverName + "_" + StringResources.DeviceConfigurationDialog_Devices;
            // After invalid file-name characters are replaced, underscores at either end are
            // trimmed, so the name at this point neither starts nor ends with '_'.
            name = PathUtility.ReplaceInvalidFileNameChars(name).Trim('_');
            name = PathUtility.GetShortenFileName(name);

            using (var dialog = new SaveFileDialog
                                {
                                    Filter = filter,
                                    RestoreDirectory = true,
                                    FileName = name
                                })
            {

                // Cancelling the dialog exports nothing.
                if (dialog.ShowDialog() != DialogResult.OK)
                    return;

                // Every column, hidden ones included, gives a header, taken as currently shown
                // (including any inserted line breaks) and in collection order.
                var headers = from col in _gridView.Columns.Cast<DataGridViewColumn>()
                              select col.HeaderText;
                // Cells are exported as formatted for display, and a null formatted value becomes
                // an empty string. Both queries are lazy and are enumerated only during Export, so
                // a failure while reading cells also reaches the catch below.
                var cells = from row in _gridView.Rows.Cast<DataGridViewRow>()
                            select from cell in row.Cells.Cast<DataGridViewCell>()
                                   select cell.FormattedValue?.ToString() ?? string.Empty;

                // An export failure is logged with the server name and path and reported to the
                // user, rather than escaping the click handler.
                try
                {
                    CsvExportHelper.Export(dialog.FileName, headers, cells, false);
                    ExtendedMessageBox.ShowInfo(FindForm(),
                        StringResources.DeviceConfigurationDialog_CsvExportSuccessFormat(dialog.FileName));
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "Cannot save cameras data for server '" + _serverName + "' to file: " + dialog.FileName);
                    ExtendedMessageBox.ShowError(
                        FindForm(),
                        StringResources.DeviceConfigurationDialog_CsvExportErrorFormat(dialog.FileName),
                        ex.Message);
                }
            }
        }

        /// <summary>
        /// Each width change, including one made by AutoResizeColumns, rewraps every visible header
        /// and recomputes the header row height.
        /// </summary>
        private void GridView_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            UpdateHeadersText();
            UpdateHeadersHeight();
        }

        /// <summary>
        /// Korean version only. Draws column header text centered, with word ellipsis.
        /// </summary>
        private void GridView_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            // RowIndex -1 is the header row, and ColumnIndex -1 is the top-left corner cell. The
            // corner cell and headers without a value keep default painting.
            if (e.RowIndex == -1 && e.ColumnIndex >= 0 && e.Value != null)
            {
                // Every part except ContentForeground is painted, so the grid's own header text is
                // not drawn and the custom text below replaces it.
                e.Paint(e.CellBounds, DataGridViewPaintParts.Background | DataGridViewPaintParts.Border | DataGridViewPaintParts.ContentBackground | DataGridViewPaintParts.ErrorIcon | DataGridViewPaintParts.Focus | DataGridViewPaintParts.SelectionBackground);

                var textBounds = e.CellBounds;
                // Shrinking by 4 pixels on each side keeps text off the border; a 100-pixel cell
                // leaves 92 pixels for text.
                textBounds.Inflate(-4, -4);

                var text = e.Value.ToString();
                // SingleLine is not set, so line breaks inserted by UpdateHeadersText start new
                // lines. WordEllipsis cuts off text that still does not fit.
                var flags = TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordEllipsis;
                TextRenderer.DrawText(e.Graphics, text, e.CellStyle.Font, textBounds, e.CellStyle.ForeColor, flags);

                // Marking the event handled stops the grid from painting the header again over
                // this drawing.
                e.Handled = true;
            }
        }

        private void UpdateHeadersText()
        {
            if (_gridView.Columns.Count == 0)
                return;

            // Falls back to the grid font when the header style has none, so there is always a
            // font to measure with.
            var font = _gridView.ColumnHeadersDefaultCellStyle.Font ?? _gridView.Font;

            foreach (DataGridViewColumn col in _gridView.Columns)
            {
                if (!col.Visible)
                    continue;

                // Repeated width changes therefore rewrap from the full text instead of splitting
                // already wrapped pieces again.
                var originalText = col.HeaderText.Replace(Environment.NewLine, " "); // Restore original text without line breaks to rewrap
                if (string.IsNullOrWhiteSpace(originalText))
                    continue;

                // With 8 pixels of padding, a 100-pixel column wraps at 92 pixels. Columns 8
                // pixels wide or narrower keep their text unchanged.
                var maxWidth = col.Width - HEADER_HORIZONTAL_PADDING;
                if (maxWidth <= 0)
                    continue;

                var wrappedLines = GetWrappedTextLines(originalText, font, maxWidth);
                // The wrapped form is stored back in HeaderText, and the next call unwraps it
                // first. A single word wider than the column stays alone on its line.
                col.HeaderText = string.Join(Environment.NewLine, wrappedLines);
            }
        }

        private void UpdateHeadersHeight()
        {
            if (_gridView.Columns.Count == 0)
                return;

            var font = _gridView.ColumnHeadersDefaultCellStyle.Font ?? _gridView.Font;
            // With a 13-pixel font height this floor is 13 + 2 + 10 = 25 pixels.
            var requiredHeight = font.Height + HEADER_LINE_SPACING + HEADER_VERTICAL_PADDING; // Not less than for single-line header

            foreach (DataGridViewColumn col in _gridView.Columns)
            {
                if (!col.Visible || string.IsNullOrWhiteSpace(col.HeaderText))
                    continue;

                // Counting '\n' works because the lines are joined with Environment.NewLine, which
                // ends in '\n'. Two breaks give 3 lines.
                var lineCount = col.HeaderText.Count(x => x == '\n') + 1;
                // For 3 lines and a 13-pixel font, (13 + 2) * 3 + 10 = 55 pixels. The tallest
                // visible header decides the height.
                var requiredHeightForColumn = (font.Height + HEADER_LINE_SPACING) * lineCount + HEADER_VERTICAL_PADDING;

                if (requiredHeightForColumn > requiredHeight)
                    requiredHeight = requiredHeightForColumn;
            }

            // Switching off the designer's AutoSize mode keeps the height computed here in place
            // of the grid's own sizing.
            _gridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            // The height is only assigned when it differs from the current one.
            if (_gridView.ColumnHeadersHeight != requiredHeight)
                _gridView.ColumnHeadersHeight = requiredHeight;
        }

        /// <summary>
        /// Wraps text to fit within the specified width.
        /// </summary>
        /// <param name="text">The text to wrap</param>
        /// <param name="font">The font used for measurement</param>
        /// <param name="maxWidth">Maximum width in pixels</param>
        /// <returns>List of text lines that fit within the specified width</returns>
        private List<string> GetWrappedTextLines(string text, Font font, int maxWidth)
        {
            // Blank text yields an empty list, though UpdateHeadersText skips blank headers before
            // calling.
            var result = new List<string>();

            if (string.IsNullOrWhiteSpace(text))
                return result;

            // Splits on spaces only and drops empty entries, so runs of spaces collapse to one.
            // Other whitespace stays inside words.
            var words = text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            var currentLine = "";

            foreach (var word in words)
            {
                // Greedy wrap: each word is tried on the current line and measured with
                // TextRenderer, the same renderer used for painting.
                var testLine = string.IsNullOrEmpty(currentLine) ? word : currentLine + " " + word;
                var textSize = TextRenderer.MeasureText(testLine, font);

                if (textSize.Width <= maxWidth)
                {
                    currentLine = testLine;
                }
                else
                {
                    // The empty check covers a first word that alone is too wide: no empty line is
                    // added, and the word starts the line anyway. For example, if "Camera IP" fits
                    // but "Camera IP address" does not, the result is "Camera IP" then "address".
                    if (!string.IsNullOrEmpty(currentLine))
                        result.Add(currentLine);

                    currentLine = word;
                }
            }

            // Flushes the last line, which the loop itself never adds.
            if (!string.IsNullOrEmpty(currentLine))
                result.Add(currentLine);

            return result;
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // The grid handlers are removed whatever the value of disposing. Removing a handler
            // that was never added, as outside the Korean culture, does nothing.
            _gridView.ColumnWidthChanged -= GridView_ColumnWidthChanged;
            _gridView.CellPainting -= GridView_CellPainting;
            Load -= HostVideoSourceTable_Load;
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        // ReSharper disable once InconsistentNaming
        private IContainer components;
        private LinkLabel _findCameras;
        private LinkLabel _saveToCsv;
        /// <summary>
        /// Read-only grid whose DataSource is the list watched for ListChanged.
        /// </summary>
        private DataGridViewWithCustomScrollBar _gridView;
        /// <summary>
        /// Shows either the loading text or the connected-device count.
        /// </summary>
        private HeaderLabel3D _title;
        private HeaderPanel _titlePanel;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._findCameras = new System.Windows.Forms.LinkLabel();
            this._saveToCsv = new System.Windows.Forms.LinkLabel();
            this._gridView = new DRAREREX.Framework.UI.WinFormControls.DataGridViewControls.DataGridViewWithCustomScrollBar();
            this._title = new HeaderLabel3D(this.components);
            this._titlePanel = new HeaderPanel();
            ((System.ComponentModel.ISupportInitialize)(this._gridView)).BeginInit();
            this.SuspendLayout();
            // 
            // _findCameras
            // 
            this._findCameras.LinkColor = DRAREREX.Framework.UI.OEM.OemUiTuning.HeaderTextColor;
            this._findCameras.Name = "_findCameras";
            this._findCameras.AutoSize = true;
            this._findCameras.TabIndex = 3;
            this._findCameras.TabStop = true;
            this._findCameras.Text = "<Find a video camera in the network>";
            this._findCameras.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._findCameras.Click += new System.EventHandler(this.findCameras_Click);
            this._findCameras.Dock = System.Windows.Forms.DockStyle.Right;
            // 
            // _saveToCsv
            // 
            this._saveToCsv.LinkColor = DRAREREX.Framework.UI.OEM.OemUiTuning.HeaderTextColor;
            this._saveToCsv.Name = "_saveToCsv";
            this._saveToCsv.AutoSize = true;
            this._saveToCsv.TabIndex = 5;
            this._saveToCsv.TabStop = true;
            this._saveToCsv.Text = "<Save to CSV>";
            this._saveToCsv.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._saveToCsv.Click += new System.EventHandler(this.saveToCsv_Click);
            this._saveToCsv.Dock = System.Windows.Forms.DockStyle.Right;
            // 
            // _gridView
            // 
            this._gridView.AllowUserToAddRows = false;
            this._gridView.AllowUserToDeleteRows = false;
            this._gridView.AllowUserToResizeRows = false;
            this._gridView.ReadOnly = true;
            this._gridView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._gridView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._gridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._gridView.Location = new System.Drawing.Point(0, 26);
            this._gridView.Name = "_gridView";
            this._gridView.RowHeadersVisible = false;
            this._gridView.Size = new System.Drawing.Size(908, 544);
            this._gridView.TabIndex = 4;
            // 
            // _title
            // 
            this._title.AutoSize = true;
            this._title.ForeColor = System.Drawing.Color.White;
            this._title.Name = "_title";
            this._title.TabIndex = 2;
            this._title.Text = "<Connected devices>";
            this._title.Dock = System.Windows.Forms.DockStyle.Left;
            this._title.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _titlePanel
            // 
            this._titlePanel.Padding = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this._titlePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this._titlePanel.AutoSize = true;
            this._titlePanel.MinimumSize = new System.Drawing.Size(0, 26);
            this._titlePanel.Controls.Add(this._title);
            this._titlePanel.Controls.Add(this._findCameras);
            this._titlePanel.Controls.Add(this._saveToCsv);
            // 
            // HostVideoSourceTable
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._gridView);
            this.Controls.Add(this._titlePanel);
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ForeColor = System.Drawing.Color.White;
            this.Name = "HostVideoSourceTable";
            this.Size = new System.Drawing.Size(908, 570);
            ((System.ComponentModel.ISupportInitialize)(this._gridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
