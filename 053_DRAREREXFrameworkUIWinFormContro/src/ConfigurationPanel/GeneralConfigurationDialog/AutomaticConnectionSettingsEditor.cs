/*
 * A WinForms editor for automatic-connection settings: login, password, reconnect attempts,
 * connect timeout, connection type and a grid of servers. BindSettings copies an
 * AutomaticConnectionOptions into the controls and attaches the host-name list from the service
 * locator. After that, edits in the subscribed controls mark the editor Changed and raise
 * ModifiedChanged. The license service decides both the layout and how hosts are read back: with
 * multi-domain connection, every grid row is returned, otherwise only the selected host. Cluster
 * discovery runs off the UI thread when the grid requests it, and Unbind detaches from the
 * host-name list's update event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.WinFormControls.Button;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.WinFormControls.ConnectionSettingsGrid;
using DRAREREX.Framework.UI.WinFormControls.TextBox;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.BusinessLayer.NblServices.ClusterDiscovery;

using ConnectionNode = DRAREREX.Framework.Utility.ConnectionNode;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog
{
    public class AutomaticConnectionSettingsEditor : BaseGeneralSettingsEditor
    {
        /// <summary>
        /// Null until BindSettings runs; Unbind checks for that before detaching its event handler.
        /// </summary>
        IHostNamesList _hostNamesList;
        /// <summary>
        /// Filled lazily by the LicenseService property on first use.
        /// </summary>
        ILicenseTypeService _licenseService;
        private IContainer components;
        private ConnectionSettingsGridEditor _savedServersControl;
        private HeaderLabel3D _labelAutomatic;
        private SmartTextBox _passwordTextBox;
        private System.Windows.Forms.TextBox _loginTextBox;
        private NumericUpDown _maxReconnectAttemptsNumeric;
        private NumericUpDown _connectTimeoutSecondsNumeric;
        private Label _labelConnectionType;
        private RadioButton _normalConnectionRadio;
        private RadioButton _crossSystemConnectionRadio;
        private Label _loginLabel;
        private Label _passwordLabel;
        private Label _maxReconnectAttemptsLabel;
        private Label _сonnectTimeoutSecondsLabel;
        private Label _сonnectTimeoutDescriptionLabel;
        private NonFlickerTableLayoutPanel _connectTimeoutSecondsPanel;
        private NonFlickerTableLayoutPanel _bottomLayoutPanel;
        private NonFlickerTableLayoutPanel _shellLayoutPanel;
        private NonFlickerTableLayoutPanel _connectionTypePanel;
        private CustomCheckBox _discoveryClusterCheckBox;
        private ThemeableButton _buttonSharedDBLoad;
        private ThemeableButton _buttonSharedDBSave;
        private Label _labelSharedDBSaved;
        private WarningLabel3D _connectionTypeInfoLabel;
        private NonFlickerTableLayoutPanel _connectionTypeInfoPanel;

        public AutomaticConnectionSettingsEditor()
        {
            // InitializeComponent must run first, because setControls and everything below it use
            // the controls it creates.
            this.InitializeComponent();
            this.setControls();
            
            // The designer builds four rows; here the connection-type panel becomes a fifth row
            // spanning both columns.
            _shellLayoutPanel.SuspendLayout();
            _shellLayoutPanel.RowCount = 5;
            _shellLayoutPanel.Controls.Add(_connectionTypePanel, 0, 4);
            _shellLayoutPanel.SetColumnSpan(_connectionTypePanel, 2);

            WinFormControlAppearanceSetter.SetAppearance(this);

            // Bold is set again after SetAppearance, so it is the last font assignment whatever
            // that call applied.
            _labelConnectionType.Font = new Font(_labelConnectionType.Font, FontStyle.Bold);

            updateConnectionTypeDescription();

            // With multi-domain connection, the 72-pixel row holds the label and both radios at 24
            // each, and the height is 4×22+72=160 plus 4. Otherwise the cross-system radio is
            // hidden, the row shrinks to 48 (two rows of 24) and the height is 88+48+4=140.
            if (LicenseService.IsMultiDomainConnectionAvailable)
            {
                _shellLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 72f));
                _shellLayoutPanel.Height = 164;
            }
            else
            {
                _crossSystemConnectionRadio.Visible = false;
                _normalConnectionRadio.Checked = true;
                _shellLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 48f));
                _shellLayoutPanel.Height = 140;
            }
            _shellLayoutPanel.ResumeLayout();

            // Handlers are attached only after the initial radio state is set, so that setup does
            // not mark the editor modified.
            this.subscribeAutologonEvents();
            _buttonSharedDBLoad.Click += buttonSharedDBLoad_Click;
            _buttonSharedDBSave.Click += buttonSharedDBSave_Click;

            // The task is not awaited; discoverCluster catches its own errors and rebinds the grid
            // in its finally block.
            _savedServersControl.ClustersRequested += (s, e) => { discoverCluster(); };
            // The wrap width changes with the panel width, so the description height is measured
            // again on every resize.
            _connectionTypeInfoPanel.Resize += (s, e) => { updateConnectionTypeDescription(); };
        }

        private void setControls()
        {
            _labelAutomatic.Text = StringResources.ClientConfigurationConfiguration_ServersBlockDescription;
            _loginLabel.Text = StringResources.ClientConfigurationConfiguration_LoginLabel;
            _labelConnectionType.Text = StringResources.ClientConfigurationConfiguration_ConnectionType;
            _normalConnectionRadio.Text = StringResources.ClientConfigurationConfiguration_NormalConnection;
            _crossSystemConnectionRadio.Text = StringResources.ClientConfigurationConfiguration_CrossSystemConnection;
            _passwordLabel.Text = StringResources.ClientConfigurationConfiguration_PasswordLabel;
            _buttonSharedDBLoad.Text = StringResources.MenuItem_Import;
            _buttonSharedDBSave.Text = StringResources.MenuItem_Export;
            _сonnectTimeoutDescriptionLabel.Text = StringResources.UIOptionsEditor_SecondsLabel + ".";
            _maxReconnectAttemptsLabel.Text = StringResources.ClientConnectionSettingsEditor_MaxReconnectAttemptsText;
            _сonnectTimeoutSecondsLabel.Text = StringResources.ClientConnectionSettingsEditor_ConnectTimeoutSecondsText;
        }

        public event EventHandler ModifiedChanged;

        public event EventHandler SharedDBLoad;

        public event EventHandler SharedDBSave;

        public string Login
        {
            get
            {
                return _loginTextBox.Text;
            }
            set
            {
                _loginTextBox.Text = value;
            }
        }

        public string Password
        {
            get
            {
                return _passwordTextBox.Text;
            }
            set
            {
                _passwordTextBox.Text = value;
            }
        }

        public int MaxReconnectAttempts
        {
            get
            {
                // The NumericUpDown range is 1 to 100; the setter throws
                // ArgumentOutOfRangeException for values outside it.
                return Convert.ToInt32(_maxReconnectAttemptsNumeric.Value);
            }
            set
            {
                _maxReconnectAttemptsNumeric.Value = value;
            }
        }

        public int ConnectTimeoutSeconds
        {
            get
            {
                // The range is 5 to 300 seconds, and out-of-range values passed to the setter
                // throw as above.
                return Convert.ToInt32(_connectTimeoutSecondsNumeric.Value);
            }
            set
            {
                _connectTimeoutSecondsNumeric.Value = value;
            }
        }

        public bool IsModified
        {
            get
            {
                // Only BindSettings and setModifiedState assign Status.
                return this.Status != EditingStatus.Unchanged;
            }
        }

        public IList<ConnectionNode> AutologonHostName
        {
            get
            {
                // Multi-domain mode copies every grid row into a new ConnectionNode, so callers
                // never hold the grid's own objects.
                if (LicenseService.IsMultiDomainConnectionAvailable)
                {
                    var list = (from node in _savedServersControl.ServersList
                                select new ConnectionNode(node.ServerName, node.Url, node.Port, node.ClusterNodeName)).ToList();

                    return list;
                }

                // In single-host mode, an empty selection gives an empty list rather than null.
                if (_savedServersControl.SelectedHostName.IsNullOrEmpty())
                    return new List<ConnectionNode>();

                return new List<ConnectionNode> { _savedServersControl.CreateNewConnectionNode() };
            }
        }

        public string MainHostName
        {
            get
            {
                if (LicenseService.IsMultiDomainConnectionAvailable)
                {
                    return _savedServersControl.GetMainConnectionName();
                }

                return _savedServersControl.SelectedHostName;
            }
        }

        public bool CrossSystem
        {
            get
            {
                return _crossSystemConnectionRadio.Checked;
            }
            set
            {
                _crossSystemConnectionRadio.Checked = value;
            }
        }

        public EditingStatus Status { get; private set; }

        /// <summary>
        /// The text stays until a load click or any modification clears it.
        /// </summary>
        public void SetSharedDBSaveResult(string text)
        {
            _labelSharedDBSaved.Text = text;
        }

        public void BindSettings(AutomaticConnectionOptions options, bool initialize = true)
        {
            // These setters raise TextChanged and ValueChanged, which call setModifiedState, so
            // ModifiedChanged can fire during binding; when initialize is true, Status is reset to
            // Unchanged at the end.
            Login = options.Login;
            Password = options.Password;
            MaxReconnectAttempts = options.MaxReconnectAttempts;
            ConnectTimeoutSeconds = options.ConnectTimeoutSeconds;
            CrossSystem = options.CrossSystem;

            // Resolved on every bind; Unbind detaches only from the instance stored last.
            _hostNamesList = ServiceLocator.GetInstance<IHostNamesList>();
            _hostNamesList.DiscoverHostsUpdated += hostNamesList_DiscoverHostsUpdated;

            // A node is marked main when its qualified name equals MainHostName ignoring case, so
            // "Node-A" matches "node-a".
            var servers = from connectionNode in options.HostNames
                          select new ServerForConnection(connectionNode, connectionNode.QualifiedNodeName.Equals(options.MainHostName, StringComparison.OrdinalIgnoreCase));

            _savedServersControl.BindSettings(servers, _hostNamesList);

            if (initialize == false)
            {
                this.setModifiedState();
            }
            else
            {
                Status = EditingStatus.Unchanged;
            }
        }

        public override void Unbind()
        {
            // Unbind can run before any BindSettings call, leaving the field null.
            if (_hostNamesList != null)
            {
                _hostNamesList.DiscoverHostsUpdated -= hostNamesList_DiscoverHostsUpdated;
            }

            base.Unbind();
        }

        private ILicenseTypeService LicenseService
        {
            get
            {
                return _licenseService ?? (_licenseService = ServiceLocator.GetInstance<ILicenseTypeService>());
            }
        }

        /// <summary>
        /// Switching type unchecks one radio and checks the other; both raise CheckedChanged, so
        /// setModifiedState runs twice per switch.
        /// </summary>
        private void subscribeAutologonEvents()
        {
            _loginTextBox.TextChanged += control_ValueChanged;
            _passwordTextBox.TextChanged += control_ValueChanged;

            _savedServersControl.SettingsChanged += control_ValueChanged;
            _maxReconnectAttemptsNumeric.ValueChanged += control_ValueChanged;
            _connectTimeoutSecondsNumeric.ValueChanged += control_ValueChanged;
            _normalConnectionRadio.CheckedChanged += control_ValueChanged;
            _crossSystemConnectionRadio.CheckedChanged += control_ValueChanged;

            _normalConnectionRadio.CheckedChanged += connectionTypeRadio_CheckedChanged;
            _crossSystemConnectionRadio.CheckedChanged += connectionTypeRadio_CheckedChanged;
        }

        private void connectionTypeRadio_CheckedChanged(object sender, EventArgs e)
        {
            updateConnectionTypeDescription();
        }

        private void updateConnectionTypeDescription()
        {
            _connectionTypeInfoLabel.Text = _crossSystemConnectionRadio.Checked
                ? StringResources.ClientConfigurationConfiguration_CrossSystemConnectionDescription
                : StringResources.ClientConfigurationConfiguration_NormalConnectionDescription;

            // Measures the wrapped text at the panel width minus the label's horizontal padding.
            // With the 4-pixel padding and a 300-pixel panel, the text wraps at 292 and the height
            // is the measured height+8+2. A zero or negative width, which can occur before layout,
            // leaves the height unchanged.
            using (Graphics graph = _connectionTypeInfoLabel.CreateGraphics())
            {
                Padding padding = _connectionTypeInfoLabel.Padding;
                int width = _connectionTypeInfoPanel.Width - padding.Horizontal;
                if (width > 0)
                {
                    SizeF size = graph.MeasureString(_connectionTypeInfoLabel.Text, _connectionTypeInfoLabel.Font, width);
                    _connectionTypeInfoPanel.Height = (int)size.Height + padding.Vertical + 2;
                }
            }
        }

        private async Task discoverCluster()
        {
            // Skips the request while a discovery is running or when no host is selected.
            if (_savedServersControl.IsClusterDiscovering || _savedServersControl.SelectedHostName.IsNullOrEmpty())
                return;

            // The address is captured before the await, so a later change of selection does not
            // affect this run.
            var clusterAddress = _savedServersControl.SelectedHostName;
            _savedServersControl.IsClusterDiscovering = true;
            var clusters = Enumerable.Empty<ConnectionNode>();

            try
            {
                // Discover runs on a pool thread; the await returns to the WinForms context, so
                // the finally block updates the grid on the UI thread.
                clusters = await Task.Run(() => ClusterNgpNodeDiscovery.Discover(clusterAddress));
            }
            catch (Exception ex)
            {
                // On failure, clusters stays empty, and the grid is bound to an empty set.
                Log.Error(ex, "Error discovering cluster with address \"" + clusterAddress + "\"");
            }
            finally
            {
                _savedServersControl.IsClusterDiscovering = false;
                _savedServersControl.BindClusters(clusters);
            }
        }

        private void buttonSharedDBSave_Click(object sender, EventArgs e)
        {
            CallHelper.Call(this, SharedDBSave);
        }

        private void buttonSharedDBLoad_Click(object sender, EventArgs e)
        {
            // The previous export result is cleared before the import handlers run.
            _labelSharedDBSaved.Text = string.Empty;
            CallHelper.Call(this, SharedDBLoad);
        }

        private void onModifiedStatusChanged()
        {
            CallHelper.Call(this, ModifiedChanged);
        }

        private void control_ValueChanged(object sender, EventArgs e)
        {
            setModifiedState();
        }

        private void hostNamesList_DiscoverHostsUpdated(object sender, EventArgs e)
        {
            // Pushes the refreshed discovery results into the grid.
            _savedServersControl.BindHostNames(_hostNamesList);
        }

        private void setModifiedState()
        {
            // Status is set before the event, so handlers that read IsModified see true.
            Status = EditingStatus.Changed;
            onModifiedStatusChanged();
            _labelSharedDBSaved.Text = string.Empty;
        }

        /// <summary>
        /// Освобождение используемых ресурсов.
        /// </summary>
        /// <param name="disposing"><c>true</c> если управляемые ресурсы должны быть удалены; иначе, <c>false</c>.</param>
        protected override void Dispose(bool disposing)
        {
            // components owns the header and description labels created with it, so disposing it
            // disposes them too.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls. Dock-Top children added later end up higher on screen, so from top
        /// to bottom the order is the header label, the field grid, the type description, the
        /// server grid and the import/export row.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._labelAutomatic = new DRAREREX.Framework.UI.WinFormControls.HeaderLabel3D(this.components);
            this._shellLayoutPanel = new DRAREREX.Framework.UI.WinFormControls.NonFlickerTableLayoutPanel();
            this._connectionTypePanel = new DRAREREX.Framework.UI.WinFormControls.NonFlickerTableLayoutPanel();
            this._normalConnectionRadio = new System.Windows.Forms.RadioButton();
            this._crossSystemConnectionRadio = new System.Windows.Forms.RadioButton();
            this._labelConnectionType = new System.Windows.Forms.Label();
            this._passwordTextBox = new DRAREREX.Framework.UI.WinFormControls.TextBox.SmartTextBox();
            this._loginTextBox = new System.Windows.Forms.TextBox();
            this._passwordLabel = new System.Windows.Forms.Label();
            this._loginLabel = new System.Windows.Forms.Label();
            this._maxReconnectAttemptsLabel = new System.Windows.Forms.Label();
            this._сonnectTimeoutSecondsLabel = new System.Windows.Forms.Label();
            this._labelSharedDBSaved = new System.Windows.Forms.Label();
            this._bottomLayoutPanel = new DRAREREX.Framework.UI.WinFormControls.NonFlickerTableLayoutPanel();
            this._discoveryClusterCheckBox = new DRAREREX.Framework.UI.WinFormControls.CustomCheckBox();
            this._buttonSharedDBLoad = new DRAREREX.Framework.UI.WinFormControls.Button.ThemeableButton();
            this._buttonSharedDBSave = new DRAREREX.Framework.UI.WinFormControls.Button.ThemeableButton();
            this._savedServersControl = new DRAREREX.Framework.UI.WinFormControls.ConnectionSettingsGrid.ConnectionSettingsGridEditor();
            this._maxReconnectAttemptsNumeric = new System.Windows.Forms.NumericUpDown();
            this._connectTimeoutSecondsNumeric = new System.Windows.Forms.NumericUpDown();
            this._connectTimeoutSecondsPanel = new DRAREREX.Framework.UI.WinFormControls.NonFlickerTableLayoutPanel();
            this._сonnectTimeoutDescriptionLabel = new DRAREREX.Framework.UI.WinFormControls.Label3D(this.components);
            this._connectionTypeInfoLabel = new DRAREREX.Framework.UI.WinFormControls.WarningLabel3D(this.components);
            this._connectionTypeInfoPanel = new DRAREREX.Framework.UI.WinFormControls.NonFlickerTableLayoutPanel();
            this._connectionTypeInfoPanel.SuspendLayout();
            this._connectTimeoutSecondsPanel.SuspendLayout();
            this._shellLayoutPanel.SuspendLayout();
            this._connectionTypePanel.SuspendLayout();
            this._bottomLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this._maxReconnectAttemptsNumeric.BeginInit();
            this._connectTimeoutSecondsNumeric.BeginInit();
            this.SuspendLayout();
            // 
            // _labelAutomatic
            // 
            this._labelAutomatic.Dock = System.Windows.Forms.DockStyle.Top;
            this._labelAutomatic.Gradient = System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal;
            this._labelAutomatic.Margin = new System.Windows.Forms.Padding(0);
            this._labelAutomatic.Name = "_labelAutomatic";
            this._labelAutomatic.ShowGradient = true;
            this._labelAutomatic.Height = 22;
            this._labelAutomatic.Text = "<Servers to connect>";
            this._labelAutomatic.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // _shellLayoutPanel
            // 
            this._shellLayoutPanel.BackColor = System.Drawing.Color.Transparent;
            this._shellLayoutPanel.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            this._shellLayoutPanel.ColumnCount = 2;
            this._shellLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._shellLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._shellLayoutPanel.Controls.Add(this._passwordTextBox, 1, 1);
            this._shellLayoutPanel.Controls.Add(this._loginTextBox, 1, 0);
            this._shellLayoutPanel.Controls.Add(this._passwordLabel, 0, 1);
            this._shellLayoutPanel.Controls.Add(this._loginLabel, 0, 0);
            this._shellLayoutPanel.Controls.Add(this._сonnectTimeoutSecondsLabel, 0, 2);
            this._shellLayoutPanel.Controls.Add(this._maxReconnectAttemptsLabel, 0, 3);
            this._shellLayoutPanel.Controls.Add(this._connectTimeoutSecondsPanel, 1, 2);
            this._shellLayoutPanel.Controls.Add(this._maxReconnectAttemptsNumeric, 1, 3);
            this._shellLayoutPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this._shellLayoutPanel.Location = new System.Drawing.Point(0, 69);
            this._shellLayoutPanel.Name = "_shellLayoutPanel";
            this._shellLayoutPanel.RowCount = 4;
            this._shellLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
            this._shellLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
            this._shellLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
            this._shellLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
            // 
            // _passwordTextBox
            // 
            this._passwordTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._passwordTextBox.Margin = new System.Windows.Forms.Padding(0);
            this._passwordTextBox.Name = "_passwordTextBox";
            this._passwordTextBox.IsPasswordMode = true;
            this._passwordTextBox.TabIndex = 1;
            // 
            // _loginTextBox
            // 
            this._loginTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._loginTextBox.Margin = new System.Windows.Forms.Padding(0);
            this._loginTextBox.Name = "_loginTextBox";
            this._loginTextBox.TabIndex = 0;
            // 
            // _passwordLabel
            // 
            this._passwordLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._passwordLabel.Name = "_passwordLabel";
            this._passwordLabel.Text = "[password]";
            this._passwordLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._passwordLabel.Padding = new Padding(0, 0, 4, 0);
            this._passwordLabel.Margin = new System.Windows.Forms.Padding(0);
            // 
            // _loginLabel
            // 
            this._loginLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._loginLabel.Name = "_loginLabel";
            this._loginLabel.Text = " [login]";
            this._loginLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._loginLabel.Padding = new Padding(0, 0, 4, 0);
            this._loginLabel.Margin = new System.Windows.Forms.Padding(0);
            // 
            // _labelSharedDBSaved
            // 
            this._labelSharedDBSaved.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelSharedDBSaved.Name = "_labelSharedDBSaved";
            this._labelSharedDBSaved.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _bottomLayoutPanel
            // 
            this._bottomLayoutPanel.BackColor = System.Drawing.Color.Transparent;
            this._bottomLayoutPanel.ColumnCount = 3;
            this._bottomLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._bottomLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this._bottomLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this._bottomLayoutPanel.Controls.Add(this._labelSharedDBSaved, 0, 0);
            this._bottomLayoutPanel.Controls.Add(this._buttonSharedDBLoad, 1, 0);
            this._bottomLayoutPanel.Controls.Add(this._buttonSharedDBSave, 2, 0);
            this._bottomLayoutPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this._bottomLayoutPanel.Location = new System.Drawing.Point(0, 771);
            this._bottomLayoutPanel.Name = "_bottomLayoutPanel";
            this._bottomLayoutPanel.RowCount = 1;
            this._bottomLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._bottomLayoutPanel.Height = 25;
            // 
            // _buttonSharedDBLoad
            // 
            this._buttonSharedDBLoad.Dock = System.Windows.Forms.DockStyle.Top;
            this._buttonSharedDBLoad.Margin = new System.Windows.Forms.Padding(0);
            this._buttonSharedDBLoad.Name = "_buttonSharedDBLoad";
            this._buttonSharedDBLoad.Text = "Load";
            this._buttonSharedDBLoad.UseVisualStyleBackColor = true;
            // 
            // _buttonSharedDBSave
            // 
            this._buttonSharedDBSave.Dock = System.Windows.Forms.DockStyle.Top;
            this._buttonSharedDBSave.Margin = new System.Windows.Forms.Padding(0);
            this._buttonSharedDBSave.Name = "_buttonSharedDBSave";
            this._buttonSharedDBSave.Text = "Save";
            this._buttonSharedDBSave.UseVisualStyleBackColor = true;
            // 
            // _savedServersControl
            // 
            this._savedServersControl.Dock = System.Windows.Forms.DockStyle.Top;
            this._savedServersControl.Location = new System.Drawing.Point(0, 115);
            this._savedServersControl.AutoSize = true;
            this._savedServersControl.Name = "_savedServersControl";
            this._savedServersControl.Height = 340;
            // 
            // _maxReconnectAttemptsLabel
            // 
            this._maxReconnectAttemptsLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._maxReconnectAttemptsLabel.Name = "_maxReconnectAttemptsLabel";
            this._maxReconnectAttemptsLabel.Text = "<maxReconnectAttemptsLabel>";
            this._maxReconnectAttemptsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._maxReconnectAttemptsLabel.Padding = new Padding(0, 0, 4, 0);
            this._maxReconnectAttemptsLabel.Margin = new System.Windows.Forms.Padding(0);
            // 
            // _сonnectTimeoutSecondsLabel
            // 
            this._сonnectTimeoutSecondsLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._сonnectTimeoutSecondsLabel.Name = "_connectTimeoutSecondsLabel";
            this._сonnectTimeoutSecondsLabel.Text = "<connectTimeoutSecondsLabel>";
            this._сonnectTimeoutSecondsLabel.Padding = new Padding(0, 0, 4, 0);
            this._сonnectTimeoutSecondsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._сonnectTimeoutSecondsLabel.Margin = new System.Windows.Forms.Padding(0);
            // 
            // _сonnectTimeoutDescriptionLabel
            // 
            this._сonnectTimeoutDescriptionLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._сonnectTimeoutDescriptionLabel.Padding = new Padding(3, 0, 4, 0);
            this._сonnectTimeoutDescriptionLabel.Margin = new System.Windows.Forms.Padding(0);
            this._сonnectTimeoutDescriptionLabel.Name = "_connectTimeoutDescriptionLabel";
            this._сonnectTimeoutDescriptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            //
            // _maxReconnectAttemptsNumeric
            // 
            this._maxReconnectAttemptsNumeric.BorderStyle = BorderStyle.FixedSingle;
            this._maxReconnectAttemptsNumeric.Minimum = 1M;
            this._maxReconnectAttemptsNumeric.Maximum = 100M;
            this._maxReconnectAttemptsNumeric.Name = "_maxReconnectAttemptsNumeric";
            this._maxReconnectAttemptsNumeric.Margin = new System.Windows.Forms.Padding(1);
            this._maxReconnectAttemptsNumeric.Size = new System.Drawing.Size(54, 20);
            this._maxReconnectAttemptsNumeric.TabIndex = 3;
            // 
            // _connectTimeoutSecondsNumeric
            // 
            this._connectTimeoutSecondsNumeric.BorderStyle = BorderStyle.FixedSingle;
            this._connectTimeoutSecondsNumeric.Dock = DockStyle.Left;
            this._connectTimeoutSecondsNumeric.Minimum = 5;
            this._connectTimeoutSecondsNumeric.Maximum = 300;
            this._connectTimeoutSecondsNumeric.Margin = new System.Windows.Forms.Padding(0);
            this._connectTimeoutSecondsNumeric.Name = "_connectTimeoutSecondsNumeric";
            this._connectTimeoutSecondsNumeric.Size = new System.Drawing.Size(54, 20);
            this._connectTimeoutSecondsNumeric.TabIndex = 2;
            // 
            // _connectTimeoutSecondsPanel
            // 
            this._connectTimeoutSecondsPanel.BackColor = System.Drawing.Color.Transparent;
            this._connectTimeoutSecondsPanel.ColumnCount = 2;
            this._connectTimeoutSecondsPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._connectTimeoutSecondsPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._connectTimeoutSecondsPanel.Controls.Add(this._connectTimeoutSecondsNumeric, 0, 0);
            this._connectTimeoutSecondsPanel.Controls.Add(this._сonnectTimeoutDescriptionLabel, 1, 0);
            this._connectTimeoutSecondsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._connectTimeoutSecondsPanel.RowCount = 1;
            this._connectTimeoutSecondsPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._connectTimeoutSecondsPanel.Name = "_connectTimeoutSecondsPanel";
            this._connectTimeoutSecondsPanel.Margin = new System.Windows.Forms.Padding(1);
            // 
            // _connectionTypePanel
            // 
            this._connectionTypePanel.ColumnCount = 1;
            this._connectionTypePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._connectionTypePanel.Controls.Add(_labelConnectionType, 0, 0);
            this._connectionTypePanel.Controls.Add(_normalConnectionRadio, 0, 1);
            this._connectionTypePanel.Controls.Add(_crossSystemConnectionRadio, 0, 2);
            this._connectionTypePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._connectionTypePanel.RowCount = 3;
            this._connectionTypePanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._connectionTypePanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._connectionTypePanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 24F));
            this._connectionTypePanel.Name = "_connectionTypePanel";
            this._connectionTypePanel.Margin = new System.Windows.Forms.Padding(0);
            // 
            // _labelConnectionType
            // 
            this._labelConnectionType.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelConnectionType.Name = "_labelConnectionType";
            this._labelConnectionType.Text = " [Connection type]";
            this._labelConnectionType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._labelConnectionType.Font = new Font(this._labelConnectionType.Font, FontStyle.Bold);
            this._labelConnectionType.Padding = new Padding(5, 0, 4, 0);
            this._labelConnectionType.Margin = new System.Windows.Forms.Padding(0);
            // 
            // _normalConnectionRadio
            // 
            this._normalConnectionRadio.AutoSize = true;
            this._normalConnectionRadio.Dock = System.Windows.Forms.DockStyle.Fill;
            this._normalConnectionRadio.Margin = new System.Windows.Forms.Padding(5, 3, 0, 3);
            this._normalConnectionRadio.Name = "_normalConnectionRadio";
            this._normalConnectionRadio.Text = "<Standard connection>";
            this._normalConnectionRadio.UseVisualStyleBackColor = true;
            this._normalConnectionRadio.Checked = true;
            // 
            // _crossSystemConnectionRadio
            // 
            this._crossSystemConnectionRadio.AutoSize = true;
            this._crossSystemConnectionRadio.Dock = System.Windows.Forms.DockStyle.Fill;
            this._crossSystemConnectionRadio.Margin = new System.Windows.Forms.Padding(5, 3, 0, 3);
            this._crossSystemConnectionRadio.Name = "_crossSystemConnectionRadio";
            this._crossSystemConnectionRadio.Text = "<Cross-system>";
            this._crossSystemConnectionRadio.UseVisualStyleBackColor = true;
            // 
            // _connectionTypeInfoLabel
            // 
            this._connectionTypeInfoLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._connectionTypeInfoLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal;
            this._connectionTypeInfoLabel.Padding = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this._connectionTypeInfoLabel.Margin = new System.Windows.Forms.Padding(0);
            this._connectionTypeInfoLabel.Name = "_connectionTypeInfoLabel";
            this._connectionTypeInfoLabel.Text = "<Connection type description>";
            this._connectionTypeInfoLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // _connectionTypeInfoPanel
            // 
            this._connectionTypeInfoPanel.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            this._connectionTypeInfoPanel.ColumnCount = 1;
            this._connectionTypeInfoPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._connectionTypeInfoPanel.Controls.Add(this._connectionTypeInfoLabel, 0, 0);
            this._connectionTypeInfoPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this._connectionTypeInfoPanel.Name = "_connectionTypeInfoPanel";
            this._connectionTypeInfoPanel.RowCount = 1;
            this._connectionTypeInfoPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._connectionTypeInfoPanel.Margin = new System.Windows.Forms.Padding(0);
            // 
            // AutomaticConnectionSettingsEditor
            // 
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this._bottomLayoutPanel);
            this.Controls.Add(this._savedServersControl);
            this.Controls.Add(this._connectionTypeInfoPanel);
            this.Controls.Add(this._shellLayoutPanel);
            this.Controls.Add(this._labelAutomatic);
            this.Name = "AutomaticConnectionSettingsEditor";
            this.Height = 842;
            AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._maxReconnectAttemptsNumeric.EndInit();
            this._connectTimeoutSecondsNumeric.EndInit();
            this._shellLayoutPanel.ResumeLayout(false);
            this._shellLayoutPanel.PerformLayout();
            this._connectionTypePanel.ResumeLayout();
            this._connectionTypeInfoPanel.ResumeLayout(false);
            this._bottomLayoutPanel.ResumeLayout(false);
            this._connectTimeoutSecondsPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
