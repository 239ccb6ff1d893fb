/*
 * Shows system journal messages in a paged, read-only grid above a filter group with a date range,
 * severity, keyword and a new-events checkbox. The dialog loads no data itself: it raises events
 * for search, next or previous page, export, a message action and a change in page capacity, and
 * subscribers push results back through UpdateJournalMessages. StartWaiting and EndWaiting bracket
 * each load and set which buttons are usable. The calendar type is read from configuration storage
 * at construction and decides whether standard or Persian date pickers are created, so every later
 * date read or write casts to that same picker type.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

using DRAREREX.Framework.UI.Contracts.GraphicControls.SystemToolbar;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.JournalSystemDialog;
using DRAREREX.Framework.UI.WinFormControls.DataGridViewControls;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;

using CalendarType = DRAREREX.Framework.Utility.CalendarType;
using ISystemJournalView = DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.JournalSystemDialog.Older.ISystemJournalView;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.JournalSystemDialog
{
    public class SystemJournalDialog : BaseConfigurationDialog<object>, ISystemJournalView
    {
        /// <summary>
        /// Assigned as the Name of the matching controls, both in InitializeComponent and in the
        /// date picker creation methods.
        /// </summary>
        internal const string SEVERITY_TYPE_CONTROL_NAME = "_cmbSeverityType";
        internal const string JOURNAL_MESSAGES_CONTROL_NAME = "_dataView";
        internal const string END_DATE_CONTROL_NAME = "_dtpTo";
        internal const string START_DATE_CONTROL_NAME = "_dtpFrom";
        internal const string SEARCH_KEYWORD_CONTROL_NAME = "_txtSearchKeyword";

        /// <summary>
        /// The severity combo shows LocalizedName and uses Id as its value; GetFilter reads that
        /// value as a Guid and falls back to Guid.Empty for anything else.
        /// </summary>
        private const string BIND_PROPERTY_FOR_SEVERITY_DISPLAY_MEMBER = "LocalizedName";
        private const string BIND_PROPERTY_FOR_SEVERITY_VALUE_MEMBER = "Id";
        /// <summary>
        /// Bound to the grid columns at the end of the constructor, replacing the "Date" property
        /// name that InitializeComponent gives the date column.
        /// </summary>
        private const string DATA_SOURCE_PROPERTY_NAME_FOR_CAMERA_COLUMN = "CameraAdapter";
        private const string DATA_SOURCE_PROPERTY_NAME_FOR_DATE_TIME_COLUMN = "EventLocalDateTime";
        private const string DATA_SOURCE_PROPERTY_NAME_FOR_SEVERITY_COLUMN = "EventSeverityLocalizedName";
        private const string DATA_SOURCE_PROPERTY_NAME_FOR_DESCRIPTION_COLUMN = "EventLocalizedDescription";
        /// <summary>
        /// Computed once from the culture current at type initialization, e.g. in en-US "M/d/yyyy"
        /// plus "h:mm:ss tt", and used as the custom format of the standard pickers.
        /// </summary>
        private static readonly string _dateTimeFormat = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " " +
                                                         CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;

        private System.ComponentModel.IContainer components;

        private Label _lblFrom;
        private Label _lblTo;
        private System.Windows.Forms.Button _btnSearch;
        private System.Windows.Forms.Button _btnClearFilter;
        private GroupBox _grpFilterParameters;

        private System.Windows.Forms.TextBox _txtSearchKeyword;
        private DataGridView _dataView;
        private ComboBox _cmbSeverityType;
        private DataGridViewTextBoxColumn _dateTimeColumn;

        private DataGridViewTextBoxColumn _severetyColumn;
        private DataGridViewTextBoxColumn _descriptionColumn;
        private Label _lblSearchKeyword;
        private System.Windows.Forms.Button _btnExport;
        private Label _lblSeverity;
        private System.Windows.Forms.Button _btnPrevious;

        private System.Windows.Forms.Button _btnNext;
        private CheckBox _cbToAddNewEventsIntoSearchResults;
        private SystemJournalSwitcherColumn _switcherColumn;
        /// <summary>
        /// Cursor captured on every cell entry and restored when the mouse leaves a switcher cell.
        /// </summary>
        private Cursor _currentCursor;
        /// <summary>
        /// Declared as Control because the concrete picker type depends on _calendarType;
        /// getDateTimeValue and setDateTimeValue cast it back.
        /// </summary>
        private Control _dtpFrom;

        private Control _dtpTo;
        /// <summary>
        /// Applied by the constructor and again by the Clear button.
        /// </summary>
        private readonly SystemJournalFilter _defaultFilter;
        private readonly BindingSource _dataViewSource;
        private SaveFileDialog _saveFileDialog;
        /// <summary>
        /// Last page capacity reported; it starts at 0, so the first resize that gives a different
        /// capacity raises MaxCountOfDisplayedMessagesChanged.
        /// </summary>
        private int _maxCountOfDisplayedMessages;
        private readonly CalendarType _calendarType;

        /// <summary>
        /// The combo handlers are attached only in the Persian branch; removing a handler that was
        /// never added has no effect, so both removals are run in every case.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _cmbSeverityType.BackColorChanged -= cmbSeverityType_BackColorChanged;
                _cmbSeverityType.FontChanged -= cmbSeverityType_FontChanged;

                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the filter group and the grid. AutoGenerateColumns is off, so only the four
        /// declared columns appear. The bracketed texts are overwritten by
        /// setLocalizedTextToControls, and the date pickers are added later by
        /// createDateTimePickers.
        /// </summary>
        private void InitializeComponent()
        {
            this._lblFrom = new System.Windows.Forms.Label();
            this._lblTo = new System.Windows.Forms.Label();
            this._cbToAddNewEventsIntoSearchResults = new System.Windows.Forms.CheckBox();
            this._btnSearch = new System.Windows.Forms.Button();
            this._btnClearFilter = new System.Windows.Forms.Button();
            this._grpFilterParameters = new DRAREREX.Framework.UI.Utility.GroupBoxWithSpacesInText();
            this._cmbSeverityType = new System.Windows.Forms.ComboBox();
            this._lblSearchKeyword = new System.Windows.Forms.Label();
            this._lblSeverity = new System.Windows.Forms.Label();
            this._txtSearchKeyword = new System.Windows.Forms.TextBox();
            this._btnPrevious = new System.Windows.Forms.Button();
            this._btnNext = new System.Windows.Forms.Button();
            this._btnExport = new System.Windows.Forms.Button();
            this._dataView = new System.Windows.Forms.DataGridView();
            this._switcherColumn = new DRAREREX.Framework.UI.WinFormControls.DataGridViewControls.SystemJournalSwitcherColumn();
            this._dateTimeColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._severetyColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._descriptionColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._grpFilterParameters.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._dataView)).BeginInit();
            this.SuspendLayout();
            // 
            // _lblFrom
            // 
            this._lblFrom.AutoSize = true;
            this._lblFrom.Location = new System.Drawing.Point(6, 16);
            this._lblFrom.Name = "_lblFrom";
            this._lblFrom.Size = new System.Drawing.Size(39, 13);
            this._lblFrom.TabIndex = 0;
            this._lblFrom.Text = "<from>";
            // 
            // _lblTo
            // 
            this._lblTo.AutoSize = true;
            this._lblTo.Location = new System.Drawing.Point(199, 16);
            this._lblTo.Name = "_lblTo";
            this._lblTo.Size = new System.Drawing.Size(28, 13);
            this._lblTo.TabIndex = 2;
            this._lblTo.Text = "<to>";
            // 
            // _lblSeverity
            // 
            this._lblSeverity.AutoSize = true;
            this._lblSeverity.Location = new System.Drawing.Point(383, 16);
            this._lblSeverity.Name = "_lblSeverity";
            this._lblSeverity.Size = new System.Drawing.Size(55, 13);
            this._lblSeverity.TabIndex = 4;
            this._lblSeverity.Text = "<severity>";
            // 
            // _cmbSeverityType
            // 
            this._cmbSeverityType.FormattingEnabled = true;
            this._cmbSeverityType.Location = new System.Drawing.Point(386, 37);
            this._cmbSeverityType.Name = SEVERITY_TYPE_CONTROL_NAME;
            this._cmbSeverityType.Size = new System.Drawing.Size(167, 21);
            this._cmbSeverityType.TabIndex = 5;
            this._cmbSeverityType.DropDownStyle = ComboBoxStyle.DropDownList;
            // 
            // _cbToAddNewEventsIntoSearchResults
            // 
            this._cbToAddNewEventsIntoSearchResults.AutoSize = true;
            this._cbToAddNewEventsIntoSearchResults.Location = new System.Drawing.Point(9, 75);
            this._cbToAddNewEventsIntoSearchResults.Margin = new System.Windows.Forms.Padding(3, 14, 3, 14);
            this._cbToAddNewEventsIntoSearchResults.Name = "_cbToAddNewEventsIntoSearchResults";
            this._cbToAddNewEventsIntoSearchResults.Size = new System.Drawing.Size(214, 17);
            this._cbToAddNewEventsIntoSearchResults.TabIndex = 6;
            this._cbToAddNewEventsIntoSearchResults.Text = "<to add new events into search results>";
            this._cbToAddNewEventsIntoSearchResults.UseVisualStyleBackColor = true;
            // 
            // _lblSearchKeyword
            // 
            this._lblSearchKeyword.AutoSize = true;
            this._lblSearchKeyword.Location = new System.Drawing.Point(6, 104);
            this._lblSearchKeyword.Name = "_lblSearchKeyword";
            this._lblSearchKeyword.Size = new System.Drawing.Size(94, 13);
            this._lblSearchKeyword.TabIndex = 7;
            this._lblSearchKeyword.Text = "<search keyword>";
            // 
            // _txtSearchKeyword
            // 
            this._txtSearchKeyword.AcceptsReturn = true;
            this._txtSearchKeyword.Location = new System.Drawing.Point(9, 122);
            this._txtSearchKeyword.Name = SEARCH_KEYWORD_CONTROL_NAME;
            this._txtSearchKeyword.Size = new System.Drawing.Size(544, 20);
            this._txtSearchKeyword.TabIndex = 8;
            // 
            // _btnPrevious
            // 
            this._btnPrevious.AutoSize = true;
            this._btnPrevious.Location = new System.Drawing.Point(9, 159);
            this._btnPrevious.Margin = new System.Windows.Forms.Padding(3, 14, 3, 14);
            this._btnPrevious.Name = "_btnPrevious";
            this._btnPrevious.Size = new System.Drawing.Size(86, 23);
            this._btnPrevious.TabIndex = 9;
            this._btnPrevious.Text = "<previous>";
            this._btnPrevious.UseVisualStyleBackColor = true;
            // 
            // _btnNext
            // 
            this._btnNext.AutoSize = true;
            this._btnNext.Location = new System.Drawing.Point(101, 159);
            this._btnNext.Margin = new System.Windows.Forms.Padding(3, 14, 3, 14);
            this._btnNext.Name = "_btnNext";
            this._btnNext.Size = new System.Drawing.Size(86, 23);
            this._btnNext.TabIndex = 10;
            this._btnNext.Text = "<next>";
            this._btnNext.UseVisualStyleBackColor = true;
            // 
            // _btnExport
            // 
            this._btnExport.AutoSize = true;
            this._btnExport.Location = new System.Drawing.Point(281, 159);
            this._btnExport.Margin = new System.Windows.Forms.Padding(3, 14, 3, 14);
            this._btnExport.Name = "_btnExport";
            this._btnExport.Size = new System.Drawing.Size(86, 23);
            this._btnExport.TabIndex = 11;
            this._btnExport.Text = "<export>";
            this._btnExport.UseVisualStyleBackColor = true;
            // 
            // _btnClearFilter
            // 
            this._btnClearFilter.AutoSize = true;
            this._btnClearFilter.Location = new System.Drawing.Point(373, 159);
            this._btnClearFilter.Margin = new System.Windows.Forms.Padding(3, 14, 3, 14);
            this._btnClearFilter.Name = "_btnClearFilter";
            this._btnClearFilter.Size = new System.Drawing.Size(86, 23);
            this._btnClearFilter.TabIndex = 12;
            this._btnClearFilter.Text = "<clear>";
            this._btnClearFilter.UseVisualStyleBackColor = true;
            // 
            // _btnSearch
            // 
            this._btnSearch.AutoSize = true;
            this._btnSearch.Location = new System.Drawing.Point(465, 159);
            this._btnSearch.Margin = new System.Windows.Forms.Padding(3, 14, 3, 14);
            this._btnSearch.Name = "_btnSearch";
            this._btnSearch.Size = new System.Drawing.Size(88, 23);
            this._btnSearch.TabIndex = 13;
            this._btnSearch.Text = "<search>";
            this._btnSearch.UseVisualStyleBackColor = true;
            // 
            // _grpFilterParameters
            // 
            this._grpFilterParameters.Controls.Add(this._cbToAddNewEventsIntoSearchResults);
            this._grpFilterParameters.Controls.Add(this._cmbSeverityType);
            this._grpFilterParameters.Controls.Add(this._lblSearchKeyword);
            this._grpFilterParameters.Controls.Add(this._lblFrom);
            this._grpFilterParameters.Controls.Add(this._lblSeverity);
            this._grpFilterParameters.Controls.Add(this._lblTo);
            this._grpFilterParameters.Controls.Add(this._txtSearchKeyword);
            this._grpFilterParameters.Controls.Add(this._btnSearch);
            this._grpFilterParameters.Controls.Add(this._btnPrevious);
            this._grpFilterParameters.Controls.Add(this._btnNext);
            this._grpFilterParameters.Controls.Add(this._btnExport);
            this._grpFilterParameters.Controls.Add(this._btnClearFilter);
            this._grpFilterParameters.Location = new System.Drawing.Point(7, 6);
            this._grpFilterParameters.Name = "_grpFilterParameters";
            this._grpFilterParameters.Size = new System.Drawing.Size(564, 202);
            this._grpFilterParameters.TabIndex = 9;
            this._grpFilterParameters.TabStop = false;
            this._grpFilterParameters.Text = "<filter parameters>";
            // 
            // _dataView
            // 
            this._dataView.AllowUserToAddRows = false;
            this._dataView.AllowUserToDeleteRows = false;
            this._dataView.AllowUserToResizeRows = false;
            this._dataView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this._dataView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this._dataView.Columns.AddRange(new DataGridViewColumn[] { this._switcherColumn, this._dateTimeColumn, this._severetyColumn, this._descriptionColumn });
            this._dataView.Location = new System.Drawing.Point(0, 213);
            this._dataView.Name = JOURNAL_MESSAGES_CONTROL_NAME;
            this._dataView.ReadOnly = true;
            this._dataView.RowHeadersVisible = false;
            this._dataView.RowTemplate.Resizable = DataGridViewTriState.False;
            this._dataView.Size = new System.Drawing.Size(914, 464);
            this._dataView.TabIndex = 10;
            this._dataView.AutoGenerateColumns = false;
            this._dataView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this._dataView.AllowUserToResizeColumns = false;
            // 
            // _switcherColumn
            // 
            this._switcherColumn.Width = 24;
            this._switcherColumn.ReadOnly = true;
            // 
            // _dateTimeColumn
            // 
            this._dateTimeColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            this._dateTimeColumn.DataPropertyName = "Date";
            this._dateTimeColumn.HeaderText = "Время";
            this._dateTimeColumn.Name = "_dateTimeColumn";
            this._dateTimeColumn.DefaultCellStyle.Format = "G";
            this._dateTimeColumn.ReadOnly = true;
            this._dateTimeColumn.Width = 80;
            // 
            // _severetyColumn
            // 
            this._severetyColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            this._severetyColumn.HeaderText = "Тип события";
            this._severetyColumn.Name = "_severetyColumn";
            this._severetyColumn.ReadOnly = true;
            this._severetyColumn.Width = 97;
            // 
            // _descriptionColumn
            // 
            this._descriptionColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this._descriptionColumn.HeaderText = "Описание";
            this._descriptionColumn.Name = "_descriptionColumn";
            this._descriptionColumn.ReadOnly = true;
            // 
            // SystemJournalDialog
            //
            this.ClientSize = new System.Drawing.Size(914, 683);
            this.MainPanel.Size = base.Size;
            this.MainPanel.Controls.Add(this._dataView);
            this.MainPanel.Controls.Add(this._grpFilterParameters);
            this.Name = "SystemJournalDialog";
            this._grpFilterParameters.ResumeLayout(false);
            this._grpFilterParameters.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._dataView)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// The steps run in a fixed order: the controls must exist before pickers are added to the
        /// group, the calendar type must be known before pickers are created, and the severity list
        /// must be bound before setFilter selects a value. defaultFilter must be non-null because
        /// setFilter reads its properties.
        /// </summary>
        public SystemJournalDialog(
            string skinId, 
            IEnumerable<SystemJournalGuiSeverity> severityTypes,
            SystemJournalFilter defaultFilter) 
            : base(skinId, ConfigurationTabs.SystemJournal, BaseDialogFeatures.None)
        {
            InitializeComponent();

            _calendarType = DRAREREX.Framework.Utility.DependencyInjector.ServiceLocator.GetInstance<IConfigurationStorage>().CalendarType;

            createDateTimePickers();

            initializeSeverityTypeList(DRAREREX.Framework.BaseUtils.Guard.ArgumentNotNull(severityTypes, "severityTypes"));
            initializeSaveFileDialog();

            // Attached to the grid only on the first UpdateJournalMessages call.
            _dataViewSource = new BindingSource();
            _defaultFilter = defaultFilter;

            setLocalizedTextToControls();

            _btnSearch.Click += btnSearch_Click;
            _btnExport.Click += btnExport_Click;
            _btnClearFilter.Click += btnClearFilter_Click;
            _btnNext.Click += btnNext_Click;
            _btnPrevious.Click += btnPrevious_Click;

            _dataView.CellDoubleClick += dataView_CellDoubleClick;
            _dataView.CellContentClick += dataView_CellContentClick;
            _dataView.CellMouseEnter += dataView_CellMouseEnter;
            _dataView.CellMouseLeave += dataView_CellMouseLeave;
            _dataView.MouseUp += dataView_MouseUp;

            // Search, export and clear start enabled; paging stays off until EndWaiting reports
            // that a page is available.
            setFilter(_defaultFilter);
            setButtonEnableState(true, false, false);

            _switcherColumn.DataPropertyName = DATA_SOURCE_PROPERTY_NAME_FOR_CAMERA_COLUMN;
            _dateTimeColumn.DataPropertyName = DATA_SOURCE_PROPERTY_NAME_FOR_DATE_TIME_COLUMN;
            _severetyColumn.DataPropertyName = DATA_SOURCE_PROPERTY_NAME_FOR_SEVERITY_COLUMN;
            _descriptionColumn.DataPropertyName = DATA_SOURCE_PROPERTY_NAME_FOR_DESCRIPTION_COLUMN;
        }

        public event EventHandler SearchRequested;

        public event EventHandler MessagesForNextPageRequested;

        public event EventHandler MessagesForPreviousPageRequested;

        /// <summary>
        /// Carries the path chosen in the save dialog.
        /// </summary>
        public event DataEventHandler<string> ExportRequested;

        /// <summary>
        /// Carries the binding source's current message.
        /// </summary>
        public event DataEventHandler<ISystemJournalMessage> MessageActionRequested;

        /// <summary>
        /// Raised from OnClientSizeChanged when a resize changes how many rows fit.
        /// </summary>
        public event EventHandler MaxCountOfDisplayedMessagesChanged;

        public int MaxCountOfDisplayedMessages
        {
            // Whole rows that fit below the header, using integer division: a 464-pixel grid with
            // a 23-pixel header and 22-pixel rows gives (464 - 23 - 2) / 22 = 19.
            get { return (_dataView.Height - _dataView.ColumnHeadersHeight - 2) / _dataView.RowTemplate.Height; }
        }

        /// <summary>
        /// Must be set before the control is created, because OnCreateControl copies it into the
        /// switcher column and its header only once.
        /// </summary>
        public Image SwitcherImage { get; set; }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();

            _switcherColumn.Image = SwitcherImage;
            _switcherColumn.HeaderCell = new ImageHeaderCell(SwitcherImage);
        }

        /// <summary>
        /// Every call replaces the binding source's list and reassigns it as the grid's data
        /// source.
        /// </summary>
        public void UpdateJournalMessages(IEnumerable<ISystemJournalMessage> messages)
        {
            _dataViewSource.DataSource = messages;
            _dataView.DataSource = _dataViewSource;
        }

        bool IConfigurationDialog.UseWaitCursor
        {
            get { return base.UseWaitCursor; }
            set { base.UseWaitCursor = value; }
        }

        /// <summary>
        /// Disables all five buttons until EndWaiting is called.
        /// </summary>
        public void StartWaiting()
        {
            UseWaitCursor = true;
            setButtonEnableState(false, false, false);
        }

        /// <summary>
        /// setButtonEnableState takes next before previous, hence the reversed argument order. The
        /// whole dialog is also re-enabled here.
        /// </summary>
        public void EndWaiting(bool isPreviousPageAvailable, bool isNextPageAvailable)
        {
            UseWaitCursor = false;
            Enabled = true;

            setButtonEnableState(true, isNextPageAvailable, isPreviousPageAvailable);
        }

        /// <summary>
        /// The Persian picker's value is converted explicitly to DateTime; the standard picker
        /// already returns one.
        /// </summary>
        private DateTime getDateTimeValue(Control dateTimeControl)
        {
            if (_calendarType == CalendarType.Persian)
            {
                var persianDateTimeControl = (Persian.Calendar.PersianDateTimePicker)dateTimeControl;
                return (DateTime)persianDateTimeControl.Value;
            }

            var defaultDateTimeControl = (DateTimePicker)dateTimeControl;
            return defaultDateTimeControl.Value;
        }

        /// <summary>
        /// The DateTime is converted explicitly to PersianDate for the Persian picker.
        /// </summary>
        private void setDateTimeValue(Control dateTimeControl, DateTime dateTime)
        {
            if (_calendarType == CalendarType.Persian)
            {
                var persianDateTimeControl = (Persian.Calendar.PersianDateTimePicker)dateTimeControl;
                persianDateTimeControl.Value = (Persian.Calendar.PersianDate)dateTime;
                return;
            }

            var defaultDateTimeControl = (DateTimePicker)dateTimeControl;
            defaultDateTimeControl.Value = dateTime;
        }

        /// <summary>
        /// One flag drives search, export and clear together; the two paging buttons are set on
        /// their own.
        /// </summary>
        private void setButtonEnableState(bool stateForToolButtons, bool nextButtonState, bool prevButtonState)
        {
            _btnNext.Enabled = nextButtonState;
            _btnPrevious.Enabled = prevButtonState;
            _btnExport.Enabled = stateForToolButtons;
            _btnClearFilter.Enabled = stateForToolButtons;
            _btnSearch.Enabled = stateForToolButtons;
        }

        /// <summary>
        /// Offers a single csv filter. RestoreDirectory puts the working directory back after the
        /// dialog closes.
        /// </summary>
        private void initializeSaveFileDialog()
        {
            _saveFileDialog = new SaveFileDialog
            {
                Filter = FileFilterHelper.GetFilesFilter(new Dictionary<string, string[]> { { StringResources.FilterName_FilesWithDelimiters, new[] { "csv" } } }),
                RestoreDirectory = true
            };
        }

        /// <summary>
        /// The combo is bound to an empty binding source first; the severity list and the display
        /// and value members are set afterwards.
        /// </summary>
        private void initializeSeverityTypeList(IEnumerable<SystemJournalGuiSeverity> severityTypes)
        {
            var bindingSource = new BindingSource();

            _cmbSeverityType.DataSource = bindingSource;

            bindingSource.DataSource = severityTypes;
            _cmbSeverityType.DisplayMember = BIND_PROPERTY_FOR_SEVERITY_DISPLAY_MEMBER;
            _cmbSeverityType.ValueMember = BIND_PROPERTY_FOR_SEVERITY_VALUE_MEMBER;
        }

        private void setLocalizedTextToControls()
        {
            _grpFilterParameters.Text = StringResources.SystemJournal_GroupBox_FilterParameters;

            _lblTo.Text = StringResources.SystemJournal_Label_To;
            _lblFrom.Text = StringResources.SystemJournal_Label_From;
            _cbToAddNewEventsIntoSearchResults.Text = StringResources.SystemJournal_CheckBoxToAddNewEventsIntoSearchResults;
            _lblSeverity.Text = StringResources.SystemJournal_Label_Severity;
            _lblSearchKeyword.Text = StringResources.SystemJournal_Label_SearchKeyword;

            _btnSearch.Text = StringResources.SystemJournal_Button_Search;
            _btnExport.Text = StringResources.SystemJournal_Button_Export;
            _btnClearFilter.Text = StringResources.SystemJournal_Button_Clear;
            _btnNext.Text = StringResources.SystemJournal_Button_Next;
            _btnPrevious.Text = StringResources.SystemJournal_Button_Previous;

            _dateTimeColumn.HeaderText = StringResources.SystemJournal_DataView_DateTimeColumn;
            _severetyColumn.HeaderText = StringResources.SystemJournal_DataView_SeverityColumn;
            _descriptionColumn.HeaderText = StringResources.SystemJournal_DataView_DescriptionColumn;
        }

        private void setFilter(SystemJournalFilter filter)
        {
            // A missing bound becomes the edge of the current culture's calendar range, kept within
            // the default picker's own range, so an open filter reads back as the widest span the
            // pickers accept.
            var minDate = CultureInfo.CurrentCulture.DateTimeFormat.Calendar.MinSupportedDateTime;
            var maxDate = CultureInfo.CurrentCulture.DateTimeFormat.Calendar.MaxSupportedDateTime;
            // The Persian picker keeps the culture calendar's bounds unchanged; the standard
            // picker needs them clamped.
            if (_calendarType != CalendarType.Persian)
            {
                // A culture minimum such as DateTime.MinValue is raised to
                // DateTimePicker.MinimumDateTime, and the maximum is lowered in the same way.
                minDate = MathHelper.FitToInterval(minDate, DateTimePicker.MinimumDateTime, DateTimePicker.MaximumDateTime);
                maxDate = MathHelper.FitToInterval(maxDate, DateTimePicker.MinimumDateTime, DateTimePicker.MaximumDateTime);
            }
            setDateTimeValue(_dtpFrom, filter.StartDate ?? minDate);
            setDateTimeValue(_dtpTo, filter.EndDate ?? maxDate);
            _cbToAddNewEventsIntoSearchResults.Checked = filter.ShouldProcessNewEvents;
            _txtSearchKeyword.Text = filter.SearchKeyword;

            // A given Guid is selected by value. With no Guid, the first item is restored only
            // when a later item is selected; an index of 0 or -1 is left as it is.
            if (filter.SeverityGuid != null)
            {
                _cmbSeverityType.SelectedValue = filter.SeverityGuid;
            }
            else if (_cmbSeverityType.SelectedIndex > 0)
            {
                _cmbSeverityType.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// StartDate and EndDate are always filled from the pickers, so an open bound passed to
        /// setFilter comes back as the clamped minimum or maximum, not null. When nothing is
        /// selected, SelectedValue is not a Guid and yields Guid.Empty.
        /// </summary>
        public SystemJournalFilter GetFilter()
        {
            var result = new SystemJournalFilter
            {
                ShouldProcessNewEvents = _cbToAddNewEventsIntoSearchResults.Checked,
                SearchKeyword = _txtSearchKeyword.Text,
                SeverityGuid = _cmbSeverityType.SelectedValue is Guid ? (Guid)_cmbSeverityType.SelectedValue : Guid.Empty
            };

            result.StartDate = getDateTimeValue(_dtpFrom);
            result.EndDate = getDateTimeValue(_dtpTo);

            return result;
        }

        /// <summary>
        /// Compares before calling base, so subscribers learn the new capacity during the resize,
        /// and only when the row count actually changes.
        /// </summary>
        protected override void OnClientSizeChanged(EventArgs e)
        {
            if (_maxCountOfDisplayedMessages != MaxCountOfDisplayedMessages)
            {
                _maxCountOfDisplayedMessages = MaxCountOfDisplayedMessages;
                onMaxCountOfDisplayedMessagesChanged();
            }

            base.OnClientSizeChanged(e);
        }

        private void btnPrevious_Click(object sender, EventArgs e)
        {
            onMessagesForPreviousPageRequested();
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            onMessagesForNextPageRequested();
        }

        /// <summary>
        /// The old rows are cleared before the event, so the grid is empty while subscribers load
        /// new results.
        /// </summary>
        private void btnSearch_Click(object sender, EventArgs e)
        {
            _dataViewSource.Clear();
            onSearchRequested();
        }

        /// <summary>
        /// Empties the grid, turns paging off and restores the default filter without raising
        /// SearchRequested.
        /// </summary>
        private void btnClearFilter_Click(object sender, EventArgs e)
        {
            UpdateJournalMessages(new List<ISystemJournalMessage>());
            _btnNext.Enabled = false;
            _btnPrevious.Enabled = false;

            setFilter(_defaultFilter);
        }

        /// <summary>
        /// ExportRequested is raised only when the user confirms a file name.
        /// </summary>
        private void btnExport_Click(object sender, EventArgs e)
        {
            if (_saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                onExportRequested(_saveFileDialog.FileName);
            }
        }

        /// <summary>
        /// Double-clicking any cell of a row acts through that row's switcher cell. Header clicks,
        /// with RowIndex -1, are ignored. The message sent is the binding source's Current item,
        /// not one looked up from e.RowIndex.
        /// </summary>
        private void dataView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
            {
                return;
            }

            var switcherCellIndex = _dataView.Columns.IndexOf(_switcherColumn);
            var switherCell = (SystemJournalSwitcherCell)_dataView[switcherCellIndex, e.RowIndex];
            if (!switherCell.ArchiveAvailable || switherCell.Value == null)
            {
                return;
            }

            onMessageActionRequested();
        }

        /// <summary>
        /// Reacts only to clicks on switcher cell content, and only when that cell has a value and
        /// an archive.
        /// </summary>
        private void dataView_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex != _switcherColumn.Index)
            {
                return;
            }

            var switcherCell = (SystemJournalSwitcherCell)_dataView[e.ColumnIndex, e.RowIndex];
            if (!switcherCell.ArchiveAvailable || switcherCell.Value == null)
            {
                return;
            }

            onMessageActionRequested();
        }

        /// <summary>
        /// The cursor is captured before the column check, so entering any cell refreshes the
        /// cursor that will be restored. A hand cursor is shown only over a switcher cell that has
        /// a value.
        /// </summary>
        private void dataView_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            _currentCursor = _dataView.Cursor;

            if (e.RowIndex < 0 || e.ColumnIndex != _switcherColumn.Index)
            {
                return;
            }

            var switcherCell = (SystemJournalSwitcherCell)_dataView[e.ColumnIndex, e.RowIndex];
            _dataView.Cursor = switcherCell.Value != null ? Cursors.Hand : _currentCursor;
        }

        /// <summary>
        /// Only leaving a switcher cell restores the cursor, since only those cells change it.
        /// </summary>
        private void dataView_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex != _switcherColumn.Index)
            {
                return;
            }

            _dataView.Cursor = _currentCursor;
        }

        /// <summary>
        /// Passed to the switcher column on any mouse release over the grid, wherever the press
        /// began.
        /// </summary>
        private void dataView_MouseUp(object sender, MouseEventArgs e)
        {
            _switcherColumn.ReleasePressesMode();
        }

        /// <summary>
        /// Current is null when the grid has no rows, and the event then carries null.
        /// </summary>
        private void onMessageActionRequested()
        {
            var handler = MessageActionRequested;
            if (handler != null)
            {
                var current = (ISystemJournalMessage)_dataViewSource.Current;
                handler(this, new DataEventArgs<ISystemJournalMessage>(current));
            }
        }

        /// <summary>
        /// Each raiser copies the delegate to a local first, so a subscriber removed between the
        /// null check and the call cannot cause a null invocation.
        /// </summary>
        private void onSearchRequested()
        {
            var handler = SearchRequested;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void onMessagesForNextPageRequested()
        {
            var handler = MessagesForNextPageRequested;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void onMessagesForPreviousPageRequested()
        {
            var handler = MessagesForPreviousPageRequested;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void onExportRequested(string fileName)
        {
            var handler = ExportRequested;
            if (handler != null)
            {
                handler(this, new DataEventArgs<string>(fileName));
            }
        }

        private void onMaxCountOfDisplayedMessagesChanged()
        {
            var handler = MaxCountOfDisplayedMessagesChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Layout of the group is suspended while the pickers are added, then performed once.
        /// </summary>
        private void createDateTimePickers()
        {
            _grpFilterParameters.SuspendLayout();

            if (_calendarType == CalendarType.Persian)
            {
                createPersianSupportDateTimePickers();
            }
            else
            {
                createDefaultDateTimePickers();
            }

            _grpFilterParameters.ResumeLayout(false);
            _grpFilterParameters.PerformLayout();
        }

        /// <summary>
        /// Both pickers use the culture's short date plus long time format, so times can be
        /// filtered as well as dates.
        /// </summary>
        private void createDefaultDateTimePickers()
        {
            _dtpFrom = new DateTimePicker
            {
                Format = DateTimePickerFormat.Custom,
                CustomFormat = _dateTimeFormat,
                Location = new Point(9, 38),
                Name = START_DATE_CONTROL_NAME,
                Size = new Size(179, 20),
                TabIndex = 1
            };
            _grpFilterParameters.Controls.Add(_dtpFrom);

            _dtpTo = new DateTimePicker
            {
                Format = DateTimePickerFormat.Custom,
                CustomFormat = _dateTimeFormat,
                Location = new Point(202, 38),
                Name = END_DATE_CONTROL_NAME,
                Size = new Size(178, 20),
                TabIndex = 3
            };
            _grpFilterParameters.Controls.Add(_dtpTo);
        }

        /// <summary>
        /// The Persian pickers take the severity combo's back color and font whenever those change,
        /// through handlers attached only here and removed in Dispose.
        /// </summary>
        private void createPersianSupportDateTimePickers()
        {
            _cmbSeverityType.BackColorChanged += cmbSeverityType_BackColorChanged;
            _cmbSeverityType.FontChanged += cmbSeverityType_FontChanged;

            _dtpFrom = new Persian.Calendar.PersianDateTimePicker
            {
                Location = new Point(9, 38),
                Name = START_DATE_CONTROL_NAME,
                Size = new Size(179, 20),
                TabIndex = 1,
                ShowTime = true
            };
            _grpFilterParameters.Controls.Add(_dtpFrom);

            _dtpTo = new Persian.Calendar.PersianDateTimePicker
            {
                Location = new Point(202, 38),
                Name = END_DATE_CONTROL_NAME,
                Size = new Size(179, 20),
                TabIndex = 1,
                ShowTime = true
            };
            _grpFilterParameters.Controls.Add(_dtpTo);
        }

        /// <summary>
        /// Copies the combo's back color to both Persian pickers.
        /// </summary>
        private void cmbSeverityType_BackColorChanged(object sender, EventArgs e)
        {
            _dtpFrom.BackColor = _cmbSeverityType.BackColor;
            _dtpTo.BackColor = _cmbSeverityType.BackColor;
        }

        /// <summary>
        /// Copies the combo's font to both Persian pickers.
        /// </summary>
        private void cmbSeverityType_FontChanged(object sender, EventArgs e)
        {
            _dtpFrom.Font = _cmbSeverityType.Font;
            _dtpTo.Font = _cmbSeverityType.Font;
        }
    }
}
