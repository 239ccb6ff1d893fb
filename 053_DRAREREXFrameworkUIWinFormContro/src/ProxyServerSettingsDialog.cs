/*
 * Lets the user edit the stored proxy settings in a modal form. The constructor reads the current
 * ProxyServerSettings from the IConfigurationStorage that the ServiceLocator supplies, and
 * bindSettings shows them. The mode and authentication handlers then enable only the inputs the
 * chosen mode uses. Apply builds a fresh settings object from the inputs and saves it only when it
 * differs from the loaded one, while Cancel closes without touching storage; both set DialogResult
 * so the owner can tell them apart.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.Framework.UI.WinFormControls
{
    public partial class ProxyServerSettingsDialog : Form
    {
        /// <summary>
        /// Snapshot of the settings as loaded; applyButton_Click compares the new values with it to
        /// decide whether to save.
        /// </summary>
        private readonly ProxyServerSettings _proxySettings;
        private readonly IConfigurationStorage _configurationStorage;
        private IContainer components;
        private System.Windows.Forms.Button _applyButton;
        private Label _proxyModeLabel;
        private RadioButton _noProxyRadioButton;
        private RadioButton _httpProxyRadioButton;
        private RadioButton _supervisorProxyRadioButton;
        private Label _addressLabel;
        private Label _mainWindowTextLabel;
        private System.Windows.Forms.TextBox _addressTextBox;
        private Label _colonLabel;
        private NumericUpDown _portNumeric;
        private CheckBox _authenticationCheckBox;
        private Label _usernameLabel;
        private Label _passwordLabel;
        private System.Windows.Forms.TextBox _usernameTextBox;
        private TextBox.SmartTextBox _passwordTextBox;
        private System.Windows.Forms.Button _cancelButton;

        public ProxyServerSettingsDialog(Form owner)
        {
            InitializeComponent();
            localizeUIElements();

            _configurationStorage = ServiceLocator.GetInstance<IConfigurationStorage>();
            _proxySettings = _configurationStorage.ProxyServer;

            Owner = owner;

            // The mode handlers are attached only after bindSettings, so checking the stored
            // mode's radio button there does not run proxyModeRadioButton_CheckedChanged.
            bindSettings();

            _noProxyRadioButton.CheckedChanged += proxyModeRadioButton_CheckedChanged;
            _httpProxyRadioButton.CheckedChanged += proxyModeRadioButton_CheckedChanged;
            _supervisorProxyRadioButton.CheckedChanged += proxyModeRadioButton_CheckedChanged;
        }


        /// <summary>
        /// Wired to all three radio buttons, so one switch raises it twice: once for the button
        /// being unchecked and once for the one being checked. Both runs end alike because it reads
        /// only the current Checked states. It starts from disableAllElements, which clears the
        /// username and password, so switching mode drops typed credentials. No proxy leaves every
        /// input disabled.
        /// </summary>
        private void proxyModeRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            disableAllElements();

            if (_httpProxyRadioButton.Checked)
            {
                enableBasicHttpElements();
            }
            else if (_supervisorProxyRadioButton.Checked)
            {
                enableBasicElementsWithoutAuth();
            }
        }


        /// <summary>
        /// Unchecking only disables the credential boxes and keeps their text; clearing happens
        /// only in disableAllElements.
        /// </summary>
        private void authenticationCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            var checkBox = sender as CheckBox;

            if (checkBox.Checked)
            {
                enableHttpAuthElements();
            }
            else
            {
                _usernameTextBox.Enabled = false;
                _passwordTextBox.Enabled = false;
            }
        }


        private void applyButton_Click(object sender, EventArgs e)
        {
            // Precedence is no proxy, then supervisor, then HTTP with the box ticked; anything
            // else, including HTTP without authentication, becomes Http.
            var newProxySettings = ProxyServerSettings.Empty();
            newProxySettings.ProxyMode = _noProxyRadioButton.Checked ?
                ProxyServerSettings.EProxyMode.NoProxy
                : _supervisorProxyRadioButton.Checked ?
                ProxyServerSettings.EProxyMode.SupervisorProxy
                : _httpProxyRadioButton.Checked && _authenticationCheckBox.Checked ?
                ProxyServerSettings.EProxyMode.HttpAuth
                : ProxyServerSettings.EProxyMode.Http;
            // Address, port and credentials are copied whatever the mode, from disabled inputs
            // too.
            newProxySettings.Address = _addressTextBox.Text.Trim();
            newProxySettings.Port = (Int32)_portNumeric.Value;
            newProxySettings.Username = _usernameTextBox.Text.Trim();
            newProxySettings.Password = _passwordTextBox.Text.Trim();

            // Save runs only when Equals reports a difference, yet the form closes with OK either
            // way.
            if (!newProxySettings.Equals(_proxySettings))
            {
                _configurationStorage.ProxyServer = newProxySettings;
                _configurationStorage.Save();
            }

            DialogResult = DialogResult.OK;
            Close();
        }


        /// <summary>
        /// Handles both GotFocus and Click, selecting the whole number so typing replaces it
        /// instead of adding digits.
        /// </summary>
        private void portNumeric_ControlSelected(object sender, EventArgs e)
        {
            _portNumeric.Select(0, _portNumeric.Text.Length);
        }


        /// <summary>
        /// An erased number left behind on leaving the control becomes port 0, the range minimum.
        /// </summary>
        private void portNumeric_Validated(object sender, EventArgs e)
        {
            if (_portNumeric.Text.IsNullOrEmpty())
            {
                _portNumeric.Value = 0M;
            }
        }


        private void cancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }


        /// <summary>
        /// Shows the stored settings: checks the radio button of their mode, fills the inputs and
        /// enables those that the mode uses, as the mode handlers below do.
        /// </summary>
        private void bindSettings()
        {
            disableAllElements();

            _addressTextBox.Text = _proxySettings.Address;
            // NumericUpDown.Value throws ArgumentOutOfRangeException outside its range, so the
            // stored port must lie in 0 to 65535.
            _portNumeric.Value = _proxySettings.Port;

            switch (_proxySettings.ProxyMode)
            {
                case ProxyServerSettings.EProxyMode.NoProxy:
                    _noProxyRadioButton.Checked = true;
                    break;
                case ProxyServerSettings.EProxyMode.SupervisorProxy:
                    _supervisorProxyRadioButton.Checked = true;
                    enableBasicElementsWithoutAuth();
                    break;
                // Only this case fills the credentials; the other cases leave them as
                // disableAllElements left them, empty.
                case ProxyServerSettings.EProxyMode.HttpAuth:
                    _httpProxyRadioButton.Checked = true;
                    enableBasicHttpElements();
                    enableHttpAuthElements();
                    _usernameTextBox.Text = _proxySettings.Username;
                    _passwordTextBox.Text = _proxySettings.Password;
                    break;
                default:
                    _httpProxyRadioButton.Checked = true;
                    enableBasicHttpElements();
                    break;
            }
        }


        private void disableAllElements()
        {
            _addressTextBox.Enabled = false;
            _portNumeric.Enabled = false;
            _authenticationCheckBox.Enabled = false;
            // If the box was ticked, unchecking it raises authenticationCheckBox_CheckedChanged,
            // which disables the credential boxes again.
            _authenticationCheckBox.Checked = false;
            _usernameTextBox.Enabled = false;
            _passwordTextBox.Enabled = false;
            _usernameTextBox.Clear();
            _passwordTextBox.Clear();
        }


        private void enableBasicHttpElements()
        {
            _addressTextBox.Enabled = true;
            _portNumeric.Enabled = true;
            _authenticationCheckBox.Enabled = true;
        }


        private void enableHttpAuthElements()
        {
            // Ticking raises authenticationCheckBox_CheckedChanged, which calls this method again;
            // Checked is already true by then, so no further event follows.
            _authenticationCheckBox.Checked = true;
            _usernameTextBox.Enabled = true;
            _passwordTextBox.Enabled = true;
        }


        private void enableBasicElementsWithoutAuth()
        {
            _addressTextBox.Enabled = true;
            _portNumeric.Enabled = true;
        }


        /// <summary>
        /// Runs after InitializeComponent and replaces the designer texts; for example, the cancel
        /// button's "Close" becomes the localized cancel text.
        /// </summary>
        private void localizeUIElements()
        {
            _usernameLabel.Text = StringResources.ConnectionForm_LabelUserNameText;
            _passwordLabel.Text = StringResources.ConnectionForm_LabelPasswordText;
            Text = StringResources.ProxyServerSettingsDialog_WindowTitle;
            _authenticationCheckBox.Text = StringResources.ProxyServerSettingsDialog_AuthenticationCheckBox;
            _proxyModeLabel.Text = StringResources.ProxyServerSettingsDialog_ProxyModeLabel;
            _noProxyRadioButton.Text = StringResources.ProxyServerSettingsDialog_NoProxyRadioButton;
            _httpProxyRadioButton.Text = StringResources.ProxyServerSettingsDialog_HttpProxyRadioButton;
            _supervisorProxyRadioButton.Text = StringResources.ProxyServerSettingsDialog_SupervisorProxyRadioButton;
            _addressLabel.Text = StringResources.ProxyServerSettingsDialog_AddressLabel;
            _mainWindowTextLabel.Text = StringResources.ProxyServerSettingsDialog_MainWindowTextLabel;
            _applyButton.Text = StringResources.Global_Ok;
            _cancelButton.Text = StringResources.Global_Cancel;
        }

        protected override void Dispose(Boolean disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets the port range to 0 to 65535 with a default of 80, which bindSettings overwrites,
        /// and checks the no-proxy button at start. AcceptButton and CancelButton make Enter and
        /// Escape act as Apply and Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            this._applyButton = new System.Windows.Forms.Button();
            this._proxyModeLabel = new System.Windows.Forms.Label();
            this._noProxyRadioButton = new System.Windows.Forms.RadioButton();
            this._httpProxyRadioButton = new System.Windows.Forms.RadioButton();
            this._supervisorProxyRadioButton = new System.Windows.Forms.RadioButton();
            this._addressLabel = new System.Windows.Forms.Label();
            this._mainWindowTextLabel = new System.Windows.Forms.Label();
            this._addressTextBox = new System.Windows.Forms.TextBox();
            this._colonLabel = new System.Windows.Forms.Label();
            this._portNumeric = new System.Windows.Forms.NumericUpDown();
            this._authenticationCheckBox = new System.Windows.Forms.CheckBox();
            this._usernameLabel = new System.Windows.Forms.Label();
            this._passwordLabel = new System.Windows.Forms.Label();
            this._usernameTextBox = new System.Windows.Forms.TextBox();
            this._passwordTextBox = new DRAREREX.Framework.UI.WinFormControls.TextBox.SmartTextBox();
            this._cancelButton = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this._portNumeric)).BeginInit();
            this.SuspendLayout();
            // 
            // _applyButton
            // 
            this._applyButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this._applyButton.Location = new System.Drawing.Point(222, 243);
            this._applyButton.Name = "_applyButton";
            this._applyButton.Size = new System.Drawing.Size(122, 26);
            this._applyButton.TabIndex = 8;
            this._applyButton.Text = "Apply";
            this._applyButton.UseVisualStyleBackColor = true;
            this._applyButton.Click += new System.EventHandler(this.applyButton_Click);
            // 
            // _proxyModeLabel
            // 
            this._proxyModeLabel.Location = new System.Drawing.Point(0, 41);
            this._proxyModeLabel.Name = "_proxyModeLabel";
            this._proxyModeLabel.Size = new System.Drawing.Size(110, 17);
            this._proxyModeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._proxyModeLabel.Text = "Proxy mode:";
            // 
            // _noProxyRadioButton
            // 
            this._noProxyRadioButton.AutoSize = true;
            this._noProxyRadioButton.Checked = true;
            this._noProxyRadioButton.Location = new System.Drawing.Point(120, 41);
            this._noProxyRadioButton.Name = "_noProxyRadioButton";
            this._noProxyRadioButton.Size = new System.Drawing.Size(68, 17);
            this._noProxyRadioButton.TabIndex = 0;
            this._noProxyRadioButton.TabStop = true;
            this._noProxyRadioButton.Text = "No Proxy";
            this._noProxyRadioButton.UseVisualStyleBackColor = true;
            // 
            // _httpProxyRadioButton
            // 
            this._httpProxyRadioButton.AutoSize = true;
            this._httpProxyRadioButton.Location = new System.Drawing.Point(120, 64);
            this._httpProxyRadioButton.Name = "_httpProxyRadioButton";
            this._httpProxyRadioButton.Size = new System.Drawing.Size(124, 17);
            this._httpProxyRadioButton.TabIndex = 1;
            this._httpProxyRadioButton.Text = "HTTP/HTTPS Proxy";
            this._httpProxyRadioButton.UseVisualStyleBackColor = true;
            // 
            // _supervisorProxyRadioButton
            // 
            this._supervisorProxyRadioButton.AutoSize = true;
            this._supervisorProxyRadioButton.Location = new System.Drawing.Point(120, 87);
            this._supervisorProxyRadioButton.Name = "_supervisorProxyRadioButton";
            this._supervisorProxyRadioButton.Size = new System.Drawing.Size(124, 17);
            this._supervisorProxyRadioButton.TabIndex = 2;
            this._supervisorProxyRadioButton.Text = "Supervisor proxy";
            this._supervisorProxyRadioButton.UseVisualStyleBackColor = true;
            // 
            // _addressLabel
            // 
            this._addressLabel.Location = new System.Drawing.Point(0, 116);
            this._addressLabel.Name = "_addressLabel";
            this._addressLabel.Size = new System.Drawing.Size(110, 20);
            this._addressLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._addressLabel.Text = "Address:";
            // 
            // _mainWindowTextLabel
            // 
            this._mainWindowTextLabel.Location = new System.Drawing.Point(10, 5);
            this._mainWindowTextLabel.Name = "_addressLabel";
            this._mainWindowTextLabel.Size = new System.Drawing.Size(500, 30);
            this._mainWindowTextLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._mainWindowTextLabel.Text = "Please select your proxy server settings (used for cloud connection)";
            // 
            // _addressTextBox
            // 
            this._addressTextBox.Enabled = false;
            this._addressTextBox.Location = new System.Drawing.Point(120, 116);
            this._addressTextBox.Name = "_addressTextBox";
            this._addressTextBox.Size = new System.Drawing.Size(270, 20);
            this._addressTextBox.TabIndex = 3;
            // 
            // _colonLabel
            // 
            this._colonLabel.AutoSize = true;
            this._colonLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this._colonLabel.Location = new System.Drawing.Point(395, 116);
            this._colonLabel.Name = "_colonLabel";
            this._colonLabel.Size = new System.Drawing.Size(20, 20);
            this._colonLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this._colonLabel.Text = ":";
            // 
            // _portNumeric
            // 
            this._portNumeric.Enabled = false;
            this._portNumeric.Location = new System.Drawing.Point(410, 116);
            this._portNumeric.GotFocus += new System.EventHandler(this.portNumeric_ControlSelected);
            this._portNumeric.Validated += new System.EventHandler(this.portNumeric_Validated);
            this._portNumeric.Click += new System.EventHandler(this.portNumeric_ControlSelected);
            this._portNumeric.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this._portNumeric.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this._portNumeric.Name = "_portNumeric";
            this._portNumeric.Size = new System.Drawing.Size(60, 20);
            this._portNumeric.TabIndex = 4;
            this._portNumeric.Value = new decimal(new int[] {
            80,
            0,
            0,
            0});
            // 
            // _authenticationCheckBox
            // 
            this._authenticationCheckBox.Enabled = false;
            this._authenticationCheckBox.Location = new System.Drawing.Point(120, 145);
            this._authenticationCheckBox.Name = "_authenticationCheckBox";
            this._authenticationCheckBox.Size = new System.Drawing.Size(300, 20);
            this._authenticationCheckBox.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._authenticationCheckBox.TabIndex = 5;
            this._authenticationCheckBox.Text = "Proxy authentication";
            this._authenticationCheckBox.UseVisualStyleBackColor = true;
            this._authenticationCheckBox.CheckedChanged += new System.EventHandler(this.authenticationCheckBox_CheckedChanged);
            // 
            // _usernameLabel
            // 
            this._usernameLabel.Location = new System.Drawing.Point(0, 168);
            this._usernameLabel.Name = "_usernameLabel";
            this._usernameLabel.Size = new System.Drawing.Size(110, 20);
            this._usernameLabel.Text = "Username:";
            this._usernameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _passwordLabel
            // 
            this._passwordLabel.Location = new System.Drawing.Point(0, 195);
            this._passwordLabel.Name = "_passwordLabel";
            this._passwordLabel.Size = new System.Drawing.Size(110, 20);
            this._passwordLabel.Text = "Password:";
            this._passwordLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _usernameTextBox
            // 
            this._usernameTextBox.Enabled = false;
            this._usernameTextBox.Location = new System.Drawing.Point(120, 168);
            this._usernameTextBox.Name = "_usernameTextBox";
            this._usernameTextBox.Size = new System.Drawing.Size(270, 20);
            this._usernameTextBox.TabIndex = 6;
            // 
            // _passwordTextBox
            // 
            this._passwordTextBox.Enabled = false;
            this._passwordTextBox.Location = new System.Drawing.Point(120, 195);
            this._passwordTextBox.Name = "_passwordTextBox";
            this._passwordTextBox.Size = new System.Drawing.Size(270, 20);
            this._passwordTextBox.TabIndex = 7;
            this._passwordTextBox.IsPasswordMode = true;
            // 
            // _cancelButton
            // 
            this._cancelButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this._cancelButton.Location = new System.Drawing.Point(350, 243);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new System.Drawing.Size(122, 26);
            this._cancelButton.TabIndex = 9;
            this._cancelButton.Text = "Close";
            this._cancelButton.UseVisualStyleBackColor = true;
            this._cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // ProxyServerSettingsDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(484, 251);
            this.Controls.Add(this._cancelButton);
            this.Controls.Add(this._passwordTextBox);
            this.Controls.Add(this._usernameTextBox);
            this.Controls.Add(this._passwordLabel);
            this.Controls.Add(this._usernameLabel);
            this.Controls.Add(this._authenticationCheckBox);
            this.Controls.Add(this._portNumeric);
            this.Controls.Add(this._colonLabel);
            this.Controls.Add(this._addressTextBox);
            this.Controls.Add(this._addressLabel);
            this.Controls.Add(this._mainWindowTextLabel);
            this.Controls.Add(this._httpProxyRadioButton);
            this.Controls.Add(this._noProxyRadioButton);
            this.Controls.Add(this._supervisorProxyRadioButton);
            this.Controls.Add(this._proxyModeLabel);
            this.Controls.Add(this._applyButton);
            this.AcceptButton = this._applyButton;
            this.CancelButton = this._cancelButton;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Size = new System.Drawing.Size(500, 323);
            this.Name = "ProxyServerSettingsDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Proxy server settings";
            ((System.ComponentModel.ISupportInitialize)(this._portNumeric)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
