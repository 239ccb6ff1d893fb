/*
 * Wraps a shared credentials control as a wizard page: the page properties pass straight through
 * to the control, and the control's change events drive validation. Two flags track whether the
 * username part and the password-and-confirmation part are acceptable. The Next button is enabled
 * only when both flags are true. A part that does not have to change counts as valid from the
 * moment its must-be-changed setter runs. CheckInputedData gives a final check that skips the
 * control when neither part is required.
 */
using System.ComponentModel;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.WinFormControls.ChangeCredentials;
using DRAREREX.Framework.UI.WinFormControls.LicenseTool;

namespace DRAREREX.Application.LicenseTool.Pages
{
    public partial class ChangeCredentialsPage : BasePage
    {
        private string _description = string.Empty;
        private string _requirements = string.Empty;

        /// <summary>
        /// Each flag starts false and is set to true by its must-be-changed setter when that part
        /// is not required. Otherwise the control's change events set it from the control's
        /// validation result.
        /// </summary>
        private bool _isUsernameValid;
        private bool _isPasswordOrConfirmValid;

        public ChangeCredentialsPage()
        {
            InitializeComponent();

            setupControls();            
        }

        private void setupControls()
        {
            Header = StringResources.ChangePasswordDialog_Caption;

            updateControlsVisibility();
        }

        public string Password
        {
            get { return _ucChangeCredentials.Password; }
        }

        public string Username
        {
            get { return _ucChangeCredentials.Username; }
        }

        [DefaultValue(true)]
        public bool UsernameMustBeChanged
        {
            get { return _ucChangeCredentials.UsernameMustBeChanged; }
            set
            {
                _ucChangeCredentials.UsernameMustBeChanged = value;

                // If the username need not change, it can never block Next. For example, with
                // UsernameMustBeChanged false and PasswordMustBeChanged true, Next depends only on
                // the password validation.
                _isUsernameValid = !value;

                // The control stays visible while either part must change. Requirements and
                // description are pushed again, and Next is recomputed from the new flag.
                updateControlsVisibility();
                updateRequirementsDescription();
                updateButtonState();
            }
        }

        [DefaultValue(true)]
        public bool PasswordMustBeChanged
        {
            get { return _ucChangeCredentials.PasswordMustBeChanged; }
            set
            {
                _ucChangeCredentials.PasswordMustBeChanged = value;
                _isPasswordOrConfirmValid = !value;

                updateControlsVisibility();
                updateRequirementsDescription();
                updateButtonState();
            }
        }

        [DefaultValue("")]
        public string Description
        {
            get { return _description; }
            set
            {
                _description = value;
                // updateRequirementsDescription writes both stored strings to the control. So
                // setting either Description or Requirements also re-sends the other one.
                updateRequirementsDescription();
            }
        }

        private void updateControlsVisibility()
        {
            // If neither the username nor the password is required, the whole credentials control
            // is hidden.
            _ucChangeCredentials.Visible = PasswordMustBeChanged || UsernameMustBeChanged;
        }

        private void updateRequirementsDescription()
        {
            _ucChangeCredentials.Requirements = _requirements;
            _ucChangeCredentials.Description = _description;
        }

        [DefaultValue("")]
        public string Requirements
        {
            get { return _requirements; }
            set
            {
                _requirements = value;
                updateRequirementsDescription();
            }
        }

        [DefaultValue(false)]
        public bool RequestCurrentPassword
        {
            get { return _ucChangeCredentials.RequestCurrentPassword; }
            set { _ucChangeCredentials.RequestCurrentPassword = value; }
        }

        [DefaultValue(null)]
        public IBaseSecurityManager SecurityManager
        {
            get { return _ucChangeCredentials.SecurityManager; }
            set { _ucChangeCredentials.SecurityManager = value; }
        }

        public bool CheckInputedData(out string error)
        {
            error = string.Empty;

            // When nothing has to change, the result is true and the error is empty. Otherwise the
            // control's own check decides and supplies the error text.
            if (PasswordMustBeChanged || UsernameMustBeChanged)
            {
                if (!_ucChangeCredentials.CheckInputedData(out error))
                {
                    return false;
                }
            }

            return true;
        }

        public void ApplyStyle(LicenseWizardViewStyle style)
        {
            _ucChangeCredentials.ForeColor = style.ForeColor;
        }

        private void _ucChangeCredentials_UsernameChanged(object sender, System.EventArgs e)
        {
            usernameChanged();
        }

        private void _ucChangeCredentials_PasswordChanged(object sender, System.EventArgs e)
        {
            passwordOrConfirmChanged();
        }

        private void usernameChanged()
        {
            string error;

            // The username is re-validated only while it must change. The error text is not used
            // here, because the result only feeds the Next button state.
            if (_ucChangeCredentials.UsernameMustBeChanged)
            {
                _isUsernameValid = _ucChangeCredentials.ValidateUsername(out error);
            }

            updateButtonState();
        }

        private void passwordOrConfirmChanged()
        {
            string error;

            if (_ucChangeCredentials.PasswordMustBeChanged)
            {
                // The && operator stops early, so the confirmation is validated only after the new
                // password passes. Both must pass for the flag to be true.
                _isPasswordOrConfirmValid = _ucChangeCredentials.ValidateNewPassword(out error) && _ucChangeCredentials.ValidateConfirmationPassword(out error);
            }

            updateButtonState();
        }

        private void updateButtonState()
        {            
            IsNextPageAvailable = _isUsernameValid && _isPasswordOrConfirmValid;
        }
    }
}
