/*
 * Edits the list of preferred servers the client connects to, shown in a grid editor, and offers
 * import and export buttons for a shared database. The actual import and export work is done by
 * whoever handles SharedDBLoad and SharedDBSave. BindSettings must run before the grid is useful:
 * it takes the host-name list from the service locator, subscribes to its discovery updates and
 * passes both to the grid, and Unbind removes that subscription. Any change reported by the grid
 * marks the editor Changed, raises ModifiedChanged and clears the shared-database status label.
 * The grid can also request cluster discovery, which runs off the UI thread and feeds the nodes it
 * finds back into the grid.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.NblServices.ClusterDiscovery;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.WinFormControls.Button;
using DRAREREX.Framework.UI.WinFormControls.ConnectionSettingsGrid;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog
{
    public class ClientConnectionSettingsEditor : BaseGeneralSettingsEditor
    {
        #region Fields

        /// <summary>
        /// Set in BindSettings and null until then, which is why Unbind checks it before
        /// unsubscribing.
        /// </summary>
        private IHostNamesList _hostNamesList;
        /// <summary>
        /// Filled lazily by the LicenseService property on first read.
        /// </summary>
        private ILicenseTypeService _licenseService;

        private System.ComponentModel.IContainer components = null;
        private ConnectionSettingsGridEditor _preferredServersControl;
        private NonFlickerTableLayoutPanel _bottomLayoutPanel;
        private ThemeableButton _buttonSharedDBLoad;
        private ThemeableButton _buttonSharedDBSave;
        private Label _labelSharedDBSaved;
        private DRAREREX.Framework.UI.WinFormControls.HeaderLabel3D _labelPanelName;
        #endregion

        #region Constructors & Destructor

        /// <summary>
        /// Creates new instance of <see cref="ClientConnectionSettingsEditor"/>.
        /// </summary>
        public ClientConnectionSettingsEditor()
        {
            InitializeComponent();
            setControls();
            WinFormControlAppearanceSetter.SetAppearance(this);
            // Grid change events are hooked once, here, so they are live before BindSettings runs.
            subscribeAutoLogonEvents();

            _buttonSharedDBLoad.Click += this.buttonSharedDBLoad_Click;
            _buttonSharedDBSave.Click += this.buttonSharedDBSave_Click;

            // The lambda discards the returned task; discoverCluster catches and logs errors from
            // the discovery call itself.
            _preferredServersControl.ClustersRequested += (s, e) => discoverCluster();
        }

        private void setControls()
        {
            _buttonSharedDBLoad.Text = StringResources.MenuItem_Import;
            _buttonSharedDBSave.Text = StringResources.MenuItem_Export;

            _labelPanelName.Text = StringResources.ClientConfigurationConfiguration_ServersPreferredBlockDescription;
            
        }

        #endregion

        #region Events

        /// <summary>
        /// Occurs when due to any reason modified status of changed.
        /// </summary>
        public event EventHandler ModifiedChanged;

        /// <summary>
        /// Occurs when loading the connectionSettings through Shared database.
        /// </summary>
        public event EventHandler SharedDBLoad;

        public event EventHandler SharedDBSave;

        #endregion

        #region Properties

        /// <summary>
        /// Gets a value indicating whether editor is modified or not.
        /// </summary>
        public bool IsModified
        {
            // Within this class, Status becomes Changed only through setModifiedState and returns
            // to Unchanged only through BindSettings with initialize set to true.
            get { return this.Status != EditingStatus.Unchanged; }
        }

        /// <summary>
        /// Gets preferred node for searching desired configuration node.
        /// </summary>
        public IList<ConnectionNode> PreferredConnections
        {
            get
            {
                // Builds new ConnectionNode objects from the grid rows on every read, with null as
                // the last constructor argument, so callers get a snapshot and not the grid's own
                // row objects.
                return _preferredServersControl.ServersList
                                               .Select(
                                                   node =>
                                                   new ConnectionNode(node.ServerName,node.Url,node.Port,node.ClusterNodeName,null))
                                               .ToList();
            }
        }

        /// <summary>
        /// Gets editing status of editor.
        /// </summary>
        public EditingStatus Status { get; private set; }

        #endregion

        #region Public

        /// <summary>
        /// Shows the result text of a save; a load or any edit clears it again.
        /// </summary>
        public void SetSharedDBSaveResult(string text)
        {
            _labelSharedDBSaved.Text = text;
        }

        /// <summary>
        /// Binds option to editor.
        /// </summary>
        /// <param name="options"></param>
        /// <param name="initialize"></param>
        public void BindSettings(ClientConnectionOptions options, bool initialize = true)
        {
            // Every call adds a DiscoverHostsUpdated subscription, so each BindSettings should be
            // paired with an Unbind.
            _hostNamesList = DependencyInjector.ServiceLocator.GetInstance<IHostNamesList>();
            _hostNamesList.DiscoverHostsUpdated += hostNamesList_DiscoverHostsUpdated;


            // This LINQ query is deferred, so the nodes are wrapped when the grid enumerates them.
            var preferredServers = options.PreferredConnections.Select(
                connectionNode => new ServerForConnection(connectionNode, false));

            _preferredServersControl.BindSettings(preferredServers, _hostNamesList);

            // With initialize false, the bound values count as an edit and ModifiedChanged fires.
            // With true, Status is reset after the grid is filled, which overrides any change the
            // grid reported while binding.
            if (! initialize)
            {
                setModifiedState();
            }
            else
            {
                this.Status = EditingStatus.Unchanged;
            }
        }

        public override void Unbind()
        {
            if (_hostNamesList != null)
            {
                _hostNamesList.DiscoverHostsUpdated -= hostNamesList_DiscoverHostsUpdated;
            }
           
            base.Unbind();
        }
        #endregion

        #region Private

        private ILicenseTypeService LicenseService
        {
            // Asks the locator on first read and reuses that instance afterwards.
            get { return _licenseService ?? (_licenseService = DependencyInjector.ServiceLocator.GetInstance<ILicenseTypeService>()); }
        }

        private async Task discoverCluster()
        {
            // Returns early when a discovery is already running or no host is selected, so
            // repeated requests do not overlap.
            if (_preferredServersControl.IsClusterDiscovering || _preferredServersControl.SelectedHostName.IsNullOrEmpty())
            {
                return;
            }

            // The host is read before the await, so the address used and logged does not follow a
            // selection change made during discovery.
            var clusterAddress = _preferredServersControl.SelectedHostName;
            _preferredServersControl.IsClusterDiscovering = true;

            // Starts empty, so a failed discovery still binds an empty result in the finally
            // block.
            var clusters = Enumerable.Empty<ConnectionNode>();

            try
            {
                // Discovery runs on a thread-pool thread. When started from the UI thread, the
                // code after the await resumes on that thread, so the grid is touched from the UI
                // thread.
                clusters = await Task.Run(() => ClusterNgpNodeDiscovery.Discover(clusterAddress, null));
            }
            catch (Exception e)
            {
                Log.Error(e, "Error discovering cluster with address \"" + clusterAddress + "\"");
            }
            finally
            {
                // Clearing the flag in finally allows later requests whether discovery succeeded
                // or failed.
                _preferredServersControl.IsClusterDiscovering = false;
                _preferredServersControl.BindClusters(clusters);
            }
        }

        private void subscribeAutoLogonEvents()
        {
            _preferredServersControl.SettingsChanged += control_ValueChanged;
        }

        private void buttonSharedDBSave_Click(object sender, EventArgs e)
        {
            CallHelper.Call(this, this.SharedDBSave);
        }

        private void buttonSharedDBLoad_Click(object sender, EventArgs e)
        {
            // Clears the previous save result before the load handlers run.
            _labelSharedDBSaved.Text = "";
            CallHelper.Call(this, this.SharedDBLoad);
        }

        private void onModifiedStatusChanged()
        {
            CallHelper.Call(this, this.ModifiedChanged);
        }

        private void control_ValueChanged(object sender, EventArgs e)
        {
            setModifiedState();
        }

        void hostNamesList_DiscoverHostsUpdated(object sender, EventArgs e)
        {
            // Rebinds the grid's host names each time the shared list reports a discovery update.
            _preferredServersControl.BindHostNames(_hostNamesList);
        }

        private void setModifiedState()
        {
            Status = EditingStatus.Changed;
            onModifiedStatusChanged();
            // An edit makes the last save message stale, so it is cleared.
            _labelSharedDBSaved.Text = "";
        }

        #endregion

        #region Protected
        
        protected override void Dispose(bool disposing)
        {
            if (disposing 
                && (components != null))
            {
                // Only the designer container is disposed here; child controls are left to
                // base.Dispose.
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._labelSharedDBSaved = new System.Windows.Forms.Label();
            this._bottomLayoutPanel = new NonFlickerTableLayoutPanel();
            this._buttonSharedDBLoad = new ThemeableButton();
            this._buttonSharedDBSave = new ThemeableButton();
            this._preferredServersControl = new ConnectionSettingsGridEditor();
            this._labelPanelName = new DRAREREX.Framework.UI.WinFormControls.HeaderLabel3D(this.components);
            this._bottomLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // _labelPanelName
            // 
            this._labelPanelName.ColorFrom = System.Drawing.Color.FromArgb(150, 138, 213);
            this._labelPanelName.ColorTo = System.Drawing.Color.FromArgb(150, 138, 213);
            this._labelPanelName.Dock = System.Windows.Forms.DockStyle.Top;
            this._labelPanelName.Gradient = System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal;
            this._labelPanelName.Location = new System.Drawing.Point(0, 0);
            this._labelPanelName.Margin = new System.Windows.Forms.Padding(0);
            this._labelPanelName.Name = "_labelPanelName";
            this._labelPanelName.ShowGradient = true;
            this._labelPanelName.Size = new System.Drawing.Size(580, 22);
            this._labelPanelName.TabIndex = 22;
            this._labelPanelName.Text = "<Servers to connect>";
            this._labelPanelName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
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
            this._buttonSharedDBLoad.Height = 23;
            this._buttonSharedDBLoad.Text = "Load";
            this._buttonSharedDBLoad.UseVisualStyleBackColor = true;
            // 
            // _buttonSharedDBSave
            // 
            this._buttonSharedDBSave.Dock = System.Windows.Forms.DockStyle.Top;
            this._buttonSharedDBSave.Margin = new System.Windows.Forms.Padding(0);
            this._buttonSharedDBSave.Name = "_buttonSharedDBSave";
            this._buttonSharedDBSave.Height = 23;
            this._buttonSharedDBSave.Text = "Save";
            this._buttonSharedDBSave.UseVisualStyleBackColor = true;
            // 
            // _preferredServersControl
            // 
            this._preferredServersControl.AutoSize = true;
            this._preferredServersControl.Dock = System.Windows.Forms.DockStyle.Top;
            this._preferredServersControl.IsPreferredMode = true;
            this._preferredServersControl.Name = "_preferredServersControl";
            this._preferredServersControl.Height = 316;
            // 
            // ClientConnectionSettingsEditor
            // 
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this._bottomLayoutPanel);
            this.Controls.Add(this._preferredServersControl);
            this.Controls.Add(this._labelPanelName);
            this.Name = "ClientConnectionSettingsEditor";
            this.AutoSize = true;
            this.Height = 842;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._bottomLayoutPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
