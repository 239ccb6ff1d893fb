/*
 * Wizard page for entering a serial number. Every edit strips characters outside the allowed set,
 * and Next is enabled only while text remains. When a current serial number is supplied, a
 * checkbox appears that can copy that number into the box and lock it.
 */
using System;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.WinFormControls;
using DRAREREX.Framework.UI.WinFormControls.LicenseTool;

namespace DRAREREX.Application.LicenseTool.Pages
{
    public partial class SerialNumberEnterPage : BasePage
    {
        private string _currentSerialNumber;

        /// <summary>
        /// The pattern matches any character that is not an ASCII letter, digit, space or hyphen.
        /// Those matches are removed, so "AB-12_3#" becomes "AB-123".
        /// </summary>
        private const string NOT_ALLOWED_SYMBOLS_REGEX = "[^a-zA-Z0-9 -]";

        public string SerialNumber
        {
            get { return _serialNumberTextBox.Text; }
        }

        public string CurrentSerialNumber
        {
            get { return _currentSerialNumber; }
            set
            {
                _currentSerialNumber = value;
                // The checkbox panel is shown only for a non-empty current serial. Its caption
                // shows the value in parentheses.
                _currentSerialNumberPanel.Visible = !string.IsNullOrEmpty(value);
                _useCurrentSerialCheckBox.Text = string.Format(StringResources.LicenseTool_SerialNumberEnterPage_UseCurrentSerialNumberCheckBox + " ({0})", value);
            }
        }

        public SerialNumberEnterPage()
        {
            InitializeComponent();
            _enterSerialLabel.Text = StringResources.LicenseTool_SerialNumberEnterPage_enterSerialLabel;
            HeaderDescription = StringResources.LicenseTool_SerialNumberEnterPage_HeaderDescription;
            IsNextPageAvailable = false;
        }

        public void ApplyStyle(LicenseWizardViewStyle style)
        {
            _enterSerialLabel.ForeColor = _useCurrentSerialCheckBox.ForeColor = style.ForeColor;
        }

        private void serialNumberTextBox_TextChanged(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(_serialNumberTextBox.Text))
            {
                Regex regex = new Regex(NOT_ALLOWED_SYMBOLS_REGEX);

                // Assigning Text raises TextChanged again. On that second pass nothing is left to
                // strip, so the text is not changed again and the calls stop.
                _serialNumberTextBox.Text = regex.Replace(_serialNumberTextBox.Text, "");
            }
            IsNextPageAvailable = !string.IsNullOrEmpty(_serialNumberTextBox.Text);
        }

        private void useCurrentSerialCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Checking the box copies the current serial into the text box and disables editing.
            // Unchecking only re-enables the box and keeps the copied text.
            if(_useCurrentSerialCheckBox.Checked)
            {
                _serialNumberTextBox.Text = _currentSerialNumber;
                _serialNumberTextBox.Enabled = false;
            }
            else
            {
                _serialNumberTextBox.Enabled = true;
            }
        }
    }
}
