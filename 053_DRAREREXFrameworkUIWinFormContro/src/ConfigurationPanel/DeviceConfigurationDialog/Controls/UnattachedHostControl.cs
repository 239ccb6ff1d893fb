/*
 * Configuration panel for a host not yet attached to the domain, with two modes chosen by
 * SetHeaderText. For an unattached host, it shows the host's name in a disabled box and enables
 * the add-to-domain button if the licence allows several servers. Otherwise it shows the IP
 * address and port inputs and raises IpAddressChanged so the owning dialog can re-check its OK
 * button. Each edit of the IP text raises the same event, and the HostName, IpAddress and Port
 * properties read the inputs directly. Button clicks go straight to AddHostToDomainButtonClick
 * subscribers.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.WinFormControls.Button;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;

// Use this alias to avoid clash with type "DisplayableObjectType".
using Type = DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DisplayableObjectType;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog.Controls
{
    public class UnattachedHostControl : BaseConfigurationControl, IUnattachedHostControl
    {
        #region Events

        /// <summary>
        /// Raised on each IP text edit and when switching to address-entry mode. Handlers read
        /// IpAddress and Port from this control.
        /// </summary>
        public event EventHandler IpAddressChanged;

        #endregion

        #region Methods

        public UnattachedHostControl()
        {
            InitializeComponent();
            // Default port number as in server ObvetixHostingSME.config.
            _portNumber.Value = 20111;
            // The box only displays the selected host's name, so it is disabled for input.
            _textHostName.Enabled = false;
            _labelHostName.Text = StringResources.EnterNewHostName_LabelText;
            _labelIPAddress.Text = $"{StringResources.EnterNewHostName_LabelText} / {StringResources.EnterNewHostName_IPLabelText}";
            _toolTip.SetToolTip(_addButton, StringResources.DeviceConfigurationDialog_AddHostToDomainButton_ToolTip);
            _addButton.Text = StringResources.DeviceConfigurationDialog_AddHostToDomain_ContextMenuItem;
            // Stays disabled until SetHeaderText selects an unattached host and the licence check
            // passes.
            _addButton.Enabled = false;
            _textIPAddress.TextChanged += onIPAddressTextChanged;
        }

        public override void SetHeaderText(IDisplayableObject displayableObject)
        {
            // A null object, or any other type, falls through to the address-entry branch.
            if (displayableObject != null && displayableObject.Type == Type.UnattachedHost)
            {
                _textHostName.Text = displayableObject.FullDisplayName;
                _labelHostName.Visible = _textHostName.Visible = true;
                _portNumber.Visible = _labelIPAddress.Visible = _textIPAddress.Visible = false;
                // The button is requested on here, but the licence check can still keep it off.
                updateAddButtonEnabled(true);
            }
            else
            {
                _textHostName.Text = string.Empty;
                _labelHostName.Visible = _textHostName.Visible = false;
                _portNumber.Visible = _labelIPAddress.Visible = _textIPAddress.Visible = true;
                // Trigger dialog to update 'OK' button's state.
                CallHelper.Call(this, IpAddressChanged);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Every enable request passes through here, so a single-server licence keeps the button
        /// off even when the property setter asks for true. The licence service is looked up on
        /// each call.
        /// </summary>
        private void updateAddButtonEnabled(bool requestedEnabled)
        {
            // Explicitly disable "Add to domain" button in the case of licence type 'Obvetix PSIM single server'.
            _addButton.Enabled = requestedEnabled && ServiceLocator.GetInstance<ILicenseTypeService>().IsMultiServerConnection;
        }

        private void onIPAddressTextChanged(object sender, EventArgs e)
        {
            // Sender is this control. The event fires for every change of the text.
            CallHelper.Call(this, IpAddressChanged);
        }

        #region Component Designer generated code

        // ReSharper disable once InconsistentNaming
        private IContainer components;
        private ToolTip _toolTip;
        private ThemeableButton _addButton;
        private System.Windows.Forms.TextBox _textHostName;
        private Label _labelHostName;
        private Label _labelError;
        private System.Windows.Forms.TextBox _textIPAddress;
        private Label _labelIPAddress;
        /// <summary>
        /// Hidden in host mode and shown in address-entry mode. The designer limits it to 1 through
        /// 99999 with a start of 20111.
        /// </summary>
        private NumericUpDown _portNumber;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._toolTip = new System.Windows.Forms.ToolTip(this.components);
            this._addButton = new DRAREREX.Framework.UI.WinFormControls.Button.ThemeableButton();
            this._textHostName = new System.Windows.Forms.TextBox();
            this._labelHostName = new System.Windows.Forms.Label();
            this._textIPAddress = new System.Windows.Forms.TextBox();
            this._labelIPAddress = new System.Windows.Forms.Label();
            this._portNumber = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this._portNumber)).BeginInit();
            this.SuspendLayout();
            // 
            // _addButton
            // 
            this._addButton.Location = new System.Drawing.Point(12, 56);
            this._addButton.Name = "_addButton";
            this._addButton.Size = new System.Drawing.Size(195, 23);
            this._addButton.TabIndex = 0;
            this._addButton.Text = "<add host to obvetix-domain>";
            this._addButton.UseVisualStyleBackColor = true;
            // 
            // _textHostName
            // 
            this._textHostName.Location = new System.Drawing.Point(13, 29);
            this._textHostName.Name = "_textHostName";
            this._textHostName.Size = new System.Drawing.Size(190, 20);
            this._textHostName.TabIndex = 1;
            // 
            // _labelHostName
            // 
            this._labelHostName.AutoSize = true;
            this._labelHostName.Location = new System.Drawing.Point(12, 9);
            this._labelHostName.Name = "_labelHostName";
            this._labelHostName.Size = new System.Drawing.Size(70, 13);
            this._labelHostName.TabIndex = 2;
            this._labelHostName.Text = "<Host name>";
            // 
            // _textIPAddress
            // 
            this._textIPAddress.Location = new System.Drawing.Point(13, 29);
            this._textIPAddress.Name = "_textIPAddress";
            this._textIPAddress.Size = new System.Drawing.Size(129, 20);
            this._textIPAddress.TabIndex = 4;
            // 
            // _labelIPAddress
            // 
            this._labelIPAddress.AutoSize = true;
            this._labelIPAddress.Location = new System.Drawing.Point(12, 9);
            this._labelIPAddress.Name = "_labelIPAddress";
            this._labelIPAddress.Size = new System.Drawing.Size(70, 13);
            this._labelIPAddress.TabIndex = 5;
            this._labelIPAddress.Text = "<IP Address>";
            // 
            // _portNumber
            // 
            this._portNumber.Location = new System.Drawing.Point(148, 30);
            this._portNumber.Maximum = new decimal(new int[] {
            99999,
            0,
            0,
            0});
            this._portNumber.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this._portNumber.Name = "_portNumber";
            this._portNumber.Size = new System.Drawing.Size(57, 20);
            this._portNumber.TabIndex = 12;
            this._portNumber.Value = new decimal(new int[] {
            20111,
            0,
            0,
            0});
            this._portNumber.Visible = false;
            // 
            // UnattachedHostControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._portNumber);
            this.Controls.Add(this._textIPAddress);
            this.Controls.Add(this._textHostName);
            this.Controls.Add(this._labelIPAddress);
            this.Controls.Add(this._labelHostName);
            this.Controls.Add(this._addButton);
            this.Name = "UnattachedHostControl";
            this.Size = new System.Drawing.Size(810, 600);
            ((System.ComponentModel.ISupportInitialize)(this._portNumber)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <summary>
        /// Holds the selected host's display name, or is empty in address-entry mode.
        /// </summary>
        public string HostName => _textHostName.Text;

        public string IpAddress => _textIPAddress.Text;

        /// <summary>
        /// Read from the port box even while the box is hidden.
        /// </summary>
        public int Port => (int)_portNumber.Value;

        /// <summary>
        /// Reading returns the button's real state, which can differ from the last value set
        /// because the setter applies the licence check.
        /// </summary>
        public bool IsAddHostToDomainButtonEnabled
        {
            get => _addButton.Enabled;
            set => updateAddButtonEnabled(value);
        }

        /// <summary>
        /// Handlers attach to the button's Click directly, so the sender they receive is the
        /// button, not this control.
        /// </summary>
        public event EventHandler AddHostToDomainButtonClick
        {
            add => _addButton.Click += value;
            remove => _addButton.Click -= value;
        }

        #endregion
    }
}
