/*
 * Implements a borderless, skinned login window that collects one or more server addresses, a user
 * name, a password and an optional cluster node, and reports user actions through events that
 * attach directly to its buttons and combo boxes. Text typed into the server combo box is pushed
 * into a Reactive subject. Once the form is shown, a 300 ms throttled subscription on the main
 * scheduler parses that text into the shared selected-host list, which the SelectedHosts getter
 * can also rebuild on demand. Host and cluster-node lists supplied by the caller are merged and
 * re-sorted into the combo boxes while keeping the user's text, selection and caret. The form can
 * swap its input table for a change-credentials control and back, can reuse the password box for a
 * confirmation code, and cancels every close until CanBeClosed is set.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.BaseUtils.WindowsRegistry;
using DRAREREX.Framework.UI.Contracts.ThemeManagement;
using DRAREREX.Framework.UI.OEM;
using DRAREREX.Framework.UI.OEM.Properties;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.WinFormControls.AnimatedImage;
using DRAREREX.Framework.UI.WinFormControls.Button;
using DRAREREX.Framework.UI.WinFormControls.ChangeCredentials;
using DRAREREX.Framework.UI.WinFormControls.CustomAutoCompleteComboBox;
using DRAREREX.Framework.UI.WinFormControls.TextBox;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using DRAREREX.Framework.Utility.Shutdown;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.BusinessLayer.NblServices.ClusterDiscovery;
using DRAREREX.Framework.UI.LocalizableResources;
using ComboBoxItem = DRAREREX.Framework.UI.Utility.ComboBoxItem;
using ServiceLocator = DRAREREX.Framework.Utility.DependencyInjector.ServiceLocator;

namespace DRAREREX.Framework.UI.WinFormControls
{
    /// <summary>
    /// Implements IConnectionForm partly through explicit interface members near the end of the
    /// class, which forward to the form's own Close, Hide, StartPosition, Location, Size and
    /// FormClosed.
    /// </summary>
    public sealed class ConnectionForm : SyscommandInjectoredForm, IConnectionForm
    {
        /// <summary>
        /// Style is assigned before applySkin, which reads its sizes, colours and fonts. The text
        /// and selection handlers are attached only after the controls are built and skinned, so
        /// the designer's initial host text never reaches comboBoxHosts_TextChanged or the
        /// host-change subject.
        /// </summary>
        public ConnectionForm(string skinId, Bitmap overrideBackground)
        {
            SkinId = skinId;
            _overrideBackground = overrideBackground;
            Style = new ConnectionFormStyle();
            InitializeComponent();

            setupControls();

            _labelUserName.Text = StringResources.ConnectionForm_LabelUserNameText;
            _labelPassword.Text = StringResources.ConnectionForm_LabelPasswordText;
            _labelHost.Text = StringResources.ConnectionForm_LabelHostText;
            _labelHintLogin.Text = StringResources.ConnectionForm_UserNameHintFormat("root");
            _linkLabelProxySettings.Text = @"[" + StringResources.ConnectionForm_LinkLabelProxySettings + @"]";
            _labelHintPassword.Text = StringResources.ConnectionForm_UserPasswordHintFormat("root");
            _checkBoxRememberPassword.Text = StringResources.ConnectionForm_RememberPassword;
            _buttonConnect.Text = StringResources.ConnectionForm_ButtonConnectText;
            SetCancelButtonText(StringResources.Global_Cancel);

            Text = LocalizationManager.GetOsSpecificString("ConnectionForm_FormCaptionText");

            applySkin();

            _comboBoxHosts.TextChanged += comboBoxHosts_TextChanged;
            _comboBoxClusterNodes.TextChanged += comboBoxClusterNodes_TextChanged;
            _comboBoxClusterNodes.SelectedValueChanged += comboBoxClusterNodes_TextChanged;
            _comboBoxClusterNodes.KeyPress += comboBoxClusterNodes_KeyPress;

            _linkLabelProxySettings.MouseEnter += linkLabelProxySettings_MouseEnter;
            _linkLabelProxySettings.MouseLeave += linkLabelProxySettings_MouseLeave;
            _linkLabelProxySettings.Click += linkLabelProxySettings_Click;

            // A 50 ms WinForms timer steps the wait animation one frame per tick; it is enabled
            // only while ClusterDiscovering is set to true.
            _searchTimer = new Timer();
            _searchTimer.Interval = 50;
            _searchTimer.Tick += searchTimer_Tick;

            // Registers a pipe message handler for this form; OnFormClosing removes it once a
            // close is allowed to proceed.
            listenStartupNextInstancePipe();

            _isShown = false;
            // With an external setup, ShowForm shows the window only on its first call.
            _isExternalSetup = ServiceLocator.GetInstance<IApplicationEnvironment>().IsExternalSetup;
            _linkLabelProxySettings.LinkColor = _proxySettingsNoFocus;
            _linkLabelProxySettings.ActiveLinkColor = _proxySettingsFocus;

            // Adding the timer to components lets Dispose release it together with the context
            // menu created in InitializeComponent.
            components.Add(_searchTimer);
        }

        private void setupControls()
        {
            Icon = OemResources.ConfiguratorAppIcon;
            _buttonDiscoveryCluster.Image = OemResources.DiscoveryCluster;
            // The top padding of the version label comes from the configured vertical shift, with
            // 38 passed as the default, the same value the designer uses.
            _labelVersion.Padding = new System.Windows.Forms.Padding(0, OemLabelPosition.VersionVerticalShift.WhereDefaultValue(38), 15, 0);
            // The restart-choice button and its menu are usable only when the application runs as
            // the shell.
            _buttonRestartChoice.Visible = ShellManager.IsStartedAsShell;
            _contextMenuRestartChoice.Enabled = ShellManager.IsStartedAsShell;
            _animatedWaitImage.SkinId = "{498f781d-91e0-48d8-8624-31a3c3698be9}";
            _animatedWaitImage.ApplySkin();

            AllowTransparency = false;

            var configurationStorage = ServiceLocator.GetInstance<IConfigurationStorage>();
            _labelHintLogin.Visible = configurationStorage.IsFirstExecution;
            // On first execution both hints are shown. Otherwise the password hint is removed and
            // the remember-password checkbox takes its cell at column 1, row 6, leaving column 2
            // of that row empty. updateControls keeps the checkbox hidden on first execution
            // anyway.
            if (configurationStorage.IsFirstExecution)
                _labelHintPassword.Visible = true;
            else
            {
                _mainTable.Controls.Remove(_labelHintPassword);
                _mainTable.Controls.Add(_checkBoxRememberPassword, 1, 6);
            }
        }

        private void searchTimer_Tick(object sender, EventArgs e)
        {
            _animatedWaitImage.ProcessAnimation();
        }

        /// <summary>
        /// Adds the extended style noted below to the window creation parameters. WinForms reads
        /// CreateParams only when it creates the handle, so the flag applies from handle creation
        /// onwards.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                var result = base.CreateParams;
                result.ExStyle |= 0x02000000; //WS_EX_COMPOSITED   
                return result;
            }
        }
        
        /// <summary>
        /// Raised from connectionForm_Shown before focus is set and before any command-line
        /// auto-connect.
        /// </summary>
        public event EventHandler FormShown;
        #region IConnectionForm events
        /// <summary>
        /// Subscribers attach straight to the connect button's Click, so the sender they receive is
        /// the button, not the form. The form's AcceptButton routes Enter here too, and
        /// connectionForm_Shown may fire it through PerformClick.
        /// </summary>
        public event EventHandler ConnectClicked
        {
            add
            {
                _buttonConnect.Click += value;
            }
            remove
            {
                _buttonConnect.Click -= value;
            }
        }

        /// <summary>
        /// Forwards to the discovery button's Click. That button is visible only while exactly one
        /// host is selected.
        /// </summary>
        public event EventHandler DiscoveryCluster
        {
            add
            {
                _buttonDiscoveryCluster.Click += value;
            }
            remove
            {
                _buttonDiscoveryCluster.Click -= value;
            }
        }

        /// <summary>
        /// Subscribers attach straight to the combo box, so they still fire when
        /// setHostTextWithoutEvent or AddHostCollection change the text. Those methods detach only
        /// the form's own handler.
        /// </summary>
        public event EventHandler HostnameChanged
        {
            add
            {
                _comboBoxHosts.TextChanged += value;
            }
            remove
            {
                _comboBoxHosts.TextChanged -= value;
            }
        }

        /// <summary>
        /// Raised only when the proxy settings dialog closes with OK.
        /// </summary>
        public event EventHandler ProxySettingsChanged;

        /// <summary>
        /// Returns empty while nothing is selected in the node combo, even if the user has typed
        /// text there; otherwise returns the displayed text.
        /// </summary>
        public string ClusterNodeName
        {
            get
            {
                if (_comboBoxClusterNodes.SelectedIndex == -1)
                    return string.Empty;
                return _comboBoxClusterNodes.Text;
            }
        }

        /// <summary>
        /// Carries the ShutdownChoices value chosen by buttonCancel_Click or by one of the
        /// restart-menu items.
        /// </summary>
        public event DataEventHandler<ShutdownChoices> CancelClicked;
        #endregion
        #region IFormView implementation
        public string SkinId { get; private set; }
        public IConnectionFormStyle Style { get; set; }

        public string HostName
        {
            get { return _comboBoxHosts.Text; }
        }

        /// <summary>
        /// The getter reparses the host text only while _isDirty is true. The flag starts true, and
        /// updateSelectedHosts or a cluster-node match clear it. Nothing in this class sets it
        /// back, so later edits reach the list through the throttled subscription. The setter keeps
        /// the caller's list instance, which this form then clears and refills in place.
        /// </summary>
        public IList<ConnectionNode> SelectedHosts
        {
            get
            {
                if (_isDirty)
                    updateSelectedHosts();
                return _selectedHosts;
            }
            set
            {
                _selectedHosts = value;
                updateHostsTextWithControls();
            }
        }

        /// <summary>
        /// The setter also records the name that the supervisor toggle restores and that
        /// textBoxPassword_Leave compares against.
        /// </summary>
        public string UserName
        {
            get { return _textBoxUserName.Text; }
            set
            {
                _textBoxUserName.Text = value;
                _currentUserName = value;
            }
        }

        /// <summary>
        /// The setter also records the password that textBoxPassword_Leave refills and that ending
        /// supervisor mode restores.
        /// </summary>
        public string Password
        {
            get { return _textBoxPassword.Text; }
            set
            {
                _textBoxPassword.Text = value; 
                _currentUserPassword = value;
            }
        }

        public bool RememberPassword
        {
            get { return _checkBoxRememberPassword.Checked; }
            set { _checkBoxRememberPassword.Checked = value; }
        }

        /// <summary>
        /// Checkbox visibility is re-evaluated only when the value actually changes.
        /// </summary>
        public bool AllowRememberPassword
        {
            get { return _allowedRememberPassword; }
            set
            {
                if (_allowedRememberPassword == value)
                    return;

                _allowedRememberPassword = value;

                updateControls();
            }
        }

        /// <summary>
        /// Switching on saves the current credentials and blanks both boxes for the supervisor's
        /// own entry; switching off puts the saved values back. A repeated set with the same value
        /// returns early, so the saved credentials are never overwritten with the supervisor's
        /// entries.
        /// </summary>
        public bool IsSupervisorConfirmation
        {
            get { return _isSupervisorConfirmation; }
            set
            {
                if (_isSupervisorConfirmation == value)
                    return;

                _isSupervisorConfirmation = value;
                if (_isSupervisorConfirmation)
                {
                    _labelUserName.Text = StringResources.ConnectionForm_LabelSupervisorNameText;
                    _currentUserName = _textBoxUserName.Text;
                    _currentUserPassword = _textBoxPassword.Text;
                    _textBoxUserName.Text = String.Empty;
                    _textBoxPassword.Text = String.Empty;
                }
                else
                {
                    _labelUserName.Text = StringResources.ConnectionForm_LabelUserNameText;
                    _textBoxUserName.Text = _currentUserName;
                    _textBoxPassword.Text = _currentUserPassword;
                }

                updateControls();
            }
        }

        public bool IsButtonConnectEnabled
        {
            get { return _buttonConnect.Enabled; }
            set { _buttonConnect.Enabled = value; }
        }

        /// <summary>
        /// The getter reads only the cancel button, while the setter enables or disables the cancel
        /// button, the restart button and the restart menu together.
        /// </summary>
        public bool IsButtonCancelEnabled
        {
            get { return _buttonCancel.Enabled; }
            set { setCancelBlockEnabled(value); }
        }

        /// <summary>
        /// Defaults to false, which makes OnFormClosing cancel every close, including IForm.Close,
        /// until a caller sets it.
        /// </summary>
        public bool CanBeClosed { get; set; }

        public string Version
        {
            get { return _labelVersion.Text; }
            set { _labelVersion.Text = value; }
        }

        /// <summary>
        /// Exposes the sorted list built by the last AddClusterNodeCollection call; each call
        /// replaces the list instance.
        /// </summary>
        public IReadOnlyList<ConnectionNode> ClusterNodes
        {
            get { return _clusterNodes; }
        }

        /// <summary>
        /// Cancel is set before the base call so that FormClosing subscribers see it and can still
        /// change it. Cleanup runs only if the close goes ahead: it disposes the throttled host
        /// subscription and unregisters the pipe handler.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (!CanBeClosed)
                e.Cancel = true;

            base.OnFormClosing(e);

            if (e.Cancel)
                return;

            _hostNameChangedSubscription?.Dispose();
            _hostNameChangedSubscription = null;

            PipeFormNotifier.Instance.RemoveMessageReceivedHandler(this);
        }

        /// <summary>
        /// Shows the text in the progress label below the password field, which stays hidden until
        /// the first call.
        /// </summary>
        public void ShowLoadingProgressText(string txt)
        {
            _labelProgressText.Text = txt;
            _labelProgressText.Visible = true;
        }

        public void HideLoadingProgressText()
        {
            _labelProgressText.Visible = false;
            _labelProgressText.Text = String.Empty;
        }

        /// <summary>
        /// The credential fields follow isEnabled alone, while the host combo, discovery button and
        /// node combo stay disabled during supervisor confirmation as well. Before they are
        /// disabled, the selection in both combos is collapsed to the start so no highlighted text
        /// remains.
        /// </summary>
        public void SetFormEnabled(bool isEnabled)
        {
            bool enableAdvanced = isEnabled && !IsSupervisorConfirmation;
            if (!enableAdvanced)
            {
                _comboBoxHosts.SelectionStart = 0;
                _comboBoxHosts.SelectionLength = 0;
                _comboBoxClusterNodes.SelectionStart = 0;
                _comboBoxClusterNodes.SelectionLength = 0;
            }

            _comboBoxHosts.Enabled = enableAdvanced;
            _textBoxUserName.Enabled = isEnabled;
            _textBoxPassword.Enabled = isEnabled;
            _checkBoxRememberPassword.Enabled = isEnabled;
            _linkLabelProxySettings.Enabled = isEnabled;

            _buttonDiscoveryCluster.Enabled = enableAdvanced;
            _comboBoxClusterNodes.Enabled = enableAdvanced;

            updateControls();
        }

        /// <summary>
        /// Replaces, rather than extends, the preferred list with a snapshot. The next
        /// AddHostCollection pins these hosts to the top.
        /// </summary>
        public void AddPreferredHosts(IEnumerable<ConnectionNode> prefHosts)
        {
            _preferredHosts = prefHosts.ToList();
        }

        /// <summary>
        /// Merges a new host list into the server combo box. Existing entries keep their order, new
        /// ones are appended, the local machine and then the preferred hosts move to the top, and
        /// the combo is rebound only if the resulting node sequence differs.
        /// </summary>
        public void AddHostCollection(IEnumerable<ConnectionNode> hosts)
        {
            if (_comboBoxHosts.IsDisposed)
                return;

            // Rebinding the data source resets the caret, so the selection is saved here and
            // restored in the finally block.
            int selectionStart = _comboBoxHosts.SelectionStart;
            int selectionLength = _comboBoxHosts.SelectionLength;

            var newHosts = hosts.OrderBy(o => o.HostName).Select(o => new ComboBoxItem(o.HostName, o)).ToList();
            var oldHosts = _comboBoxHosts.Items.OfType<ComboBoxItem>().ToArray();

            // The join walks the old items in their current order and takes the matching new item
            // for each. Items equal to no old one are appended afterwards in name order. Example:
            // old [b, a] and new {a, c} give [a, c]; b is dropped because it is no longer offered.
            var sortedHosts = new List<ComboBoxItem>(hosts.Count());
            sortedHosts.AddRange(oldHosts.Join(newHosts, 
                                               oldItem => oldItem.ToString(),
                                               newItem => newItem.ToString(),
                                               (oldItem, newItem) => newItem)); // keep old items to not clear auto-complete dropdown list (restore actions locations)
            sortedHosts.AddRange(newHosts.Except(oldHosts));
            // The entry whose name equals Environment.MachineName, ignoring case, is removed by
            // exact display text and reinserted at index 0.
            var localHost = hosts.FirstOrDefault(o => o.HostName.Equals(Environment.MachineName, StringComparison.OrdinalIgnoreCase));
            if (localHost != null)
            {
                sortedHosts.RemoveAll(o => o.ToString() == localHost.HostName);
                sortedHosts.Insert(0, new ComboBoxItem(localHost.HostName, localHost));
            }

            // Preferred hosts are visited in reverse and each is put at index 0, so they end up on
            // top in their original order, ahead of the local machine. Example: preferred [p1, p2]
            // inserts p2 first and then p1, giving [p1, p2, …].
            foreach (var item in _preferredHosts.Reverse().Select(o => new ComboBoxItem(o.HostName, o)).ToArray())
            {
                var index = sortedHosts.IndexOf(item);
                if (index == -1)
                {
                    sortedHosts.Insert(0, item);
                }
                else if (index != 0)
                {
                    var removedItem = sortedHosts[index];
                    sortedHosts.RemoveAt(index);
                    sortedHosts.Insert(0, removedItem);
                }
            }

            // If the bound list already holds an equal node sequence, the method returns without
            // rebinding, which keeps the current text, selection and dropdown untouched.
            if (_comboBoxHosts.DataSource is List<ComboBoxItem> oldSortedHosts && ConnectionNode.EqualsCollection(oldSortedHosts.Select(item => (ConnectionNode)item.Value), sortedHosts.Select(item => (ConnectionNode)item.Value)))
                return;

            _comboBoxHosts.BeginUpdate();
            try
            {
                // The previous item and text are captured before the form's own handler is
                // detached. They are reapplied after the new data source replaces the items, so
                // rebinding neither loses the user's entry nor feeds the host-change subject.
                var lastItem = _comboBoxHosts.SelectedItem as ComboBoxItem;
                var lastHost = lastItem?.ToString() ?? _comboBoxHosts.Text;
                // Looks for a selected host whose name matches the current text, ignoring case
                // under the invariant culture.
                var selectedHost = _selectedHosts.FirstOrDefault(h => compareHostname(h.HostName, lastHost));
                _comboBoxHosts.TextChanged -= comboBoxHosts_TextChanged;
                _comboBoxHosts.DataSource = sortedHosts;
                _comboBoxHosts.SelectedItem = lastItem;
                _comboBoxHosts.Text = lastHost;

                // Runs only while the user isn't typing in the box. It prefers an item with the
                // same display name; otherwise, when exactly one host is selected, it takes an
                // item sharing any endpoint with that host.
                if (!_comboBoxHosts.Focused)
                {
                    var nameItem = sortedHosts.FirstOrDefault(h => compareHostname(h.ToString(), lastHost));
                    var addrItem = selectedHost != null && _selectedHosts.Count == 1
                                   ? sortedHosts.FirstOrDefault(h => h.Value is ConnectionNode node && node.AnyEndpointMatch(selectedHost))
                                   : null;
                    if (nameItem != null || addrItem != null)
                    {
                        var item = nameItem ?? addrItem;
                        _comboBoxHosts.SelectedItem = item;
                        _comboBoxHosts.Text = item.ToString();
                    }
                }

                _comboBoxHosts.TextChanged += comboBoxHosts_TextChanged;

                // When no item could be selected, the box text is rebuilt from the selected hosts.
                if (_comboBoxHosts.SelectedItem == null)
                    updateHostsTextWithControls();
            }
            finally
            {
                // EndUpdate and the caret restore also run if binding throws.
                _comboBoxHosts.EndUpdate();
                _comboBoxHosts.SelectionStart = selectionStart;
                _comboBoxHosts.SelectionLength = selectionLength;
            }
        }

        /// <summary>
        /// Runs only while the node combo exists. It refreshes the cluster-node list and selects
        /// the requested node, or the first node when the requested one is absent.
        /// </summary>
        public void AddClusterNodeCollection(IEnumerable<ConnectionNode> nodes, string selectedNode)
        {
            if (_comboBoxClusterNodes.IsDisposed)
                return;
            try
            {
                // Service nodes sort first, because false orders before true. The rest sort by
                // cloud status descending, with null statuses last.
                _clusterNodes = nodes.OrderBy(o => !o.IsService).ThenByDescending(o => o.CloudConnectionData?.Status).ToList();

                var selectionStart = _comboBoxClusterNodes.SelectionStart;
                var selectionLength = _comboBoxClusterNodes.SelectionLength;
                _comboBoxClusterNodes.Items.Clear();
                // The combo shows names in alphabetical order, which is independent of the order
                // of _clusterNodes.
                _comboBoxClusterNodes.Items.AddRange(_clusterNodes.Select(o => o.ClusterNodeName).OrderBy(nodeName => nodeName).ToArray());
                object foundNode = null;
                if (selectedNode != string.Empty)
                    foundNode = _clusterNodes.FirstOrDefault(o => string.Equals(o.ClusterNodeName, selectedNode, StringComparison.OrdinalIgnoreCase));

                // A found node is selected by name; otherwise index 0 picks the alphabetically
                // first name. Changing the selection raises SelectedValueChanged, whose handler
                // makes that node the only selected host.
                if (foundNode != null)
                    _comboBoxClusterNodes.SelectedItem = ((ConnectionNode)foundNode).ClusterNodeName;
                else if (_clusterNodes.Any())
                    _comboBoxClusterNodes.SelectedIndex = 0;

                // The combo is shown only when it holds names and no node connects to the cloud.
                _comboBoxClusterNodes.Visible = _comboBoxClusterNodes.Items.Count > 0 && !hasCloudConnectionNodes();
                _comboBoxClusterNodes.SelectionStart = selectionStart;
                _comboBoxClusterNodes.SelectionLength = selectionLength;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// True when any node in the last supplied cluster list connects to the cloud.
        /// </summary>
        private bool hasCloudConnectionNodes() => _clusterNodes.Any(n => n.ConnectToCloud);

        /// <summary>
        /// While true, the combo is hidden and the spinner and its timer run. When false, the combo
        /// reappears only if it holds names.
        /// </summary>
        public bool ClusterDiscovering
        {
            set
            {
                _comboBoxClusterNodes.Visible = !value && _comboBoxClusterNodes.Items.Count > 0;
                _animatedWaitImage.Visible = value;
                _searchTimer.Enabled = value;
            }
        }

        public void SetCancelButtonText(string cancelTxt)
        {
            _buttonCancel.Text = cancelTxt;
        }

        /// <summary>
        /// A null control is ignored. On the first switch the main table is removed from row 1 of
        /// the outer layout and the control takes its place with the style's fonts and colours. The
        /// button captions are saved so SwitchToConnection can restore them.
        /// </summary>
        public void SwitchToChangeCredentials(Control control)
        {
            if (control == null)
                return;

            _mainTableLayout.Controls.Remove(_tempControl == null ? _mainTable : control);
            _tempControl = control;
            _mainTableLayout.Controls.Add(control, column: 0, row: 1);
            control.Font = Style.MainFont.GetFont();
            control.ForeColor = Style.ForeColor;
            var changeCredsView = control as ChangeCredentialsControl;
            if (changeCredsView != null)
                changeCredsView.RequirementsFont = Style.PasswordRequirementsFont.GetFont();
            Cursor = Cursors.Default;
            _buttonCancel.Enabled = true;
            _originalButtonConnectText = _buttonConnect.Text;
            _buttonConnect.Text = StringResources.Global_Apply;
            _originalCancelConnectText = _buttonCancel.Text;
            _buttonCancel.Text = StringResources.Global_Cancel;
            control.Focus();
        }

        /// <summary>
        /// Does nothing unless a replacement control is active. On return the connect button is
        /// left disabled, so the caller must re-enable it.
        /// </summary>
        public void SwitchToConnection()
        {
            if (_tempControl == null)
                return;

            _buttonConnect.Enabled = false;
            _buttonConnect.Text = _originalButtonConnectText;
            _buttonCancel.Text = _originalCancelConnectText;
            _mainTableLayout.Controls.Remove(_tempControl);
            _mainTableLayout.Controls.Add(_mainTable, column: 0, row: 1);
            _tempControl = null;
        }
        #endregion events

        #region private functions
        private Control _tempControl;
        private string _originalButtonConnectText;
        private string _originalCancelConnectText;

        /// <summary>
        /// The checkbox is visible only when remembering is allowed, supervisor confirmation is off
        /// and this is not the first execution.
        /// </summary>
        private void updateControls()
        {
            var configurationStorage = ServiceLocator.GetInstance<IConfigurationStorage>();
            var isShouldBeVisible = AllowRememberPassword && !IsSupervisorConfirmation && !configurationStorage.IsFirstExecution;
            _checkBoxRememberPassword.Visible = isShouldBeVisible;

        }

        /// <summary>
        /// Formats one selected host for the combo text. With several hosts, each gets "/node" when
        /// it has a cluster node name, else ":port". A lone host gets ":port" only if its name
        /// isn't a listed item and its port is positive and neither 20109 nor 443. Example: an
        /// unlisted lone "srv" on 8080 gives "srv:8080"; on 443 it gives "srv".
        /// </summary>
        string hostText(ConnectionNode node, bool multiHosts)
        {
            return node.HostName + (multiHosts ? (node.ClusterNodeName.IsNullOrEmpty() ? $":{node.Port}" : $"/{node.ClusterNodeName}")
                                               : (findNode(node.HostName) == null && !node.Port.In(20109, 443) && node.Port > 0 ? $":{node.Port}" : ""));
        }

        /// <summary>
        /// Update control text from selected hosts
        /// </summary>
        private void updateHostsTextWithControls()
        {
            // The text is rewritten only when none of the three input boxes has focus, so typing
            // is never overwritten. An empty join returns before the discovery button update.
            // Entries are joined with commas, which updateSelectedHosts splits again.
            bool multiHosts = false;
            if (!_comboBoxHosts.Focused && !_textBoxUserName.Focused && !_textBoxPassword.Focused)
            {
                multiHosts = _selectedHosts.Count > 1;
                var text = string.Join(",", _selectedHosts.Select(h => hostText(h, multiHosts)));
                if (text.IsNullOrEmpty())
                    return;

                setHostTextWithoutEvent(text);
            }

            updateClusterButtonVisibility();
        }

        /// <summary>
        /// Detaches only the form's own handler, so the node combo isn't cleared and no reparse is
        /// scheduled; public HostnameChanged subscribers still see the change.
        /// </summary>
        private void setHostTextWithoutEvent(string text)
        {
            _comboBoxHosts.TextChanged -= comboBoxHosts_TextChanged;
            _comboBoxHosts.Text = text;
            _comboBoxHosts.TextChanged += comboBoxHosts_TextChanged;
        }

        /// <summary>
        /// Looks up the "ngp-port-base" argument among the service option arguments. A missing key
        /// leaves a null value, which fails to parse; a missing value, a non-numeric value or 20111
        /// all yield 20109.
        /// </summary>
        private int getPortFromRegistryOrDefault()
        {
            var portParam = RegistryHelper.GetNTServiceOptsArguments().FirstOrDefault(a => a.Key == "ngp-port-base").Value;
            if (!int.TryParse(portParam, out int port) || port == 20111)
                port = 20109;
            return port;
        }

        /// <summary>
        /// The theme manager runs first; the style assignments that follow overwrite any values it
        /// set on the same properties. The restart menu is filled here, so this method must run
        /// only once, as it does from the constructor.
        /// </summary>
        private void applySkin()
        {
            ServiceLocator.GetInstance<IThemeManager>().Apply(this);

            updateAppearanceOfControls();
            setContextMenuRestartChoice();
            ApplyProjectStandardFont();
        }

        private void updateAppearanceOfControls()
        {
            _buttonConnect.Size = Style.ConnectButtonSize;
            _buttonConnect.BackColor = Style.ButtonBackColor;
            _buttonConnect.ForeColor = Style.ButtonForeColor;
            _buttonConnect.FlatStyle = Style.ButtonFlatStyle;

            _buttonCancel.Size = Style.CancelButtonSize;
            _buttonCancel.BackColor = Style.ButtonBackColor;
            _buttonCancel.ForeColor = Style.ButtonForeColor;
            _buttonCancel.FlatStyle = Style.ButtonFlatStyle;

            _buttonRestartChoice.Size = Style.RestartChoiceButtonSize;
            _buttonRestartChoice.Image = ServiceLocator.GetInstance<IResourceManager>().GetResource(Style.RestartChoiceButtonBitmap);
            _buttonRestartChoice.BackColor = Style.ButtonBackColor;
            _buttonRestartChoice.ForeColor = Style.ButtonForeColor;
            _buttonRestartChoice.FlatStyle = Style.ButtonFlatStyle;

            _buttonDiscoveryCluster.BackColor = Style.ButtonBackColor;
            _buttonDiscoveryCluster.ForeColor = Style.ButtonForeColor;
            _buttonDiscoveryCluster.FlatStyle = Style.ButtonFlatStyle;

            // Flat buttons get a one-pixel border in their own back colour.
            if (Style.ButtonFlatStyle == FlatStyle.Flat)
            {
                _buttonConnect.FlatAppearance.BorderSize = 1;
                _buttonConnect.FlatAppearance.BorderColor = Style.ButtonBackColor; 

                _buttonCancel.FlatAppearance.BorderSize = 1;
                _buttonCancel.FlatAppearance.BorderColor = Style.ButtonBackColor; 

                _buttonRestartChoice.FlatAppearance.BorderSize = 1;
                _buttonRestartChoice.FlatAppearance.BorderColor = Style.ButtonBackColor; 

                _buttonDiscoveryCluster.FlatAppearance.BorderSize = 1;
                _buttonDiscoveryCluster.FlatAppearance.BorderColor = Style.ButtonBackColor; 
            }

            // The form is sized to the background bitmap, and its Region is cut to the bitmap's
            // non-transparent pixels, which gives the borderless window its shape.
            BackgroundImage = _overrideBackground ?? OemResources.ConfiguratorLoginWindow;
            BackgroundImageLayout = ImageLayout.Stretch;
            Size = BackgroundImage.Size;

            Region = BitmapOnConersVisiblePatternCreator.GetNotTransparentBitmapPartAsRegion((Bitmap) BackgroundImage, Color.Transparent);

            _labelHost.ForeColor = Style.ForeColor;
            _labelPassword.ForeColor = Style.ForeColor;
            _labelUserName.ForeColor = Style.ForeColor;
            _labelProgressText.ForeColor = Style.ForeColor;
            _labelVersion.ForeColor = Style.ForeColor;
            _labelHintLogin.ForeColor = Style.ForeColor;
            _labelHintPassword.ForeColor = Style.ForeColor;
            _checkBoxRememberPassword.ForeColor = Style.ForeColor;
        }

        /// <summary>
        /// The password box uses its own font from the style; the hint labels and the checkbox
        /// share the hint font.
        /// </summary>
        private void ApplyProjectStandardFont()
        {
            var mainFont = Style.MainFont.GetFont();
            var hintFont = Style.HintFont.GetFont();
            _labelVersion.Font = mainFont;
            _comboBoxClusterNodes.Font = mainFont;
            _buttonDiscoveryCluster.Font = mainFont;
            _buttonConnect.Font = mainFont;
            _buttonCancel.Font = mainFont;
            _labelHost.Font = mainFont;
            _textBoxUserName.Font = mainFont;
            _labelUserName.Font = mainFont;
            _labelPassword.Font = mainFont;
            _buttonRestartChoice.Font = mainFont;
            _labelProgressText.Font = mainFont;
            _comboBoxHosts.Font = mainFont;
            _textBoxPassword.Font = Style.PasswordFont.GetFont();
            _labelHintPassword.Font = hintFont;
            _labelHintLogin.Font = hintFont;
            _checkBoxRememberPassword.Font = hintFont;
        }

        /// <summary>
        /// The menu is as wide as the restart and cancel buttons together. Its items are fixed to
        /// that width and take the menu's colours. Items are appended, so a second call would add
        /// duplicates.
        /// </summary>
        private void setContextMenuRestartChoice()
        {
            _contextMenuRestartChoice.BackColor = _buttonRestartChoice.BackColor;
            _contextMenuRestartChoice.ForeColor = _buttonRestartChoice.ForeColor;
            _contextMenuRestartChoice.Width = _buttonRestartChoice.Width + _buttonCancel.Width;

            var menuItemShutdown = new ToolStripMenuItem(StringResources.ConnectionForm_Shutdown);
            menuItemShutdown.Click += contextMenuRestartChoice_Shutdown;
            _contextMenuRestartChoice.Items.Add(menuItemShutdown);

            var menuItemLogoff = new ToolStripMenuItem(StringResources.ConnectionForm_Logoff);
            menuItemLogoff.Click += contextMenuRestartChoice_Logoff;
            _contextMenuRestartChoice.Items.Add(menuItemLogoff);

            foreach (ToolStripItem item in _contextMenuRestartChoice.Items)
            {
                item.AutoSize = false;
                item.Width = _contextMenuRestartChoice.Width;
                item.BackColor = _contextMenuRestartChoice.BackColor;
                item.ForeColor = _contextMenuRestartChoice.ForeColor;
            }
        }

        /// <summary>
        /// Raises FormShown, then creates the throttled subscription once; the ??= keeps it across
        /// repeated Shown events. A burst of host text changes within 300 ms collapses to a single
        /// reparse on the main scheduler.
        /// </summary>
        private void connectionForm_Shown(object sender, EventArgs e)
        {
            CallHelper.Call(FormShown, this);

            _hostNameChangedSubscription ??= _onHostNameChanged.Throttle(TimeSpan.FromMilliseconds(300), CallHelper.MainScheduler).Subscribe(_ =>
            {
                updateSelectedHosts();
            });

            // Focus goes to the first empty field, or to the connect button when both fields are
            // filled.
            if (_textBoxUserName.Text.Length == 0)
                _textBoxUserName.Focus();
            else if (_textBoxPassword.Text.Length == 0)
                _textBoxPassword.Focus();
            else
                _buttonConnect.Focus();

            var connectionCmdOptions = ServiceLocator.GetInstance<IApplicationEnvironment>().ConnectionCmdOptions;
            // When both login and password come from the command line, they fill the boxes and the
            // password is selected. A server value sets the host text, which raises TextChanged
            // and feeds the subject.
            if (connectionCmdOptions.Login != null && connectionCmdOptions.Password != null)
            {
                _textBoxUserName.Text = connectionCmdOptions.Login;
                _textBoxPassword.Text = connectionCmdOptions.Password;
                _textBoxPassword.SelectionLength = _textBoxPassword.TextLength;
                if (connectionCmdOptions.Server != null)
                {
                    _comboBoxHosts.Text = connectionCmdOptions.Server;
                }

                // _firstTimeStarted is static and set after the first pass, so the automatic
                // connect happens only on the first Shown in the process, across all instances.
                if (!_firstTimeStarted)
                    _buttonConnect.PerformClick();
            }
            _firstTimeStarted = true;
        }

        /// <summary>
        /// Hides the menu before reporting the choice.
        /// </summary>
        private void contextMenuRestartChoice_Shutdown(object sender, EventArgs e)
        {
            _contextMenuRestartChoice.Hide();
            onCancelClick(ShutdownChoices.Shutdown);
        }

        private void contextMenuRestartChoice_Logoff(object sender, EventArgs e)
        {
            _contextMenuRestartChoice.Hide();
            onCancelClick(ShutdownChoices.Logoff);
        }

        /// <summary>
        /// Opens the menu directly beneath the cancel button's left edge.
        /// </summary>
        private void buttonRestartChoice_Click(object sender, EventArgs e)
        {
            _contextMenuRestartChoice.Show(_buttonCancel, new Point(0, _buttonCancel.Height));
        }

        /// <summary>
        /// In change-credentials mode, the cancel button returns to the connection view and reports
        /// Shutdown. Otherwise it reports Exit when running as the shell, and None when not.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            if (_tempControl != null)
            {
                SwitchToConnection();
                onCancelClick(ShutdownChoices.Shutdown);
            }
            else
            {
                var choice = ShellManager.IsStartedAsShell ? ShutdownChoices.Exit : ShutdownChoices.None;
                onCancelClick(choice);
            }
        }

        private void onCancelClick(ShutdownChoices choice)
        {
            CallHelper.Call(CancelClicked, this, choice);
        }

        private void setCancelBlockEnabled(bool value)
        {
            _buttonCancel.Enabled = value;
            _buttonRestartChoice.Enabled = value;
            _contextMenuRestartChoice.Enabled = value;
        }

        /// <summary>
        /// When the text matches a known node name, ignoring case, that node becomes the only
        /// selected host and the list counts as current. Unmatched text leaves the selection
        /// unchanged.
        /// </summary>
        private void comboBoxClusterNodes_TextChanged(object sender, EventArgs e)
        {
            var item = _clusterNodes.FirstOrDefault(o => string.Equals(o.ClusterNodeName, _comboBoxClusterNodes.Text, StringComparison.OrdinalIgnoreCase));
            if(item != null)
            {
                _selectedHosts.Clear();
                _selectedHosts.Add(item);
                _isDirty = false;
            }
        }

        /// <summary>
        /// Any key press closes the node dropdown.
        /// </summary>
        private void comboBoxClusterNodes_KeyPress(object o, EventArgs e)
        {
            _comboBoxClusterNodes.DroppedDown = false;
        }

        /// <summary>
        /// Any host text change clears and hides the node list, then feeds the subject; parsing
        /// waits for the 300 ms throttle.
        /// </summary>
        private void comboBoxHosts_TextChanged(object sender, EventArgs e)
        {
            _comboBoxClusterNodes.Items.Clear();
            _comboBoxClusterNodes.Visible = false;
            _onHostNameChanged.OnNext(System.Reactive.Unit.Default);
        }

        /// <summary>
        /// Passed to ConnectionNode as a resolver. It runs discovery against the cluster address
        /// and returns the endpoints of the node whose name matches exactly, case-sensitively, or
        /// throws when none does.
        /// </summary>
        private static string resolveClusterNodeUrl(string nodeName, string clusterAddress)
        {
            var addresses = ClusterNgpNodeDiscovery.Discover(clusterAddress).FirstOrDefault(o => o.ClusterNodeName == nodeName) ?? throw new ApplicationException("Can't observe node " + nodeName);
            return addresses.Endpoints;
        }

        /// <summary>
        /// The link colour used while the pointer is away; the colour below is used on hover and as
        /// the active colour.
        /// </summary>
        private readonly Color _proxySettingsNoFocus = Color.FromArgb(0, 131, 220);
        private readonly Color _proxySettingsFocus = Color.FromArgb(0, 238, 255);

        private void linkLabelProxySettings_MouseEnter(object sender, EventArgs e)
        {
            _linkLabelProxySettings.LinkColor = _proxySettingsFocus;
        }

        private void linkLabelProxySettings_MouseLeave(object sender, EventArgs e)
        {
            _linkLabelProxySettings.LinkColor = _proxySettingsNoFocus;
        }

        /// <summary>
        /// The dialog is modal and owned by this form; anything other than OK raises nothing.
        /// </summary>
        private void linkLabelProxySettings_Click(object sender, EventArgs e)
        {
            var dlg = new ProxyServerSettingsDialog(this);
            var result = dlg.ShowDialog();

            if (result == DialogResult.OK)
                CallHelper.Call(ProxySettingsChanged, this);
        }

        /// <summary>
        /// Rebuilds the selected hosts from comma-separated entries in one of three forms: an
        /// absolute URI that CloudConnectionHelper accepts; "host/node", resolved through cluster
        /// discovery; or "host[:port]". Example: "srvA:9000,srvB/n1" yields srvA on 9000 and node
        /// n1 of cluster srvB. Empty text still yields one entry with an empty name, because Split
        /// returns one empty string.
        /// </summary>
        private void updateSelectedHosts()
        {
            _selectedHosts.Clear();
            foreach (var text in _comboBoxHosts.Text.Split(','))
            {
                ConnectionNode host;
                if (CloudConnectionHelper.TryGetAbsoluteUri(text, out string name, out int uriPort))
                {
                    host = new ConnectionNode(name, string.Empty, uriPort, string.Empty);
                }
                else 
                {
                    var hps = text.Split('/');
                    if (hps.Length == 2) // <host/cluster-node> use hostname from cluster discovery if cluster node name exists
                    {
                        var clusterAddress = hps[0].Trim();
                        var nodeName = hps[1].Trim();
                        host = new ConnectionNode(clusterAddress, nodeName, resolveClusterNodeUrl);
                    }
                    else
                    {
                        var port = 0;
                        // The host is the part before the first colon and the port the part after
                        // the last one; a non-numeric port leaves 0.
                        hps = text.Split(':');
                        var hostname = hps[0].Trim();
                        if (hps.Length > 1)
                            int.TryParse(hps.Last(), out port);

                        // A listed host is reused unless an explicit positive port differs from
                        // its port. Otherwise a new node is built with the given port, or with the
                        // registry default when no port was given.
                        host = findNode(hostname);
                        if (host == null || (port > 0 && host.Port != port))
                            host = new ConnectionNode(hostname, string.Empty, port > 0 ? port : getPortFromRegistryOrDefault(), string.Empty);
                    }
                }

                _selectedHosts.Add(host);
            }

            updateClusterButtonVisibility();
            _isDirty = false;
        }

        /// <summary>
        /// Matches item display text ignoring case and returns the node stored in that item, or
        /// null.
        /// </summary>
        private ConnectionNode findNode(string hostName)
        {
            var item = _comboBoxHosts.Items.Cast<ComboBoxItem>().FirstOrDefault(o => string.Equals(o.ToString(), hostName, StringComparison.OrdinalIgnoreCase));
            return item?.Value as ConnectionNode;
        }

        /// <summary>
        /// The discovery button is shown only for exactly one selected host.
        /// </summary>
        private void updateClusterButtonVisibility()
        {
            _buttonDiscoveryCluster.Visible = _selectedHosts.Count == 1;
        }

        /// <summary>
        /// Messages accepted by ClientLogLevelSync are consumed there. Any other message is treated
        /// as another instance starting: it is logged with this process id and this form is brought
        /// to the top.
        /// </summary>
        private void listenStartupNextInstancePipe()
        {
            PipeFormNotifier.Instance.AddMessageReceivedHandler(this, msg =>
            {
                if (ClientLogLevelSync.TryApplyPipeMessage(msg))
                    return;
                Log.Info("Another application instance is starting. " + 
                         "This instance will remain running instead. " +
                         $"Current process Id: {System.Diagnostics.Process.GetCurrentProcess().Id}");
                this.ActivateFormOnTheTop();
            });
        }
        #endregion private functions

        #region IForm implementation
        /// <summary>
        /// Routes through Close, so the CanBeClosed check in OnFormClosing still applies.
        /// </summary>
        void IForm.Close()
        {
            Close();
        }

        void IForm.Hide()
        {
            Hide();
        }
        #endregion IForm implementation
        #region IConnectionForm implementation
        FormStartPosition IConnectionForm.StartPosition
        {
            get { return StartPosition; }
            set { StartPosition = value; }
        }

        Point IConnectionForm.Location 
        { 
            get { return Location; }
            set { Location = value; }
        }

        Size IConnectionForm.Size 
        { 
            get { return Size; }
            set { Size = value; }
        }

        event FormClosedEventHandler IConnectionForm.FormClosed
        {
            add { FormClosed += value; }
            remove { FormClosed -= value; }
        }
        #endregion IConnectionForm implementation

        /// <summary>
        /// In external setup, calls after the first are ignored even if the form has since been
        /// hidden.
        /// </summary>
        public void ShowForm()
        {
            if (_isExternalSetup && _isShown)
                return;
            
            Show();
            _isShown = true;
        }

        /// <summary>
        /// Reuses the password box for a confirmation code: it is emptied, enabled and shows plain
        /// text, and connect and cancel are re-enabled.
        /// </summary>
        public void PrepareFor2FA()
        {
            _labelPassword.Text = StringResources.ConnectionForm_LabelConfirmationCodeText;
            _textBoxPassword.Text = "";
            _textBoxPassword.Enabled = true;
            _textBoxPassword.UseSystemPasswordChar = false;
            _buttonConnect.Enabled = true;
            _buttonCancel.Enabled = true;
            SetCancelButtonText(StringResources.Global_Cancel);
        }

        /// <summary>
        /// Restores the password label and masking and empties the box; the cancel caption becomes
        /// Close. Enabled states are not changed here.
        /// </summary>
        public void Reset2FAState()
        {
            _labelPassword.Text = StringResources.ConnectionForm_LabelPasswordText;
            _textBoxPassword.Text = "";
            _textBoxPassword.UseSystemPasswordChar = true;
            SetCancelButtonText(StringResources.Global_Close);
        }

        public void UpdateBounds(Rectangle bounds)
        {
            Bounds = bounds;
        }

        /// <summary>
        /// Matches on QualifiedNodeName ignoring case. A missing host (index -1) or one already
        /// first (index 0) changes nothing. Each access goes through the SelectedHosts getter,
        /// which may reparse first.
        /// </summary>
        public void MoveHostToFirstIndex(string hostName)
        {
            var connectionNode = SelectedHosts.FirstOrDefault(o => o.QualifiedNodeName.Equals(hostName, StringComparison.OrdinalIgnoreCase));
            var index = SelectedHosts.IndexOf(connectionNode);
            if (index <= 0) 
                return;

            SelectedHosts.RemoveAt(index);
            SelectedHosts.Insert(0, connectionNode);
            updateHostsTextWithControls();
        }

        public void MaskPasswordInput()
        {
            _textBoxPassword.MaskInputLetters();
        }

        public void ClearPasswordControl()
        {
            _textBoxPassword.Clear();
        }

        public bool ShowPasswordLettersButton
        {
            get { return _textBoxPassword.ShowLettersButtonVisible; }
            set { _textBoxPassword.ShowLettersButtonVisible = value; }
        }

        /// <summary>
        /// The letters button is hidden only after textBoxPassword_Leave has refilled the
        /// remembered password. Entering the box then wipes that text and shows the button again,
        /// so the refilled password is never revealed through it.
        /// </summary>
        private void textBoxPassword_Enter(object sender, EventArgs e)
        {
            if (!_textBoxPassword.ShowLettersButtonVisible && _textBoxPassword.Text.Length > 0)
            {
                _textBoxPassword.Text = string.Empty;
                _textBoxPassword.ShowLettersButtonVisible = true;
            }
        }

        /// <summary>
        /// Refills the remembered password when the box is left empty, but only outside supervisor
        /// mode, in masked mode, with the user name unchanged since it was last set, with a
        /// non-empty stored password and with remember checked; the letters button is hidden for
        /// the refilled text.
        /// </summary>
        private void textBoxPassword_Leave(object sender, EventArgs e)
        {
            if (!_isSupervisorConfirmation &&
                _textBoxPassword.UseSystemPasswordChar && 
                _currentUserName.Equals(_textBoxUserName.Text) && 
                _textBoxPassword.Text.Length == 0 &&
                _currentUserPassword?.Length > 0 &&
                RememberPassword)
            {
                _textBoxPassword.ShowLettersButtonVisible = false;
                _textBoxPassword.Text = _currentUserPassword;
            }
        }

        /// <summary>
        /// Host names compare case-insensitively under the invariant culture.
        /// </summary>
        private bool compareHostname(string first, string second)
        {
            return string.Equals(first, second, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Disposing components also releases the search timer and the restart context menu.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Builds the control tree: an outer three-row table holding the version label, the main
        /// input table and the button panel, whose middle row SwitchToChangeCredentials swaps out.
        /// The main table is three columns by eight rows, and setupControls may move the checkbox
        /// within it.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._linkLabelProxySettings = new System.Windows.Forms.LinkLabel();
            this._buttonConnect = new ThemeableButton();
            this._buttonCancel = new ThemeableButton();
            this._labelHost = new System.Windows.Forms.Label();
            this._textBoxUserName = new System.Windows.Forms.TextBox();
            this._labelUserName = new System.Windows.Forms.Label();
            this._textBoxPassword = new SmartTextBox();
            this._labelPassword = new System.Windows.Forms.Label();
            this._labelHintPassword = new System.Windows.Forms.Label();
            this._buttonPanel = new System.Windows.Forms.Panel();
            this._buttonRestartChoice = new ThemeableButton();
            this._buttonDiscoveryCluster = new ThemeableButton();
            this._contextMenuRestartChoice = new System.Windows.Forms.ContextMenuStrip(this.components);
            this._labelVersion = new System.Windows.Forms.Label();
            this._labelProgressText = new System.Windows.Forms.Label();
            this._labelHintLogin = new System.Windows.Forms.Label();
            this._comboBoxHosts = new EasyCompletionComboBox();
            this._comboBoxClusterNodes = new EasyCompletionComboBox();
            this._mainTable = new NonFlickerTableLayoutPanel();
            this._clusterPanel = new System.Windows.Forms.Panel();
            this._animatedWaitImage = new AnimatedImageBox();
            this._checkBoxRememberPassword = new System.Windows.Forms.CheckBox();
            this._mainTableLayout = new NonFlickerTableLayoutPanel();
            this._buttonPanel.SuspendLayout();
            this._mainTable.SuspendLayout();
            this._clusterPanel.SuspendLayout();
            this._mainTableLayout.SuspendLayout();
            this.SuspendLayout();
            // 
            // _linkLabelProxySettings
            // 
            this._linkLabelProxySettings.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this._linkLabelProxySettings.AutoSize = true;
            this._linkLabelProxySettings.BackColor = System.Drawing.Color.Transparent;
            this._linkLabelProxySettings.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this._linkLabelProxySettings.Location = new System.Drawing.Point(364, 8);
            this._linkLabelProxySettings.Margin = new System.Windows.Forms.Padding(0, 0, 0, 2);
            this._linkLabelProxySettings.Name = "_linkLabelProxySettings";
            this._linkLabelProxySettings.Size = new System.Drawing.Size(98, 16);
            this._linkLabelProxySettings.TabIndex = 2;
            this._linkLabelProxySettings.TabStop = true;
            this._linkLabelProxySettings.Text = "[Proxy settings]";
            this._linkLabelProxySettings.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _buttonConnect
            // 
            this._buttonConnect.Dock = System.Windows.Forms.DockStyle.Left;
            this._buttonConnect.Location = new System.Drawing.Point(0, 0);
            this._buttonConnect.Name = "_buttonConnect";
            this._buttonConnect.Size = new System.Drawing.Size(127, 29);
            this._buttonConnect.TabIndex = 7;
            this._buttonConnect.Text = "(&Connect)";
            this._buttonConnect.UseVisualStyleBackColor = true;
            // 
            // _buttonCancel
            // 
            this._buttonCancel.AllowDrop = true;
            this._buttonCancel.Location = new System.Drawing.Point(205, 0);
            this._buttonCancel.Name = "_buttonCancel";
            this._buttonCancel.Size = new System.Drawing.Size(127, 29);
            this._buttonCancel.TabIndex = 8;
            this._buttonCancel.Text = "(C&ancel)";
            this._buttonCancel.UseVisualStyleBackColor = true;
            this._buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // _labelHost
            // 
            this._labelHost.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this._labelHost.BackColor = System.Drawing.Color.Transparent;
            this._labelHost.ForeColor = System.Drawing.Color.Black;
            this._labelHost.Location = new System.Drawing.Point(10, 26);
            this._labelHost.Margin = new System.Windows.Forms.Padding(0, 0, 5, 0);
            this._labelHost.Name = "_labelHost";
            this._labelHost.MinimumSize = new System.Drawing.Size(207, 25);
            this._labelHost.AutoSize = true;
            this._labelHost.TabIndex = 3;
            this._labelHost.Text = "(&Server:)";
            this._labelHost.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _textBoxUserName
            // 
            this._textBoxUserName.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._textBoxUserName.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this._textBoxUserName.ForeColor = System.Drawing.Color.Black;
            this._textBoxUserName.Location = new System.Drawing.Point(222, 74);
            this._textBoxUserName.Margin = new System.Windows.Forms.Padding(0);
            this._textBoxUserName.Name = "_textBoxUserName";
            this._textBoxUserName.Size = new System.Drawing.Size(240, 22);
            this._textBoxUserName.TabIndex = 5;
            // 
            // _labelUserName
            // 
            this._labelUserName.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this._labelUserName.BackColor = System.Drawing.Color.Transparent;
            this._labelUserName.ForeColor = System.Drawing.Color.Black;
            this._labelUserName.Location = new System.Drawing.Point(12, 74);
            this._labelUserName.Name = "_labelUserName";
            this._labelUserName.Padding = new System.Windows.Forms.Padding(0, 0, 5, 0);
            this._labelUserName.Size = new System.Drawing.Size(207, 23);
            this._labelUserName.TabIndex = 5;
            this._labelUserName.Text = "(&User Name:)";
            this._labelUserName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _textBoxPassword
            // 
            this._textBoxPassword.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._textBoxPassword.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this._textBoxPassword.ForeColor = System.Drawing.Color.Black;
            this._textBoxPassword.Location = new System.Drawing.Point(222, 122);
            this._textBoxPassword.Margin = new System.Windows.Forms.Padding(0);
            this._textBoxPassword.Name = "_textBoxPassword";
            this._textBoxPassword.ShowLettersButtonVisible = true;
            this._textBoxPassword.Size = new System.Drawing.Size(240, 22);
            this._textBoxPassword.TabIndex = 6;
            this._textBoxPassword.IsPasswordMode = true;
            this._textBoxPassword.Enter += new System.EventHandler(this.textBoxPassword_Enter);
            this._textBoxPassword.Leave += new System.EventHandler(this.textBoxPassword_Leave);
            // 
            // _labelPassword
            // 
            this._labelPassword.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this._labelPassword.BackColor = System.Drawing.Color.Transparent;
            this._labelPassword.ForeColor = System.Drawing.Color.Black;
            this._labelPassword.Location = new System.Drawing.Point(12, 122);
            this._labelPassword.Name = "_labelPassword";
            this._labelPassword.Padding = new System.Windows.Forms.Padding(0, 0, 5, 0);
            this._labelPassword.Size = new System.Drawing.Size(207, 23);
            this._labelPassword.TabIndex = 13;
            this._labelPassword.Text = "(&Password:)";
            this._labelPassword.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _labelHintPassword
            // 
            this._labelHintPassword.BackColor = System.Drawing.Color.Transparent;
            this._labelHintPassword.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelHintPassword.ForeColor = System.Drawing.Color.Black;
            this._labelHintPassword.Location = new System.Drawing.Point(222, 150);
            this._labelHintPassword.Margin = new System.Windows.Forms.Padding(0);
            this._labelHintPassword.Name = "_labelHintPassword";
            this._labelHintPassword.Size = new System.Drawing.Size(240, 20);
            this._labelHintPassword.TabIndex = 14;
            this._labelHintPassword.Text = "Default password: root\r\n";
            this._labelHintPassword.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _buttonPanel
            // 
            this._buttonPanel.BackColor = System.Drawing.Color.Transparent;
            this._buttonPanel.Controls.Add(this._buttonRestartChoice);
            this._buttonPanel.Controls.Add(this._buttonCancel);
            this._buttonPanel.Controls.Add(this._buttonConnect);
            this._buttonPanel.Location = new System.Drawing.Point(147, 350);
            this._buttonPanel.Margin = new System.Windows.Forms.Padding(147, 10, 0, 0);
            this._buttonPanel.Name = "_buttonPanel";
            this._buttonPanel.Size = new System.Drawing.Size(358, 29);
            this._buttonPanel.TabIndex = 0;
            // 
            // _buttonRestartChoice
            // 
            this._buttonRestartChoice.Dock = System.Windows.Forms.DockStyle.Right;
            this._buttonRestartChoice.Location = new System.Drawing.Point(331, 0);
            this._buttonRestartChoice.Name = "_buttonRestartChoice";
            this._buttonRestartChoice.Size = new System.Drawing.Size(27, 29);
            this._buttonRestartChoice.TabIndex = 9;
            this._buttonRestartChoice.UseVisualStyleBackColor = true;
            this._buttonRestartChoice.Click += new System.EventHandler(this.buttonRestartChoice_Click);
            // 
            // _buttonDiscoveryCluster
            // 
            this._buttonDiscoveryCluster.Location = new System.Drawing.Point(0, -1);
            this._buttonDiscoveryCluster.Name = "_buttonDiscoveryCluster";
            this._buttonDiscoveryCluster.Size = new System.Drawing.Size(35, 27);
            this._buttonDiscoveryCluster.TabIndex = 3;
            this._buttonDiscoveryCluster.UseVisualStyleBackColor = true;
            // 
            // _contextMenuRestartChoice
            // 
            this._contextMenuRestartChoice.ImageScalingSize = new System.Drawing.Size(20, 20);
            this._contextMenuRestartChoice.Margin = new System.Windows.Forms.Padding(3);
            this._contextMenuRestartChoice.MaximumSize = new System.Drawing.Size(152, 0);
            this._contextMenuRestartChoice.MinimumSize = new System.Drawing.Size(152, 0);
            this._contextMenuRestartChoice.Name = "_contextMenuRestartChoice";
            this._contextMenuRestartChoice.ShowImageMargin = false;
            this._contextMenuRestartChoice.Size = new System.Drawing.Size(152, 4);
            // 
            // _labelVersion
            // 
            this._labelVersion.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this._labelVersion.BackColor = System.Drawing.Color.Transparent;
            this._labelVersion.ForeColor = System.Drawing.Color.Black;
            this._labelVersion.Location = new System.Drawing.Point(465, 0);
            this._labelVersion.Name = "_labelVersion";
            this._labelVersion.Padding = new System.Windows.Forms.Padding(0, 38, 15, 0);
            this._labelVersion.Size = new System.Drawing.Size(132, 112);
            this._labelVersion.TabIndex = 0;
            this._labelVersion.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // _labelProgressText
            // 
            this._labelProgressText.BackColor = System.Drawing.Color.Transparent;
            this._mainTable.SetColumnSpan(this._labelProgressText, 2);
            this._labelProgressText.ForeColor = System.Drawing.Color.Black;
            this._labelProgressText.Location = new System.Drawing.Point(225, 170);
            this._labelProgressText.Name = "_labelProgressText";
            this._labelProgressText.Size = new System.Drawing.Size(355, 55);
            this._labelProgressText.TabIndex = 1;
            this._labelProgressText.Text = "_labelProgressText";
            this._labelProgressText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._labelProgressText.Visible = false;
            // 
            // _labelHintLogin
            // 
            this._labelHintLogin.BackColor = System.Drawing.Color.Transparent;
            this._labelHintLogin.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelHintLogin.ForeColor = System.Drawing.Color.Black;
            this._labelHintLogin.Location = new System.Drawing.Point(222, 102);
            this._labelHintLogin.Margin = new System.Windows.Forms.Padding(0);
            this._labelHintLogin.Name = "_labelHintLogin";
            this._labelHintLogin.Size = new System.Drawing.Size(240, 20);
            this._labelHintLogin.TabIndex = 12;
            this._labelHintLogin.Text = "Default user name: root";
            this._labelHintLogin.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _comboBoxHosts
            // 
            this._comboBoxHosts.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._comboBoxHosts.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this._comboBoxHosts.ForeColor = System.Drawing.Color.Black;
            this._comboBoxHosts.IntegralHeight = false;
            this._comboBoxHosts.Location = new System.Drawing.Point(222, 26);
            this._comboBoxHosts.Margin = new System.Windows.Forms.Padding(0);
            this._comboBoxHosts.MaxDropDownItems = 15;
            this._comboBoxHosts.Name = "_comboBoxHosts";
            this._comboBoxHosts.Size = new System.Drawing.Size(240, 24);
            this._comboBoxHosts.TabIndex = 1;
            this._comboBoxHosts.Text = "LOCALHOST";
            // 
            // _comboBoxClusterNodes
            // 
            this._comboBoxClusterNodes.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this._comboBoxClusterNodes.DropDownWidth = 300;
            this._comboBoxClusterNodes.ForeColor = System.Drawing.Color.Black;
            this._comboBoxClusterNodes.Location = new System.Drawing.Point(38, 0);
            this._comboBoxClusterNodes.Name = "_comboBoxClusterNodes";
            this._comboBoxClusterNodes.Size = new System.Drawing.Size(90, 24);
            this._comboBoxClusterNodes.TabIndex = 4;
            this._comboBoxClusterNodes.Visible = false;
            // 
            // _mainTable
            // 
            this._mainTable.BackColor = System.Drawing.Color.Transparent;
            this._mainTable.ColumnCount = 3;
            this._mainTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 37F));
            this._mainTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 40F));
            this._mainTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 23F));
            this._mainTable.Controls.Add(this._linkLabelProxySettings, 1, 0);
            this._mainTable.Controls.Add(this._labelHost, 0, 1);
            this._mainTable.Controls.Add(this._comboBoxHosts, 1, 1);
            this._mainTable.Controls.Add(this._clusterPanel, 2, 1);
            this._mainTable.Controls.Add(this._labelUserName, 0, 3);
            this._mainTable.Controls.Add(this._textBoxUserName, 1, 3);
            this._mainTable.Controls.Add(this._labelHintLogin, 1, 4);
            this._mainTable.Controls.Add(this._labelPassword, 0, 5);
            this._mainTable.Controls.Add(this._textBoxPassword, 1, 5);
            this._mainTable.Controls.Add(this._labelHintPassword, 1, 6);
            this._mainTable.Controls.Add(this._checkBoxRememberPassword, 2, 6);
            this._mainTable.Controls.Add(this._labelProgressText, 1, 7);
            this._mainTable.Dock = System.Windows.Forms.DockStyle.Fill;
            this._mainTable.Location = new System.Drawing.Point(0, 112);
            this._mainTable.Margin = new System.Windows.Forms.Padding(0);
            this._mainTable.Name = "_mainTable";
            this._mainTable.RowCount = 8;
            this._mainTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 11.81176F));
            this._mainTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 12.346355F));
            this._mainTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 8.818825F));
            this._mainTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 12.34635F));
            this._mainTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 8.818825F));
            this._mainTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 12F));
            this._mainTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 8.818825F));
            this._mainTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 24.69271F));
            this._mainTable.Size = new System.Drawing.Size(600, 228);
            this._mainTable.TabIndex = 2;
            // 
            // _clusterPanel
            // 
            this._clusterPanel.Controls.Add(this._animatedWaitImage);
            this._clusterPanel.Controls.Add(this._buttonDiscoveryCluster);
            this._clusterPanel.Controls.Add(this._comboBoxClusterNodes);
            this._clusterPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._clusterPanel.Location = new System.Drawing.Point(465, 26);
            this._clusterPanel.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this._clusterPanel.Name = "_clusterPanel";
            this._clusterPanel.Size = new System.Drawing.Size(135, 48);
            this._clusterPanel.TabIndex = 4;
            // 
            // _animatedWaitImage
            // 
            this._animatedWaitImage.BackColor = System.Drawing.Color.Transparent;
            this._animatedWaitImage.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this._animatedWaitImage.FolderName = null;
            this._animatedWaitImage.Location = new System.Drawing.Point(40, 1);
            this._animatedWaitImage.Name = "_animatedWaitImage";
            this._animatedWaitImage.Size = new System.Drawing.Size(29, 29);
            this._animatedWaitImage.Stop = false;
            this._animatedWaitImage.TabIndex = 0;
            this._animatedWaitImage.Visible = false;
            // 
            // _checkBoxRememberPassword
            // 
            this._checkBoxRememberPassword.AutoSize = true;
            this._checkBoxRememberPassword.Location = new System.Drawing.Point(465, 153);
            this._checkBoxRememberPassword.Name = "_checkBoxRememberPassword";
            this._checkBoxRememberPassword.Size = new System.Drawing.Size(132, 14);
            this._checkBoxRememberPassword.TabIndex = 15;
            this._checkBoxRememberPassword.Text = "Remember password";
            this._checkBoxRememberPassword.UseVisualStyleBackColor = true;
            // 
            // _mainTableLayout
            // 
            this._mainTableLayout.BackColor = System.Drawing.Color.Transparent;
            this._mainTableLayout.ColumnCount = 1;
            this._mainTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._mainTableLayout.Controls.Add(this._labelVersion, 0, 0);
            this._mainTableLayout.Controls.Add(this._buttonPanel, 0, 2);
            this._mainTableLayout.Controls.Add(this._mainTable, 0, 1);
            this._mainTableLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this._mainTableLayout.Location = new System.Drawing.Point(0, 0);
            this._mainTableLayout.Margin = new System.Windows.Forms.Padding(0);
            this._mainTableLayout.Name = "_mainTableLayout";
            this._mainTableLayout.RowCount = 3;
            this._mainTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 28F));
            this._mainTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 57F));
            this._mainTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 15F));
            this._mainTableLayout.Size = new System.Drawing.Size(600, 400);
            this._mainTableLayout.TabIndex = 3;
            // 
            // ConnectionForm
            // 
            this.AcceptButton = this._buttonConnect;
            this.ClientSize = new System.Drawing.Size(600, 400);
            this.Controls.Add(this._mainTableLayout);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "ConnectionForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "(ConnectionForm)";
            this.Shown += new System.EventHandler(this.connectionForm_Shown);
            this._buttonPanel.ResumeLayout(false);
            this._mainTable.ResumeLayout(false);
            this._mainTable.PerformLayout();
            this._clusterPanel.ResumeLayout(false);
            this._mainTableLayout.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Fed by comboBoxHosts_TextChanged and consumed by the throttled subscription created in
        /// connectionForm_Shown.
        /// </summary>
        private readonly ISubject<System.Reactive.Unit> _onHostNameChanged = new Subject<System.Reactive.Unit>();

        private readonly System.Windows.Forms.Timer _searchTimer;
        /// <summary>
        /// The credentials saved by the UserName and Password setters and by the supervisor toggle;
        /// textBoxPassword_Leave and the end of supervisor mode restore them.
        /// </summary>
        private string _currentUserName;
        private string _currentUserPassword;        
        private readonly Bitmap _overrideBackground;
        /// <summary>
        /// Shared by the parser, the cluster-node handler, the host-text formatter and
        /// AddHostCollection; a caller's list may replace it through SelectedHosts.
        /// </summary>
        IList<ConnectionNode> _selectedHosts = new List<ConnectionNode>();
        List<ConnectionNode> _clusterNodes = new List<ConnectionNode>();
        /// <summary>
        /// Starts true so the first SelectedHosts read parses the host text; cleared after each
        /// parse or node match.
        /// </summary>
        bool _isDirty = true;
        bool _isSupervisorConfirmation;              
        bool _isShown;
        private readonly bool _isExternalSetup;
        private IDisposable _hostNameChangedSubscription;
        private IList<ConnectionNode> _preferredHosts = new List<ConnectionNode>();
        private bool _allowedRememberPassword;
        /// <summary>
        /// Static, so it is shared by every instance in the process and limits the command-line
        /// auto-connect to the first Shown event.
        /// </summary>
        private static bool _firstTimeStarted;

        private System.ComponentModel.IContainer components;
        private ThemeableButton _buttonConnect;
        private ThemeableButton _buttonCancel;
        private System.Windows.Forms.LinkLabel _linkLabelProxySettings;
        private EasyCompletionComboBox _comboBoxHosts;
        private EasyCompletionComboBox _comboBoxClusterNodes;
        private System.Windows.Forms.Label _labelVersion;
        private System.Windows.Forms.TextBox _textBoxUserName;
        private System.Windows.Forms.Label _labelUserName;
        private SmartTextBox _textBoxPassword;
        private System.Windows.Forms.Label _labelPassword;
        private System.Windows.Forms.Label _labelHost;
        private System.Windows.Forms.Label _labelHintPassword;
        private System.Windows.Forms.Panel _buttonPanel;
        private System.Windows.Forms.Panel _clusterPanel;
        private ThemeableButton _buttonRestartChoice;
        private ThemeableButton _buttonDiscoveryCluster;
        private System.Windows.Forms.ContextMenuStrip _contextMenuRestartChoice;
        private System.Windows.Forms.Label _labelProgressText;
        private System.Windows.Forms.Label _labelHintLogin;
        private AnimatedImageBox _animatedWaitImage;
        private NonFlickerTableLayoutPanel _mainTable;
        private NonFlickerTableLayoutPanel _mainTableLayout;
        private System.Windows.Forms.CheckBox _checkBoxRememberPassword;
    }
}
