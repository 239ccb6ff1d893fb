using System;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.Framework.UI.WinFormControls.ChangeCredentials
{
    /// <summary>
    /// Dialog that asks for a new password on a <see cref="ChangeCredentialsControl"/>; OK closes it only once the
    /// control accepts the input.
    /// </summary>
    public sealed class ChangeCredentialsForm : Form, IChangeCredentialsForm
    {
        private readonly ChangeCredentialsControl _control;

        public ChangeCredentialsForm(string skinId, Bitmap overrideBackground)
        {
            Name = skinId;
            Text = StringResources.ChangePasswordDialog_Caption;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            ClientSize = new Size(420, 360);
            BackgroundImage = overrideBackground;

            _control = new ChangeCredentialsControl { Dock = DockStyle.Fill, PasswordMustBeChanged = true, BackColor = Color.Transparent };
            var okButton = new System.Windows.Forms.Button { Text = StringResources.Global_Apply, Dock = DockStyle.Right };
            var cancelButton = new System.Windows.Forms.Button { Text = StringResources.Global_Cancel, Dock = DockStyle.Right, DialogResult = DialogResult.Cancel };
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = 30, BackColor = Color.Transparent };
            buttons.Controls.Add(okButton);
            buttons.Controls.Add(cancelButton);
            okButton.Click += okButton_Click;
            Controls.Add(_control);
            Controls.Add(buttons);
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        public string Password => _control.Password;

        public string Username => _control.Username;

        public string Description
        {
            get { return _control.Description; }
            set { _control.Description = value; }
        }

        public string Requirements
        {
            get { return _control.Requirements; }
            set { _control.Requirements = value; }
        }

        public bool RequestCurrentPassword
        {
            get { return _control.RequestCurrentPassword; }
            set { _control.RequestCurrentPassword = value; }
        }

        public IBaseSecurityManager SecurityManager
        {
            get { return _control.SecurityManager; }
            set { _control.SecurityManager = value; }
        }

        private void okButton_Click(object sender, EventArgs e)
        {
            string error;
            if (!_control.CheckInputedData(out error))
            {
                ExtendedMessageBox.ShowWarning(this, error);
                return;
            }

            DialogResult = DialogResult.OK;
        }
    }
}
