/*
 * Edits the settings for connecting a domain to a cloud service: an access token, a cloud URL and
 * an optional proxy, copied into the ObvetixCloudSettings held in BusinessObject as the user
 * types. The Status property drives the view. Setting it rewrites the status text and the button
 * caption, stores the state, disables the control while a request is pending with a marquee
 * progress bar, then calls enableBindProcess to decide which inputs are usable. The button either
 * opens the cloud URL when no token is entered and nothing is connected or pending, or moves
 * Status to a connect or disconnect request and raises ConnectRequested. The control stays
 * disabled until the host sets a resulting status. Text-change handlers write edits into
 * BusinessObject and re-apply Status, so captions follow the token.
 */
using System;
using System.Windows.Forms;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.WinFormControls;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Portability;
using EProxyTypeTexts = Norvivio.Bl.Cloud.ProxyConfig.Types.EProxyType;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog
{
    public partial class ObvetixCloudSetingsEditor : BaseGeneralSettingsEditor
    {
        #region Constructors

        /// <summary>
        /// Because UNKNOWN counts as pending, the control starts disabled with the progress bar
        /// running until the host assigns a real status.
        /// </summary>
        public ObvetixCloudSetingsEditor()
        {
            InitializeComponent();
            WinFormControlAppearanceSetter.SetAppearance(this);
            this.Status = EObvetixCloudStatus.UNKNOWN;
            Enabled = false;

            _captionLabel.Text = StringResources.ObvetixCloudConfiguration_TopDescriptionFormat(CloudSettingsPortalName);
            _domainControlLabel.Text = StringResources.ObvetixCloudSetingsEditor_ManageDomain;
            _buttonAddToCloud.Text = StringResources.ObvetixCloudSetingsEditor_ConnectDomain;
            _domainStatusLabel.Text = StringResources.ObvetixCloudConfiguration_CurrentStatusDescription;
            _tokenLabel.Text = StringResources.ObvetixCloudConfiguration_Token;
            _proxyTypeLabel.Text = StringResources.ObvetixCloudSetingsEditor_ProxyType;
            _proxyEndpointLabel.Text = StringResources.DeviceConfigurationDialog_DiscoveredIpDeviceControlls_ModelView_IpAddress;
            _proxyLoginLabel.Text = StringResources.DeviceConfigurationDialog_DiscoveredIpDeviceControlls_Login;
            _proxyPasswordLabel.Text = StringResources.DeviceConfigurationDialog_DiscoveredIpDeviceControlls_Password;
            _proxyTypeComboBox.Items.Add(EProxyTypeTexts.None);
            _proxyTypeComboBox.Items.Add(EProxyTypeTexts.Http);
            _proxyTypeComboBox.Items.Add(EProxyTypeTexts.Https);
            _proxyTypeComboBox.Items.Add(EProxyTypeTexts.Socks5);
            // This raises proxyComboBox_SelectedChanged, which returns at once here because no
            // BusinessObject has been set yet.
            _proxyTypeComboBox.SelectedItem = EProxyTypeTexts.None;
            _labelCloudUrl.Text = StringResources.ObvetixCloudSetingsEditor_CloudUrl;
            // This is written before the TextChanged handler below is attached, so it reaches no
            // BusinessObject.
            _cloudUrl.Text = defaultUrl;
            _cloudUrl.Enabled = true;
            _cloudUrl.TextChanged += cloudUrl_TextChanged;
        }

        #endregion Constructors

        protected override void ClearBindings()
        {
            DataBindings.Clear();
        }

        #region Events

        /// <summary>
        /// Raised from the button click with CONNECT_REQUESTED or DISCONNECT_REQUESTED; the
        /// subscriber is expected to set Status afterwards, since the control stays disabled while
        /// either request state is held.
        /// </summary>
        public event DataEventHandler<EObvetixCloudStatus> ConnectRequested;

        private void _buttonAddToCloud_Click(object sender, System.EventArgs e)
        {
            // Resetting the text raises cloudUrl_TextChanged, so the fallback URL is also stored
            // in BusinessObject when one is set.
            if (string.IsNullOrEmpty(_cloudUrl.Text))
            {
                _cloudUrl.Text = defaultUrl;
            }
            // For example, status FAILED with an empty token gives true, while status CONNECTED or
            // a non-empty token gives false.
            var isDemo =
                ((_status == EObvetixCloudStatus.UNKNOWN) || (_status == EObvetixCloudStatus.DISCONNECTED) || (_status == EObvetixCloudStatus.FAILED)
                || (_status == EObvetixCloudStatus.CONNECTION_ERROR) || (_status == EObvetixCloudStatus.CONFIGURATION_ERROR)) && string.IsNullOrEmpty(_tokenTextBox.Text);
            var url = getCloudUrl();
            // This branch opens the URL through the platform file manager and leaves Status
            // unchanged.
            if (isDemo && !url.IsNullOrEmpty())
            {
                PortabilityUtils.FileManager.OpenUrl(url);
                return;
            }
            // CONNECTED becomes DISCONNECT_REQUESTED, DISCONNECT_REQUESTED is kept, and every
            // other state becomes CONNECT_REQUESTED.
            if (Status == (EObvetixCloudStatus.CONNECTED))
            {
                Status = (EObvetixCloudStatus.DISCONNECT_REQUESTED);
            }
            else if (Status != (EObvetixCloudStatus.DISCONNECT_REQUESTED))
            {
                Status = (EObvetixCloudStatus.CONNECT_REQUESTED);
            }

            if (Status == (EObvetixCloudStatus.CONNECT_REQUESTED) || Status == (EObvetixCloudStatus.DISCONNECT_REQUESTED))
            {
                this.Enabled = false;
                ConnectRequested.Call(this, Status);
            }
        }

        #endregion Events

        #region Properties

        /// <summary>
        /// The setter fills an empty CloudUrl on the incoming object from the URL box, or from
        /// defaultUrl if the box is empty too. The value must be non-null because its CloudUrl is
        /// read first. The setter does not refresh the token or proxy controls.
        /// </summary>
        public ObvetixCloudSettings BusinessObject
        {
            get => _businessObject;

            set
            {
                if (value.CloudUrl.IsNullOrEmpty())
                {
                    value.CloudUrl = _cloudUrl.Text;
                    if (_cloudUrl.Text.IsNullOrEmpty())
                    {
                        value.CloudUrl = defaultUrl;
                    }
                }
                _businessObject = value;
            }
        }

        /// <summary>
        /// Setting Status, even to its current value, rebuilds the captions, the status text, the
        /// enabled state and the progress bar from the token box and the URL.
        /// </summary>
        public EObvetixCloudStatus Status
        {
            get => _status;

            set
            {
                try
                {
                    // Read before any control is written, so it reflects BusinessObject's trimmed
                    // URL or the default.
                    var url = getCloudUrl();
                    _cloudUrl.Enabled = true;
                    _buttonAddToCloud.Text = !string.IsNullOrEmpty(_tokenTextBox.Text) ? _buttonAddToCloud.Text = StringResources.ObvetixCloudSetingsEditor_ConnectDomain : $">> {url}";

                    // Writing the box raises cloudUrl_TextChanged, which resets the button
                    // caption; the switch below runs afterwards, so its captions win.
                    _cloudUrl.Text = url;

                    switch (value)
                    {
                        case EObvetixCloudStatus.UNKNOWN:
                            {
                                _statusLabel.Text = StringResources.ObvetixCloudSetingsEditor_GetDomainInfo;
                                break;
                            }
                        case EObvetixCloudStatus.CONNECTED:
                            {
                                _statusLabel.Text = StringResources.ObvetixCloudSetingsEditor_StatusCloudConnectedFormat(CloudSettingsPortalName);
                                // While connected, the URL is locked and the button becomes the
                                // disconnect action.
                                _cloudUrl.Enabled = false;
                                _buttonAddToCloud.Text = StringResources.ObvetixCloudSetingsEditor_DisconnectDomain;
                                break;
                            }
                        case EObvetixCloudStatus.DISCONNECTED:
                            {
                                _statusLabel.Text = string.Join(Environment.NewLine
                                    , StringResources.ObvetixCloudSetingsEditor_StatusCloudDisconnectedFormat(CloudSettingsPortalName)
                                    , StringResources.ObvetixCloudSetingsEditor_AdditionalInformationFormat(url));

                                if (!string.IsNullOrEmpty(_tokenTextBox.Text))
                                {
                                    _buttonAddToCloud.Text = StringResources.ObvetixCloudSetingsEditor_ConnectDomain;
                                }

                                break;
                            }
                        case EObvetixCloudStatus.CONNECT_REQUESTED:
                            {
                                _statusLabel.Text = StringResources.ObvetixCloudSetingsEditor_ConnectDomainProgressFormat(CloudSettingsPortalName);
                                break;
                            }
                        case EObvetixCloudStatus.DISCONNECT_REQUESTED:
                            {
                                _statusLabel.Text = StringResources.ObvetixCloudSetingsEditor_DisconnectDomainProgressFormat(CloudSettingsPortalName);
                                break;
                            }
                        case EObvetixCloudStatus.CONFIGURATION_ERROR:
                            {
                                _statusLabel.Text = StringResources.ObvetixCloudSetingsEditor_ConfigurationErrorFormat("IntellectX");
                                break;
                            }
                        case EObvetixCloudStatus.CONNECTION_ERROR:
                            {
                                _statusLabel.Text = string.Join(Environment.NewLine
                                    , StringResources.ObvetixCloudSetingsEditor_ConnectionErrorFormat(CloudSettingsPortalName)
                                    , StringResources.ObvetixCloudSetingsEditor_AdditionalInformationFormat(url));

                                break;
                            }
                        case EObvetixCloudStatus.FAILED:
                            {
                                _statusLabel.Text = StringResources.ObvetixCloudSetingsEditor_DomainProgressErrorFormat(CloudSettingsPortalName);
                                break;
                            }
                    }

                    // Stored before Enabled is computed, because isPending reads _status.
                    _status = value;
                    Enabled = !isPending();
                }
                catch (Exception)
                {
                }
                // This runs even if the block above threw, using whatever _status holds at that
                // point.
                enableBindProcess();
                if (!Enabled)
                {
                    // The visibility check keeps repeated pending assignments from restarting the
                    // marquee.
                    if (!_progressBar.Visible && isPending())
                    {
                        _progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
                        _progressBar.MarqueeAnimationSpeed = 50;
                        _progressBar.Visible = true;
                    }
                }
                else
                {
                    _progressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
                    _progressBar.MarqueeAnimationSpeed = 0;
                    _progressBar.Visible = false;
                }
            }
        }

        /// <summary>
        /// Clearing the box raises tokenTextBox_TextChanged, which empties the token in
        /// BusinessObject and re-applies Status.
        /// </summary>
        public void ClearToken()
        {
            _tokenTextBox.Text = string.Empty;
        }

        /// <summary>
        /// Shows the proxy settings the cloud service keeps (111's ObvetixCloudSettingsConfigurableObject passes
        /// them); like the user's edits, they go into BusinessObject, which must be set first.
        /// </summary>
        public void FillProxyFileds(Norvivio.Bl.Cloud.ProxyConfig proxyConfig)
        {
            _proxyTypeComboBox.SelectedItem = proxyConfig.Type;
            _proxyEndpointTextBox.Text = proxyConfig.Endpoint;
            _proxyLoginTextBox.Text = proxyConfig.Login;
            _proxyPasswordTextBox.Text = proxyConfig.Password;
        }

        #endregion Properties

        #region Technical hepers
        /// <summary>
        /// UNKNOWN is treated as pending, so the editor stays disabled until a first real status
        /// arrives.
        /// </summary>
        private bool isPending()
        {
            return _status == EObvetixCloudStatus.CONNECT_REQUESTED
                   || _status == EObvetixCloudStatus.DISCONNECT_REQUESTED
                   || _status == EObvetixCloudStatus.UNKNOWN;
        }

        private void enableBindProcess()
        {
            _tokenTextBox.Enabled = _status == EObvetixCloudStatus.DISCONNECTED
                                    || _status == EObvetixCloudStatus.FAILED
                                    || _status == EObvetixCloudStatus.CONNECTION_ERROR
                                    || _status == EObvetixCloudStatus.CONFIGURATION_ERROR;
            // hasToken is true only when the token box is empty and the state is UNKNOWN or an
            // editable one. This enables the button for opening the URL.
            var hasToken = (_status == EObvetixCloudStatus.UNKNOWN
                           || _tokenTextBox.Enabled) && string.IsNullOrEmpty(_tokenTextBox.Text);
            // && binds tighter than ||. For example, in FAILED a token of spaces gives false
            // throughout and disables the button, an empty token enables it through hasToken, and
            // "x" enables it through the last clause.
            _buttonAddToCloud.Enabled = hasToken
                                        || _status == EObvetixCloudStatus.CONNECTED
                                        || _tokenTextBox.Enabled
                                        && !string.IsNullOrWhiteSpace(_tokenTextBox.Text);
            _proxyTypeComboBox.Enabled = _tokenTextBox.Enabled;
            // Only the proxy text boxes are hidden; their labels stay visible. They show when the
            // combo is usable and its selection is not None.
            _proxyEndpointTextBox.Visible
                = _proxyLoginTextBox.Visible
                = _proxyPasswordTextBox.Visible
                = _proxyTypeComboBox.Enabled && _proxyTypeComboBox.SelectedItem!=null && ((Norvivio.Bl.Cloud.ProxyConfig.Types.EProxyType)_proxyTypeComboBox.SelectedItem) != Norvivio.Bl.Cloud.ProxyConfig.Types.EProxyType.None;
        }

        /// <summary>
        /// This creates a Proxy when the object has none and stores the chosen type. It then
        /// refreshes visibility so that choosing None hides the endpoint, login and password boxes.
        /// </summary>
        private void proxyComboBox_SelectedChanged(object sender, System.EventArgs e)
        {
            if (BusinessObject == null)
            {
                return;
            }
            var businessObject = BusinessObject;
            businessObject.Proxy ??= new Norvivio.Bl.Cloud.ProxyConfig();
            BusinessObject.Proxy.Type = (Norvivio.Bl.Cloud.ProxyConfig.Types.EProxyType)_proxyTypeComboBox.SelectedItem;
            enableBindProcess();
        }

        /// <summary>
        /// For example, a stored "  host  " yields "host"; no object or an empty URL yields
        /// defaultUrl.
        /// </summary>
        private string getCloudUrl()
        {
            if (BusinessObject == null || BusinessObject.CloudUrl.IsNullOrEmpty())
            {
                return defaultUrl;
            }
            return BusinessObject.CloudUrl.Trim();
        }


        /// <summary>
        /// This stores the raw, untrimmed text; getCloudUrl trims it when it is read back.
        /// </summary>
        private void cloudUrl_TextChanged(object sender, System.EventArgs e)
        {
            if (BusinessObject != null)
            {
                BusinessObject.CloudUrl = _cloudUrl.Text;
            }
            _buttonAddToCloud.Text = !_tokenTextBox.Text.IsNullOrEmpty() ? _buttonAddToCloud.Text = StringResources.ObvetixCloudSetingsEditor_ConnectDomain : $">> {getCloudUrl()}";
        }

        #endregion

        /// <summary>
        /// The designer wires this handler to the token, proxy endpoint, proxy login and proxy
        /// password boxes. Each keystroke copies all of them, plus the URL, into BusinessObject, so
        /// it must be set before any of these fields change.
        /// </summary>
        private void tokenTextBox_TextChanged(object sender, System.EventArgs e)
        {
            BusinessObject.Token = _tokenTextBox.Text;
            BusinessObject.CloudUrl = _cloudUrl.Text;
            BusinessObject.Proxy ??= new Norvivio.Bl.Cloud.ProxyConfig();
            BusinessObject.Proxy.Endpoint = _proxyEndpointTextBox.Text;
            BusinessObject.Proxy.Login = _proxyLoginTextBox.Text;
            BusinessObject.Proxy.Password = _proxyPasswordTextBox.Text;
            enableBindProcess();
            // Re-running the setter refreshes the button caption and status text for the new
            // token.
            Status = Status;
        }

        /// <summary>
        /// Inserted into the caption and status message formats.
        /// </summary>
        private const string CloudSettingsPortalName = "DRAREREX Cloud";
        /// <summary>
        /// Fallback wherever the URL box or BusinessObject's URL is empty.
        /// </summary>
        private const string defaultUrl = "https://cloud.example";

        /// <summary>
        /// Settings object that edits are written into; null until the host assigns BusinessObject.
        /// </summary>
        private ObvetixCloudSettings _businessObject;
        /// <summary>
        /// Backing state read by isPending, enableBindProcess and the click handler. Only the
        /// Status setter assigns it.
        /// </summary>
        private EObvetixCloudStatus _status;
    }
}
