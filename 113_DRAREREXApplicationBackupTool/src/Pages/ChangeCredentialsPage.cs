/*
 * Wraps a credentials-editing control as a wizard page and decides whether the wizard may move on.
 * It keeps two validity flags: one for the username, and one for the new password together with
 * its confirmation. The must-be-changed setters reset these flags, and the control's change events
 * refresh them. The page allows the next step only while both flags are true. Description and
 * Requirements are cached here and pushed to the control together whenever either one changes.
 */
using DRAREREX.Framework.UI.LocalizableResources;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.Framework.UI.WinFormControls.BackupTool.Pages;
using DRAREREX.Framework.UI.WinFormControls.BackupTool;
using DRAREREX.Framework.UI.WinFormControls.ChangeCredentials;

namespace DRAREREX.Application.BackupTool.Pages
{
	public class ChangeCredentialsPage : BasePage
	{
		/// <summary>
		/// Both flags start false. They become true only through a setter whose value is false, or
		/// through a passing validation.
		/// </summary>
		private Boolean	_isUsernameValid;
		private Boolean	_isPasswordOrConfirmValid;

		private IContainer					components;
		private ChangeCredentialsControl	_ucChangeCredentials;

		private String _description = String.Empty;
		private String _requirements = String.Empty;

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

		private void updateControlsVisibility()
		{
			_ucChangeCredentials.Visible = PasswordMustBeChanged || UsernameMustBeChanged;
		}

		public String Password
		{
			get
			{
				return _ucChangeCredentials.Password;
			}
		}

		public String Username
		{
			get
			{
				return _ucChangeCredentials.Username;
			}
		}

		/// <summary>
		/// DefaultValue only informs the designer; the actual value is always read from the wrapped
		/// control.
		/// </summary>
		[DefaultValue(false)]
		public Boolean UsernameMustBeChanged
		{
			get
			{
				return _ucChangeCredentials.UsernameMustBeChanged;
			}
			set
			{
				_ucChangeCredentials.UsernameMustBeChanged = value;
				// If the username need not change, it counts as valid; if it must change, it stays
				// invalid until ValidateUsername passes. For example, UsernameMustBeChanged=false
				// with PasswordMustBeChanged=true leaves the username flag true and the password
				// flag false. Next then stays disabled until a valid new password and a matching
				// confirmation are typed.
				_isUsernameValid = !value;

				updateControlsVisibility();
				updateRequirementsDescription();
				updateButtonState();
			}
		}

		[DefaultValue(true)]
		public Boolean PasswordMustBeChanged
		{
			get
			{
				return _ucChangeCredentials.PasswordMustBeChanged;
			}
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
		public String Description
		{
			get
			{
				return _description;
			}
			set
			{
				_description = value;
				updateRequirementsDescription();
			}
		}

		private void updateRequirementsDescription()
		{
			// Both cached texts are reassigned together, whichever one actually changed.
			_ucChangeCredentials.Requirements = _requirements;
			_ucChangeCredentials.Description = _description;
		}

		[DefaultValue("")]
		public String Requirements
		{
			get
			{
				return _requirements;
			}
			set
			{
				_requirements = value;
				updateRequirementsDescription();
			}
		}

		[DefaultValue(false)]
		public Boolean RequestCurrentPassword
		{
			get
			{
				return _ucChangeCredentials.RequestCurrentPassword;
			}
			set
			{
				_ucChangeCredentials.RequestCurrentPassword = value;
			}
		}

		[DefaultValue(null)]
		public IBaseSecurityManager SecurityManager
		{
			get
			{
				return _ucChangeCredentials.SecurityManager;
			}
			set
			{
				_ucChangeCredentials.SecurityManager = value;
			}
		}

		public Boolean CheckInputedData(out String error)
		{
			error = String.Empty;

			// When neither credential has to change, nothing is checked and the result is true
			// with an empty error.
			if (PasswordMustBeChanged || UsernameMustBeChanged)
			{
				if (!_ucChangeCredentials.CheckInputedData(out error))
					return false;
			}

			return true;
		}

		public void ApplyStyle(BackupWizardViewStyle style)
		{
			_ucChangeCredentials.ForeColor	= style.ForeColor;
		}

		private void _ucChangeCredentials_UsernameChanged(Object sender, EventArgs e)
		{
			usernameChanged();
		}

		private void _ucChangeCredentials_PasswordChanged(Object sender, EventArgs e)
		{
			passwordOrConfirmChanged();
		}

		private void usernameChanged()
		{
			// When the username need not change, its flag keeps the value the setter gave it. The
			// validation message is discarded; only the outcome matters.
			if (_ucChangeCredentials.UsernameMustBeChanged)
			{
				String message;

				_isUsernameValid = _ucChangeCredentials.ValidateUsername(out message);
			}

			updateButtonState();
		}

		private void passwordOrConfirmChanged()
		{
			if (_ucChangeCredentials.PasswordMustBeChanged)
			{
				String message;

				// The && short-circuits, so the confirmation is only validated once the new
				// password itself passes.
				_isPasswordOrConfirmValid =
					_ucChangeCredentials.ValidateNewPassword(out message) &&
					_ucChangeCredentials.ValidateConfirmationPassword(out message);
			}

			updateButtonState();
		}

		private void updateButtonState()
		{
			IsNextPageAvailable = _isUsernameValid && _isPasswordOrConfirmValid;
		}

		protected override void Dispose(Boolean disposing)
		{
			if (disposing && components != null)
				components.Dispose();

			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			_ucChangeCredentials = new ChangeCredentialsControl();
			SuspendLayout();

			_ucChangeCredentials.BackColor	= Color.Transparent;
			_ucChangeCredentials.Dock		= DockStyle.Fill;
			_ucChangeCredentials.Location	= new Point(3, 42);
			_ucChangeCredentials.Name		= "_ucChangeCredentials";
			_ucChangeCredentials.Size		= new Size(598, 105);
			_ucChangeCredentials.TabIndex	= 2;
			_ucChangeCredentials.UsernameChanged			+= _ucChangeCredentials_UsernameChanged;
			_ucChangeCredentials.PasswordOrConfirmChanged	+= _ucChangeCredentials_PasswordChanged;

			AutoScaleMode	= AutoScaleMode.None;
			BackColor		= Color.Transparent;
			Controls.Add(_ucChangeCredentials);
			Name			= "ChangeCredentialsPage";
			Size			= new Size(604, 150);
			ResumeLayout(false);
		}
	}
}
