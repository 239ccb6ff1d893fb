/*
 * Lets the user search LDAP entries and pick one as a login. Each change to the search text starts
 * the marquee and hands the text to the editor action, with ShowResult as the callback. ShowResult
 * binds the rows or an error table, stops the marquee and raises LoginChanged. Login and Dn read
 * the selected row, and OK is held back until a row yields a login.
 */
using System;
using System.Data;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
    public partial class LdapLoginEditorControl : UserControl, IDialogResultObserver
    {
        public event DRAREREX.Framework.Utility.DataEventHandler<DialogResult> CloseWithResult;

        private ILdapLoginEditorAction _editorAction;
        /// <summary>
        /// Error from the latest search, or null; while it is set, Login and Dn return empty text
        /// so that error rows are never taken as a login.
        /// </summary>
        private Exception _lastResultIsError;
        public LdapLoginEditorControl(ILdapLoginEditorAction editAction, string initLogin)
        {
            InitializeComponent();

            _editorAction = editAction;

            _txtBoxSearch.Text = initLogin;

            _groupBox1.Text = StringResources.LdapLoginEditor_GroupBox;

            // Setting an empty text on an empty box raises no TextChanged, so the first search is
            // started here directly.
            if (string.IsNullOrEmpty(initLogin))
            {
                _txtBoxSearch_TextChanged(_txtBoxSearch, null);
            }
        }

        public event DataEventHandler<DialogResult> Closed;

        public DialogResult ProcessDialogResult(DialogResult dialogResult)
        {
            // Turning OK into None keeps the dialog from closing without a login, for example
            // after an error or while no row is selected.
            if (dialogResult == DialogResult.OK && Login == string.Empty)
            {
                dialogResult = DialogResult.None;
            }
            return dialogResult;
        }

        public string Login { get { return getSelectedRowText(0); } }

        public string Dn { get { return getSelectedRowText(1); } }

        /// <summary>
        /// Column 0 holds the login and column 1 the DN; a missing selected row or a null cell
        /// value throws here and yields empty text.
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

        public event EventHandler LoginChanged;

        public void ShowResult(DataTable table, Exception ex)
        {
            attachTableToGrid(ex == null ? table : ex.ToTable(StringResources.LdapSettingsPanel_ErrorColumn, StringResources.LdapSettingsPanel_ErrorDescriptionColumn));
            // Stored before LoginChanged is raised, so listeners reading Login get empty text for
            // an error result.
            _lastResultIsError = ex;
            LoginChanged.Call(this);
        }

        private void attachTableToGrid(DataTable table)
        {
            _ldapEntriesDataGridView.DataSource = table;
            for (int i = 0; i < _ldapEntriesDataGridView.Columns.Count; i++)
            {
                _ldapEntriesDataGridView.Columns[i].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            }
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

        private void _txtBoxSearch_TextChanged(object sender, EventArgs e)
        {
            setState(true);
            _editorAction.GetLogins(_txtBoxSearch.Text, (o, i) => ShowResult(o, i));
        }

        private void _ldapEntriesDataGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            Closed.Call(this, DialogResult.OK);
        }

    }
}
