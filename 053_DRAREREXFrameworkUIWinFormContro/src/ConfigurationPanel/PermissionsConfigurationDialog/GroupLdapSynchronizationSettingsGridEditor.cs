/*
 * A WinForms control that edits a list of LDAP group entries, each holding a display name, a
 * distinguished name and a set of role ids. BindSettings turns incoming Group objects into
 * LdapGroup rows in a BindingList, and the grid shows them through _dataBindingSource. The input
 * row above the grid builds new rows: a name text box, a DN combo filled by BindDN, and a
 * read-only roles box whose editor dialog stores the chosen Guids. Adding or removing a row raises
 * GroupsChanged, and GetGroupsFromBindingSource turns the rows back into Group objects.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using DRAREREX.Framework.Utility;
using static Norvivio.Bl.Security.LDAPServer.Types;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.WinFormControls.DataGridViewControls;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.PermissionsConfigurationDialog
{
    public class GroupLdapSynchronizationSettingsGridEditor : BaseEditor
    {
        /// <summary>
        /// Binding source for the DN combo; BindDN gives it its data.
        /// </summary>
        private readonly BindingSource _comboBoxSource;
        /// <summary>
        /// Wraps _ldapGroups, and rows are added and removed through it so the grid and the list
        /// stay in step.
        /// </summary>
        private readonly BindingSource _dataBindingSource;
        private BindingList<LdapGroup> _ldapGroups;
        /// <summary>
        /// Roles last confirmed in the editor dialog; null until the first OK. They are not reset
        /// after an add, so the next row gets the same roles unless the user changes them.
        /// </summary>
        private IReadOnlyCollection<Guid> _selectedValues;
        /// <summary>
        /// Lookup from role id to role name, used for the roles text and as the dialog's choices.
        /// </summary>
        private IReadOnlyCollection<Pair<Guid, string>> _availableRoles;

        private IContainer components;
        private HeaderLabel3D _labelPanelName;
        private HeaderLabel3D _labelGridPanel;
        private NonFlickerTableLayoutPanel _tableLayoutPanel;
        private Label _labelGroupName;
        private Label _labelSelectDN;
        private Label _labelRole;
        private DataGridViewTextBoxColumn _columnGroup;
        private DataGridViewTextBoxColumn _columnName;
        private DataGridViewTextBoxColumn _columnRole;
        private ButtonStyleImageColumn _columnRemove;
        private DataGridViewWithCustomScrollBar _dataGridView;
        private Button.ThemeableButton _buttonAdd;
        private System.Windows.Forms.TextBox _groupNameTextBox;
        private ComboBox _dnComboBox;
        private TextBox.ExternalEditorTextBox _textBoxRoles;

        public event EventHandler GroupsChanged;

        /// <summary>
        /// InitializeComponent must run before localize, because localize writes into the controls
        /// it creates. Add starts disabled and is enabled by the first change to the DN text.
        /// </summary>
        public GroupLdapSynchronizationSettingsGridEditor()
        {
            InitializeComponent();
            localize();
            _comboBoxSource = new BindingSource();
            _dataBindingSource = new BindingSource();
            foreach (DataGridViewColumn column in _dataGridView.Columns)
            {
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
                column.Resizable = DataGridViewTriState.True;
            }
            _buttonAdd.Enabled = false;
        }

        /// <summary>
        /// Guid.Parse throws on any role string that is not a Guid. The role text is built from the
        /// lookup: ids [A,B] with A→"Admin" and B→"Viewer" give "Admin;Viewer". The grid is bound
        /// to the BindingList itself; buttonAddClick later rebinds it to the source.
        /// </summary>
        public void BindSettings(IList<Group> groups, IReadOnlyCollection<Pair<Guid, string>> availableRoles)
        {
            _availableRoles = availableRoles;
            List<LdapGroup> ldapGroups = new List<LdapGroup>();
            groups.ForEach(group =>
            {
                var roles = group.RolesAssignments.Select(Guid.Parse).ToList();
                var role = new Pair<IReadOnlyCollection<Guid>, string> (roles, getTextPresentationOfValue(_availableRoles, roles));
                ldapGroups.Add(new LdapGroup(group.DisplayName, group.DistinguishedName, role));
            });
            _ldapGroups = new BindingList<LdapGroup>(ldapGroups);
            _dataBindingSource.DataSource = _ldapGroups;
            _dataGridView.DataSource = _dataBindingSource.DataSource;
        }

        public void BindDN(object source)
        {
            // The source needs a column or property with exactly this name, since it serves as
            // both value and display member.
            _dnComboBox.ValueMember = "Distinguished Name (DN)";
            _dnComboBox.DisplayMember = "Distinguished Name (DN)";
            _comboBoxSource.DataSource = source;
            _dnComboBox.DataSource = _comboBoxSource;
        }

        public List<Group> GetGroupsFromBindingSource()
        {
            List<Group> groups = new List<Group>();
            _dataBindingSource.List.OfType<LdapGroup>().ForEach(ldapGroup =>
            {
                groups.Add(new Group
                {
                    DisplayName = ldapGroup.DisplayName,
                    DistinguishedName = ldapGroup.DistinguishedName,
                    RolesAssignments = {ldapGroup.RoleId}
                });
            });
            return groups;
        }

        public override void Refresh()
        {
            _dnComboBox.Refresh();
            base.Refresh();
        }

        /// <summary>
        /// Opens the dialog just under the box in screen coordinates. For example, a box at screen
        /// (200,300) that is 20 high gives (200,320). A sender that is not a TextBox gives (0,0).
        /// </summary>
        private void textBoxRoleToAutocreateUser_ShowEditorButtonClicked(object sender, EventArgs e)
        {
            var control = sender as System.Windows.Forms.TextBox;
            var location = control == null ? new System.Drawing.Point() : new System.Drawing.Point(control.PointToScreen(System.Drawing.Point.Empty).X, control.PointToScreen(System.Drawing.Point.Empty).Y + control.Height);
            runRolesEditor(location);
        }

        private void runRolesEditor(System.Drawing.Point location)
        {
            // The Tag holds the current selection and is passed to the dialog to preselect it.
            // Cancel leaves the Tag, the text and _selectedValues unchanged.
            using (var editor = new ListValueEditorDialog<Guid>(_availableRoles, (IReadOnlyCollection<Guid>)_textBoxRoles.Tag))
            {
                editor.Title = StringResources.PermissionConfigurationDialog_RoleGroupNodeValue;
                editor.StartPosition = FormStartPosition.Manual;
                editor.Location = location;
                if (editor.ShowDialog(this) == DialogResult.OK)
                {
                    _selectedValues = editor.SelectedValues;
                    _textBoxRoles.Tag = _selectedValues;
                    _textBoxRoles.Text = getTextPresentationOfValue(_availableRoles, _selectedValues);
                }
            }
        }

        /// <summary>
        /// Builds the row from whatever the inputs hold, without checks, and leaves the inputs
        /// filled.
        /// </summary>
        private void buttonAddClick(object sender, EventArgs e)
        {
            var role = new Pair<IReadOnlyCollection<Guid>, string>(_selectedValues, _textBoxRoles.Text);
            _dataBindingSource.Add(new LdapGroup(_groupNameTextBox.Text, _dnComboBox.Text, role));
            _dataGridView.DataSource = _dataBindingSource;
            updateAddButton();

            this.Call(GroupsChanged);
        }

        /// <summary>
        /// The join keeps the order of values and drops ids missing from the lookup. A null
        /// argument gives an empty string.
        /// </summary>
        private string getTextPresentationOfValue(
            IReadOnlyCollection<Pair<Guid, string>> lookup, IReadOnlyCollection<Guid> values)
        {
            if (lookup == null || values == null)
            {
                return string.Empty;
            }
            return (from x in values
                    join y in lookup on x equals y.First
                    select y.Second).JoinToString(";");
        }

        private void localize()
        {
            _labelPanelName.Text = StringResources.GroupLdapSyncSettingsGridEditor_Title;
            _buttonAdd.Text = StringResources.Global_Add;
            _columnRemove.HeaderText = StringResources.Global_Delete;
            _columnGroup.HeaderText = _labelGroupName.Text = StringResources.Global_Group;
            _columnName.HeaderText = _labelSelectDN.Text = "Distinguished Name (DN)";
            _columnRole.HeaderText = _labelRole.Text = StringResources.PermissionConfigurationDialog_RoleGroupNodeValue;
        }

        /// <summary>
        /// Only clicks on data rows of the remove column delete; header clicks have RowIndex -1.
        /// The bound check uses _ldapGroups, which BindSettings sets.
        /// </summary>
        private void dataGridView_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.ColumnIndex < 0 || e.RowIndex < 0 || e.RowIndex >= _ldapGroups.Count ||
                e.ColumnIndex != _columnRemove.Index)
            {
                return;
            }

            _dataBindingSource.RemoveAt(e.RowIndex);
            _dataGridView.Refresh();

            this.Call(GroupsChanged);
        }

        private void dnComboBox_TextChanged(object sender, EventArgs e)
        {
            updateAddButton();
        }

        /// <summary>
        /// Runs after each DN text change and each add; it enables the button whatever the inputs
        /// contain.
        /// </summary>
        private void updateAddButton()
        {
            _buttonAdd.Enabled = true;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The columns' DataPropertyName values bind to DisplayName, DistinguishedName and Role.
        /// With DockStyle.Top the last control added docks first, so from top to bottom the order
        /// is title, input table, grid header, grid.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            _dataGridView = new DataGridViewWithCustomScrollBar();
            _columnGroup = new DataGridViewTextBoxColumn();
            _columnName = new DataGridViewTextBoxColumn();
            _columnRole = new DataGridViewTextBoxColumn();
            _columnRemove = new ButtonStyleImageColumn();
            _tableLayoutPanel = new NonFlickerTableLayoutPanel();
            _labelGroupName = new Label();
            _labelSelectDN = new Label();
            _labelRole = new Label();
            _groupNameTextBox = new System.Windows.Forms.TextBox();
            _dnComboBox = new ComboBox();
            _textBoxRoles = new TextBox.ExternalEditorTextBox();
            _buttonAdd = new Button.ThemeableButton();
            _labelPanelName = new HeaderLabel3D(components);
            _labelGridPanel = new HeaderLabel3D(components);
            ((ISupportInitialize)_dataGridView).BeginInit();
            _tableLayoutPanel.SuspendLayout();
            SuspendLayout();
            //
            // _dataGridView
            //
            _dataGridView.AllowUserToAddRows = false;
            _dataGridView.AllowUserToDeleteRows = false;
            _dataGridView.AllowUserToResizeColumns = false;
            _dataGridView.AutoGenerateColumns = false;
            _dataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            _dataGridView.BorderStyle = BorderStyle.None;
            _dataGridView.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            _dataGridView.Columns.AddRange(new DataGridViewColumn[] { _columnGroup, _columnName, _columnRole, _columnRemove });
            _dataGridView.Dock = DockStyle.Top;
            _dataGridView.Location = new System.Drawing.Point(0, 98);
            _dataGridView.Margin = new Padding(0, 10, 0, 0);
            _dataGridView.Name = "_dataGridView";
            _dataGridView.RowHeadersWidth = 51;
            _dataGridView.Size = new Size(580, 220);
            _dataGridView.TabIndex = 0;
            _dataGridView.CellMouseClick += dataGridView_CellMouseClick;
            //
            // _columnGroup
            //
            _columnGroup.DataPropertyName = "DisplayName";
            _columnGroup.HeaderText = "<Группа>";
            _columnGroup.MinimumWidth = 100;
            _columnGroup.Name = "_columnGroup";
            _columnGroup.ReadOnly = true;
            _columnGroup.FillWeight = 25F;
            //
            // _columnName
            //
            _columnName.DataPropertyName = "DistinguishedName";
            _columnName.HeaderText = "<Уникальное имя>";
            _columnName.MinimumWidth = 150;
            _columnName.Name = "_columnName";
            _columnName.ReadOnly = true;
            _columnName.FillWeight = 40F;
            //
            // _columnRole
            //
            _columnRole.DataPropertyName = "Role";
            _columnRole.HeaderText = "<Роли>";
            _columnRole.MinimumWidth = 150;
            _columnRole.Name = "_columnRole";
            _columnRole.ReadOnly = true;
            _columnRole.FillWeight = 25F;
            //
            // _columnRemove
            //
            _columnRemove.HeaderText = "";
            _columnRemove.MinimumWidth = 24;
            _columnRemove.Name = "_removeColumn";
            _columnRemove.FillWeight = 10F;
            _columnRemove.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            _columnRemove.Width = 60;
            //
            // _tableLayoutPanel
            //
            _tableLayoutPanel.BackColor = Color.Transparent;
            _tableLayoutPanel.BorderStyle = BorderStyle.FixedSingle;
            _tableLayoutPanel.ColumnCount = 4;
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 30F));
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 30F));
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 30F));
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 100F));
            _tableLayoutPanel.Controls.Add(_labelGroupName, 0, 0);
            _tableLayoutPanel.Controls.Add(_labelSelectDN, 1, 0);
            _tableLayoutPanel.Controls.Add(_labelRole, 2, 0);
            _tableLayoutPanel.Controls.Add(_groupNameTextBox, 0, 1);
            _tableLayoutPanel.Controls.Add(_dnComboBox, 1, 1);
            _tableLayoutPanel.Controls.Add(_textBoxRoles, 2, 1);
            _tableLayoutPanel.Controls.Add(_buttonAdd, 3, 1);
            _tableLayoutPanel.Dock = DockStyle.Top;
            _tableLayoutPanel.Location = new System.Drawing.Point(0, 22);
            _tableLayoutPanel.Margin = new Padding(0);
            _tableLayoutPanel.Name = "_tableLayoutPanel";
            _tableLayoutPanel.Padding = new Padding(3);
            _tableLayoutPanel.RowCount = 2;
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 23F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 23F));
            _tableLayoutPanel.Size = new Size(580, 55);
            _tableLayoutPanel.TabIndex = 24;
            //
            // _labelGroupName
            //
            _labelGroupName.Dock = DockStyle.Fill;
            _labelGroupName.Location = new System.Drawing.Point(6, 3);
            _labelGroupName.Margin = new Padding(3, 0, 0, 0);
            _labelGroupName.Name = "_labelGroupName";
            _labelGroupName.Padding = new Padding(3, 0, 3, 0);
            _labelGroupName.Size = new Size(132, 24);
            _labelGroupName.TabIndex = 1;
            _labelGroupName.Text = "<Group>";
            _labelGroupName.TextAlign = ContentAlignment.MiddleLeft;
            //
            // _labelSelectDN
            //
            _labelSelectDN.Dock = DockStyle.Fill;
            _labelSelectDN.Location = new System.Drawing.Point(141, 3);
            _labelSelectDN.Margin = new Padding(3, 0, 0, 0);
            _labelSelectDN.Name = "_labelSelectDN";
            _labelSelectDN.Padding = new Padding(3, 0, 3, 0);
            _labelSelectDN.Size = new Size(132, 24);
            _labelSelectDN.TabIndex = 1;
            _labelSelectDN.Text = "<DN>";
            _labelSelectDN.TextAlign = ContentAlignment.MiddleLeft;
            //
            // _labelRole
            //
            _labelRole.Dock = DockStyle.Fill;
            _labelRole.Location = new System.Drawing.Point(276, 3);
            _labelRole.Margin = new Padding(3, 0, 0, 0);
            _labelRole.Name = "_labelRole";
            _labelRole.Padding = new Padding(3, 0, 3, 0);
            _labelRole.Size = new Size(132, 24);
            _labelRole.TabIndex = 1;
            _labelRole.Text = "<Role>";
            _labelRole.TextAlign = ContentAlignment.MiddleLeft;
            //
            // _groupNameTextBox
            //
            _groupNameTextBox.Dock = DockStyle.Fill;
            _groupNameTextBox.Location = new System.Drawing.Point(6, 27);
            _groupNameTextBox.Margin = new Padding(10, 0, 0, 0);
            _groupNameTextBox.Name = "_groupNameTextBox";
            _groupNameTextBox.Size = new Size(132, 20);
            _groupNameTextBox.TabIndex = 0;
            //
            // _dnComboBox
            //
            _dnComboBox.Dock = DockStyle.Fill;
            _dnComboBox.FlatStyle = FlatStyle.Flat;
            _dnComboBox.FormattingEnabled = true;
            _dnComboBox.Location = new System.Drawing.Point(141, 27);
            _dnComboBox.Margin = new Padding(10, 0, 0, 0);
            _dnComboBox.Name = "_dnComboBox";
            _dnComboBox.Size = new Size(132, 21);
            _dnComboBox.TabIndex = 1;
            _dnComboBox.TextChanged += dnComboBox_TextChanged;
            //
            // _textBoxRoles
            //
            _textBoxRoles.Dock = DockStyle.Fill;
            _textBoxRoles.Location = new System.Drawing.Point(276, 27);
            _textBoxRoles.Margin = new Padding(10, 0, 0, 0);
            _textBoxRoles.Name = "_textBoxRoles";
            _textBoxRoles.Size = new Size(132, 20);
            _textBoxRoles.TabIndex = 2;
            _textBoxRoles.ReadOnly = true;
            _textBoxRoles.BackColor = SystemColors.Window;
            _textBoxRoles.ShowEditorButtonClicked += textBoxRoleToAutocreateUser_ShowEditorButtonClicked;
            //
            // _buttonAdd
            //
            _buttonAdd.Dock = DockStyle.Top;
            _buttonAdd.Location = new System.Drawing.Point(469, 26);
            _buttonAdd.Margin = new Padding(10, 0, 10, 0);
            _buttonAdd.Name = "_buttonAdd";
            _buttonAdd.Size = new Size(80, 21);
            _buttonAdd.TabIndex = 3;
            _buttonAdd.Text = "<Add>";
            _buttonAdd.UseVisualStyleBackColor = true;
            _buttonAdd.Click += buttonAddClick;
            //
            // _labelPanelName
            //
            _labelPanelName.ColorFrom = Color.FromArgb(150, 138, 213);
            _labelPanelName.ColorTo = Color.FromArgb(150, 138, 213);
            _labelPanelName.Dock = DockStyle.Top;
            _labelPanelName.Gradient = LinearGradientMode.ForwardDiagonal;
            _labelPanelName.Location = new System.Drawing.Point(0, 0);
            _labelPanelName.Margin = new Padding(0);
            _labelPanelName.Name = "_labelPanelName";
            _labelPanelName.ShowGradient = true;
            _labelPanelName.Size = new Size(580, 22);
            _labelPanelName.TabIndex = 22;
            _labelPanelName.Text = "<LDAP>";
            _labelPanelName.TextAlign = ContentAlignment.MiddleCenter;
            //
            // _labelGridPanel
            //
            _labelGridPanel.ColorFrom = Color.FromArgb(150, 138, 213);
            _labelGridPanel.ColorTo = Color.FromArgb(150, 138, 213);
            _labelGridPanel.Dock = DockStyle.Top;
            _labelGridPanel.Gradient = LinearGradientMode.ForwardDiagonal;
            _labelGridPanel.Location = new System.Drawing.Point(0, 0);
            _labelGridPanel.Margin = new Padding(0);
            _labelGridPanel.Name = "_labelGridPanel";
            _labelGridPanel.ShowGradient = true;
            _labelGridPanel.Size = new Size(580, 22);
            _labelGridPanel.TabIndex = 22;
            _labelGridPanel.TextAlign = ContentAlignment.MiddleCenter;
            //
            // GroupLdapSynchronizationSettingsGridEditor
            //
            BackColor = Color.FromArgb(232, 228, 236);
            BorderStyle = BorderStyle.FixedSingle;
            Controls.Add(_dataGridView);
            Controls.Add(_labelGridPanel);
            Controls.Add(_tableLayoutPanel);
            Controls.Add(_labelPanelName);
            Name = "GroupLDAPSyncSettingsControl";
            Size = new Size(580, 320);
            ((ISupportInitialize)_dataGridView).EndInit();
            _tableLayoutPanel.ResumeLayout(false);
            _tableLayoutPanel.PerformLayout();
            ResumeLayout(false);
        }
    }
}
