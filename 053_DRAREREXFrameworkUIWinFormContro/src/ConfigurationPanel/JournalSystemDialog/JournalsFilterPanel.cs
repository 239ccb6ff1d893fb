/*
 * A WinForms user control that gathers the filters for a journal search (date range, checked
 * severities, user, domain and keyword) and hands them to a host through pass-through properties
 * and events. The host also drives the search, clear, export and paging buttons and a progress bar
 * through it. The constructor builds the designer layout, reads the calendar type from the
 * configuration storage and, outside the designer, localizes the texts, checks every severity and
 * creates the date pickers at runtime. That calendar type decides whether the pickers are standard
 * or Persian, and every date read or write casts by the same value. The search button is enabled
 * again after each date or severity change, and only while the from date is not after the to date
 * and at least one severity is checked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts.Journals;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.JournalSystemDialog;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.Theme;
using DRAREREX.Framework.UI.WinFormControls.CustomProgressBar;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using Persian.Calendar;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.JournalSystemDialog
{
	/// <summary>
	/// Journals filter panel
	/// </summary>
	public class JournalsFilterPanel : UserControl
	{
        /// <summary>
        /// Fixed at construction; the picker type in _dtpFrom and _dtpTo and the casts in
        /// getDateTimeValue and setDateTimeValue must all agree with it.
        /// </summary>
        private readonly CalendarType _calendarType;
        /// <summary>
        /// Created only in createDateTimePickers, so it stays null when the control is built in
        /// design mode.
        /// </summary>
        private ProgressBarWithText _progressBar;

        /// <summary>
        /// Typed as Control because it holds either a DateTimePicker or a PersianDateTimePicker,
        /// depending on _calendarType.
        /// </summary>
        private Control _dtpFrom;
        private Control _dtpTo;

        // can't fetch SelectedValue from usersComboBox
        // when users list becomes empty, because it's being updated
        // so field is used
        private string _selectedUser;

        /// <summary>
        /// Static, so it is built once from the culture current when the type is first used, e.g.
        /// "M/d/yyyy h:mm:ss tt" under en-US. Only the standard pickers use it.
        /// </summary>
        private static readonly string _dateTimeFormat = CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " " +
                                                    CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;

		public JournalsFilterPanel()
		{
			// Must run first, because setupControls writes to the controls that the designer code
			// creates.
			this.InitializeComponent();

            // Resolved before the design-mode check, so the configuration service must be
            // available even when the control is created in a designer.
            _calendarType = ServiceLocator.GetInstance<IConfigurationStorage>().CalendarType;

            // Everything that localizes texts, reads the theme or builds the pickers is skipped in
            // the designer, which keeps the angle-bracket placeholder texts there.
            if (!this.IsDesignMode()) this.setupControls();
		}

	    private void setupControls()
	    {
		    _grpFilterParameters.Text = StringResources.SystemJournal_GroupBox_FilterParameters;

			this._lblTo.Text                 = StringResources.SystemJournal_Label_To;
	        this._lblFrom.Text               = StringResources.SystemJournal_Label_From;
	        this._lblUser.Text               = StringResources.SystemJournal_Label_User;
            this._cbToAddNewEventsIntoSearchResults.Text = StringResources.SystemJournal_CheckBoxToAddNewEventsIntoSearchResults;
			this._lblSeverity.Text           = StringResources.SystemJournal_Label_Severity;
			this._lblSearchKeyword.Text      = StringResources.SystemJournal_Label_SearchKeyword;

            this._btnSearch.Text             = StringResources.SystemJournal_Button_Search;
            this._btnExport.Text             = StringResources.SystemJournal_Button_Export;
            this._btnClearFilter.Text        = StringResources.SystemJournal_Button_Clear;
            this._btnNext.Text               = StringResources.SystemJournal_Button_Next;
            this._btnPrevious.Text           = StringResources.SystemJournal_Button_Previous;

            // The header font takes its family from the current theme at a fixed 8.25 point size.
            _grpFilterParameters.HeaderTextFont =
                new Font(ServiceLocator.GetInstance<IThemeManager>().CurrentTheme.ShortSpaceFontName.GetValue(), 8.25f,
	                    FontStyle.Regular, GraphicsUnit.Point);

            // Autocomplete draws suggestions only from the items that PopulateUsersComboBox puts
            // in the list.
            this._cmbUsersBox.AutoCompleteSource = AutoCompleteSource.ListItems;
            this._cmbUsersBox.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
			
			//hack in order to show "All users" as default text until the user clicks on combobox
		    this._cmbUsersBox.Text = StringResources.SystemJournal_AllUsers;

		    _domainLabel.Text = StringResources.SystemJournalDialog_DomainLabelText;

		    _checkAllToolStripMenuItem.Text = StringResources.SystemJournalDialog_PopupMenuCheckAll;
		    _uncheckAllToolStripMenuItem.Text = StringResources.SystemJournalDialog_PopupMenuUncheckAll;

		    // Items are JournalsGuiSeverity objects; the list shows LocalizedName, and
		    // FilterSeverities later matches items by Id.
		    _cmbSeverityTypes.DisplayMember = "LocalizedName";
		    _cmbSeverityTypes.ValueMember = "Id";
		    _cmbSeverityTypes.Items.Clear();
		    _cmbSeverityTypes.Items.AddRange(JournalsGuiSeverity.Values.Values.ToArray());

            // Every severity starts checked. This runs before the ItemCheck handler is attached,
            // so these initial checks don't change the users box or the search button.
            for (int i = 0; i < _cmbSeverityTypes.Items.Count; i++)
			{
				_cmbSeverityTypes.SetItemChecked(i, true);
			}

		    // Attached only after the list is filled and checked, so from here on every check
		    // change, including those made by checkAll and the FilterSeverities setter, recomputes
		    // the users box and search button state.
		    _cmbSeverityTypes.ItemCheck += this.cmbSeverityTypes_ItemCheck;

            // Must come after the designer layout, because the progress bar copies the location
            // and size of the keyword text box.
            createDateTimePickers();
		}

        public string HeaderText
        {
            get { return this._grpFilterParameters.HeaderText; }
            set { this._grpFilterParameters.Text = value; }
        }

        public bool AddNewEventsChecked
        {
            get { return this._cbToAddNewEventsIntoSearchResults.Checked; }
            set { this._cbToAddNewEventsIntoSearchResults.Checked = value; }
        }

        /// <summary>
        /// Handlers go straight onto the checkbox event, so the sender they receive is the
        /// checkbox, not this panel; the other forwarded events below work the same way.
        /// </summary>
        public event EventHandler AddNewEventsCheckedChanged
        {
            add    { this._cbToAddNewEventsIntoSearchResults.CheckedChanged += value; }
            remove { this._cbToAddNewEventsIntoSearchResults.CheckedChanged -= value; }
        }

		public bool UsersComboBoxEnabled
		{
			get { return this._cmbUsersBox.Enabled; }
			set { this._cmbUsersBox.Enabled = value; }
		}

        public bool SearchKeywordVisible
        {
            get { return this._txtSearchKeyword.Visible; }
            set { this._txtSearchKeyword.Visible = value; }
        }

        public bool SearchKeywordEnabled
        {
            get { return this._txtSearchKeyword.Enabled; }
            set { this._txtSearchKeyword.Enabled = value; }
        }

        public bool AddNewEventsEnabled
        {
            get { return this._cbToAddNewEventsIntoSearchResults.Enabled; }
            set { this._cbToAddNewEventsIntoSearchResults.Enabled = value; }
        }

        public bool DomainLabelVisible
        {
            get { return _domainLabel.Visible; }
            set { _domainLabel.Visible = value; }
        }
        public bool DomainComboBoxEnabled
        {
            get { return this._domainsComboBox.Enabled; }
            set { this._domainsComboBox.Enabled = value; }
        }

	    public bool DomainComboBoxVisible
	    {
	        get { return _domainsComboBox.Visible; }
            set { _domainsComboBox.Visible = value; }
        }

        /// <summary>
        /// Binds through DataSource, so the combo box shows each item's Text and SelectedDomain
        /// reads its Domain.
        /// </summary>
        public void PopulateDomainComboBox(IEnumerable<ISystemJournalDomainItem> items)
        {
            _domainsComboBox.DataSource = items;
            _domainsComboBox.DisplayMember = "Text";
            _domainsComboBox.ValueMember = "Domain";
        }

		/// <summary>
		/// Replaces the whole list inside BeginUpdate and EndUpdate so the box repaints once and
		/// not per item. Items are key/display pairs; the designer sets DisplayMember to Value, and
		/// SelectedUser returns the Key.
		/// </summary>
		public void PopulateUsersComboBox(IList<KeyValuePair<string, string>> items)
		{
			_cmbUsersBox.BeginUpdate();

            if (_cmbUsersBox.Items.Count > 0)
                _cmbUsersBox.Items.Clear();

			items.ForEach(x => _cmbUsersBox.Items.Add(x));

			_cmbUsersBox.EndUpdate();
		}

		/// <summary>
		/// When the typed text matches no item, the selection is reset. The list is then emptied
		/// after every validation, which is why _selectedUser, not the combo box, holds the chosen
		/// user.
		/// </summary>
		private void cmbUsersBox_Validated(object sender, EventArgs e)
		{
			if (this._cmbUsersBox.SelectedItem == null)
			{
				this._cmbUsersBox.SelectedIndex = -1;
			}
			this._cmbUsersBox.Items.Clear();
		}

		/// <summary>
		/// Clears the stored user first, so a cleared selection leaves an empty string. A selected
		/// pair ("id1", "Shown name") stores "id1".
		/// </summary>
		private void cmbUsersBox_SelectedValueChanged(object sender, EventArgs e)
		{
			this._selectedUser = string.Empty;
			if (this._cmbUsersBox.SelectedItem != null)
			{
				this._selectedUser = ((KeyValuePair<string, string>) this._cmbUsersBox.SelectedItem).Key;
			}
		}

        public event EventHandler UsersComboBoxEnter
		    {
		    	add    { this._cmbUsersBox.Enter += value; }
		    	remove { this._cmbUsersBox.Enter -= value; }
		    }

        public event KeyEventHandler UsersComboBoxKeyDown
		    {
		    	add    { this._cmbUsersBox.KeyDown += value; }
		    	remove { this._cmbUsersBox.KeyDown -= value; }
		    }

        /// <summary>
        /// Never null: the coalesce turns an unset field into an empty string, which stands for all
        /// users.
        /// </summary>
        public string SelectedUser
        {
            get { return this._selectedUser ?? string.Empty; }
        }

        /// <summary>
        /// Null when no domain is selected or the selected item is not an ISystemJournalDomainItem.
        /// </summary>
        public string SelectedDomain
        {
            get { return (this._domainsComboBox.SelectedItem as ISystemJournalDomainItem)?.Domain; }
        }

        public string SearchKeywordLabelText
        {
            get { return _lblSearchKeyword.Text; }
            set { _lblSearchKeyword.Text = value; }
        }

		public string ExportButtonText
		{
			get { return this._btnExport.Text; }
			set { this._btnExport.Text = value; }
        }
		
        public string SearchKeywordText
        {
            get { return _txtSearchKeyword.Text; }
            set { _txtSearchKeyword.Text = value; }
        }

        public bool SearchButtonEnabled
        {
            get { return this._btnSearch.Enabled; }
            set { this._btnSearch.Enabled = value; }
        }

        public bool ClearButtonEnabled
        {
            get { return this._btnClearFilter.Enabled; }
            set { this._btnClearFilter.Enabled = value; }
        }

        public bool ExportButtonEnabled
        {
            get { return this._btnExport.Enabled; }
            set { this._btnExport.Enabled = value; }
        }

        public bool PreviousButtonEnabled
        {
            get { return this._btnPrevious.Enabled; }
            set { this._btnPrevious.Enabled = value; }
        }

        public bool NextButtonEnabled
        {
            get { return this._btnNext.Enabled; }
            set { this._btnNext.Enabled = value; }
        }

        public event EventHandler SearchButtonClick
        {
            add { _btnSearch.Click += value; }
            remove { _btnSearch.Click -= value; }
        }

        public event EventHandler ClearButtonClick
        {
            add { _btnClearFilter.Click += value; }
            remove { _btnClearFilter.Click -= value; }
        }

        public event EventHandler ExportButtonClick
        {
            add { _btnExport.Click += value; }
            remove { _btnExport.Click -= value; }
        }

        public event EventHandler PreviousButtonClick
        {
            add { _btnPrevious.Click += value; }
            remove { _btnPrevious.Click -= value; }
        }

        public event EventHandler NextButtonClick
        {
            add { _btnNext.Click += value; }
            remove { _btnNext.Click -= value; }
        }

        public bool SeverityTypesEnabled
        {
            get { return _cmbSeverityTypes.Enabled; }
            set { _cmbSeverityTypes.Enabled = value; }
        }

        /// <summary>
        /// Goes through getDateTimeValue and setDateTimeValue, which cast by calendar type, so
        /// callers always work with DateTime whichever picker is shown.
        /// </summary>
        public DateTime FromDateTime
        {
            get { return getDateTimeValue(_dtpFrom); }
            set { setDateTimeValue(_dtpFrom, value); }
        }

        public DateTime ToDateTime
        {
            get { return getDateTimeValue(_dtpTo); }
            set { setDateTimeValue(_dtpTo, value); }
        }

        public bool FromDateTimeEnabled
        {
            get { return _dtpFrom.Enabled; }
            set { _dtpFrom.Enabled = value; }
        }

        public bool ToDateTimeEnabled
        {
            get { return _dtpTo.Enabled; }
            set { _dtpTo.Enabled = value; }
        }

        public bool ProgressBarVisible
        {
            get { return _progressBar.Visible; }
            set { _progressBar.Visible = value; }
        }

        public int ProgressBarValue
        {
            get { return _progressBar.ProgressValue; }
            set { _progressBar.ProgressValue = value; }
        }

        /// <summary>
        /// Inclusive: equal from and to values count as correct.
        /// </summary>
        public Boolean IsBeginEndDateTimeCorrect()
        {
            return getDateTimeValue(_dtpFrom) <= getDateTimeValue(_dtpTo);
        }
		
        /// <summary>
        /// Layout is suspended so the pickers and progress bar are added without a relayout per
        /// control, then laid out once at the end.
        /// </summary>
        private void createDateTimePickers()
        {
            _grpFilterParameters.SuspendLayout();

			if (_calendarType == CalendarType.Persian)
			    createPersianSupportDateTimePickers();
            else
                createDefaultDateTimePickers();

            // The progress bar sits exactly over the keyword text box and starts visible; the host
            // hides or shows it through ProgressBarVisible.
            _progressBar = new ProgressBarWithText
            {
                Visible = true,
                Location = _txtSearchKeyword.Location,
                Size = _txtSearchKeyword.Size
            };
            _grpFilterParameters.InnerPanel.Controls.Add(_progressBar);

            _grpFilterParameters.ResumeLayout(false);
            _grpFilterParameters.PerformLayout();
        }

        /// <summary>
        /// The x positions 6 and 197 put the pickers under the From and To labels, and tab indices
        /// 1 and 3 follow the labels' 0 and 2.
        /// </summary>
        private void createDefaultDateTimePickers()
        {
            var dtpFrom = new DateTimePicker
            {
                Format = DateTimePickerFormat.Custom,
                CustomFormat = _dateTimeFormat,
                Location = new Point(6, 28),
                Name = "_dtpFrom",
                Size = new Size(179, 20),
                TabIndex = 1
            };
            // Both pickers share one handler, so changing either end of the range recomputes the
            // search button.
            dtpFrom.ValueChanged += this.datetime_ValueChanged;
            _dtpFrom = dtpFrom;

            _grpFilterParameters.InnerPanel.Controls.Add(_dtpFrom);

            var dtpTo = new DateTimePicker
            {
                Format = DateTimePickerFormat.Custom,
                CustomFormat = _dateTimeFormat,
                Location = new Point(197, 28),
                Name = "_dtpTo",
                Size = new Size(178, 20),
                TabIndex = 3
            };
            dtpTo.ValueChanged += this.datetime_ValueChanged;
            _dtpTo = dtpTo;

            _grpFilterParameters.InnerPanel.Controls.Add(_dtpTo);
        }

        /// <summary>
        /// Only in Persian mode do the pickers follow the severity list's back color and font,
        /// through the two handlers wired here.
        /// </summary>
        private void createPersianSupportDateTimePickers()
        {
            _cmbSeverityTypes.BackColorChanged += this.cmbSeverityType_BackColorChanged;
            _cmbSeverityTypes.FontChanged += this.cmbSeverityType_FontChanged;

            _dtpFrom = new PersianDateTimePicker
            {
                Location = new Point(6, 25),
                Name = "_dtpFrom",
                Size = new Size(179, 20),
                TabIndex = 1,
                ShowTime = true
            };
            ((PersianDateTimePicker) _dtpFrom).ValueChanged += this.datetime_ValueChanged;
            _grpFilterParameters.InnerPanel.Controls.Add(_dtpFrom);

            _dtpTo = new PersianDateTimePicker
            {
                Location = new Point(197, 25),
                Name = "_dtpTo",
                Size = new Size(179, 20),
                TabIndex = 1,
                ShowTime = true
            };
            ((PersianDateTimePicker) _dtpTo).ValueChanged += this.datetime_ValueChanged;
            _grpFilterParameters.InnerPanel.Controls.Add(_dtpTo);
        }

        /// <summary>
        /// Copies the severity list's back color to both Persian pickers whenever it changes, for
        /// example through theming.
        /// </summary>
        private void cmbSeverityType_BackColorChanged(object sender, EventArgs e)
        {
            _dtpFrom.BackColor = _cmbSeverityTypes.BackColor;
            _dtpTo.BackColor = _cmbSeverityTypes.BackColor;
        }

        /// <summary>
        /// Copies the severity list's font to both Persian pickers so they match it.
        /// </summary>
        private void cmbSeverityType_FontChanged(object sender, EventArgs e)
        {
            _dtpFrom.Font = _cmbSeverityTypes.Font;
            _dtpTo.Font = _cmbSeverityTypes.Font;
        }

        /// <summary>
        /// By the time ValueChanged fires, the picker already holds the new value, so the check
        /// sees the new range.
        /// </summary>
        private void datetime_ValueChanged(object o, EventArgs e)
        {
            this.SearchButtonEnabled = this.IsBeginEndDateTimeCorrect() &&
			                           this.FilterSeverities.Length > 0;
        }

	    /// <summary>
	    /// The Persian picker's value is turned into a DateTime by an explicit conversion, so both
	    /// branches give the same type; a control of the other picker type would fail the cast.
	    /// </summary>
	    private DateTime getDateTimeValue(Control dateTimeControl)
	    {
		    return (_calendarType == CalendarType.Persian)
			    ? (DateTime) ((PersianDateTimePicker) dateTimeControl).Value
			    : ((DateTimePicker) dateTimeControl).Value;
	    }

	    /// <summary>
	    /// The reverse of getDateTimeValue: in Persian mode the DateTime is converted to
	    /// PersianDate before it is assigned.
	    /// </summary>
	    private void setDateTimeValue(Control dateTimeControl, DateTime dateTime)
	    {
		    if (_calendarType == CalendarType.Persian)
			    ((PersianDateTimePicker) dateTimeControl).Value = (PersianDate) dateTime;
		    else
			    ((DateTimePicker) dateTimeControl).Value = dateTime;
	    }

		/// <summary>
		/// <value>
		/// Gets currently checked checkboxes
		/// <value>Sets checked checkboxes</value></value>
		/// </summary>
		public JournalsGuiSeverity[]  FilterSeverities
		{
			// Returns the checked severities in list order; with none checked, it returns an empty
			// array, not null.
			get
			{
				List<JournalsGuiSeverity> temp = new List<JournalsGuiSeverity>();
				foreach (var item in this._cmbSeverityTypes.CheckedItems)
				{
					temp.Add((JournalsGuiSeverity)item);
				}
				return temp.ToArray();
			}
			// Unchecks everything, then checks each list item whose Id matches an entry in value.
			// Unknown Ids are ignored, duplicates only check an item twice, and a null array
			// throws in the foreach. Each change raises ItemCheck along the way.
			set
			{
				for (int i = 0; i < _cmbSeverityTypes.Items.Count; i++)
				{
					_cmbSeverityTypes.SetItemChecked(i, false);
				}

				foreach (JournalsGuiSeverity item in value)
				{
					for (int i = 0; i < _cmbSeverityTypes.Items.Count; i++)
					{
						var itemToCheck = _cmbSeverityTypes.Items[i] as JournalsGuiSeverity;
						if (itemToCheck != null && itemToCheck.Id == item.Id )
						{
							this._cmbSeverityTypes.SetItemChecked(i, true);
						}
					}
				}
			}
		}

        /// <summary>
        /// Enter in the keyword box acts like clicking Search, so SearchButtonClick subscribers
        /// run.
        /// </summary>
        private void _txtSearchKeyword_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
			{
				this._btnSearch.PerformClick();
			}
		}

        /// <summary>
        /// Each SetItemChecked raises ItemCheck, so the users box and search button follow the bulk
        /// change.
        /// </summary>
        private void checkAll(Boolean value)
        {
            for (var i = 0; i < _cmbSeverityTypes.Items.Count; i++)
                _cmbSeverityTypes.SetItemChecked(i, value);
        }

        private void checkAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            checkAll(true);
        }

        private void uncheckAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            checkAll(false);
        }

        /// <summary>
        /// "Check all" is enabled only while some item is unchecked, and "Uncheck all" only while
        /// some item is checked. With 3 of 5 checked, both are enabled.
        /// </summary>
        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            _checkAllToolStripMenuItem.Enabled = _cmbSeverityTypes.CheckedItems.Count < _cmbSeverityTypes.Items.Count;
            _uncheckAllToolStripMenuItem.Enabled = _cmbSeverityTypes.CheckedItems.Count > 0;
        }

	    /// <summary>
	    /// ItemCheck fires before the check state changes, so FilterSeverities still holds the old
	    /// set. Unchecking when two are checked gives Length 2 &gt; 1, so the controls stay
	    /// enabled; unchecking the last one gives Length 1, which disables the users box and the
	    /// search button.
	    /// </summary>
	    private void cmbSeverityTypes_ItemCheck(object sender, ItemCheckEventArgs e)
	    {
		    this._cmbUsersBox.Enabled        = e.NewValue == CheckState.Checked || this.FilterSeverities.Length > 1;
		    this.SearchButtonEnabled         = (e.NewValue == CheckState.Checked || this.FilterSeverities.Length > 1) &&
		                                       this.IsBeginEndDateTimeCorrect();
		}

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private IContainer components;

		/// <summary>
		/// Designer-created controls; setupControls replaces their placeholder texts at runtime.
		/// </summary>
		private Label _domainLabel;
		private Label _lblFrom;
		private Label _lblTo;
		private Label _lblSearchKeyword;
		private Label _lblSeverity;
		private Label _lblUser;
		private DRAREREX.Framework.UI.WinFormControls.Button.ThemeableButton _btnSearch;
		private DRAREREX.Framework.UI.WinFormControls.Button.ThemeableButton _btnClearFilter;
		private DRAREREX.Framework.UI.WinFormControls.Button.ThemeableButton _btnExport;
		private DRAREREX.Framework.UI.WinFormControls.Button.ThemeableButton _btnPrevious;
		private DRAREREX.Framework.UI.WinFormControls.Button.ThemeableButton _btnNext;
		private System.Windows.Forms.TextBox _txtSearchKeyword;
		private ComboBox _domainsComboBox;
		private ComboBox _cmbUsersBox;
		private CheckBox _cbToAddNewEventsIntoSearchResults;
		private CheckedListBox _cmbSeverityTypes;
		private ContextMenuStrip _contextMenuStrip1;
		private ToolStripMenuItem _checkAllToolStripMenuItem;
		private ToolStripMenuItem _uncheckAllToolStripMenuItem;
		private GroupBoxWithHeader _grpFilterParameters;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
	    protected override void Dispose(bool disposing)
	    {
		    // Only the components container is disposed here, which owns the context menu; child
		    // controls are disposed by the base class.
		    if (disposing && this.components != null)
		    {
			    this.components.Dispose();
		    }
		    base.Dispose(disposing);
	    }

	    /// <summary>
	    /// Designer layout. The severity list is a CustomCheckedListBox with the check-all context
	    /// menu attached. The date pickers and progress bar are not created here but later, in
	    /// createDateTimePickers.
	    /// </summary>
	    private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._checkAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._uncheckAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._grpFilterParameters = new GroupBoxWithHeader();
            this._cmbSeverityTypes = new CustomCheckedListBox();
            this._cbToAddNewEventsIntoSearchResults = new CustomCheckBox();
            this._cmbUsersBox = new System.Windows.Forms.ComboBox();
            this._lblSearchKeyword = new System.Windows.Forms.Label();
            this._lblFrom = new System.Windows.Forms.Label();
            this._lblSeverity = new System.Windows.Forms.Label();
            this._lblUser = new System.Windows.Forms.Label();
            this._lblTo = new System.Windows.Forms.Label();
            this._txtSearchKeyword = new System.Windows.Forms.TextBox();
            this._btnSearch = new DRAREREX.Framework.UI.WinFormControls.Button.ThemeableButton();
            this._btnPrevious = new DRAREREX.Framework.UI.WinFormControls.Button.ThemeableButton();
            this._btnNext = new DRAREREX.Framework.UI.WinFormControls.Button.ThemeableButton();
            this._btnExport = new DRAREREX.Framework.UI.WinFormControls.Button.ThemeableButton();
            this._btnClearFilter = new DRAREREX.Framework.UI.WinFormControls.Button.ThemeableButton();
            this._domainLabel = new System.Windows.Forms.Label();
            this._domainsComboBox = new System.Windows.Forms.ComboBox();
            this._contextMenuStrip1.SuspendLayout();
            this._grpFilterParameters.InnerPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _contextMenuStrip1
            // 
            this._contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._checkAllToolStripMenuItem,
            this._uncheckAllToolStripMenuItem});
            this._contextMenuStrip1.Name = "contextMenuStrip1";
            this._contextMenuStrip1.Size = new System.Drawing.Size(153, 70);
            this._contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // _checkAllToolStripMenuItem
            // 
            this._checkAllToolStripMenuItem.Name = "checkAllToolStripMenuItem";
            this._checkAllToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this._checkAllToolStripMenuItem.Text = "<Check all>";
            this._checkAllToolStripMenuItem.Click += new System.EventHandler(this.checkAllToolStripMenuItem_Click);
            // 
            // _uncheckAllToolStripMenuItem
            // 
            this._uncheckAllToolStripMenuItem.Name = "uncheckAllToolStripMenuItem";
            this._uncheckAllToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this._uncheckAllToolStripMenuItem.Text = "<Uncheck all>";
            this._uncheckAllToolStripMenuItem.Click += new System.EventHandler(this.uncheckAllToolStripMenuItem_Click);
            // 
            // _grpFilterParameters
            // 
            this._grpFilterParameters.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._grpFilterParameters.HeaderText = " <filter parameters> ";
            // 
            // _grpFilterParameters.InnerPanel
            // 
            this._grpFilterParameters.InnerPanel.Controls.Add(this._cmbSeverityTypes);
            this._grpFilterParameters.InnerPanel.Controls.Add(this._cbToAddNewEventsIntoSearchResults);
            this._grpFilterParameters.InnerPanel.Controls.Add(this._cmbUsersBox);
            this._grpFilterParameters.InnerPanel.Controls.Add(this._lblSearchKeyword);
            this._grpFilterParameters.InnerPanel.Controls.Add(this._lblFrom);
            this._grpFilterParameters.InnerPanel.Controls.Add(this._lblSeverity);
            this._grpFilterParameters.InnerPanel.Controls.Add(this._lblUser);
            this._grpFilterParameters.InnerPanel.Controls.Add(this._lblTo);
            this._grpFilterParameters.InnerPanel.Controls.Add(this._txtSearchKeyword);
            this._grpFilterParameters.InnerPanel.Controls.Add(this._btnSearch);
            this._grpFilterParameters.InnerPanel.Controls.Add(this._btnPrevious);
            this._grpFilterParameters.InnerPanel.Controls.Add(this._btnNext);
            this._grpFilterParameters.InnerPanel.Controls.Add(this._btnExport);
            this._grpFilterParameters.InnerPanel.Controls.Add(this._btnClearFilter);
            this._grpFilterParameters.InnerPanel.Controls.Add(this._domainLabel);
            this._grpFilterParameters.InnerPanel.Controls.Add(this._domainsComboBox);
            this._grpFilterParameters.InnerPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._grpFilterParameters.InnerPanel.Location = new System.Drawing.Point(0, 0);
            this._grpFilterParameters.InnerPanel.Name = "InnerPanel";
            this._grpFilterParameters.InnerPanel.Size = new System.Drawing.Size(873, 141);
            this._grpFilterParameters.InnerPanel.TabIndex = 0;
            this._grpFilterParameters.Location = new System.Drawing.Point(10, 10);
            this._grpFilterParameters.Margin = new System.Windows.Forms.Padding(0);
            this._grpFilterParameters.Name = "_grpFilterParameters";
            this._grpFilterParameters.Size = new System.Drawing.Size(875, 182);
            this._grpFilterParameters.TabIndex = 9;
            this._grpFilterParameters.TabStop = false;
            // 
            // _cmbSeverityTypes
            // 
            this._cmbSeverityTypes.CheckOnClick = true;
            this._cmbSeverityTypes.ContextMenuStrip = this._contextMenuStrip1;
            this._cmbSeverityTypes.FormattingEnabled = true;
            this._cmbSeverityTypes.Location = new System.Drawing.Point(439, 28);
            this._cmbSeverityTypes.Name = "_cmbSeverityTypes";
            this._cmbSeverityTypes.Size = new System.Drawing.Size(226, 79);
            this._cmbSeverityTypes.TabIndex = 15;
            // 
            // _cbToAddNewEventsIntoSearchResults
            // 
            this._cbToAddNewEventsIntoSearchResults.AutoSize = true;
            this._cbToAddNewEventsIntoSearchResults.Location = new System.Drawing.Point(192, 118);
            this._cbToAddNewEventsIntoSearchResults.Margin = new System.Windows.Forms.Padding(3, 14, 3, 14);
            this._cbToAddNewEventsIntoSearchResults.Name = "_cbToAddNewEventsIntoSearchResults";
            this._cbToAddNewEventsIntoSearchResults.Size = new System.Drawing.Size(214, 17);
            this._cbToAddNewEventsIntoSearchResults.TabIndex = 6;
            this._cbToAddNewEventsIntoSearchResults.Text = "<to add new events into search results>";
            this._cbToAddNewEventsIntoSearchResults.UseVisualStyleBackColor = true;
            // 
            // _cmbUsersBox
            // 
            this._cmbUsersBox.DisplayMember = "Value";
            this._cmbUsersBox.ValueMember = "Key";
            this._cmbUsersBox.Location = new System.Drawing.Point(675, 79);
            this._cmbUsersBox.Name = "_cmbUsersBox";
            this._cmbUsersBox.Size = new System.Drawing.Size(187, 21);
            this._cmbUsersBox.TabIndex = 7;
            this._cmbUsersBox.Validated += new System.EventHandler(this.cmbUsersBox_Validated);
            this._cmbUsersBox.SelectedValueChanged += new System.EventHandler(this.cmbUsersBox_SelectedValueChanged);
            // 
            // _lblSearchKeyword
            // 
            this._lblSearchKeyword.AutoSize = true;
            this._lblSearchKeyword.Location = new System.Drawing.Point(6, 55);
            this._lblSearchKeyword.Name = "_lblSearchKeyword";
            this._lblSearchKeyword.Size = new System.Drawing.Size(94, 13);
            this._lblSearchKeyword.TabIndex = 8;
            this._lblSearchKeyword.Text = "<search keyword>";
            // 
            // _lblFrom
            // 
            this._lblFrom.AutoSize = true;
            this._lblFrom.Location = new System.Drawing.Point(6, 6);
            this._lblFrom.Name = "_lblFrom";
            this._lblFrom.Size = new System.Drawing.Size(39, 13);
            this._lblFrom.TabIndex = 0;
            this._lblFrom.Text = "<from>";
            // 
            // _lblSeverity
            // 
            this._lblSeverity.AutoSize = true;
            this._lblSeverity.Location = new System.Drawing.Point(436, 6);
            this._lblSeverity.Name = "_lblSeverity";
            this._lblSeverity.Size = new System.Drawing.Size(55, 13);
            this._lblSeverity.TabIndex = 4;
            this._lblSeverity.Text = "<severity>";
            // 
            // _lblUser
            // 
            this._lblUser.AutoSize = true;
            this._lblUser.Location = new System.Drawing.Point(674, 55);
            this._lblUser.Name = "_lblUser";
            this._lblUser.Size = new System.Drawing.Size(39, 13);
            this._lblUser.TabIndex = 5;
            this._lblUser.Text = "<user>";
            // 
            // _lblTo
            // 
            this._lblTo.AutoSize = true;
            this._lblTo.Location = new System.Drawing.Point(197, 6);
            this._lblTo.Name = "_lblTo";
            this._lblTo.Size = new System.Drawing.Size(28, 13);
            this._lblTo.TabIndex = 2;
            this._lblTo.Text = "<to>";
            // 
            // _txtSearchKeyword
            // 
            this._txtSearchKeyword.AcceptsReturn = true;
            this._txtSearchKeyword.Location = new System.Drawing.Point(7, 79);
            this._txtSearchKeyword.Name = "_txtSearchKeyword";
            this._txtSearchKeyword.Size = new System.Drawing.Size(329, 20);
            this._txtSearchKeyword.TabIndex = 9;
            this._txtSearchKeyword.KeyDown += new System.Windows.Forms.KeyEventHandler(this._txtSearchKeyword_KeyDown);
            // 
            // _btnSearch
            // 
            this._btnSearch.AutoSize = true;
            this._btnSearch.Location = new System.Drawing.Point(342, 77);
            this._btnSearch.Margin = new System.Windows.Forms.Padding(3, 14, 3, 14);
            this._btnSearch.Name = "_btnSearch";
            this._btnSearch.Size = new System.Drawing.Size(88, 23);
            this._btnSearch.TabIndex = 14;
            this._btnSearch.Text = "<search>";
            this._btnSearch.UseVisualStyleBackColor = true;
            // 
            // _btnPrevious
            // 
            this._btnPrevious.AutoSize = true;
            this._btnPrevious.Location = new System.Drawing.Point(6, 114);
            this._btnPrevious.Margin = new System.Windows.Forms.Padding(3, 14, 3, 14);
            this._btnPrevious.Name = "_btnPrevious";
            this._btnPrevious.Size = new System.Drawing.Size(86, 23);
            this._btnPrevious.TabIndex = 10;
            this._btnPrevious.Text = "<previous>";
            this._btnPrevious.UseVisualStyleBackColor = true;
            // 
            // _btnNext
            // 
            this._btnNext.AutoSize = true;
            this._btnNext.Location = new System.Drawing.Point(98, 114);
            this._btnNext.Margin = new System.Windows.Forms.Padding(3, 14, 3, 14);
            this._btnNext.Name = "_btnNext";
            this._btnNext.Size = new System.Drawing.Size(86, 23);
            this._btnNext.TabIndex = 11;
            this._btnNext.Text = "<next>";
            this._btnNext.UseVisualStyleBackColor = true;
            // 
            // _btnExport
            // 
            this._btnExport.AutoSize = true;
            this._btnExport.Location = new System.Drawing.Point(674, 114);
            this._btnExport.Margin = new System.Windows.Forms.Padding(3, 14, 3, 14);
            this._btnExport.Name = "_btnExport";
            this._btnExport.Size = new System.Drawing.Size(91, 23);
            this._btnExport.TabIndex = 12;
            this._btnExport.Text = "<export>";
            this._btnExport.UseVisualStyleBackColor = true;
            // 
            // _btnClearFilter
            // 
            this._btnClearFilter.AutoSize = true;
            this._btnClearFilter.Location = new System.Drawing.Point(771, 114);
            this._btnClearFilter.Margin = new System.Windows.Forms.Padding(3, 14, 3, 14);
            this._btnClearFilter.Name = "_btnClearFilter";
            this._btnClearFilter.Size = new System.Drawing.Size(91, 23);
            this._btnClearFilter.TabIndex = 13;
            this._btnClearFilter.Text = "<clear>";
            this._btnClearFilter.UseVisualStyleBackColor = true;
            // 
            // _domainLabel
            // 
            this._domainLabel.AutoSize = true;
            this._domainLabel.Location = new System.Drawing.Point(673, 6);
            this._domainLabel.Name = "_domainLabel";
            this._domainLabel.Size = new System.Drawing.Size(55, 13);
            this._domainLabel.TabIndex = 0;
            this._domainLabel.Text = "<Domain>";
            // 
            // _domainsComboBox
            // 
            this._domainsComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._domainsComboBox.FormattingEnabled = true;
            this._domainsComboBox.Location = new System.Drawing.Point(675, 28);
            this._domainsComboBox.Name = "_domainsComboBox";
            this._domainsComboBox.Size = new System.Drawing.Size(187, 21);
            this._domainsComboBox.TabIndex = 11;
            // 
            // JournalsFilterPanel
            // 
            this.Controls.Add(this._grpFilterParameters);
            this.Name = "JournalsFilterPanel";
            this.Size = new System.Drawing.Size(897, 187);
            this._contextMenuStrip1.ResumeLayout(false);
            this._grpFilterParameters.InnerPanel.ResumeLayout(false);
            this._grpFilterParameters.InnerPanel.PerformLayout();
            this.ResumeLayout(false);

        }
	}
}
