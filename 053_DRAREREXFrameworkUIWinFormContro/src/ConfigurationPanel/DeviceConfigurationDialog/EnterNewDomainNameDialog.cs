/*
 * A modal dialog that asks for a new domain name. It rejects names that fail the domain-name
 * validator or that match an existing host name. It stays open until one of these happens: valid
 * input is confirmed, or the dialog result becomes something other than No. The constructor
 * presets the result to No, the OK handler changes it, and OnFormClosing refuses to close while it
 * is still No.
 */
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog
{
    public partial class EnterNewDomainNameDialog : Form
    {
        /// <summary>
        /// May be null, in which case the duplicate check is skipped.
        /// </summary>
        private readonly string[] _existingHostNames;

        public string DomainName { get; private set; }

        private string InvalidObjectNameMessage => StringResources.Validator_IncorrectDomainName;

        protected override void OnFormClosing (FormClosingEventArgs e)
        {
            // After a failed check, the OK handler leaves the result at No and then calls Close.
            // Cancelling here keeps the dialog open and puts focus back in the text box.
            if (e.CloseReason == CloseReason.UserClosing && DialogResult == DialogResult.No)
            {
                _domainNameTextBox.Select ();
                e.Cancel = true;
                return;
            }

            base.OnFormClosing (e);
        }

        public EnterNewDomainNameDialog (string description, string [] existingHostNames)
        {
            InitializeComponent ();

            _descriptionTextBox.Text = description;
            DomainName = string.Empty;
            _domainNameTextBox.Text = DomainName;
            _existingHostNames = existingHostNames;
            // Preset so that OnFormClosing refuses a close until OK succeeds or the Cancel button
            // changes the result.
            DialogResult = DialogResult.No;

            localizeControls ();
        }

        private void localizeControls ()
        {
            Text = StringResources.EnterNewDomainName_Text;
            _domainNameLabel.Text = StringResources.EnterNewDomainName_LabelText;
            _okButton.Text = StringResources.EnterNewDomainName_ButtonText;
            _cancelButton.Text = StringResources.CancelNewDomainName_ButtonText;
        }

        private void btnClose_Click (object sender, System.EventArgs e)
        {
            // The validator returns an empty result when the text is valid, and a message to show
            // otherwise.
            var validationResult = new DomainNameValidator ().Validate (_domainNameTextBox.Text, InvalidObjectNameMessage);

            if (!string.IsNullOrEmpty (validationResult))
            {
                ExtendedMessageBox.ShowWarning (this, validationResult, MessageBoxButtons.OK);
                DialogResult = DialogResult.No;
            }
            else if (_existingHostNames != null && _existingHostNames.Any (o => o.ToUpper () == _domainNameTextBox.Text.ToUpper ()))
            {
                var msg = string.Format(StringResources.EnterNewDomainNameDialog_ServerExistsInDomain, _domainNameTextBox.Text);

                ExtendedMessageBox.ShowWarning(this, msg, MessageBoxButtons.OK);

                DialogResult = DialogResult.No;
            }
            else
            {
                // DomainName is assigned only here, so after any other outcome it keeps its
                // initial empty string.
                DomainName = _domainNameTextBox.Text;
                DialogResult = DialogResult.OK;
            }

            Close();
        }
    }
}
