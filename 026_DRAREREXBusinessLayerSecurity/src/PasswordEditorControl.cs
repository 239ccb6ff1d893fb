/*
 * Lets the user type a password twice and blocks an OK dialog result while the two entries differ.
 * The host calls ProcessDialogResult, which shows an error on the confirmation box and returns
 * None to keep the dialog open. Typing clears that error as soon as the two boxes match, and
 * Password returns the first box's text.
 */
using System;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.BusinessLayer.Security
{
    public partial class PasswordEditorControl : UserControl, IDialogResultObserver
    {
        private readonly ErrorProvider _errorProvider = new ErrorProvider();

        public PasswordEditorControl()
        {
            InitializeComponent();

            // The error icon sits just left of the confirmation box, two pixels away, and blinks
            // every 200 ms.
            _errorProvider.SetIconAlignment(_confirmationTextBox, ErrorIconAlignment.MiddleLeft);
            _errorProvider.SetIconPadding(_confirmationTextBox, 2);
            _errorProvider.BlinkRate = 200;

            // Localized texts replace the designer's placeholder captions.
            _passwordLabel.Text = StringResources.PasswordEditorControl_UserPasswordLabelText;
            _confirmationLabel.Text = StringResources.PasswordEditorControl_UserPasswordConfirmationLabelText;
            _groupBox.Text = StringResources.PasswordEditorControl_UserPasswordGroupBoxText;

            _passwordTextBox.TextChanged += textBox_TextChanged;
            _confirmationTextBox.TextChanged += textBox_TextChanged;
        }

        public string Password
        {
            get { return _passwordTextBox.Text; }
        }

        public event DataEventHandler<DialogResult> CloseWithResult;

        DialogResult IDialogResultObserver.ProcessDialogResult(DialogResult dialogResult)
        {
            // The previous error is cleared first, so a cancel or a now-matching pair leaves
            // nothing shown.
            _errorProvider.SetError(_confirmationTextBox, string.Empty);

            if (dialogResult == DialogResult.OK && _passwordTextBox.Text != _confirmationTextBox.Text)
            {
                _errorProvider.SetError(_confirmationTextBox, StringResources.Global_PasswordAndItsConfirmationDoNotMatch);
                // None tells the host not to close. Cancel and other results pass through
                // unchanged even when the boxes differ.
                dialogResult = DialogResult.None;
            }

            return dialogResult;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (_components != null))
            {
                _components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void textBox_TextChanged(object sender, EventArgs e)
        {
            // This handler only clears the error and never sets it, so a mismatch is flagged only
            // after OK.
            if (_passwordTextBox.Text == _confirmationTextBox.Text)
            {
                _errorProvider.SetError(_confirmationTextBox, string.Empty);
            }
        }
    }
}
