/*
 * Wizard page that collects the host, user name and password for logging in. SetHostNames merges
 * each new host list into the host combo without disturbing what the user is typing. Typing a host
 * shows the ">>" button, whose clicks reach subscribers of DiscoveryCluster. The caller then sets
 * IsSearching to show an animated wait image, and SetClusterNodes ends the search and fills the
 * node combo. HostNode turns the chosen host or node back into a ConnectionNode.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Application.Common;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.OEM;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.WinFormControls.BackupTool;
using DRAREREX.Framework.UI.WinFormControls.BackupTool.Pages;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Application.BackupTool.Pages
{
    public partial class LoginPage : BasePage
    {
        /// <summary>
        /// Drives the wait-image animation. It is only enabled or disabled through IsSearching.
        /// </summary>
        private Timer _searchigTimer;

        /// <summary>
        /// Last list given to SetHostNames; HostNode searches it by host name. Null until the first
        /// call.
        /// </summary>
        private IEnumerable<ConnectionNode> _hostCollections;

        /// <summary>
        /// Last list given to SetClusterNodes; HostNode searches it by node name while the node
        /// combo is visible.
        /// </summary>
        private IEnumerable<ConnectionNode> _clusterNodeCollections;

        public LoginPage()
        {
            InitializeComponent();
            // Runs after InitializeComponent because it configures the controls created there.
            setupControls();
        }

        private void setupControls()
        {
            _animatedWaitImage.SkinId = "{48f082af-6228-4dfa-957b-be8e68f10198}";
            _animatedWaitImage.ApplySkin();

            // Setup font
            _buttonDiscoveryCluster.Font = FontFactory.MakeShortSpaceFont(14.11765F, FontStyle.Regular, GraphicsUnit.Pixel, 1);
            var font = FontFactory.MakeShortSpaceFont(12, FontStyle.Regular, GraphicsUnit.Point, 1);
            _comboClusterNodes.Font = font;
            _hosts.Font = font;
            _login.Font = font;
            _password.Font = font;
            _hostLabel.Font = font;
            _loginLabel.Font = font;
            _passwordLabel.Font = font;

            // Поправили смещение
            foreach (Control control in Controls)
            {
                // Moves every child control down by the OEM offset, so the whole layout shifts
                // together.
                control.Location = new Point(control.Location.X, control.Location.Y + OemBackupWizard.LoginPageNegativeOffsent.WhereDefaultValue(0));        
            }

            Header = StringResources.LicenseTool_LoginPageHeader;
            HeaderDescription = StringResources.LicenseTool_LoginPageDescription;

            _hostLabel.Text = StringResources.LicenseTool_HostLabel;
            _loginLabel.Text = StringResources.LicenseTool_UserNameLabel;
            _passwordLabel.Text = StringResources.LicenseTool_PasswordLabel;
            _password.KeyDown += password_KeyDown;
            _hosts.TextChanged += hosts_TextChanged;
            // Upper-cases letters as they are typed into the host field; only typed characters
            // pass through KeyPress.
            _hosts.KeyPress += (s, e) =>
                                   {
                                       if (Char.IsLetter(e.KeyChar))
                                       {
                                           e.KeyChar = Char.ToUpper(e.KeyChar);
                                       }
                                   };
            // A 50 ms interval means about 20 animation ticks per second while searching.
            _searchigTimer = new Timer { Interval = 50 };
            _searchigTimer.Tick += searchingTimer_Tick;
        }

        /// <summary>
        /// Subscribers are attached straight to the button's Click, so the sender they receive is
        /// the button.
        /// </summary>
        public event EventHandler DiscoveryCluster
        {
            add { _buttonDiscoveryCluster.Click += value; }
            remove { _buttonDiscoveryCluster.Click -= value; }
        }

        public void ApplyStyle(BackupWizardViewStyle style)
        {
            _loginLabel.ForeColor = _passwordLabel.ForeColor = _hostLabel.ForeColor = style.ForeColor;
            _hosts.FlatStyle = _comboClusterNodes.FlatStyle = style.ComboBoxFlatStyle;
        }

        public void SetHostNames(IEnumerable<ConnectionNode> hosts)
        {
            // Host lists can arrive after the page is closed; a disposed combo is left alone.
            if (_hosts.IsDisposed)
            {
                return;
            }

            _hostCollections = hosts;

            // Caret and selection are saved here and restored in the finally block, because
            // rebinding the combo resets them.
            var selectionStart = _hosts.SelectionStart;
            var selectionLength = _hosts.SelectionLength;
            var newHostsComboboxContent = hosts.OrderBy(o => o.HostName).Select(o => new ComboBoxItem(o.HostName, o)).ToList();
            var previousHostsComboboxContent = _hosts.Items.OfType<ComboBoxItem>().ToArray();
            var bindingHost = new List<ComboBoxItem>(hosts.Count());
            // Items already shown keep their previous order (matched by display text but replaced
            // with the new instances). New items that Except does not find among the old ones are
            // appended, in host-name order.
            bindingHost.AddRange(from oldItem in previousHostsComboboxContent
                                 join newItem in newHostsComboboxContent on oldItem.ToString() equals newItem.ToString()
                                 select newItem);
            bindingHost.AddRange(newHostsComboboxContent.Except(previousHostsComboboxContent));

            // Если есть локалхост, поставить его на первое место
            var localHost = hosts.FirstOrDefault(o => o.HostName.Equals(Environment.MachineName, StringComparison.OrdinalIgnoreCase));
            // The entry for this machine, matched case-insensitively, is moved to the top as a
            // fresh item.
            if (localHost != null)
            {
                bindingHost.RemoveAll(o => o.ToString() == localHost.HostName);
                bindingHost.Insert(0, new ComboBoxItem(localHost.HostName, localHost));
            }

            // Если новые значения и старые значения совпадают, то ничего не делаем, иначе делаем дополнительные операции
            if (_hosts.DataSource is List<ComboBoxItem> previusSource &&
               ConnectionNode.EqualsCollection(previusSource.Select(item => (ConnectionNode)item.Value),
                                               bindingHost.Select(item => (ConnectionNode)item.Value)))
                return;

            // BeginUpdate and EndUpdate keep the combo from redrawing during the rebind.
            _hosts.BeginUpdate();
            try
            {
                // Assigning DataSource changes the selection, so the current item is saved first.
                // Text the user typed that matches no item is saved too, as the fallback.
                ComboBoxItem currentItem = _hosts.SelectedItem as ComboBoxItem;
                string lastHost = currentItem?.ToString() ?? _hosts.Text;
                _hosts.DataSource = bindingHost;

                _hosts.SelectedItem = currentItem;
                _hosts.Text = lastHost;

                // While the user is typing, nothing is auto-selected. Otherwise a case-insensitive
                // name match is preferred, then an item sharing an endpoint with the auto-logon
                // node stored under that text.
                if (!_hosts.Focused)
                {
                    // Every step is null-conditional. If the configuration or auto-logon entry is
                    // missing, hostNode is null and only the name match can apply.
                    var hostNode = DRAREREX.Framework.Utility.DependencyInjector.ServiceLocator.GetInstance<IConfigurationStorage>()
                        ?.AutoLogon?.ConnectionNodes?[lastHost];
                    var byHostName = bindingHost.FirstOrDefault(o => string.Equals(o.ToString(), lastHost, StringComparison.InvariantCultureIgnoreCase));
                    var byConnectionNode = hostNode != null ? bindingHost.FirstOrDefault(h => (h.Value as ConnectionNode)?.AnyEndpointMatch(hostNode.Url) == true) : null;
                    if (byHostName != null || byConnectionNode != null)
                    {
                        var selection = byHostName ?? byConnectionNode;
                        _hosts.SelectedItem = selection;
                        _hosts.Text = selection.ToString();
                    }
                }
            }
            finally
            {
                _hosts.EndUpdate();
                _hosts.SelectionStart = selectionStart;
                _hosts.SelectionLength = selectionLength;
            }
        }

        public void SetClusterNodes(IEnumerable<ConnectionNode> hostCollections, string selectedNode)
        {
            // Ends the search, which hides the wait image and stops the timer, before the node
            // list is rebuilt.
            IsSearching = false;
            _clusterNodeCollections = hostCollections;
            _comboClusterNodes.Items.Clear();
            object[] endpoints = hostCollections.Select(o => o.ClusterNodeName).OrderBy(o => o).ToArray();
            _comboClusterNodes.Items.AddRange(endpoints);

            // Select on demand
            ConnectionNode currentSelectedNode = null;
            // An empty selectedNode skips the lookup. Then, or on no match, the first sorted name
            // is chosen; for nodes "N2" and "N1" with selectedNode "n1" or "", "N1" is selected.
            if (selectedNode != string.Empty)
            {
                currentSelectedNode = hostCollections.FirstOrDefault(o => string.Equals(o.ClusterNodeName, selectedNode, StringComparison.OrdinalIgnoreCase));
            }

            if (currentSelectedNode != null)
            {
                _comboClusterNodes.SelectedItem = currentSelectedNode.ClusterNodeName;
            }
            else if (hostCollections.Any())
            {
                _comboClusterNodes.SelectedIndex = 0;
            }

            // The node combo only becomes visible here, and only when at least one node was given.
            _comboClusterNodes.Visible = _comboClusterNodes.Items.Count > 0;
        }

        /// <summary>
        /// While the node combo is visible, it looks for an exact, case-sensitive node name. If
        /// there is none, or the combo is hidden, it looks for an exact host name, and returns null
        /// when neither list is set.
        /// </summary>
        public ConnectionNode HostNode => (_comboClusterNodes.Visible ? _clusterNodeCollections?.FirstOrDefault(o => o.ClusterNodeName == ClusterNodeName) : null) ?? _hostCollections?.FirstOrDefault(o => o.HostName == HostName);

        public string HostName { get { return _hosts.Text; } set { _hosts.Text = value; } }

        public string UserName { get { return _login.Text; } set { _login.Text = value; } }

        public string Password { get { return _password.Text; } set { _password.Text = value; } }

        /// <summary>
        /// Write-only. True shows the wait image, starts the timer and hides the node combo. False
        /// hides the image and stops the timer, but leaves the combo hidden until SetClusterNodes.
        /// </summary>
        public bool IsSearching
        {
            set
            {
                _animatedWaitImage.Visible = value;
                _searchigTimer.Enabled = value;
                if (value)
                {
                    _comboClusterNodes.Visible = false;
                }
            }
        }

        public string ClusterNodeName { get { return _comboClusterNodes.Text; } set { _comboClusterNodes.Text = value; } }

        /// <summary>
        /// Any change to the host text, including one made by SetHostNames, discards the discovered
        /// nodes. The discovery button shows only for non-empty text.
        /// </summary>
        private void hosts_TextChanged(object sender, EventArgs e)
        {
            _comboClusterNodes.Items.Clear();
            _comboClusterNodes.Visible = false;
            _buttonDiscoveryCluster.Visible = _hosts.Text.Length > 0;
        }

        private void password_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter in the password field asks the wizard to move to the next page.
            if (e.KeyCode == Keys.Return)
            {
                OnNextPageRequested();
            }
        }

        private void searchingTimer_Tick(object sender, EventArgs e)
        {
           // Each tick advances the wait-image animation.
           _animatedWaitImage.ProcessAnimation();
        }
    }
}
