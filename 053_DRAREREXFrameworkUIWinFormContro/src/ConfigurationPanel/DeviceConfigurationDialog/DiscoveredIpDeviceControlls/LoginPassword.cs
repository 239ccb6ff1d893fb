/*
 * Edits the user name and password of a bound IDiscoveredIpDeviceData through two text boxes. Bind
 * fills the boxes and keeps the data; after that, each text change is written back, and text equal
 * to the prompt text is stored as an empty string. ResetView drops the data so later edits go
 * nowhere. Pressing Return in either box raises AutoDetectRequested.
 */
using System;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog.DiscoveredIpDevicesView;
using DRAREREX.Framework.UI.OEM;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog.DiscoveredIpDeviceControlls
{
    public partial class LoginPassword : ThemeableUserControl
    {
        #region Constructor

        public LoginPassword()
        {
            InitializeComponent();

            _passwordTitle.Text = StringResources.DeviceConfigurationDialog_DiscoveredIpDeviceControlls_Password;
            _loginTitle.Text = StringResources.DeviceConfigurationDialog_DiscoveredIpDeviceControlls_Login;

            // Both boxes share one prompt text, and the TextChanged handlers compare against it,
            // so a typed value identical to the prompt is saved as empty.
            _passwordValue.PromptText = _loginValue.PromptText = StringResources.DiscoveredIpDeviceManager_Auto;
            _loginValue.TextChanged += loginValue_TextChanged;
            _passwordValue.TextChanged += passwordValue_TextChanged;

            _loginValue.KeyUp += textBox_KeyUp;
            _passwordValue.KeyUp += textBox_KeyUp;

            applyStyle();
        }

        void applyStyle() => 
            _loginTitle.ForeColor = _passwordTitle.ForeColor = OemUiTuning.LabelTextColor;
        #endregion

        #region Fields
        IDiscoveredIpDeviceData _data = null;
        #endregion

        #region Events

        public event EventHandler AutoDetectRequested;

        #endregion

        #region Methods

        public void Bind(IDiscoveredIpDeviceData data)
        {
            // _data is assigned before the boxes are filled, so any TextChanged raised by these
            // assignments writes into the same object.
            _data = Guard.ArgumentNotNull(data, "data");
            _loginValue.Text = _data.User;
            _passwordValue.Text = _data.Password;
        }

        /// <summary>
        /// The boxes keep their last text; only the write-back stops until the next Bind.
        /// </summary>
        public void ResetView() => _data = null;

        public void UpdateReadOnlyProperties(bool isLoginEnable, bool isPasswordEnable)
        {
            _loginValue.Enabled = isLoginEnable;
            _passwordValue.Enabled = isPasswordEnable;
        }

        void passwordValue_TextChanged(object sender, EventArgs e)
        {
            if (_data != null)
            {
                // While the box shows only its prompt, Password becomes string.Empty rather than
                // the prompt string.
                _data.Password = _passwordValue.Text == _passwordValue.PromptText ? string.Empty : _passwordValue.Text;
            }
        }

        void loginValue_TextChanged(object sender, EventArgs e)
        {
            if (_data != null)
            {
                _data.User = _loginValue.Text == _loginValue.PromptText ? string.Empty : _loginValue.Text;
            }
        }

        void textBox_KeyUp(object sender, KeyEventArgs e)
        {
            // Only Return triggers the request, on key release; all other keys are ignored here.
            if (e.KeyCode == Keys.Return)
            {
                this.Call(AutoDetectRequested);
            }
        }
        #endregion
    }
}
