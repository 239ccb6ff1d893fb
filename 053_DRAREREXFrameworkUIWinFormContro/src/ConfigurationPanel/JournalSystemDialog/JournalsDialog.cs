/*
 * Implements the system journal view as a configuration dialog: a filter panel takes the user's
 * input, and a grid lists journal messages. The dialog raises events for search, paging, sorting,
 * export, export cancel and row actions. It receives results back through UpdateJournalMessages,
 * StartWaiting/EndWaiting, UpdateExportState and the progress methods. Incoming messages are only
 * cached and are bound to the grid on the next 500 ms timer tick. Every change to the filter
 * panel's enabled state goes through setButtonEnableState, so StartWaiting locks the panel until
 * EndWaiting or UpdateExportState unlocks it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts.Journals;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.SystemToolbar;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.JournalSystemDialog;
using DRAREREX.Framework.UI.GraphicControls.TimeBox;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.OEM;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.WinFormControls.DataGridViewControls;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;

#pragma warning disable CS1591
namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.JournalSystemDialog
{
    public class JournalsDialog : BaseConfigurationDialog, ISystemJournalView
    {
        /// <summary>
        /// Applied to the date column only under the Persian calendar. The escaped slashes print a
        /// literal '/' instead of the culture's date separator.
        /// </summary>
        private const string PERSIAN_DATETIME_FORMAT = @"yyyy\/MM\/dd HH:mm:ss";
        /// <summary>
        /// Built once for the type from two entries, text files (txt) and delimited files (csv). It
        /// becomes the save dialog's filter.
        /// </summary>
        private static readonly string _filesFilter = FileFilterHelper.GetFilesFilter(new Dictionary<string, String[]>
            {
                {StringResources.FilterName_TextFiles, new[] {"txt"}},
                {StringResources.FilterName_FilesWithDelimiters, new[] {"csv"}},
            });

        /// <summary>
        /// Saved on every cell enter so that leaving a switcher cell can put back the cursor that
        /// was shown before the hand cursor.
        /// </summary>
        private Cursor _currentCursor = null;
        private readonly SaveFileDialog _saveFileDialog;
        /// <summary>
        /// Last row count reported to listeners. OnClientSizeChanged compares against it so
        /// MaxCountOfDisplayedMessagesChanged fires only when the fitting row count actually
        /// changes.
        /// </summary>
        private int _maxCountOfDisplayedMessages;
        /// <summary>
        /// Chooses what the export button does: false opens the save dialog and requests an export,
        /// true requests cancellation. Only UpdateExportState sets it.
        /// </summary>
        private bool _exportRunning;
        /// <summary>
        /// Polls every 500 ms to move _cacheMessages into the grid. It is started in the
        /// constructor and disposed in Dispose.
        /// </summary>
        private Timer _updateDataTimer = new Timer { Interval = 500 };

        /// <summary>
        /// Asked for user names each time the users combo gains focus. When it is null the combo is
        /// never populated.
        /// </summary>
        private readonly Func<string[]> _userFunc;

        private readonly IResourceManager _resourceManager;

        /// <summary>
        /// Together with _lastSortDirection, decides whether a header click toggles the order. It
        /// starts null, so the first click on any column sorts ascending.
        /// </summary>
        private string _lastSortedColumn;
        private SortOrder _lastSortDirection = SortOrder.Descending;

        /// <summary>
        /// InitializeComponent must run first because setupControls, the column bindings and the
        /// handler wiring all use the controls it creates. The timer is started last.
        /// </summary>
        public JournalsDialog(string skinId, Func<string[]> userFunc)
        {
            SkinId = skinId;
            TabId = ConfigurationTabs.SystemJournal;
            _userFunc = userFunc;

            _resourceManager = DependencyInjector.ServiceLocator.GetInstance<DRAREREX.Framework.UI.Contracts.ThemeManagement.IResourceManager>();

            InitializeComponent();
            setupControls();

            _saveFileDialog = new SaveFileDialog
            {
                Filter = _filesFilter,
                RestoreDirectory = true
            };

            // Binds columns to message properties by name. Header clicks send these same names in
            // SortRequested, so renaming a property breaks both binding and sorting.
            _switcherColumn.DataPropertyName = "Camera";
            _dateTimeColumn.DataPropertyName = "EventLocalDateTime";
            _severetyColumn.DataPropertyName = "EventSeverityLocalizedName";
            _descriptionColumn.DataPropertyName = "EventLocalizedDescription";

            // Overrides the designer's "G" format for the date column.
            if (DependencyInjector.ServiceLocator.GetInstance<DRAREREX.Framework.UI.Utility.IConfigurationStorage>().CalendarType == CalendarType.Persian)
            {
                _dateTimeColumn.DefaultCellStyle.Format = PERSIAN_DATETIME_FORMAT;
            }

            _dataView.CellDoubleClick += dataView_CellDoubleClick;
            _dataView.CellContentClick += dataView_CellContentClick;
            _dataView.CellMouseEnter += dataView_CellMouseEnter;
            _dataView.CellMouseLeave += dataView_CellMouseLeave;
            _dataView.MouseUp += dataView_MouseUp;
            _dataView.SetDoubleBuffer();

            _filterPanel.UsersComboBoxEnter += cmbUsersBox_Enter;
            // Pressing Enter in the users combo behaves exactly like the Search button, including
            // clearing the grid first.
            _filterPanel.UsersComboBoxKeyDown += (sender, args) =>
            {
                if (args.KeyCode == Keys.Return)
                {
                    onSearch_Click(this, EventArgs.Empty);
                }
            };
            _filterPanel.SearchButtonClick += onSearch_Click;
            _filterPanel.ExportButtonClick += onExport_Click;
            // Stays disabled until a timer tick delivers a non-empty result set.
            _filterPanel.ExportButtonEnabled = false;
            _filterPanel.ClearButtonClick += onClear_Click;
            _filterPanel.NextButtonClick += onNext_Click;
            _filterPanel.PreviousButtonClick += onPrevious_Click;
            _filterPanel.AddNewEventsCheckedChanged += addNewEvents_CheckedChanged;

            setDefaultFilter();
            // Initial state: filter inputs enabled (Search still subject to validation), while
            // next, previous and clear are off.
            setButtonEnableState(true, false, false, false);

            _updateDataTimer.Tick += updateDataTimer_Tick;
            _updateDataTimer.Start();
        }

        private void setupControls()
        {
            _dateTimeColumn.HeaderText = StringResources.SystemJournal_DataView_DateTimeColumn;
            _severetyColumn.HeaderText = StringResources.SystemJournal_DataView_SeverityColumn;
            _descriptionColumn.HeaderText = StringResources.SystemJournal_DataView_DescriptionColumn;
        }

        private void setJournalDialogDataGridViewStyle()
        {
            _dataView.BackColor = OemUiTuning.TableSearchGridEventLogBackColor;
            _dataView.GridColor = OemUiTuning.TableSearchEventLogLineColor;
            _dataView.RowsDefaultCellStyle.BackColor = OemUiTuning.TableSearchEventLogBackColor;
            _dataView.RowsDefaultCellStyle.ForeColor = OemUiTuning.TableSearchEventLogTextColor;
            _dataView.RowsDefaultCellStyle.SelectionBackColor = OemUiTuning.TableSearchEventRowSelectionBackColor;
            _dataView.RowsDefaultCellStyle.SelectionForeColor = OemUiTuning.TableSearchEventRowSelectionTextColor;
            _dataView.ColumnHeadersDefaultCellStyle.BackColor = OemUiTuning.TableSearchEventLogHeaderBackColor;
            _dataView.ColumnHeadersDefaultCellStyle.ForeColor = OemUiTuning.TableSearchEventLogHeaderTextColor;
        }

        public event EventHandler SearchRequested;
        public event DataEventHandler<bool> ShouldProcessNewEventsChanged;
        public event EventHandler MessagesForNextPageRequested;
        public event EventHandler MessagesForPreviousPageRequested;
        public event EventHandler MaxCountOfDisplayedMessagesChanged;
        public event DataEventHandler<string> ExportRequested;
        public event EventHandler ExportCancelRequested;
        public event DataEventHandler<IJournalMessage> MessageActionRequested;
        public event DataEventHandler<Pair<string, bool>> SortRequested;

        private IEnumerable<IJournalMessage> _cacheMessages = null;
        /// <summary>
        /// Only stores the sequence; the grid changes on the next timer tick, up to 500 ms later.
        /// An empty sequence clears the grid on that tick, and a later call before the tick
        /// replaces an earlier one.
        /// </summary>
        public void UpdateJournalMessages(IEnumerable<IJournalMessage> messages)
        {
            _cacheMessages = messages;
        }

        /// <summary>
        /// Disables every filter input, paging, clear and export. EndWaiting or UpdateExportState
        /// re-enables them.
        /// </summary>
        public void StartWaiting()
        {
            UseWaitCursor = true;
            setButtonEnableState(false, false, false, false);
        }

        /// <summary>
        /// setButtonEnableState takes next before previous, so the arguments appear in the opposite
        /// order from this signature. Clear is enabled only when the grid already has rows.
        /// </summary>
        public void EndWaiting(bool isPreviousPageAvailable, bool isNextPageAvailable)
        {
            UseWaitCursor = false;
            Enabled = true;

            setButtonEnableState(true, isNextPageAvailable, isPreviousPageAvailable, _dataView.RowCount > 0);
        }

        /// <summary>
        /// Sets the range, clears the keyword and makes sure the Info severity is selected;
        /// Distinct keeps it from being added twice. DoEvents lets the panel update before
        /// SearchRequested is raised. Unlike onSearch_Click, it does not clear the grid.
        /// </summary>
        public void DoSearch(DateTime begin, DateTime end)
        {
            _filterPanel.FromDateTime = begin;
            _filterPanel.ToDateTime = end;
            _filterPanel.SearchKeywordText = string.Empty;
            _filterPanel.FilterSeverities = _filterPanel.FilterSeverities
                .Concat(new[] { JournalsGuiSeverity.Values[EJournalSeverity.Info] })
                .Distinct()
                .ToArray();

            Application.DoEvents();

            SearchRequested.Call(this);
        }

        /// <summary>
        /// Number of whole rows that fit under the header, after subtracting a further 2 pixels.
        /// For example, height 492, header 25 and row 22 give (492 - 25 - 2) / 22 = 21 with integer
        /// division.
        /// </summary>
        public int MaxCountOfDisplayedMessages
        {
            [ExcludeFromCodeCoverage]
            get { return (_dataView.Height - _dataView.ColumnHeadersHeight - 2) / _dataView.RowTemplate.Height; }
        }

        public bool ShouldProcessNewEvents
        {
            get { return _filterPanel.AddNewEventsChecked; }
        }

        public Size SwitcherImageSize
        {
            get;
            set;
        }

        /// <summary>
        /// The domain combo and its label are shown only when there is more than one domain. The
        /// sequence is enumerated once to populate the combo and once for each Count call.
        /// </summary>
        public void AddDomainCollection(IEnumerable<ISystemJournalDomainItem> items)
        {
            _filterPanel.PopulateDomainComboBox(items);

            _filterPanel.DomainComboBoxVisible = items.Count() > 1;
            _filterPanel.DomainLabelVisible = items.Count() > 1;
        }

        /// <summary>
        /// Adds one second to the upper bound. With the default 23:59:59, the bound becomes
        /// 00:00:00 of the next day.
        /// </summary>
        public JournalFilter GetFilter()
        {
            return new JournalFilter(
                _filterPanel.FromDateTime,
                _filterPanel.ToDateTime + new TimeSpan(0, 0, 1),
                _filterPanel.FilterSeverities,
                _filterPanel.SearchKeywordText,
                _filterPanel.SelectedUser,
                _filterPanel.SelectedDomain);
        }

        /// <summary>
        /// Sets the progress bar, which UpdateExportState shows only while an export runs.
        /// </summary>
        public void Progress(int total)
        {
            _filterPanel.ProgressBarValue = total;
        }

        /// <summary>
        /// Writes the exported row count into the keyword label, which UpdateExportState empties
        /// while an export runs.
        /// </summary>
        public void ProgressRows(int total)
        {
            _filterPanel.SearchKeywordLabelText = StringResources.SystemJournal_ExportProgressFormat(total);
        }

        /// <summary>
        /// While running, every control except export is disabled and export becomes Cancel.
        /// ExportButtonEnabled must be set after setButtonEnableState, because that call turns
        /// export off whenever it disables tools. When the export ends, next, previous and clear
        /// are all re-enabled, and a non-empty information string replaces the default header text.
        /// </summary>
        public void UpdateExportState(bool exportRunning, string information)
        {
            _filterPanel.ExportButtonText = exportRunning
                ? StringResources.SystemJournal_Button_Cancel
                : StringResources.SystemJournal_Button_Export;
            setButtonEnableState(!exportRunning, !exportRunning, !exportRunning, !exportRunning);
            _filterPanel.ExportButtonEnabled = true;
            _exportRunning = exportRunning;

            _filterPanel.ProgressBarVisible = exportRunning;
            _filterPanel.SearchKeywordLabelText = exportRunning
                ? string.Empty
                : StringResources.SystemJournal_Label_SearchKeyword;
            _filterPanel.SearchKeywordVisible = !exportRunning;

            _filterPanel.HeaderText = !exportRunning && !information.IsNullOrEmpty()
                ? information
                : StringResources.SystemJournal_GroupBox_FilterParameters;
        }

        /// <summary>
        /// Rebuilds the list each time focus enters the combo. The first entry has an empty key and
        /// shows the all-users label, followed by one entry per name, each using the name as both
        /// key and text.
        /// </summary>
        private void cmbUsersBox_Enter(object sender, EventArgs e)
        {
            if (_userFunc == null) return;

            var result = new List<KeyValuePair<string, string>>
            {
                new KeyValuePair<string, string>(string.Empty, StringResources.SystemJournal_AllUsers),
            };

            _userFunc().ForEach(o => result.Add(new KeyValuePair<string, string>(o, o)));

            _filterPanel.PopulateUsersComboBox(result);
        }

        /// <summary>
        /// WS_EX_COMPOSITED makes Windows paint this window and its children bottom-to-top with
        /// double buffering, which reduces flicker while resizing and refreshing.
        /// </summary>
        [ExcludeFromCodeCoverage]
        protected override CreateParams CreateParams
        {
            get
            {
                const int WS_EX_COMPOSITED = 0x02000000;
                CreateParams createParams = base.CreateParams;
                createParams.ExStyle |= WS_EX_COMPOSITED;
                return createParams;
            }
        }

        /// <summary>
        /// Loads the switcher image at SwitcherImageSize, tinted with the column's inherited fore
        /// color, and uses it for both the cells and the header. SwitcherImageSize therefore has to
        /// be set before the control is created.
        /// </summary>
        protected override void OnCreateControl()
        {
            base.OnCreateControl();

            IBitmapWrapper bitmapWrapper = _resourceManager.GetSvgResource(
                SwitcherImageSize,
                @"DisplayableObjectType.SwitcherImage",
                _switcherColumn.InheritedStyle.ForeColor,
                null,
                false);
            _switcherColumn.Image = bitmapWrapper.Bitmap;
            _switcherColumn.HeaderCell = new ImageHeaderCell(bitmapWrapper.Bitmap);
        }

        /// <summary>
        /// Rebinds the grid with the current sort direction and property so a refresh keeps the
        /// user's ordering. Export and clear are enabled only if the set has any message. Resetting
        /// the cache keeps the same set from being rebound on every tick.
        /// </summary>
        private void updateDataTimer_Tick(object sender, EventArgs e)
        {
            if (_cacheMessages != null)
            {
                _dataView.DataSource.DataSource = new SortableBindingList<IJournalMessage>(_cacheMessages,
                    _dataView.DataSource.SortDirection,
                    _dataView.DataSource.SortProperty);
                _filterPanel.ExportButtonEnabled = _filterPanel.ClearButtonEnabled = _cacheMessages.Any();

                _cacheMessages = null;
            }
        }

        /// <summary>
        /// Search additionally requires a valid begin/end range and at least one selected severity.
        /// Export is only ever switched off here, never on.
        /// </summary>
        private void setButtonEnableState(bool stateForToolButtons, bool nextButtonState, bool prevButtonState, bool clearButtonState)
        {
            _filterPanel.NextButtonEnabled = nextButtonState;
            _filterPanel.PreviousButtonEnabled = prevButtonState;
            _filterPanel.ClearButtonEnabled = clearButtonState;

            _filterPanel.SearchButtonEnabled = stateForToolButtons && _filterPanel.IsBeginEndDateTimeCorrect() && _filterPanel.FilterSeverities.Length != 0;
            _filterPanel.FromDateTimeEnabled = stateForToolButtons;
            _filterPanel.ToDateTimeEnabled = stateForToolButtons;
            _filterPanel.SeverityTypesEnabled = stateForToolButtons;
            _filterPanel.DomainComboBoxEnabled = stateForToolButtons;
            _filterPanel.UsersComboBoxEnabled = stateForToolButtons;
            _filterPanel.SearchKeywordEnabled = stateForToolButtons;
            _filterPanel.AddNewEventsEnabled = stateForToolButtons;

            if (!stateForToolButtons)
            {
                _filterPanel.ExportButtonEnabled = false;
            }
        }

        /// <summary>
        /// The default range covers today in local time, from 00:00:00 to 23:59:59, with new-event
        /// tracking off and an empty keyword.
        /// </summary>
        private void setDefaultFilter()
        {
            DateTime current = DateTime.Now;
            DateTime from = current.Date;
            DateTime to = new DateTime(current.Year, current.Month, current.Day, 23, 59, 59);

            _filterPanel.FromDateTime = from;
            _filterPanel.ToDateTime = to;
            _filterPanel.AddNewEventsChecked = false;
            _filterPanel.SearchKeywordText = string.Empty;
        }

#pragma warning restore CS1591
        /// <summary>
        /// Recomputes the fitting row count on each resize and notifies listeners only when it
        /// differs from the last reported value.
        /// </summary>
        [ExcludeFromCodeCoverage]
        protected override void OnClientSizeChanged(EventArgs e)
        {
            if (_maxCountOfDisplayedMessages != MaxCountOfDisplayedMessages)
            {
                _maxCountOfDisplayedMessages = MaxCountOfDisplayedMessages;
                MaxCountOfDisplayedMessagesChanged.Call(this);
            }

            base.OnClientSizeChanged(e);
        }

#pragma warning disable CS1591
        /// <summary>
        /// Paging is left to the listener; EndWaiting later reports which directions remain
        /// available.
        /// </summary>
        private void onPrevious_Click(object sender, EventArgs e)
        {
            MessagesForPreviousPageRequested.Call(this);
        }

        private void onNext_Click(object sender, EventArgs e)
        {
            MessagesForNextPageRequested.Call(this);
        }

        /// <summary>
        /// Passes the new checkbox state along with the event.
        /// </summary>
        private void addNewEvents_CheckedChanged(object sender, EventArgs e)
        {
            ShouldProcessNewEventsChanged.Call(this, _filterPanel.AddNewEventsChecked);
        }

        /// <summary>
        /// Clears the grid immediately so old rows are not shown while the listener runs the
        /// search.
        /// </summary>
        private void onSearch_Click(object sender, EventArgs e)
        {
            _dataView.DataSource.Clear();
            SearchRequested.Call(this);
        }

        /// <summary>
        /// A click on a new column sorts ascending, and a click on the same column flips the order;
        /// for example, clicking the date column twice gives ascending, then descending. Only the
        /// clicked header shows a glyph. The listener performs the actual sort, using the column's
        /// DataPropertyName.
        /// </summary>
        private void dataView_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // ignore sorting via something other than mouse clicking
            if (e.Button != MouseButtons.Left) return;

            DataGridViewColumn newColumn = _dataView.Columns[e.ColumnIndex];

            SortOrder newSortDirection = newColumn.Name != _lastSortedColumn
                ? SortOrder.Ascending
                : (_lastSortDirection == SortOrder.Ascending ? SortOrder.Descending : SortOrder.Ascending);

            // Put an arrow in the new column header cell.
            foreach (DataGridViewColumn column in _dataView.Columns)
            {
                column.HeaderCell.SortGlyphDirection = SortOrder.None;
            }
            newColumn.HeaderCell.SortGlyphDirection = newSortDirection;

            _lastSortedColumn = newColumn.Name;
            _lastSortDirection = newSortDirection;

            bool asc = newSortDirection == SortOrder.Ascending ? true : false;
            SortRequested.Call(this, new Pair<string, bool>(newColumn.DataPropertyName, asc));
        }

        /// <summary>
        /// Queues an empty list, so the next tick empties the grid and disables export and clear.
        /// Resets the filter without raising any event.
        /// </summary>
        private void onClear_Click(object sender, EventArgs e)
        {
            UpdateJournalMessages(new List<IJournalMessage>());
            _filterPanel.NextButtonEnabled = false;
            _filterPanel.PreviousButtonEnabled = false;
            setDefaultFilter();
            _filterPanel.ClearButtonEnabled = false;
        }

        /// <summary>
        /// The file name is built from the TimeBox format with ':' and '/' replaced by '.', because
        /// those characters cannot appear in Windows file names. Export stays disabled after OK
        /// until UpdateExportState re-enables it as Cancel; cancelling the save dialog does
        /// nothing.
        /// </summary>
        private void onExport_Click(object sender, EventArgs e)
        {
            if (!_exportRunning)
            {
                string dateTimeFormat = TimeBox.GetTimeFormat(false).Replace(':', '.').Replace('/', '.');
                string from = _filterPanel.FromDateTime.ToString(dateTimeFormat);
                string to = _filterPanel.ToDateTime.ToString(dateTimeFormat);
                _saveFileDialog.FileName = "System journal " + from + " " + to;

                if (_saveFileDialog.ShowDialog(Control) == DialogResult.OK)
                {
                    _filterPanel.ExportButtonEnabled = false;
                    ExportRequested.Call(this, _saveFileDialog.FileName);
                }
            }
            else
            {
                ExportCancelRequested.Call(this);
            }
        }

        /// <summary>
        /// A double-click anywhere in a row acts like clicking that row's switcher cell. It fires
        /// only when the cell has a value and its archive is available.
        /// </summary>
        private void dataView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0) return;

            int iColumnIndex = _dataView.Columns.IndexOf(_switcherColumn);
            DataGridViewCell currentCell = _dataView[iColumnIndex, e.RowIndex];
            var switcherCell = currentCell as SystemJournalSwitcherCell;
            if (switcherCell != null && switcherCell.ArchiveAvailable && currentCell.Value != null)
            {
                onMessageActionRequested();
            }
        }

        /// <summary>
        /// Single clicks count only on the switcher column, under the same value and archive checks
        /// as double-click.
        /// </summary>
        private void dataView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex != _switcherColumn.Index) return;

            DataGridViewCell cell = _dataView[e.ColumnIndex, e.RowIndex];
            var switcherCell = cell as SystemJournalSwitcherCell;
            if (switcherCell != null && switcherCell.ArchiveAvailable && cell.Value != null)
            {
                onMessageActionRequested();
            }
        }

        /// <summary>
        /// The cursor is saved before the early return, so it is refreshed on every cell. The hand
        /// cursor appears only over switcher cells that have a value and an available archive.
        /// </summary>
        private void dataView_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            _currentCursor = _dataView.Cursor;

            if (e.RowIndex < 0 || e.ColumnIndex != _switcherColumn.Index) return;

            var switcherCell =_dataView[e.ColumnIndex, e.RowIndex] as SystemJournalSwitcherCell;
            if (switcherCell != null)
                _dataView.Cursor = switcherCell.Value != null && switcherCell.ArchiveAvailable ? Cursors.Hand : _currentCursor;
        }

        /// <summary>
        /// Restores the cursor only when leaving a switcher cell, matching the only case where
        /// CellMouseEnter may change it.
        /// </summary>
        private void dataView_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex != _switcherColumn.Index) return;

            _dataView.Cursor = _currentCursor;
        }

        private void dataView_MouseUp(object sender, MouseEventArgs e)
        {
            _switcherColumn.ReleasePressesMode();
        }

        /// <summary>
        /// Sends the data source's current item, which relies on it being the row just clicked.
        /// </summary>
        private void onMessageActionRequested()
        {
            MessageActionRequested.Call(this, (IJournalMessage)_dataView.DataSource.Current);
        }

        /// <summary>
        /// Halves the left padding. The common appearance is applied first and the grid's OEM
        /// colors afterwards, so those colors win. Layout is suspended for the whole batch.
        /// </summary>
        protected override void RealignDialogControls()
        {
            SuspendLayout();

            Padding defaultPaddingForDialogControls = BaseStyle.DefaultPaddingForDialogControls;
            MainPanel.Padding = new Padding(
                defaultPaddingForDialogControls.Left / 2,
                defaultPaddingForDialogControls.Top,
                defaultPaddingForDialogControls.Right,
                defaultPaddingForDialogControls.Bottom);

            DependencyInjector.ServiceLocator.GetInstance<IWinFormControlAppearanceSetter>().SetAppearance(this);
            setJournalDialogDataGridViewStyle();

            ResumeLayout();
        }

        /// <summary>
        /// The timer is disposed whatever the value of disposing, and nulled so a second Dispose
        /// skips it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
            }
            if (_updateDataTimer != null)
            {
                _updateDataTimer.Dispose();
                _updateDataTimer = null;
            }

            base.Dispose(disposing);
        }

        #region Designer Generated Code

        /// <summary>
        /// Builds the filter panel, the grid and its four read-only columns, and places both in the
        /// main panel. The English header texts here are replaced by localized ones in
        /// setupControls. Header-click sorting is wired here rather than in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            _filterPanel = new JournalsFilterPanel();
#pragma warning disable CS0618
            _dataView = JournalsDialogDataGridView.MakeInstanceForCurrentOs();
#pragma warning restore CS0618
            _switcherColumn = new SystemJournalSwitcherColumn();
            _dateTimeColumn = new DataGridViewTextBoxColumn();
            _severetyColumn = new DataGridViewTextBoxColumn();
            _descriptionColumn = new DataGridViewTextBoxColumn();

            _filterPanel.SuspendLayout();
            ((ISupportInitialize)_dataView).BeginInit();
            SuspendLayout();

            //_mainPanel
            CreateMainPanel();
            this.Controls.Add(MainPanel);
            // 
            // _filterPanel
            // 
            this._filterPanel.Location = new Point(0, 0);
            this._filterPanel.Name = "FilterPanel";
            this._filterPanel.TabIndex = 0;
            this._filterPanel.TabStop = false;
            // 
            // _dataView
            // 
            this._dataView.Location = new Point(7, 190);
            this._dataView.Size = new Size(905, 492);
            this._dataView.Anchor = (AnchorStyles)(AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
            this._dataView.TabIndex = 10;
            this._dataView.Columns.AddRange(new DataGridViewColumn[]
                                                {
                                                    this._switcherColumn,
                                                    this._dateTimeColumn,
                                                    this._severetyColumn,
                                                    this._descriptionColumn
                                                });
            this._dataView.AutoGenerateColumns = false;
            this._dataView.Name = "_dataView";
            this._dataView.BorderStyle = BorderStyle.None;
            this._dataView.ReadOnly = true;
            this._dataView.RowHeadersVisible = false;
            this._dataView.RowTemplate.Resizable = DataGridViewTriState.False;
            this._dataView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this._dataView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this._dataView.AllowUserToAddRows = false;
            this._dataView.AllowUserToDeleteRows = false;
            this._dataView.AllowUserToResizeRows = false;
            this._dataView.AllowUserToResizeColumns = false;
            this._dataView.ColumnHeaderMouseClick += dataView_ColumnHeaderMouseClick;
            // 
            // _switcherColumn
            // 
            this._switcherColumn.Width = 24;
            this._switcherColumn.ReadOnly = true;
            //
            // _dateTimeColumn
            //
            this._dateTimeColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            this._dateTimeColumn.HeaderText = "DateTime";
            this._dateTimeColumn.Name = "_dateTimeColumn";
            this._dateTimeColumn.DefaultCellStyle.Format = "G";
            this._dateTimeColumn.ReadOnly = true;
            //
            // _severetyColumn
            //
            this._severetyColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            this._severetyColumn.HeaderText = "Severety";
            this._severetyColumn.Name = "_severetyColumn";
            this._severetyColumn.ReadOnly = true;
            //
            // _descriptionColumn
            //
            this._descriptionColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this._descriptionColumn.HeaderText = "Description";
            this._descriptionColumn.Name = "_descriptionColumn";
            this._descriptionColumn.ReadOnly = true;
            // 
            // JournalsDialog
            //     
            this.ClientSize = new Size(914, 683);
            MainPanel.Size = Size;
            MainPanel.Controls.Add(this._dataView);
            MainPanel.Controls.Add(this._filterPanel);
            this.Name = "JournalsDialog";

            _filterPanel.ResumeLayout(false);
            _filterPanel.PerformLayout();
            ((ISupportInitialize)_dataView).EndInit();
            ResumeLayout(false);
        }

        private IContainer
            components;

        private DataGridViewTextBoxColumn
            _dateTimeColumn;

        private SystemJournalSwitcherColumn
            _switcherColumn;

        private DataGridViewTextBoxColumn
            _severetyColumn,
            _descriptionColumn;

        private JournalsFilterPanel
            _filterPanel;

        private JournalsDialogDataGridView
            _dataView;
    }
    #endregion
}
