/*
 * Lets the user pick an LDAP account from a grid filtered by the search box. Each text change runs
 * an async search through the user's security manager, keeps entries whose username contains the
 * text, and binds a two-column table of username and DN sorted by username; a failure is shown as
 * an error table instead. A version counter drops results from searches that a newer one has
 * overtaken. Login and Dn read the selected row, ProcessDialogResult refuses OK when no login is
 * selected, and double-clicking a cell raises CloseWithResult with OK.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Security
{
    public class LdapLoginEditorControl : UserControl, IDialogResultObserver
    {
        #region Private Fields

        /// <summary>
        /// Exception from the most recently applied search, or null. While it is set, Login and Dn
        /// return empty so that cells of the error table are never taken as a login.
        /// </summary>
        private Exception _lastResultIsError;
        private readonly IUserTypeDescriptor _user;
        /// <summary>
        /// Incremented when each search starts. A finished search is applied only if its captured
        /// number still equals this field. Example: two quick edits start searches 1 and 2; if
        /// search 1 finishes after search 2 started, 1 != 2 and its result is dropped.
        /// </summary>
        private int _searchVersion;

        #region designer Fields

        private System.ComponentModel.IContainer components = null;
        private GroupBox _groupBox1;
        private DataGridView _ldapEntriesDataGridView;
        private TextBox _txtBoxSearch;
        private ProgressBar _progressBar;

        #endregion

        #endregion

        #region Constructor

        public LdapLoginEditorControl(IUserTypeDescriptor user, string initLogin)
        {
            InitializeComponent();
            // _user must be assigned before Text is set. A non-empty initLogin raises TextChanged,
            // and its handler reads _user.
            _user = user;
            _txtBoxSearch.Text = initLogin;
            _groupBox1.Text = StringResources.LdapLoginEditor_GroupBox;
            // При пустом логине нужно отобразить наши логины, которые есть в OperatorsCenter 
            if (string.IsNullOrEmpty(initLogin))
                txtBoxSearch_TextChanged(_txtBoxSearch, null);
        }

        #endregion

        #region IDialogResultObserver

        /// <summary>Событие, сигнализирующее о закрытии окна</summary>
        public event DataEventHandler<DialogResult> CloseWithResult;

        /// <summary>
        /// OK with an empty login becomes None, so the dialog stays open. Every other result is
        /// passed through unchanged.
        /// </summary>
        public DialogResult ProcessDialogResult(DialogResult dialogResult)
        {
            // Выбор пустого логина запрещен 
            if (dialogResult == DialogResult.OK && Login == string.Empty)
                dialogResult = DialogResult.None;

            return dialogResult;
        }

        #endregion

        #region Public Properties

        /// <summary>Преобразование выбранного в списке логина</summary>
        public string Login
        {
            get { return getSelectedRowText(0); }
        }

        /// <summary>Преобразование выбранного в списке Dn</summary>
        public string Dn
        {
            get { return getSelectedRowText(1); }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Column 0 holds the username and column 1 the DN, matching the table built in the search
        /// handler. Any exception, such as no selected row or a null cell, yields an empty string.
        /// </summary>
        private string getSelectedRowText(int column)
        {
            if (_lastResultIsError != null)
                return string.Empty;

            try
            {
                return _ldapEntriesDataGridView.SelectedRows[0].Cells[column].Value.ToString();
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Binding regenerates the grid columns, so Fill is reapplied on every bind before the
        /// progress bar is stopped.
        /// </summary>
        private void attachTableToGrid(DataTable table)
        {
            _ldapEntriesDataGridView.DataSource = table;
            for (int colCounter = 0; colCounter < _ldapEntriesDataGridView.Columns.Count; ++colCounter)
                _ldapEntriesDataGridView.Columns[colCounter].AutoSizeMode =
                    DataGridViewAutoSizeColumnMode.Fill;
            setState(false);
        }

        private void setState(bool isRunning)
        {
            if (isRunning)
            {
                _progressBar.Style = ProgressBarStyle.Marquee;
                _progressBar.MarqueeAnimationSpeed = 15;
            }
            else
            {
                _progressBar.Style = ProgressBarStyle.Continuous;
                _progressBar.MarqueeAnimationSpeed = 0;
            }
        }

        #endregion

        #region Public Events

        public event EventHandler LoginChanged;

        #endregion

        #region EventHandlers

        /// <summary>
        /// The await has no ConfigureAwait, so the rest of the method resumes on the UI thread and
        /// can touch the controls.
        /// </summary>
        private async void txtBoxSearch_TextChanged(object sender, EventArgs e)
        {
            setState(true);
            var version = ++_searchVersion;
            
            DataTable entriesDataTable = null;
            Exception ex = null;
            try
            {
                // The full entry list for the configured LDAP is fetched on every edit; the
                // filtering is done locally afterwards.
                var entries = await _user.SecurityManager.SearchLdapAsync(_user.Ldap.Uid);

                // The filter is a case-insensitive substring match, so "adm" matches "SysAdmin".
                // It reads the box's current text after the await, not the text at the time the
                // search started. Empty text keeps all entries.
                if (!_txtBoxSearch.Text.IsNullOrEmpty())
                    entries = entries.Where(item => item.Username.IndexOf(_txtBoxSearch.Text, StringComparison.OrdinalIgnoreCase) >= 0).ToList();

                entriesDataTable = new DataTable();
                entriesDataTable.Columns.Add(_user.Ldap.UserNameAttribute, typeof(string));
                entriesDataTable.Columns.Add(_user.Ldap.DnAttribute, typeof(string));

                foreach (var entry in entries)
                {
                    var newRow = entriesDataTable.NewRow();
                    newRow[0] = entry.Username;
                    newRow[1] = entry.Dn;
                    entriesDataTable.Rows.Add(newRow);
                }

                // The grid shows the table's DefaultView, so rows appear in ascending username
                // order.
                entriesDataTable.DefaultView.Sort = _user.Ldap.UserNameAttribute + " asc";
            }
            catch (Exception exception)
            {
                // The exception is captured rather than rethrown, so that it is displayed in the
                // grid.
                ex = exception;
            }

            // A newer search has started; its outcome replaces this one.
            if (version != _searchVersion)
                return;

            attachTableToGrid(ex == null
                                  ? entriesDataTable
                                  : ex.ToTable(StringResources.LdapSettingsPanel_ErrorColumn,
                                               StringResources.LdapSettingsPanel_ErrorDescriptionColumn));

            // Set only after binding, so Login and Dn report empty for as long as the error table
            // is shown.
            _lastResultIsError = ex;

            LoginChanged.Call(this);
        }

        /// <summary>
        /// The row and column in e are not checked.
        /// </summary>
        private void ldapEntriesDataGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            CloseWithResult.Call(this, DialogResult.OK);
        }

        #endregion

        #region UI Generated Code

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
            this._groupBox1 = new System.Windows.Forms.GroupBox();
            this._progressBar = new System.Windows.Forms.ProgressBar();
            this._ldapEntriesDataGridView = new System.Windows.Forms.DataGridView();
            this._txtBoxSearch = new System.Windows.Forms.TextBox();
            this._groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._ldapEntriesDataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // _groupBox1
            // 
            this._groupBox1.AutoSize = true;
            this._groupBox1.Controls.Add(this._progressBar);
            this._groupBox1.Controls.Add(this._ldapEntriesDataGridView);
            this._groupBox1.Controls.Add(this._txtBoxSearch);
            this._groupBox1.Location = new System.Drawing.Point(5, 5);
            this._groupBox1.Name = "_groupBox1";
            this._groupBox1.Size = new System.Drawing.Size(464, 305);
            this._groupBox1.TabIndex = 26;
            this._groupBox1.TabStop = false;
            this._groupBox1.Text = "Установка логина LDAP";
            // 
            // _progressBar
            // 
            this._progressBar.Location = new System.Drawing.Point(9, 51);
            this._progressBar.Name = "_progressBar";
            this._progressBar.Size = new System.Drawing.Size(448, 7);
            this._progressBar.TabIndex = 30;
            // 
            // _ldapEntriesDataGridView
            // 
            this._ldapEntriesDataGridView.AllowUserToAddRows = false;
            this._ldapEntriesDataGridView.AllowUserToDeleteRows = false;
            this._ldapEntriesDataGridView.AllowUserToResizeRows = false;
            this._ldapEntriesDataGridView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._ldapEntriesDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._ldapEntriesDataGridView.Location = new System.Drawing.Point(9, 64);
            this._ldapEntriesDataGridView.MultiSelect = false;
            this._ldapEntriesDataGridView.Name = "_ldapEntriesDataGridView";
            this._ldapEntriesDataGridView.ReadOnly = true;
            this._ldapEntriesDataGridView.RowHeadersVisible = false;
            this._ldapEntriesDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this._ldapEntriesDataGridView.Size = new System.Drawing.Size(448, 235);
            this._ldapEntriesDataGridView.TabIndex = 28;
            this._ldapEntriesDataGridView.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.ldapEntriesDataGridView_CellDoubleClick);
            // 
            // _txtBoxSearch
            // 
            this._txtBoxSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._txtBoxSearch.Location = new System.Drawing.Point(9, 25);
            this._txtBoxSearch.Name = "_txtBoxSearch";
            this._txtBoxSearch.Size = new System.Drawing.Size(448, 20);
            this._txtBoxSearch.TabIndex = 26;
            this._txtBoxSearch.TextChanged += new System.EventHandler(this.txtBoxSearch_TextChanged);
            // 
            // LdapLoginEditorControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this._groupBox1);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "LdapLoginEditorControl";
            this.Padding = new System.Windows.Forms.Padding(5);
            this.Size = new System.Drawing.Size(477, 318);
            this._groupBox1.ResumeLayout(false);
            this._groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._ldapEntriesDataGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
