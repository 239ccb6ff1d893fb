/*
 * A WinForms user control that edits a list of servers for connection. The user types or picks a
 * host and then either a port or, in cluster mode, a cluster node, and adds a row or updates an
 * existing one in a grid bound to an internal list. BindSettings has to run first, because it
 * creates the BindingSource that the add and remove paths write through. Cluster lookup happens
 * outside the control: the control raises ClustersRequested, and the caller fills the node list
 * through BindClusters and toggles IsClusterDiscovering. Edits raise SettingsChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.WinFormControls.Button;
using DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog;
using DRAREREX.Framework.UI.WinFormControls.DataGridViewControls;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.WinFormControls.ConnectionSettingsGrid
{
    /// <summary>
    /// Контрол редактирования серверов загрузки
    /// </summary>
    public class ConnectionSettingsGridEditor : UserControl
    {
        /// <summary>
        /// Matches a space and a set of punctuation characters. validateHostName removes every
        /// match from the host text each time that text changes.
        /// </summary>
        private static readonly Regex _hostNameFilter = new Regex(@"[ ~!@#$%^&*()\[{\]}\\|/\"";']", RegexOptions.Compiled);
        /// <summary>
        /// Created by BindSettings. Adding and removing rows go through it so that _serversList and
        /// the grid stay in step.
        /// </summary>
        private BindingSource _dataViewSource;
        /// <summary>
        /// Set by updateAddButton when the entered host already names a listed server.
        /// buttonAddServer_Click then updates that server's port instead of adding a row.
        /// </summary>
        private bool _isServerEditing;
        private bool _isPreferredMode;
        private bool _isClusterDiscovering;

        private IContainer components;
        private NonFlickerTableLayoutPanel _tableLayoutPanel;
        private CustomCheckBox _discoveryClusterCheckBox;
        private Label _labelSearching;
        private Label _labelSelectServer;
        private Label _labelPort;
        private ComboBox _clusterNodesComboBox;
        private System.Windows.Forms.Button _buttonDiscoverCluster;
        private NumericUpDownColumn _columnPort;
        private DataGridViewTextBoxColumn _columnName;
        private DataGridViewCheckBoxColumn _columnCluster;
        private DataGridViewCheckBoxColumn _columnDefault;
        private ButtonStyleImageColumn _columnRemove;
        private DataGridViewWithCustomScrollBar _dataGridViewServers;
        private ThemeableButton _buttonAddServer;
        private NumericUpDown _portNumericUpDown;
        private ComboBox _hostComboBox;

        /// <summary>
        /// Событие изменения настроек вкладки
        /// </summary>
        public event EventHandler SettingsChanged;

        /// <summary>
        /// Событие запроса кластеров
        /// </summary>
        public event EventHandler ClustersRequested;

        /// <summary>
        /// Имя выбраного хоста
        /// </summary>
        public string SelectedHostName
        {
            get
            {
                return _hostComboBox.Text;
            }
        }

        /// <summary>
        /// Список серверов
        /// </summary>
        public List<ServerForConnection> ServersList
        {
            get
            {
                // ToList returns a new list holding the same server objects. Adding to or removing
                // from the result leaves the editor unchanged, but changing a server's properties
                // changes the editor's rows too.
                return _serversList.ToList();
            }
        }

        /// <summary>
        /// Признак включения предпочтительного режима конфигурации серверов
        /// </summary>
        public bool IsPreferredMode
        {
            get
            {
                return _isPreferredMode;
            }
            set
            {
                // In preferred mode the Main column is hidden, so the user cannot pick a main
                // server.
                _columnDefault.Visible = !value;
                _isPreferredMode = value;
            }
        }

        /// <summary>
        /// Признак поиска по кластеру
        /// </summary>
        public bool IsClusterDiscovering
        {
            get
            {
                return _isClusterDiscovering;
            }
            set
            {
                // While discovery runs, host, node and port input and the discover button are
                // locked, and the searching label is shown.
                _hostComboBox.Enabled = !value;
                _clusterNodesComboBox.Enabled = !value;
                _portNumericUpDown.Enabled = !value;
                _buttonDiscoverCluster.Enabled = !value;
                _labelSearching.Visible = value;
                updateAddButton();
                _isClusterDiscovering = value;
            }
        }

        /// <summary>
        /// The list the grid shows. BindSettings replaces it. Grid row indexes are used as indexes
        /// into it.
        /// </summary>
        private IList<ServerForConnection> _serversList = new List<ServerForConnection>();
        public ConnectionSettingsGridEditor()
        {
            InitializeComponent();

            _discoveryClusterCheckBox.Text = StringResources.ConnectionForm_CheckBoxDiscoveryClusterText;
            _labelSelectServer.Text = StringResources.ClientConfigurationConfiguration_LabelSelectServer;
            _labelPort.Text = StringResources.ClientConfigurationConfiguration_LabelPort;
            _buttonAddServer.Text = StringResources.ClientConfigurationConfiguration_ButtonAddServer;
            _labelSearching.Text = StringResources.DiscoveredIpDeviceManager_SearchInProgress;
            _columnRemove.HeaderText = StringResources.Global_Delete;
            _columnDefault.HeaderText = StringResources.ClientConfigurationConfiguration_ColumnMainServer;
            _columnCluster.HeaderText = StringResources.ConnectionForm_CheckBoxDiscoveryClusterText;
            _columnName.HeaderText = StringResources.ClientConfigurationConfiguration_ColumnServerName;
            _columnPort.HeaderText = StringResources.ClientConfigurationConfiguration_ColumnPort;

            // dataGrid_CellMouseClick uses grid row indexes directly as list indexes, so rows must
            // stay in list order and are not sortable.
            foreach (DataGridViewColumn column in _dataGridViewServers.Columns)
            {
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
                column.Resizable = DataGridViewTriState.True;
            }

            _hostComboBox.SelectedIndexChanged += control_ValueChanged;
            _dataGridViewServers.CellMouseClick += dataGrid_CellMouseClick;
            // A double click goes to the same handler, so a fast second click also removes a row
            // or toggles Main.
            _dataGridViewServers.CellMouseDoubleClick += dataGrid_CellMouseClick;
            _dataGridViewServers.CellPainting += dataGrid_CellPainting;

            _clusterNodesComboBox.TextChanged += clusterNodesComboBox_TextChanged;
            _clusterNodesComboBox.SelectedValueChanged += clusterNodesComboBox_TextChanged;
            _hostComboBox.TextChanged += hostComboBox_TextChanged;
            _buttonAddServer.Click += buttonAddServer_Click;
            _discoveryClusterCheckBox.CheckedChanged += discoveryClusterCheckBox_CheckedChanged;
            _buttonDiscoverCluster.Click += buttonDiscoverCluster_Click;

            // The add button stays disabled until a host is entered.
            _buttonAddServer.Enabled = false;
            _buttonAddServer.Enabled = false;
        }

        /// <summary>
        /// Заполнить значения по-умолчанию из глобальных данных
        /// </summary>
        public void BindSettings(IEnumerable<ServerForConnection> serversEnum, IHostNamesList hostNamesList)
        {
            // Host names are bound before the list is replaced, and updateAddButton runs last so
            // it checks the new list.
            _dataViewSource = new BindingSource();
            BindHostNames(hostNamesList);
            // ToList copies the caller's servers into a new list, so later row additions and
            // removals do not touch the caller's collection.
            _serversList = serversEnum.ToList();
            _dataViewSource.DataSource = _serversList;
            _dataGridViewServers.DataSource = _dataViewSource;
            updateAddButton();
        }

        /// <summary>
        /// Rearranges the layout table. In cluster mode the port label and spinner are replaced by
        /// the discover button (column 2) and the node combo, which spans columns 3 and 4 of row 2,
        /// and the add button moves up to row 1, column 4. Unchecking restores the port controls
        /// and puts the add button back at row 2, column 4.
        /// </summary>
        private void discoveryClusterCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            if (_discoveryClusterCheckBox.Checked)
            {
                _tableLayoutPanel.Controls.Remove(_portNumericUpDown);
                _tableLayoutPanel.Controls.Remove(_labelPort);
                _tableLayoutPanel.Controls.Remove(_buttonAddServer);

                _tableLayoutPanel.Controls.Add(_buttonDiscoverCluster, 2, 2);
                _tableLayoutPanel.Controls.Add(_clusterNodesComboBox, 3, 2);
                _tableLayoutPanel.SetColumnSpan(_clusterNodesComboBox, 2);

                _tableLayoutPanel.Controls.Add(_buttonAddServer, 4, 1);
            }
            else
            {
                _tableLayoutPanel.Controls.Remove(_clusterNodesComboBox);
                _tableLayoutPanel.Controls.Remove(_buttonDiscoverCluster);
                _tableLayoutPanel.Controls.Remove(_buttonAddServer);

                _tableLayoutPanel.Controls.Add(_labelPort, 2, 1);
                _tableLayoutPanel.Controls.Add(_portNumericUpDown, 2, 2);

                _tableLayoutPanel.Controls.Add(_buttonAddServer, 4, 2);
            }
            updateAddButton();
        }

        /// <summary>
        /// Filters the text, refreshes the add button and reports a change. If a known
        /// ConnectionNode is selected, its port is loaded, falling back to 20109 when the node's
        /// port is 0 or less. Cluster nodes found for the previous host are cleared.
        /// </summary>
        private void hostComboBox_TextChanged(object sender, EventArgs e)
        {
            validateHostName();
            updateAddButton();
            setModifiedState();

            var node = _hostComboBox.SelectedItem as ConnectionNode;
            if (node != null)
            {
                _portNumericUpDown.Value = node.Port > 0 ? node.Port : 20109;
                _portNumericUpDown.Enabled = true;
            }

            _clusterNodesComboBox.Items.Clear();
        }

        /// <summary>
        /// Disables the button when the host is empty, or when cluster mode is on and no node is
        /// chosen. Otherwise it builds a key from the trimmed host plus "/node" in cluster mode and
        /// compares it with each ConnectionName, ignoring case. For example, host "srv1" and node
        /// "n2" give "srv1/n2". A match in cluster mode disables the button; a match otherwise
        /// turns it into an edit button.
        /// </summary>
        private void updateAddButton()
        {
            if (_hostComboBox.Text.IsNullOrEmpty() || (_discoveryClusterCheckBox.Checked && _clusterNodesComboBox.Text.IsNullOrEmpty()))
            {
                _buttonAddServer.Enabled = false;
                return;
            }

            if (_serversList.Any(server => server.ConnectionName.Equals(_hostComboBox.Text.Trim() + (_discoveryClusterCheckBox.Checked ? "/" + _clusterNodesComboBox.Text : ""), StringComparison.InvariantCultureIgnoreCase)))
            {
                if (_discoveryClusterCheckBox.Checked)
                {
                    _buttonAddServer.Enabled = false;
                    return;
                }

                _buttonAddServer.Text = StringResources.ClientConfigurationConfiguration_ButtonEditServer;
                _isServerEditing = true;
            }
            else
            {
                _buttonAddServer.Text = StringResources.ClientConfigurationConfiguration_ButtonAddServer;
                _isServerEditing = false;
            }
            _buttonAddServer.Enabled = true;
        }

        private void setModifiedState()
        {
            CallHelper.Call(this, SettingsChanged);
        }

        private void control_ValueChanged(object sender, EventArgs e)
        {
            setModifiedState();
        }

        /// <summary>
        /// Takes the selected node from the cluster combo or the host combo. If the text was typed
        /// rather than picked, it builds a new node from the inputs. A picked node is the combo's
        /// own item, so setting its Port also changes that item.
        /// </summary>
        private void buttonAddServer_Click(object sender, EventArgs e)
        {
            var nodeToAdd = (_discoveryClusterCheckBox.Checked ? _clusterNodesComboBox.SelectedItem : _hostComboBox.SelectedItem) as ConnectionNode;
            if (nodeToAdd == null)
            {
                nodeToAdd = CreateNewConnectionNode();
            }

            if (!_discoveryClusterCheckBox.Checked)
            {
                nodeToAdd.Port = (int)_portNumericUpDown.Value;
            }

            if (_isServerEditing)
            {
                if (!_discoveryClusterCheckBox.Checked)
                {
                    // In edit mode only the port changes, on every row whose ConnectionName equals
                    // the node's HostName exactly.
                    _serversList.Where(serv => serv.ConnectionName == nodeToAdd.HostName).ForEach(serv => serv.Port = nodeToAdd.Port);
                }
            }
            else
            {
                // A new server becomes Main only when the list is empty, so the first server added
                // is the main one.
                _dataViewSource.Add(new ServerForConnection(nodeToAdd, _serversList.Count == 0));
            }

            // Assigning a new BindingSource wrapper makes the grid reload its rows. This shows
            // port changes made directly on the server objects.
            var ds = new BindingSource { DataSource = _dataViewSource };
            _dataGridViewServers.DataSource = ds;
            updateAddButton();
        }

        private void buttonDiscoverCluster_Click(object sender, EventArgs e)
        {
            onClustersRequested();
        }

        private void onClustersRequested()
        {
            CallHelper.Call(this, ClustersRequested);
        }

        /// <summary>
        /// Draws the Main and cluster columns' data cells itself: it paints the background, then a
        /// checkbox glyph centred in the cell. Setting Handled stops the default painting. For
        /// example, a 125-pixel cell and a 13-pixel glyph give x = left + 56.
        /// </summary>
        private void dataGrid_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex < 0)
            {
                return;
            }

            if (e.ColumnIndex != _columnDefault.Index && e.ColumnIndex != _columnCluster.Index)
            {
                return;
            }

            //Draw Cell Background
            e.PaintBackground(e.CellBounds, true);
            var isSelected = false;
            var value = e.Value;

            if (value is bool boolValue)
            {
                isSelected = boolValue;
            }
            // A cell is drawn checked only when its value is a true bool. Null and non-bool values
            // draw unchecked.
            bool isChecked = isSelected && value != null;

            //Draw CheckBox
            var size = CheckBoxRenderer.GetGlyphSize(e.Graphics, CheckBoxState.CheckedNormal);
            int x = e.CellBounds.Left + (e.CellBounds.Width - size.Width) / 2;
            int y = e.CellBounds.Top + (e.CellBounds.Height - size.Height) / 2;
            var point = new Point(x, y);


            CheckBoxState state = isChecked ? CheckBoxState.CheckedNormal : CheckBoxState.UncheckedNormal;

            CheckBoxRenderer.DrawCheckBox(e.Graphics, point, state);
            e.Handled = true;
        }

        /// <summary>
        /// Clicks on header cells, the row header, or rows past the list's end are ignored. The
        /// remove column deletes the row through the BindingSource and, if no Main is left, makes
        /// the first server Main. The Main column moves the flag between rows.
        /// </summary>
        private void dataGrid_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.ColumnIndex < 0 || e.RowIndex < 0 || e.RowIndex >= _serversList.Count)
            {
                return;
            }

            var row = _dataGridViewServers[e.ColumnIndex, e.RowIndex];
            if (e.ColumnIndex == _columnRemove.Index)
            {
                // Clears the remove column's pressed look before the row disappears.
                _columnRemove.ReleasePressedState();

                //Remove a row
                _dataViewSource.RemoveAt(e.RowIndex);

                if (_serversList.Count > 0)
                {
                    bool hasMain = _serversList.Any(server => server.Main);
                    if (!hasMain)
                    {
                        _serversList[0].Main = true;
                    }
                }
                _dataGridViewServers.Refresh();

                setModifiedState();
                updateAddButton();
            }
            else if (row.ColumnIndex == _columnDefault.Index)
            {
                // Clicking the current main server unsets it, but the flag comes back if no other
                // server is Main, so the last main cannot be turned off here.
                if (_serversList[e.RowIndex].Main)
                {
                    _serversList[e.RowIndex].Main = false;

                    bool hasMain = _serversList.Any(server => server.Main);
                    if (!hasMain)
                    {
                        _serversList[e.RowIndex].Main = true;
                    }
                }
                else
                {
                    // Clicking a non-main row makes it the only main server.
                    _serversList[e.RowIndex].Main = true;
                    for (int i = 0; i < _serversList.Count; i++)
                    {
                        if (i == e.RowIndex)
                        {
                            continue;
                        }

                        _serversList[i].Main = false;
                    }
                }
                _dataGridViewServers.Refresh();
                setModifiedState();
            }
        }

        /// <summary>
        /// Builds a node from the typed text. In cluster mode with a node name entered, the port is
        /// 0 and the cluster node name is set. Otherwise the port comes from the spinner and the
        /// cluster name is empty.
        /// </summary>
        public ConnectionNode CreateNewConnectionNode()
        {
            string clusterNodeName = "";
            int port = 0;

            if (_discoveryClusterCheckBox.Checked && !_clusterNodesComboBox.Text.IsNullOrEmpty())
            {
                clusterNodeName = _clusterNodesComboBox.Text;
            }
            else
            {
                port = (int)_portNumericUpDown.Value;
            }

            return new ConnectionNode(_hostComboBox.Text, string.Empty, port, clusterNodeName, null);
        }

        /// <summary>
        /// связать имена хостов с компонентами выбора
        /// </summary>
        public void BindHostNames(IHostNamesList hostNamesList)
        {
            // Returns early if the combo is disposed or already holds an equal node set. Reloading
            // an unchanged set would clear the user's selection and text.
            if (_hostComboBox.IsDisposed ||
                ConnectionNode.EqualsCollection(_hostComboBox.Items.OfType<ConnectionNode>(), hostNamesList.ConnectionNodes))
            {
                return;
            }

            _hostComboBox.BeginUpdate();

            _hostComboBox.Items.Clear();
            // Host nodes are listed in HostName order.
            _hostComboBox.Items.AddRange(hostNamesList.ConnectionNodes.OrderBy(o => o.HostName).ToArray());

            _hostComboBox.EndUpdate();
        }

        private void clusterNodesComboBox_TextChanged(object sender, EventArgs e)
        {
            updateAddButton();
            setModifiedState();
        }

        /// <summary>
        /// Shows nodes in ClusterNodeName order and selects the first one. Selecting raises
        /// SelectedValueChanged, which refreshes the add button.
        /// </summary>
        public void BindClusters(IEnumerable<ConnectionNode> nodes)
        {
            var arr = nodes.OrderBy(o => o.ClusterNodeName).ToArray();
            _clusterNodesComboBox.Items.Clear();
            _clusterNodesComboBox.Items.AddRange(arr);
            if (arr.Any())
            {
                _clusterNodesComboBox.SelectedItem = arr.First();                
            }
        }

        /// <summary>
        /// Returns the first server marked Main, or an empty string if there is none.
        /// </summary>
        public string GetMainConnectionName()
        {
            var server = _serversList.FirstOrDefault(s => s.Main);
            return server != null ? server.ConnectionName : string.Empty;
        }

        /// <summary>
        /// Removes the filtered characters, so "my host!" becomes "myhost". Resetting Text moves
        /// the caret, so it is placed at the end again.
        /// </summary>
        private void validateHostName()
        {
            _hostComboBox.Text = _hostNameFilter.Replace(_hostComboBox.Text, string.Empty);
            _hostComboBox.SelectionStart = _hostComboBox.Text.Length;
        }

        /// <summary>
        /// Disposes designer components along with the control.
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
        /// Builds the non-cluster layout: a five-column table (260 px host, 15 px spacers, 40%
        /// port, 60% button). The grid does not generate columns; its columns bind to Main,
        /// DiscoveryCluster, ConnectionName and Port and are read-only, so changes are made only
        /// through the click handlers. The port spinner allows 1 to 65535 and starts at 20109. The
        /// grid is added before the table so that, with both docked to the top, the table sits
        /// above the grid.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            _clusterNodesComboBox = new ComboBox();
            _buttonDiscoverCluster = new ThemeableButton();
            _dataGridViewServers = new DataGridViewWithCustomScrollBar();
            _columnRemove = new ButtonStyleImageColumn();
            _columnDefault = new DataGridViewCheckBoxColumn();
            _columnCluster = new DataGridViewCheckBoxColumn();
            _columnName = new DataGridViewTextBoxColumn();
            _columnPort = new NumericUpDownColumn();
            _tableLayoutPanel = new NonFlickerTableLayoutPanel();
            _discoveryClusterCheckBox = new CustomCheckBox();
            _labelSearching = new Label();
            _labelSelectServer = new Label();
            _hostComboBox = new ComboBox();
            _labelPort = new Label();
            _portNumericUpDown = new NumericUpDown();
            _buttonAddServer = new ThemeableButton();
            ((ISupportInitialize)_dataGridViewServers).BeginInit();
            _tableLayoutPanel.SuspendLayout();
            ((ISupportInitialize)_portNumericUpDown).BeginInit();
            SuspendLayout();

            // _clusterNodesComboBox
            _clusterNodesComboBox.Dock = DockStyle.Fill;
            _clusterNodesComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            _clusterNodesComboBox.FlatStyle = FlatStyle.Flat;
            _clusterNodesComboBox.FormattingEnabled = true;
            _clusterNodesComboBox.Location = new Point(0, 0);
            _clusterNodesComboBox.Margin = new Padding(5, 0, 0, 0);
            _clusterNodesComboBox.Name = "_clusterNodesComboBox";
            _clusterNodesComboBox.Size = new Size(121, 21);
            _clusterNodesComboBox.TabIndex = 0;

            // _buttonDiscoverCluster
            _buttonDiscoverCluster.Dock = DockStyle.Top;
            _buttonDiscoverCluster.Location = new Point(0, 0);
            _buttonDiscoverCluster.Margin = new Padding(0);
            _buttonDiscoverCluster.Name = "_buttonDiscoverCluster";
            _buttonDiscoverCluster.Size = new Size(100, 23);
            _buttonDiscoverCluster.TabIndex = 2;
            _buttonDiscoverCluster.Text = ">>";
            _buttonDiscoverCluster.UseVisualStyleBackColor = true;

            // _dataGridViewServers
            _dataGridViewServers.AllowUserToAddRows = false;
            _dataGridViewServers.AllowUserToDeleteRows = false;
            _dataGridViewServers.AllowUserToResizeColumns = false;
            _dataGridViewServers.AutoGenerateColumns = false;
            _dataGridViewServers.BorderStyle = BorderStyle.None;
            _dataGridViewServers.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            _dataGridViewServers.Columns.AddRange(new DataGridViewColumn[] { _columnRemove, _columnDefault, _columnCluster, _columnName, _columnPort });
            _dataGridViewServers.Dock = DockStyle.Top;
            _dataGridViewServers.Location = new Point(0, 98);
            _dataGridViewServers.Margin = new Padding(0);
            _dataGridViewServers.Name = "_dataGridViewServers";
            _dataGridViewServers.RowHeadersWidth = 51;
            _dataGridViewServers.Size = new Size(580, 240);
            _dataGridViewServers.TabIndex = 0;

            // _columnRemove
            _columnRemove.HeaderText = "Delete";
            _columnRemove.MinimumWidth = 24;
            _columnRemove.Name = "_removeColumn";
            _columnRemove.Width = 90;

            // _columnDefault
            _columnDefault.DataPropertyName = "Main";
            _columnDefault.HeaderText = "Main";
            _columnDefault.MinimumWidth = 6;
            _columnDefault.Name = "_columnDefault";
            _columnDefault.ReadOnly = true;
            _columnDefault.Width = 125;

            // _columnCluster
            _columnCluster.DataPropertyName = "DiscoveryCluster";
            _columnCluster.HeaderText = "Discover cluster";
            _columnCluster.MinimumWidth = 6;
            _columnCluster.Name = "_columnCluster";
            _columnCluster.ReadOnly = true;
            _columnCluster.Width = 125;

            // _columnName
            _columnName.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            _columnName.DataPropertyName = "ConnectionName";
            _columnName.HeaderText = "Name";
            _columnName.MinimumWidth = 6;
            _columnName.Name = "_columnName";
            _columnName.ReadOnly = true;

            // _columnPort
            _columnPort.DataPropertyName = "Port";
            _columnPort.HeaderText = "Port";
            _columnPort.MinimumWidth = 6;
            _columnPort.Name = "_columnPort";
            _columnPort.ReadOnly = true;
            _columnPort.Width = 54;

            // _tableLayoutPanel
            _tableLayoutPanel.AutoSize = true;
            _tableLayoutPanel.BackColor = Color.Transparent;
            _tableLayoutPanel.ColumnCount = 5;
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 260f));
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 15f));
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 40f));
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 15f));
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 60f));
            _tableLayoutPanel.Controls.Add(_discoveryClusterCheckBox, 0, 0);
            _tableLayoutPanel.Controls.Add(_labelSearching, 4, 0);
            _tableLayoutPanel.Controls.Add(_labelSelectServer, 0, 1);
            _tableLayoutPanel.Controls.Add(_hostComboBox, 0, 2);
            _tableLayoutPanel.Controls.Add(_labelPort, 2, 1);
            _tableLayoutPanel.Controls.Add(_portNumericUpDown, 2, 2);
            _tableLayoutPanel.Controls.Add(_buttonAddServer, 4, 2);
            _tableLayoutPanel.Dock = DockStyle.Top;
            _tableLayoutPanel.Location = new Point(0, 22);
            _tableLayoutPanel.Margin = new Padding(0);
            _tableLayoutPanel.Name = "_tableLayoutPanel";
            _tableLayoutPanel.RowCount = 4;
            _tableLayoutPanel.RowStyles.Add(new RowStyle());
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 24f));
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 26f));
            _tableLayoutPanel.RowStyles.Add(new RowStyle());
            _tableLayoutPanel.Size = new Size(580, 76);
            _tableLayoutPanel.TabIndex = 24;

            // _discoveryClusterCheckBox
            _discoveryClusterCheckBox.Dock = DockStyle.Fill;
            _discoveryClusterCheckBox.Location = new Point(5, 8);
            _discoveryClusterCheckBox.Margin = new Padding(5, 8, 0, 0);
            _discoveryClusterCheckBox.Name = "_discoveryClusterCheckBox";
            _discoveryClusterCheckBox.Size = new Size(255, 16);
            _discoveryClusterCheckBox.TabIndex = 0;
            _discoveryClusterCheckBox.Text = "<Через кластер>";
            _discoveryClusterCheckBox.UseVisualStyleBackColor = true;

            // _labelSearching
            _labelSearching.Dock = DockStyle.Fill;
            _labelSearching.Location = new Point(408, 0);
            _labelSearching.Margin = new Padding(3, 0, 0, 0);
            _labelSearching.Name = "_labelSearching";
            _labelSearching.Size = new Size(170, 24);
            _labelSearching.TabIndex = 1;
            _labelSearching.Text = "Searching...";
            _labelSearching.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            _labelSearching.Visible = false;

            // _labelSelectServer
            _labelSelectServer.Dock = DockStyle.Fill;
            _labelSelectServer.Location = new Point(3, 24);
            _labelSelectServer.Margin = new Padding(3, 0, 0, 0);
            _labelSelectServer.Name = "_labelSelectServer";
            _labelSelectServer.Size = new Size(257, 24);
            _labelSelectServer.TabIndex = 1;
            _labelSelectServer.Text = "<Выберите сервер>";
            _labelSelectServer.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            // _hostComboBox
            _hostComboBox.Dock = DockStyle.Fill;
            _hostComboBox.FlatStyle = FlatStyle.Flat;
            _hostComboBox.FormattingEnabled = true;
            _hostComboBox.Location = new Point(5, 48);
            _hostComboBox.Margin = new Padding(5, 0, 0, 0);
            _hostComboBox.Name = "HostComboBox";
            _hostComboBox.Size = new Size(255, 21);
            _hostComboBox.TabIndex = 0;

            // _labelPort
            _labelPort.Dock = DockStyle.Fill;
            _labelPort.Location = new Point(275, 24);
            _labelPort.Margin = new Padding(0);
            _labelPort.Name = "_labelPort";
            _labelPort.Size = new Size(115, 24);
            _labelPort.TabIndex = 2;
            _labelPort.Text = "<Порт>";
            _labelPort.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            // _portNumericUpDown
            _portNumericUpDown.Dock = DockStyle.Top;
            _portNumericUpDown.Location = new Point(275, 49);
            _portNumericUpDown.Margin = new Padding(0, 1, 0, 0);
            _portNumericUpDown.Maximum = 65535;
            _portNumericUpDown.Minimum = 1;
            _portNumericUpDown.Name = "_portNumericUpDown";
            _portNumericUpDown.Size = new Size(115, 20);
            _portNumericUpDown.TabIndex = 1;
            _portNumericUpDown.Value = 20109;

            // _buttonAddServer
            _buttonAddServer.Dock = DockStyle.Top;
            _buttonAddServer.Location = new Point(405, 48);
            _buttonAddServer.Margin = new Padding(0, 0, 5, 0);
            _buttonAddServer.Name = "_buttonAddServer";
            _buttonAddServer.Size = new Size(168, 23);
            _buttonAddServer.TabIndex = 2;
            _buttonAddServer.Text = "<Добавить>";
            _buttonAddServer.UseVisualStyleBackColor = true;

            // ConnectionSettingsGridEditor
            AutoSize = true;
            BackColor = Color.FromArgb(232, 228, 236);
            BorderStyle = BorderStyle.FixedSingle;
            Controls.Add(_dataGridViewServers);
            Controls.Add(_tableLayoutPanel);
            Name = "ServerForConnectionControl";
            Size = new Size(580, 338);
            Margin = new Padding(0);
            ((ISupportInitialize)_dataGridViewServers).EndInit();
            _tableLayoutPanel.ResumeLayout(false);
            ((ISupportInitialize)_portNumericUpDown).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
