/*
 * Edits one LDAP connection descriptor: the text boxes, port spinner, SSL check box and combo
 * boxes mirror the bound ILdapTypeDescriptor, and each change handler writes its value straight
 * back to it. Binding has two phases driven by the base editor's data-source hooks: SetBindings
 * fills the controls and only then subscribes the handlers, and ClearBindings removes them again.
 * The selected search mode decides which filter boxes are enabled and whether the new-user roles
 * row or the group synchronization grid is shown. The test and load buttons await the descriptor's
 * LDAP calls, lock the panel while they run and put any returned table in the grid. Role names
 * come separately through ApplyListOfAvailableRoles and turn role ids into text for the roles box,
 * the group editor and the role picker dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using static Norvivio.Bl.Security.LDAPServer;
using Google.Protobuf.Collections;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.UI.WinFormControls.Button;
using DRAREREX.Framework.UI.WinFormControls.PanelControls;
using DRAREREX.Framework.UI.WinFormControls.TextBox;
using DRAREREX.Framework.Utility;
using ContentAlignment = System.Drawing.ContentAlignment;
using SearchMode = Norvivio.Bl.Security.LDAPServer.Types.SearchMode;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.PermissionsConfigurationDialog
{
    public class LdapSettingsPanel : BaseObjectEditor<ILdapTypeDescriptor>
    {
        /// <summary>
        /// Login attribute written by every template choice, whichever template is picked.
        /// </summary>
        private const string LOGIN_ATTRIBUTE = "cn";
        /// <summary>
        /// Display text and DN attribute of the first template; as item 0 it is also the fallback
        /// selection in setLdapTemplates.
        /// </summary>
        private const string DN_OPEN_LDAP_ATTRIBUTE_NAME = "OpenLDAP";
        private const string DN_OPEN_LDAP_ATTRIBUTE = "entrydn";
        private const string DN_WIN_ACT_DIR_ATTRIBUTE_NAME = "Microsoft Active Directory";
        private const string DN_WIN_ACT_DIR_ATTRIBUTE = "distinguishedname";
        /// <summary>
        /// Standard LDAP port, used when no port is bound and when SSL is switched off.
        /// </summary>
        private const int DEFAULT_PORT_SSL_NO = 389;
        /// <summary>
        /// Standard LDAP-over-SSL port, applied when SSL is switched on.
        /// </summary>
        private const int DEFAULT_PORT_SSL_YES = 636;

        private const int OPTIONS_PANEL_WIDTH = 350;
        /// <summary>
        /// Panel height while the roles row is shown; setGroupLdapSyncSettingsVisible uses one row
        /// less (409 - 23 = 386) when that row is collapsed.
        /// </summary>
        private const int OPTIONS_PANEL_HEIGHT = 409;
        
        private const int DEFAULT_ROW_HEIGHT = 23;

        /// <summary>
        /// Stays null until ApplyListOfAvailableRoles runs, so SetBindings skips setGroupRoles
        /// before then, and getTextPresentationOfValue returns an empty string.
        /// </summary>
        private IReadOnlyCollection<Pair<Guid, string>> _availableRoles;

        private IContainer components;
        private SplitContainer _splitContainer;
        private Label _labelPort;
        private System.Windows.Forms.TextBox _textBoxServerName;
        private Label _labelServerName;
        private NumericUpDown _textBoxPort;
        private System.Windows.Forms.TextBox _textBoxBaseDn;
        private Label _labelBaseDn;
        private SmartTextBox _textBoxPwd;
        private System.Windows.Forms.TextBox _textBoxLogin;
        private Label _labelPassword;
        private Label _labelUser;
        private ThemeableButton _btnTestConnection;
        private ThemeableButton _btnLoad;
        private CheckBox _chkBoxUseSSL;
        private Label _labelUseSSL;
        private ComboBox _comboBoxSearchMode;
        private ComboBox _comboBoxLdapTemplates;
        private System.Windows.Forms.TextBox _textBoxSearchFilter;
        private System.Windows.Forms.TextBox _textBoxGroupSearchFilter;
        private Label _labelSearchMode;
        private Label _labelSearchFilter;
        private Label _labelGroupSearchFilter;
        private System.Windows.Forms.TextBox _textBoxLoginAttribute;
        private Label _labelLoginAttr;
        private System.Windows.Forms.TextBox _textBoxDnAttribute;
        private Label _labelDnAttr;
        private DataGridView _ldapEntriesDataGridView;
        private ProgressBar _progressBar;
        private System.Windows.Forms.TextBox _textBoxName;
        private Label _labelName;
        private Label _labelServerAnswer;
        private TableLayoutPanel _tableLayoutPanel;
        private NonFlickerTableLayoutPanelWithCustomScrollBar _optionsPanel;
        private TableLayoutPanel _groupOptionsPanel;
        private TableLayoutPanel _mainPanel;
        private TableLayoutPanel _serverPanel;
        private Label _labelLdapTemplates;
        private GroupLdapSynchronizationSettingsGridEditor _groupLdapSynchronizationSettingsControl;
        private Label _labelRoleToAutocreateUser;
        private ExternalEditorTextBox _textBoxRolesAssignmentsForNewUsers;
        private HeaderLabel3D _ldapConnectionLabel;
        private HeaderLabel3D _filtrationSettingsLabel;

        protected ILogger Log => Framework.BaseUtils.Logging.Log.WithContext<LdapSettingsPanel>();

        /// <summary>
        /// InitializeComponent must run first, because localize and setControls use the controls it
        /// creates.
        /// </summary>
        public LdapSettingsPanel()
        {
            InitializeComponent();
            localize();
            setControls();
        }

        /// <summary>
        /// Null becomes an empty list, so later role lookups and setGroupRoles always get a
        /// collection. The group editor is rebound and the roles box text is redrawn with the new
        /// names.
        /// </summary>
        public void ApplyListOfAvailableRoles(IReadOnlyList<Pair<Guid, string>> availableRoles)
        {
            _availableRoles = availableRoles ?? new List<Pair<Guid, string>>();
            setGroupRoles();
            setRolesValues();
        }

        /// <summary>
        /// Controls are filled before any handler is subscribed, so loading a descriptor never
        /// writes values back into it or lets the template handler overwrite the stored login and
        /// DN attributes.
        /// </summary>
        protected override void SetBindings()
        {
            base.SetBindings();
            // Unlocks the panel and stops the marquee in case a new descriptor arrives after a
            // run.
            setState(false);
            
            _ldapEntriesDataGridView.DataSource = null;

            _textBoxName.Text = DataSource?.Name ?? string.Empty;
            // A descriptor without a port shows 389.
            _textBoxPort.Value = DataSource?.Port ?? DEFAULT_PORT_SSL_NO;
            _chkBoxUseSSL.Checked = DataSource?.UseSsl ?? false;
            _textBoxServerName.Text = DataSource?.ServerName ?? string.Empty;
            _textBoxBaseDn.Text = DataSource?.BaseDn ?? string.Empty;
            _textBoxPwd.Text = DataSource?.Password ?? string.Empty;
            _textBoxLogin.Text = DataSource?.Login ?? string.Empty;
            _textBoxSearchFilter.Text = DataSource?.SearchFilter ?? string.Empty;
            _textBoxGroupSearchFilter.Text = DataSource?.GroupSearchFilter ?? string.Empty;
            _textBoxLoginAttribute.Text = DataSource?.UserNameAttribute ?? string.Empty;
            _textBoxDnAttribute.Text = DataSource?.DnAttribute ?? string.Empty;

            // setSearchModeValues reads DataSource.SearchModeValues, which is null when no
            // DataSource is bound.
            setSearchModeValues();
            // Runs after the combo's data source is set, so the value maps to one of the
            // SearchModeValues pairs.
            _comboBoxSearchMode.SelectedValue = DataSource?.SearchMode;
            
            setRolesValues();
            // The guard is needed because setGroupRoles sorts _availableRoles and would fail on
            // null.
            if (_availableRoles != null) setGroupRoles();
            // The template is chosen while its handler is still detached, so the bound login and
            // DN attributes are kept.
            setLdapTemplates();
            setGroupLdapSyncSettingsVisible();
            setSearchFilterEnabled();

            _textBoxName.TextChanged += textBoxName_TextChanged;
            _textBoxPort.ValueChanged += textBoxPort_ValueChanged;
            _chkBoxUseSSL.CheckedChanged += chkBoxUseSSL_CheckedChanged;
            _textBoxServerName.TextChanged += textBoxServerName_TextChanged;
            _textBoxBaseDn.TextChanged += textBoxBaseDn_TextChanged;
            _textBoxPwd.TextChanged += textBoxPwd_TextChanged;
            _textBoxLogin.TextChanged += textBoxLogin_TextChanged;
            _textBoxSearchFilter.TextChanged += textBoxSearchFilter_TextChanged;
            _textBoxGroupSearchFilter.TextChanged += textBoxGroupSearchFilter_TextChanged;
            _textBoxLoginAttribute.TextChanged += textBoxLoginAttribute_TextChanged;
            _textBoxDnAttribute.TextChanged += textBoxDnAttribute_TextChanged;
            _comboBoxSearchMode.SelectedIndexChanged += comboBoxSearchMode_SelectedIndexChanged;
            // Subscribed only for a non-null descriptor; ClearBindings removes it under the same
            // check.
            if (DataSource != null) DataSource.PropertyChanged += DataSource_PropertyChanged;
            _groupLdapSynchronizationSettingsControl.GroupsChanged += groupLdapSynchronizationSettingsControlGroupsChanged;
            _comboBoxLdapTemplates.SelectedIndexChanged += comboBoxLdapTemplates_SelectedIndexChanged;
        }

        /// <summary>
        /// Mirrors SetBindings handler for handler, so a following SetBindings does not subscribe
        /// twice.
        /// </summary>
        protected override void ClearBindings()
        {
            base.ClearBindings();

            _textBoxName.TextChanged -= textBoxName_TextChanged;
            _textBoxPort.ValueChanged -= textBoxPort_ValueChanged;
            _chkBoxUseSSL.CheckedChanged -= chkBoxUseSSL_CheckedChanged;
            _textBoxServerName.TextChanged -= textBoxServerName_TextChanged;
            _textBoxBaseDn.TextChanged -= textBoxBaseDn_TextChanged;
            _textBoxPwd.TextChanged -= textBoxPwd_TextChanged;
            _textBoxLogin.TextChanged -= textBoxLogin_TextChanged;
            _textBoxSearchFilter.TextChanged -= textBoxSearchFilter_TextChanged;
            _textBoxGroupSearchFilter.TextChanged -= textBoxGroupSearchFilter_TextChanged;
            _textBoxLoginAttribute.TextChanged -= textBoxLoginAttribute_TextChanged;
            _textBoxDnAttribute.TextChanged -= textBoxDnAttribute_TextChanged;
            _comboBoxSearchMode.SelectedIndexChanged -= comboBoxSearchMode_SelectedIndexChanged;
            _comboBoxLdapTemplates.SelectedIndexChanged -= comboBoxLdapTemplates_SelectedIndexChanged;
            if (DataSource != null)
            {
                DataSource.PropertyChanged -= DataSource_PropertyChanged;
            }
            _groupLdapSynchronizationSettingsControl.GroupsChanged -= groupLdapSynchronizationSettingsControlGroupsChanged;

            // Removes any data bindings on the DN attribute box and clears the result grid.
            _textBoxDnAttribute.DataBindings.Clear();
            _ldapEntriesDataGridView.DataSource = null;
        }

        /// <summary>
        /// Runs while DataSource still refers to the old descriptor, so its PropertyChanged
        /// subscription is removed from the right object.
        /// </summary>
        protected override void OnDataSourceUpdating()
        {
            base.OnDataSourceUpdating();
            ClearBindings();
        }

        /// <summary>
        /// Fills the controls from the new descriptor and subscribes the handlers again.
        /// </summary>
        protected override void OnDataSourceUpdated()
        {
            base.OnDataSourceUpdated();
            SetBindings();
        }

        /// <summary>
        /// Adds one fixed-height row style for each of the 17 rows laid out in InitializeComponent;
        /// setGroupLdapSyncSettingsVisible later replaces the style of the roles row by index. The
        /// template items are added in a fixed order so index 0 is the first template.
        /// </summary>
        private void setControls()
        {
            _optionsPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, DEFAULT_ROW_HEIGHT));
            _optionsPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, DEFAULT_ROW_HEIGHT));
            _optionsPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, DEFAULT_ROW_HEIGHT));
            _optionsPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, DEFAULT_ROW_HEIGHT));
            _optionsPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, DEFAULT_ROW_HEIGHT));
            _optionsPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, DEFAULT_ROW_HEIGHT));
            _optionsPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, DEFAULT_ROW_HEIGHT));
            _optionsPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, DEFAULT_ROW_HEIGHT));
            _optionsPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, DEFAULT_ROW_HEIGHT));
            _optionsPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, DEFAULT_ROW_HEIGHT));
            _optionsPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, DEFAULT_ROW_HEIGHT));
            _optionsPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, DEFAULT_ROW_HEIGHT));
            _optionsPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, DEFAULT_ROW_HEIGHT));
            _optionsPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, DEFAULT_ROW_HEIGHT));
            _optionsPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, DEFAULT_ROW_HEIGHT));
            _optionsPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, DEFAULT_ROW_HEIGHT));
            _optionsPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, DEFAULT_ROW_HEIGHT));
            _optionsPanel.Size = new System.Drawing.Size(OPTIONS_PANEL_WIDTH, OPTIONS_PANEL_HEIGHT);
            
            _comboBoxLdapTemplates.Items.Add(new Pair<string, string>(DN_OPEN_LDAP_ATTRIBUTE_NAME, DN_OPEN_LDAP_ATTRIBUTE));
            _comboBoxLdapTemplates.Items.Add(new Pair<string, string>(DN_WIN_ACT_DIR_ATTRIBUTE_NAME, DN_WIN_ACT_DIR_ATTRIBUTE));
        }

        /// <summary>
        /// Reads the whole group list from the editor's binding source and stores it in the
        /// descriptor's Groups property by name.
        /// </summary>
        private void groupLdapSynchronizationSettingsControlGroupsChanged(object sender, EventArgs e)
        {
            var groups = _groupLdapSynchronizationSettingsControl.GetGroupsFromBindingSource();
            DataSource?.SetPropertyValue(nameof(ILdapTypeDescriptor.Groups), groups);
        }

        private void localize()
        {
            _ldapConnectionLabel.Text = StringResources.LdapSettingsPanel_LdapConnection;
            _filtrationSettingsLabel.Text = StringResources.LdapSettingsPanel_FilterSettings;
            
            _labelName.Text = StringResources.LdapSettingsPanel_Name;
            _labelServerName.Text = StringResources.LdapSettingsPanel_ServerName;
            _labelPort.Text = StringResources.LdapSettingsPanel_Port;
            _labelBaseDn.Text = StringResources.LdapSettingsPanel_BaseDn;
            _labelUser.Text = StringResources.LdapSettingsPanel_User;
            _labelPassword.Text = StringResources.LdapSettingsPanel_Password;
            _labelUseSSL.Text = StringResources.LdapSettingsPanel_UseSsl;
            _labelSearchMode.Text = StringResources.LdapSettingsPanel_SearchMode;
            _labelSearchFilter.Text = StringResources.LdapSettingsPanel_FilterSearch;
            _labelGroupSearchFilter.Text = StringResources.LdapSettingsPanel_FilterGroupSearch;
            _labelLdapTemplates.Text = StringResources.LdapSettingsPanel_Templates;
            _labelLoginAttr.Text = StringResources.LdapSettingsPanel_LoginAttribute;
            _labelDnAttr.Text = StringResources.LdapSettingsPanel_DnAttribute;
            _btnLoad.Text = StringResources.Global_Load;
            _labelServerAnswer.Text = StringResources.LdapSettingsPanel_ServerAsnwer;
            _labelRoleToAutocreateUser.Text = StringResources.LdapSettingsPanel_RoleForUserAutocreate;
            _btnTestConnection.Text = StringResources.LdapSettingsPanel_TestConnection;
        }

        /// <summary>
        /// Besides storing the flag, sets the port to match: checking the box gives 636, unchecking
        /// gives 389. That port change raises ValueChanged, so textBoxPort_ValueChanged also writes
        /// the new port into the descriptor.
        /// </summary>
        private void chkBoxUseSSL_CheckedChanged(object sender, EventArgs e)
        {
            if (DataSource == null) return;
            var useSsl = _chkBoxUseSSL.Checked;
            DataSource.UseSsl = useSsl;
            _textBoxPort.Value = useSsl ? DEFAULT_PORT_SSL_YES : DEFAULT_PORT_SSL_NO;
        }

        /// <summary>
        /// A selected value that is not a SearchMode leaves the descriptor unchanged, but the
        /// visibility and filter states are refreshed anyway from the descriptor's current mode.
        /// </summary>
        private void comboBoxSearchMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (DataSource != null)
            {
                if (_comboBoxSearchMode.SelectedValue is SearchMode searchMode)
                {
                    DataSource.SearchMode = searchMode;
                }
            }

            setGroupLdapSyncSettingsVisible();
            setSearchFilterEnabled();
        }

        /// <summary>
        /// Each selection overwrites both attribute boxes: login becomes "cn" and the DN attribute
        /// becomes the template's second value. Their TextChanged handlers then copy both into the
        /// descriptor.
        /// </summary>
        private void comboBoxLdapTemplates_SelectedIndexChanged(object sender, EventArgs e)
        {
            if(!(sender is ComboBox comboBox)) return;

            _textBoxLoginAttribute.Text = LOGIN_ATTRIBUTE;
            if (_comboBoxLdapTemplates.SelectedItem is Pair<string, string> selectedTemplate)
            {
                _textBoxDnAttribute.Text = selectedTemplate.Second;
            }
        }

        /// <summary>
        /// Busy state is set before the call and always reset in finally.
        /// </summary>
        private async void btnTestConnection_Click(object sender, EventArgs e)
        {
            if (DataSource == null) return;

            setState(true);
            try
            {
                try
                {
                    await DataSource.TestConnectionAsync();
                    ExtendedMessageBox.ShowInfo(this, StringResources.LdapSettingsPanel_TestConnection_Successful);
                }
                catch (Grpc.Core.RpcException)
                {
                    // When the connection test fails with an RPC error, a search is run in its
                    // place and its table is shown in the grid. No success message appears on this
                    // path, and an error from the search goes to the outer handlers.
                    attachTableToGrid(await DataSource.TrySearchLdapAsync());
                }
            }
            catch (NotImplementedException)
            {
                ExtendedMessageBox.ShowError(this, StringResources.LdapSettingsPanel_GroupSearchFailed);
            }
            catch (Exception ex)
            {
                Log.Error(ex, ex.Message);
                ExtendedMessageBox.ShowError(this, StringResources.LdapSettingsPanel_Connection_Failed);
            }
            finally
            {
                setState(false);
            }
        }

        /// <summary>
        /// Runs the search with the current settings and shows the table it returns, using the same
        /// busy state and error handling as the test button.
        /// </summary>
        private async void btnLoad_Click(object sender, EventArgs e)
        {
            if (DataSource == null) return;

            setState(true);
            try
            {
                attachTableToGrid(await DataSource.TrySearchLdapAsync());
            }
            catch (NotImplementedException)
            {
                ExtendedMessageBox.ShowError(this, StringResources.LdapSettingsPanel_GroupSearchFailed);
            }
            catch (Exception ex)
            {
                Log.Error(ex, ex.Message);
                ExtendedMessageBox.ShowError(this, StringResources.LdapSettingsPanel_Connection_Failed);
            }
            finally
            {
                setState(false);
            }
        }

        /// <summary>
        /// The search mode items are pairs: First is the shown text and Second is the SearchMode
        /// value. With no descriptor the combo gets a null data source.
        /// </summary>
        private void setSearchModeValues()
        {
            _comboBoxSearchMode.DisplayMember = "First";
            _comboBoxSearchMode.ValueMember = "Second";
            _comboBoxSearchMode.DataSource = DataSource?.SearchModeValues;
            
            setSearchFilterEnabled();
            setGroupLdapSyncSettingsVisible();
        }

        /// <summary>
        /// The chosen role ids are kept in the roles box's Tag. That instance is what
        /// runRolesEditor starts from and what DataSource_PropertyChanged compares against.
        /// </summary>
        private void setRolesValues()
        {
            IReadOnlyCollection<Guid> roles = DataSource?.RolesAssignmentsForNewUsers;
            _textBoxRolesAssignmentsForNewUsers.Tag = roles;
            _textBoxRolesAssignmentsForNewUsers.Text = getTextPresentationOfValue(_availableRoles, roles);
        }

        /// <summary>
        /// Picks the first template whose DN attribute contains the stored one, for example
        /// "distinguishedname" selects the second template. A null attribute or no match selects
        /// item 0.
        /// </summary>
        private void setLdapTemplates()
        {
            string searchText = DataSource?.DnAttribute;
            var template = _comboBoxLdapTemplates.Items
                .Cast<Pair<string, string>>()
                .FirstOrDefault(p => searchText != null && p.Second.Contains(searchText));


            if (template != null)
            {
                _comboBoxLdapTemplates.SelectedItem = template;
            }
            else
            {
                _comboBoxLdapTemplates.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Passes the descriptor's groups and the available roles, sorted by name, to the group
        /// editor.
        /// </summary>
        private void setGroupRoles()
        {
            var selectedGroup = DataSource?.Groups;
            var groups = _availableRoles.OrderBy(r=>r.Second).ToList();
            _groupLdapSynchronizationSettingsControl.BindSettings(selectedGroup, groups);
            
        }

        /// <summary>
        /// Reacts only to changes of the new-user roles. The != on the two collections compares
        /// references, so a change made by runRolesEditor, which stores the same instance in Tag
        /// first, does not redraw the box again.
        /// </summary>
        private void DataSource_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(DataSource.RolesAssignmentsForNewUsers) &&
                DataSource.RolesAssignmentsForNewUsers != _textBoxRolesAssignmentsForNewUsers.Tag)
            {
                setRolesValues();
            }
        }

        private void textBoxRoleToAutocreateUser_ShowEditorButtonClicked(object sender, EventArgs e)
        {
            runRolesEditor();
        }

        /// <summary>
        /// The dialog starts from the ids held in Tag. On OK, the new set goes to Tag and the box
        /// text first and to the descriptor last, which lets DataSource_PropertyChanged see the
        /// same instance and skip a redraw. Cancel leaves everything unchanged.
        /// </summary>
        private void runRolesEditor()
        {
            using (var dialog = new ListValueEditorDialog<Guid>(_availableRoles, 
                       (IReadOnlyCollection<Guid>)_textBoxRolesAssignmentsForNewUsers.Tag))
            {
                dialog.Title = StringResources.PermissionConfigurationDialog_RoleGroupNodeValue;
                var result = dialog.ShowDialog(this);
                if (result == DialogResult.OK)
                {
                    IReadOnlyCollection<Guid> rolesSet = dialog.SelectedValues;
                    _textBoxRolesAssignmentsForNewUsers.Tag = rolesSet;
                    _textBoxRolesAssignmentsForNewUsers.Text = getTextPresentationOfValue(_availableRoles, rolesSet);
                    DataSource?.SetPropertyValue(nameof(ILdapTypeDescriptor.RolesAssignmentsForNewUsers), rolesSet);
                }
            }
        }

        /// <summary>
        /// Follows the order of values and keeps only ids found in the lookup, passing their names
        /// to JoinToString with ";". For example values [A, B] with lookup {A: "Admin"} give
        /// "Admin". A null lookup or null values give an empty string.
        /// </summary>
        private string getTextPresentationOfValue(IReadOnlyCollection<Pair<Guid, string>> lookup, IReadOnlyCollection<Guid> values)
        {
            if (lookup == null || values == null) return string.Empty;
            return values.Join(lookup, x => x, y => y.First, (x, y) => y.Second).JoinToString(";");
        }

        /// <summary>
        /// GroupsOnly mode hides the new-user roles row and shows the group synchronization editor;
        /// any other mode, including no descriptor, does the reverse.
        /// </summary>
        private void setGroupLdapSyncSettingsVisible()
        {
            var searchMode = DataSource?.SearchMode ?? SearchMode.UsersOnly;
            var isGroupeMode = searchMode == SearchMode.GroupsOnly;

            Log.Debug($"setGroupLdapSyncSettingsVisible: SearchMode={searchMode}, isGroupeMode={isGroupeMode}");

            _textBoxRolesAssignmentsForNewUsers.Visible = _labelRoleToAutocreateUser.Visible = !isGroupeMode;
            _groupLdapSynchronizationSettingsControl.Visible = isGroupeMode;
            
            int rowNumber = _optionsPanel.GetRow(_textBoxRolesAssignmentsForNewUsers);
            // Hiding the controls alone would leave an empty row, so the row's height is set to 0
            // and the panel is made 23 pixels shorter.
            _optionsPanel.RowStyles[rowNumber] = new RowStyle(SizeType.Absolute, isGroupeMode ? 0 : DEFAULT_ROW_HEIGHT);
            _optionsPanel.Size = new System.Drawing.Size(_optionsPanel.Width, isGroupeMode ? 386 : OPTIONS_PANEL_HEIGHT);
            
            Log.Debug($"setGroupLdapSyncSettingsVisible: _groupLdapSynchronizationSettingsControl.Visible={_groupLdapSynchronizationSettingsControl.Visible}");
        }
        
        /// <summary>
        /// UsersOnly disables the group filter, GroupsOnly disables the user filter, and any other
        /// mode enables both. With no descriptor the mode counts as UsersOnly.
        /// </summary>
        private void setSearchFilterEnabled()
        {
            var searchMode = DataSource?.SearchMode ?? SearchMode.UsersOnly;

            _textBoxGroupSearchFilter.Enabled = searchMode != SearchMode.UsersOnly;
            _textBoxSearchFilter.Enabled = searchMode != SearchMode.GroupsOnly;
        }

        /// <summary>
        /// Disabling the whole panel blocks every input, including both buttons, while a call is
        /// running. Starting a run also clears the old results from the grid.
        /// </summary>
        private void setState(bool isRunning)
        {
            if (isRunning)
            {
                _ldapEntriesDataGridView.DataSource = null;
            }
            Enabled = !isRunning;
            
            _progressBar.Visible = isRunning;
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

        /// <summary>
        /// Every column is set to fill the grid width. In group mode the editor also gets the same
        /// table through BindDN.
        /// </summary>
        private void attachTableToGrid(DataTable table)
        {
            _ldapEntriesDataGridView.DataSource = table;
            for (int i = 0; i < _ldapEntriesDataGridView.Columns.Count; i++)
            {
                _ldapEntriesDataGridView.Columns[i].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            }

            if (_groupLdapSynchronizationSettingsControl.Visible)
                _groupLdapSynchronizationSettingsControl.BindDN(_ldapEntriesDataGridView.DataSource);
        }

        private void textBoxName_TextChanged(object sender, EventArgs e)
        {
            if (DataSource != null)
                DataSource.Name = _textBoxName.Text;
        }

        private void textBoxPort_ValueChanged(object sender, EventArgs e)
        {
            if (DataSource != null)
                DataSource.Port = (int)_textBoxPort.Value;
        }

        private void textBoxServerName_TextChanged(object sender, EventArgs e)
        {
            if (DataSource != null)
                DataSource.ServerName = _textBoxServerName.Text;
        }

        private void textBoxBaseDn_TextChanged(object sender, EventArgs e)
        {
            if (DataSource != null)
                DataSource.BaseDn = _textBoxBaseDn.Text;
        }

        private void textBoxPwd_TextChanged(object sender, EventArgs e)
        {
            if (DataSource != null)
                DataSource.Password = _textBoxPwd.Text;
        }

        private void textBoxLogin_TextChanged(object sender, EventArgs e)
        {
            if (DataSource != null)
                DataSource.Login = _textBoxLogin.Text;
        }

        private void textBoxSearchFilter_TextChanged(object sender, EventArgs e)
        {
            if (DataSource != null)
                DataSource.SearchFilter = _textBoxSearchFilter.Text;
        }

        private void textBoxGroupSearchFilter_TextChanged(object sender, EventArgs e)
        {
            if (DataSource != null)
                DataSource.GroupSearchFilter = _textBoxGroupSearchFilter.Text;
        }

        private void textBoxLoginAttribute_TextChanged(object sender, EventArgs e)
        {
            if (DataSource != null)
                DataSource.UserNameAttribute = _textBoxLoginAttribute.Text;
        }

        private void textBoxDnAttribute_TextChanged(object sender, EventArgs e)
        {
            if (DataSource != null)
                DataSource.DnAttribute = _textBoxDnAttribute.Text;
        }

        /// <summary>
        /// Redraws the group editor and search mode combo after the splitter between them moves.
        /// </summary>
        private void _splitContainer_SplitterMoved(object sender, SplitterEventArgs e)
        {
            _groupLdapSynchronizationSettingsControl.Refresh();
            _comboBoxSearchMode.Refresh();
        }

        /// <summary>
        /// The components container holds the two header labels created with it, so disposing it
        /// disposes them too.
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
        /// Builds the layout: a vertical split holds the 17-row options table with the progress bar
        /// on one side and the group editor on the other, and the result grid sits below it in the
        /// main panel. Click, editor-button and splitter handlers are wired here once, unlike the
        /// value handlers that SetBindings adds.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            _groupLdapSynchronizationSettingsControl = new GroupLdapSynchronizationSettingsGridEditor();
            _ldapConnectionLabel = new HeaderLabel3D(components);
            _filtrationSettingsLabel = new HeaderLabel3D(components);
            _mainPanel = new TableLayoutPanel();
            _optionsPanel = new NonFlickerTableLayoutPanelWithCustomScrollBar();
            _tableLayoutPanel = new TableLayoutPanel();
            _serverPanel = new TableLayoutPanel();
            _labelName = new Label();
            _textBoxName = new System.Windows.Forms.TextBox();
            _labelServerName = new Label();
            _labelBaseDn = new Label();
            _labelUser = new Label();
            _labelUseSSL = new Label();
            _textBoxLogin = new System.Windows.Forms.TextBox();
            _textBoxBaseDn = new System.Windows.Forms.TextBox();
            _textBoxPwd = new SmartTextBox();
            _labelSearchMode = new Label();
            _comboBoxLdapTemplates = new ComboBox();
            _comboBoxSearchMode = new ComboBox();
            _labelSearchFilter = new Label();
            _textBoxSearchFilter = new System.Windows.Forms.TextBox();
            _labelGroupSearchFilter = new Label();
            _textBoxGroupSearchFilter = new System.Windows.Forms.TextBox();
            _labelPassword = new Label();
            _chkBoxUseSSL = new CheckBox();
            _labelPort = new Label();
            _textBoxServerName = new System.Windows.Forms.TextBox();
            _textBoxPort = new NumericUpDown();
            _labelLdapTemplates = new Label();
            _labelLoginAttr = new Label();
            _textBoxLoginAttribute = new System.Windows.Forms.TextBox();
            _labelDnAttr = new Label();
            _textBoxDnAttribute = new System.Windows.Forms.TextBox();
            _progressBar = new ProgressBar();
            _btnTestConnection = new ThemeableButton();
            _btnLoad = new ThemeableButton();
            _groupOptionsPanel = new TableLayoutPanel();
            _ldapEntriesDataGridView = new DataGridView();
            _labelServerAnswer = new Label();
            _labelRoleToAutocreateUser = new Label();
            _textBoxRolesAssignmentsForNewUsers = new ExternalEditorTextBox();
            _splitContainer = new SplitContainer();
            ((ISupportInitialize)_splitContainer).BeginInit();
            _splitContainer.Panel1.SuspendLayout();
            _splitContainer.Panel2.SuspendLayout();
            _splitContainer.SuspendLayout();
            _mainPanel.SuspendLayout();
            _optionsPanel.SuspendLayout();
            _tableLayoutPanel.SuspendLayout();
            _serverPanel.SuspendLayout();
            ((ISupportInitialize)_textBoxPort).BeginInit();
            _groupOptionsPanel.SuspendLayout();
            ((ISupportInitialize)_ldapEntriesDataGridView).BeginInit();
            SuspendLayout();

            _splitContainer.Dock = DockStyle.Fill;
            _splitContainer.Orientation = Orientation.Vertical;
            _splitContainer.Panel1.Padding = new Padding(0);
            _splitContainer.Panel2.Padding = new Padding(0);
            _splitContainer.Panel1.Margin = new Padding(0);
            _splitContainer.Panel2.Margin = new Padding(0);
            _splitContainer.MinimumSize = new System.Drawing.Size(700, 422);
            _splitContainer.Panel1.Controls.Add(_tableLayoutPanel);
            _splitContainer.Panel1.Controls.Add(_progressBar);
            _splitContainer.Panel2.Controls.Add(_groupOptionsPanel);
            _splitContainer.SplitterDistance = 290;
            _splitContainer.SplitterMoved += _splitContainer_SplitterMoved;

            _mainPanel.ColumnCount = 1;
            _mainPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            _mainPanel.Controls.Add(_splitContainer);
            _mainPanel.Controls.Add(_ldapEntriesDataGridView);
            _mainPanel.Dock = DockStyle.Fill;
            _mainPanel.Location = new System.Drawing.Point(10, 26);
            _mainPanel.Margin = new Padding(0);
            _mainPanel.Name = "_mainPanel";
            _mainPanel.RowCount = 2;
            _mainPanel.RowStyles.Add(new RowStyle());
            _mainPanel.RowStyles.Add(new RowStyle());
            _mainPanel.TabIndex = 0;

            _ldapConnectionLabel.Dock = DockStyle.Fill;
            _ldapConnectionLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal;
            _ldapConnectionLabel.Margin = new Padding(0);
            _ldapConnectionLabel.Padding = new Padding(0);
            _ldapConnectionLabel.Name = "_ldapConnectionLabel";
            _ldapConnectionLabel.ShowGradient = true;
            _ldapConnectionLabel.TextAlign = ContentAlignment.MiddleCenter;
            _ldapConnectionLabel.Height = 26;

            _filtrationSettingsLabel.Dock = DockStyle.Fill;
            _filtrationSettingsLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal;
            _filtrationSettingsLabel.Margin = new Padding(0);
            _filtrationSettingsLabel.Padding = new Padding(0);
            _filtrationSettingsLabel.Name = "_filtrationSettingsLabel";
            _filtrationSettingsLabel.ShowGradient = true;
            _filtrationSettingsLabel.TextAlign = ContentAlignment.MiddleCenter;
            _filtrationSettingsLabel.Height = 26;

            _tableLayoutPanel.Dock = DockStyle.Fill;
            _tableLayoutPanel.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;
            _tableLayoutPanel.BackColor = System.Drawing.Color.Transparent;
            _tableLayoutPanel.ColumnCount = 1;
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            _tableLayoutPanel.Controls.Add(_optionsPanel, 0, 0);
            _tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            _tableLayoutPanel.Margin = new Padding(0);
            _tableLayoutPanel.Padding = new Padding(0);
            _tableLayoutPanel.Name = "_tableLayoutPanel";
            _tableLayoutPanel.RowCount = 1;
            _tableLayoutPanel.TabIndex = 34;

            _optionsPanel.Dock = DockStyle.Top;
            _optionsPanel.CellBorderStyle = TableLayoutPanelCellBorderStyle.Single;
            _optionsPanel.BackColor = System.Drawing.Color.Transparent;
            _optionsPanel.ColumnCount = 2;
            _optionsPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 275f));
            _optionsPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            _optionsPanel.Controls.Add(_ldapConnectionLabel, 0, 0);
            _optionsPanel.SetColumnSpan(_ldapConnectionLabel, 2);
            _optionsPanel.Controls.Add(_labelName, 0, 1);
            _optionsPanel.Controls.Add(_textBoxName, 1, 1);
            _optionsPanel.Controls.Add(_labelServerName, 0, 2);
            _optionsPanel.Controls.Add(_serverPanel, 1, 2);
            _optionsPanel.Controls.Add(_labelUseSSL, 0, 3);
            _optionsPanel.Controls.Add(_chkBoxUseSSL, 1, 3);
            _optionsPanel.Controls.Add(_labelBaseDn, 0, 4);
            _optionsPanel.Controls.Add(_textBoxBaseDn, 1, 4);
            _optionsPanel.Controls.Add(_labelUser, 0, 5);
            _optionsPanel.Controls.Add(_textBoxLogin, 1, 5);
            _optionsPanel.Controls.Add(_labelPassword, 0, 6);
            _optionsPanel.Controls.Add(_textBoxPwd, 1, 6);
            _optionsPanel.Controls.Add(_btnTestConnection, 1, 7);
            _optionsPanel.Controls.Add(_filtrationSettingsLabel, 0, 8);
            _optionsPanel.SetColumnSpan(_filtrationSettingsLabel, 2);
            _optionsPanel.Controls.Add(_labelSearchMode, 0, 9);
            _optionsPanel.Controls.Add(_comboBoxSearchMode, 1, 9);
            _optionsPanel.Controls.Add(_labelSearchFilter, 0, 10);
            _optionsPanel.Controls.Add(_textBoxSearchFilter, 1, 10);
            _optionsPanel.Controls.Add(_labelGroupSearchFilter, 0, 11);
            _optionsPanel.Controls.Add(_textBoxGroupSearchFilter, 1, 11);
            _optionsPanel.Controls.Add(_labelLdapTemplates, 0, 12);
            _optionsPanel.Controls.Add(_comboBoxLdapTemplates, 1, 12);
            _optionsPanel.Controls.Add(_labelLoginAttr, 0, 13);
            _optionsPanel.Controls.Add(_textBoxLoginAttribute, 1, 13);
            _optionsPanel.Controls.Add(_labelDnAttr, 0, 14);
            _optionsPanel.Controls.Add(_textBoxDnAttribute, 1, 14);
            _optionsPanel.Controls.Add(_labelRoleToAutocreateUser, 0, 15);
            _optionsPanel.Controls.Add(_textBoxRolesAssignmentsForNewUsers, 1, 15);
            _optionsPanel.Controls.Add(_btnLoad, 1, 16);
            _optionsPanel.Location = new System.Drawing.Point(0, 0);
            _optionsPanel.Margin = new Padding(0);
            _optionsPanel.Name = "_optionsPanel";
            _optionsPanel.RowCount = 17;
            _optionsPanel.TabIndex = 34;

            _serverPanel.Dock = DockStyle.Fill;
            _serverPanel.ColumnCount = 3;
            _serverPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
            _serverPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 42f));
            _serverPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 75f));
            _serverPanel.RowCount = 1;
            _serverPanel.RowStyles.Add(new RowStyle());
            _serverPanel.Controls.Add(_textBoxServerName, 0, 0);
            _serverPanel.Controls.Add(_labelPort, 1, 0);
            _serverPanel.Controls.Add(_textBoxPort, 2, 0);
            _serverPanel.Size = new System.Drawing.Size(317, DEFAULT_ROW_HEIGHT);
            _serverPanel.Name = "_serverPanel";
            _serverPanel.Margin = new Padding(0);
            _serverPanel.Padding = new Padding(0);

            _textBoxRolesAssignmentsForNewUsers.Dock = DockStyle.Fill;
            _textBoxRolesAssignmentsForNewUsers.Name = "_textBoxRoleToAutocreateUser";
            _textBoxRolesAssignmentsForNewUsers.TabIndex = 40;
            _textBoxRolesAssignmentsForNewUsers.ReadOnly = true;
            _textBoxRolesAssignmentsForNewUsers.BackColor = System.Drawing.SystemColors.Window;
            _textBoxRolesAssignmentsForNewUsers.Padding = new Padding(1);
            _textBoxRolesAssignmentsForNewUsers.Margin = new Padding(0);
            _textBoxRolesAssignmentsForNewUsers.ShowEditorButtonClicked += textBoxRoleToAutocreateUser_ShowEditorButtonClicked;

            _labelName.Dock = DockStyle.Fill;
            _labelName.Name = "_labelName";
            _labelName.TabIndex = 25;
            _labelName.TextAlign = ContentAlignment.MiddleRight;

            _textBoxName.Dock = DockStyle.Fill;
            _textBoxName.Name = "_textBoxName";
            _textBoxName.TabIndex = 0;
            _textBoxName.Margin = new Padding(1);

            _labelServerName.Dock = DockStyle.Fill;
            _labelServerName.Name = "_labelServerName";
            _labelServerName.TabIndex = 4;
            _labelServerName.TextAlign = ContentAlignment.MiddleRight;

            _labelBaseDn.Dock = DockStyle.Fill;
            _labelBaseDn.Name = "_labelBaseDn";
            _labelBaseDn.TabIndex = 9;
            _labelBaseDn.TextAlign = ContentAlignment.MiddleRight;

            _labelUser.Dock = DockStyle.Fill;
            _labelUser.Name = "_labelUser";
            _labelUser.TabIndex = 11;
            _labelUser.TextAlign = ContentAlignment.MiddleRight;

            _labelUseSSL.Dock = DockStyle.Fill;
            _labelUseSSL.Name = "_labelUseSSL";
            _labelUseSSL.TabIndex = 12;
            _labelUseSSL.TextAlign = ContentAlignment.MiddleRight;

            _labelRoleToAutocreateUser.Dock = DockStyle.Fill;
            _labelRoleToAutocreateUser.Name = "_labelRoleToAutocreateUser";
            _labelRoleToAutocreateUser.TabIndex = 33;
            _labelRoleToAutocreateUser.TextAlign = ContentAlignment.MiddleRight;

            _textBoxLogin.Dock = DockStyle.Fill;
            _textBoxLogin.Name = "_textBoxLogin";
            _textBoxLogin.Margin = new Padding(1);
            _textBoxLogin.TabIndex = 13;

            _textBoxBaseDn.Dock = DockStyle.Fill;
            _textBoxBaseDn.Name = "_textBoxBaseDn";
            _textBoxBaseDn.TabIndex = 10;
            _textBoxBaseDn.Margin = new Padding(1);

            _textBoxPwd.Dock = DockStyle.Fill;
            _textBoxPwd.Name = "_textBoxPwd";
            _textBoxPwd.TabIndex = 21;
            _textBoxPwd.Margin = new Padding(1);
            _textBoxPwd.IsPasswordMode = true;

            _labelSearchMode.Dock = DockStyle.Fill;
            _labelSearchMode.Name = "_labelSearchMode";
            _labelSearchMode.TabIndex = 17;
            _labelSearchMode.TextAlign = ContentAlignment.MiddleRight;

            _comboBoxSearchMode.DisplayMember = "First";
            _comboBoxSearchMode.DropDownStyle = ComboBoxStyle.DropDownList;
            _comboBoxSearchMode.FlatStyle = FlatStyle.Flat;
            _comboBoxSearchMode.Dock = DockStyle.Fill;
            _comboBoxSearchMode.Margin = new Padding(1);
            _comboBoxSearchMode.Padding = new Padding(1);
            _comboBoxSearchMode.Name = "_comboBoxSearchMode";
            _comboBoxSearchMode.Height = 21;
            _comboBoxSearchMode.TabIndex = 26;
            _comboBoxSearchMode.ValueMember = "Second";

            _comboBoxLdapTemplates.DisplayMember = "First";
            _comboBoxLdapTemplates.DropDownStyle = ComboBoxStyle.DropDownList;
            _comboBoxLdapTemplates.FlatStyle = FlatStyle.Flat;
            _comboBoxLdapTemplates.Dock = DockStyle.Fill;
            _comboBoxLdapTemplates.Margin = new Padding(1);
            _comboBoxLdapTemplates.Padding = new Padding(1);
            _comboBoxLdapTemplates.Name = "_comboBoxLdapTemplates";
            _comboBoxLdapTemplates.Height = 21;
            _comboBoxLdapTemplates.TabIndex = 26;
            _comboBoxLdapTemplates.ValueMember = "Second";

            _labelSearchFilter.Dock = DockStyle.Fill;
            _labelSearchFilter.Name = "_labelSearchFilter";
            _labelSearchFilter.TabIndex = 17;
            _labelSearchFilter.TextAlign = ContentAlignment.MiddleRight;

            _textBoxSearchFilter.Dock = DockStyle.Fill;
            _textBoxSearchFilter.Name = "_textBoxSearchFilter";
            _textBoxSearchFilter.TabIndex = 27;
            _textBoxSearchFilter.Margin = new Padding(1);

            _labelGroupSearchFilter.Dock = DockStyle.Fill;
            _labelGroupSearchFilter.Name = "_labelGroupSearchFilter";
            _labelGroupSearchFilter.TabIndex = 17;
            _labelGroupSearchFilter.TextAlign = ContentAlignment.MiddleRight;

            _textBoxGroupSearchFilter.Dock = DockStyle.Fill;
            _textBoxGroupSearchFilter.Name = "_textBoxGroupSearchFilter";
            _textBoxGroupSearchFilter.TabIndex = 28;
            _textBoxGroupSearchFilter.Margin = new Padding(1);

            _labelPassword.Dock = DockStyle.Fill;
            _labelPassword.Name = "_labelPassword";
            _labelPassword.TabIndex = 12;
            _labelPassword.TextAlign = ContentAlignment.MiddleRight;

            _chkBoxUseSSL.Dock = DockStyle.Fill;
            _chkBoxUseSSL.Name = "_chkBoxUseSSL";
            _chkBoxUseSSL.TabIndex = 25;
            _chkBoxUseSSL.UseVisualStyleBackColor = true;

            _labelPort.Dock = DockStyle.Fill;
            _labelPort.Name = "_labelPort";
            _labelPort.TabIndex = 6;
            _labelPort.TextAlign = ContentAlignment.MiddleRight;

            _textBoxServerName.Dock = DockStyle.Fill;
            _textBoxServerName.Name = "_textBoxServerName";
            _textBoxServerName.TabIndex = 2;
            _textBoxServerName.Margin = new Padding(1);

            _textBoxPort.Maximum = 65000;
            _textBoxPort.Name = "_textBoxPort";
            _textBoxPort.TabIndex = 3;
            _textBoxPort.Dock = DockStyle.Fill;
            _textBoxPort.Margin = new Padding(1);

            _labelLdapTemplates.Dock = DockStyle.Fill;
            _labelLdapTemplates.Name = "_labelLdapTemplates";
            _labelLdapTemplates.TabIndex = 34;
            _labelLdapTemplates.TextAlign = ContentAlignment.MiddleRight;

            _labelLoginAttr.Dock = DockStyle.Fill;
            _labelLoginAttr.Name = "_labelLoginAttr";
            _labelLoginAttr.TabIndex = 19;
            _labelLoginAttr.TextAlign = ContentAlignment.MiddleRight;

            _textBoxLoginAttribute.Dock = DockStyle.Fill;
            _textBoxLoginAttribute.Name = "_textBoxLoginAttribute";
            _textBoxLoginAttribute.TabIndex = 35;
            _textBoxLoginAttribute.Margin = new Padding(1);

            _labelDnAttr.Dock = DockStyle.Fill;
            _labelDnAttr.Name = "_labelDnAttr";
            _labelDnAttr.TabIndex = 21;
            _labelDnAttr.TextAlign = ContentAlignment.MiddleRight;

            _textBoxDnAttribute.Dock = DockStyle.Fill;
            _textBoxDnAttribute.Name = "_textBoxDnAttribute";
            _textBoxDnAttribute.TabIndex = 36;
            _textBoxDnAttribute.Margin = new Padding(1);

            _progressBar.Dock = DockStyle.Bottom;
            _progressBar.Name = "_progressBar";
            _progressBar.TabIndex = 24;
            _progressBar.Height = 10;

            _btnTestConnection.Dock = DockStyle.Fill;
            _btnTestConnection.Name = "_btnTestConnection";
            _btnTestConnection.TabIndex = 50;
            _btnTestConnection.UseVisualStyleBackColor = true;
            _btnTestConnection.Margin = new Padding(0);
            _btnTestConnection.Click += btnTestConnection_Click;

            _btnLoad.Dock = DockStyle.Fill;
            _btnLoad.Name = "_btnLoad";
            _btnLoad.TabIndex = 50;
            _btnLoad.UseVisualStyleBackColor = true;
            _btnLoad.Margin = new Padding(0);
            _btnLoad.Click += btnLoad_Click;

            _groupOptionsPanel.ColumnCount = 1;
            _groupOptionsPanel.ColumnStyles.Add(new ColumnStyle());
            _groupOptionsPanel.Controls.Add(_groupLdapSynchronizationSettingsControl);
            _groupOptionsPanel.Dock = DockStyle.Fill;
            _groupOptionsPanel.Name = "_groupOptionsPanel";
            _groupOptionsPanel.RowCount = 1;
            _groupOptionsPanel.RowStyles.Add(new RowStyle());
            _groupOptionsPanel.TabIndex = 0;

            _ldapEntriesDataGridView.AllowUserToAddRows = false;
            _ldapEntriesDataGridView.AllowUserToDeleteRows = false;
            _ldapEntriesDataGridView.AllowUserToResizeRows = false;
            _ldapEntriesDataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            _mainPanel.SetColumnSpan(_ldapEntriesDataGridView, 3);
            _ldapEntriesDataGridView.Dock = DockStyle.Fill;
            _ldapEntriesDataGridView.Location = new System.Drawing.Point(0, 396);
            _ldapEntriesDataGridView.Margin = new Padding(0);
            _ldapEntriesDataGridView.Name = "_ldapEntriesDataGridView";
            _ldapEntriesDataGridView.ReadOnly = true;
            _ldapEntriesDataGridView.RowHeadersVisible = false;
            _ldapEntriesDataGridView.Size = new System.Drawing.Size(1455, 118);
            _ldapEntriesDataGridView.TabIndex = 23;

            _labelServerAnswer.Dock = DockStyle.Top;
            _labelServerAnswer.Location = new System.Drawing.Point(21, 330);
            _labelServerAnswer.Name = "_labelServerAnswer";
            _labelServerAnswer.Size = new System.Drawing.Size(869, 13);
            _labelServerAnswer.TabIndex = 27;
            _labelServerAnswer.Text = "Ответ сервера";
            _labelServerAnswer.TextAlign = ContentAlignment.MiddleCenter;

            _groupLdapSynchronizationSettingsControl.BorderStyle = BorderStyle.FixedSingle;
            _groupLdapSynchronizationSettingsControl.Dock = DockStyle.Fill;
            _groupLdapSynchronizationSettingsControl.Name = "_groupLdapSynchronizationSettingsControl";
            _groupLdapSynchronizationSettingsControl.Margin = new Padding(10, 0, 0, 0);

            Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            AutoScaleMode = AutoScaleMode.None;
            ClientSize = new System.Drawing.Size(1633, 550);
            Controls.Add(_mainPanel);
            DoubleBuffered = true;
            Margin = new Padding(0);
            Name = "Form1";

            _mainPanel.ResumeLayout(false);
            _mainPanel.PerformLayout();
            _optionsPanel.ResumeLayout(false);
            _optionsPanel.PerformLayout();
            _serverPanel.ResumeLayout(false);
            _serverPanel.PerformLayout();
            ((ISupportInitialize)_textBoxPort).EndInit();
            _groupOptionsPanel.ResumeLayout(false);
            _groupOptionsPanel.PerformLayout();
            _tableLayoutPanel.ResumeLayout(false);
            _tableLayoutPanel.PerformLayout();
            ((ISupportInitialize)_ldapEntriesDataGridView).EndInit();
            _splitContainer.Panel1.ResumeLayout(false);
            _splitContainer.Panel1.PerformLayout();
            _splitContainer.Panel2.ResumeLayout(false);
            _splitContainer.Panel2.PerformLayout();
            ((ISupportInitialize)_splitContainer).EndInit();
            _splitContainer.ResumeLayout(false);
            _splitContainer.PerformLayout();
            ResumeLayout(false);
        }
    }
}
