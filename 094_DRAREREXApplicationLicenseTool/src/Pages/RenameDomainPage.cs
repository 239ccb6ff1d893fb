/*
 * Shows a wizard page where the user enters a new domain name, with the current name appended to
 * the header description. Each text change reruns validation, which puts the validator's message
 * in the error label and enables the Next step only when the message is empty. DomainName returns
 * the raw text box contents for the wizard to use.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.Application.LicenseTool.Pages
{
    public class RenameDomainPage : Framework.UI.WinFormControls.LicenseTool.BasePage
    {
        private readonly DomainNameValidator _domainNameValidator;

        public RenameDomainPage(DomainNameValidator domainNameValidator, string domainName)
        {
            // Checked before InitializeComponent, so a null validator throws before any control is
            // created.
            _domainNameValidator = Guard.ArgumentNotNull(domainNameValidator, "domainNameValidator");
            InitializeComponent();

            // Clears the designer placeholder text before the first validation.
            _errorTextBox.Text = string.Empty;
            // Attached after InitializeComponent, so designer setup does not trigger validation.
            _domainNameTextBox.TextChanged += domainNameTextBox_TextChanged;

            Header = Framework.UI.LocalizableResources.StringResources.LicenseTool_RenameDomainPage_Header;
            HeaderDescription = Framework.UI.LocalizableResources.StringResources.LicenseTool_RenameDomainPage_Description
                                + " " + domainName;
            _domainNameLabel.Text = Framework.UI.LocalizableResources.StringResources.LicenseTool_RenameDomainLabel;

            // The box is still empty here, so this leaves Next disabled and no error shown.
            validateNameOfDomain();
        }

        public void ApplyStyle(Framework.UI.WinFormControls.LicenseTool.LicenseWizardViewStyle style)
        {
            // Replaces the red error color set by the designer code with the style color.
            _domainNameLabel.ForeColor = _errorTextBox.ForeColor = style.ForeColor;
        }

        public string DomainName
        {
            get { return _domainNameTextBox.Text; }
        }

        private void domainNameTextBox_TextChanged(object sender, EventArgs e)
        {
            validateNameOfDomain();
        }

        private void validateNameOfDomain()
        {
            // An empty box is not treated as an error: nothing is shown, but Next stays disabled.
            if (string.IsNullOrEmpty(_domainNameTextBox.Text))
            {
                _errorTextBox.Text = string.Empty;
                IsNextPageAvailable = false;
                return;
            }

            // The validator returns the message to display; a null or empty result means the name
            // is accepted.
            var resultValidateTest = _domainNameValidator.Validate(_domainNameTextBox.Text,
                Framework.UI.LocalizableResources.StringResources.Validator_IncorrectDomainName);

            _errorTextBox.Text = resultValidateTest;

            // For example, text the validator rejects leaves its message visible and Next off,
            // while accepted text clears the label and turns Next on.
            IsNextPageAvailable = string.IsNullOrEmpty(resultValidateTest);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._domainNameTextBox = new System.Windows.Forms.TextBox();
            this._domainNameLabel = new Framework.UI.WinFormControls.HeaderLabel3D(this.components);
            this._errorTextBox = new Framework.UI.WinFormControls.HeaderLabel3D(this.components);
            this.SuspendLayout();
            // 
            // _domainNameTextBox
            // 
            this._domainNameTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._domainNameTextBox.Location = new System.Drawing.Point(149, 55);
            this._domainNameTextBox.Name = "_domainNameTextBox";
            this._domainNameTextBox.Size = new System.Drawing.Size(347, 20);
            this._domainNameTextBox.TabIndex = 0;
            // 
            // _domainNameLabel
            // 
            this._domainNameLabel.AutoSize = true;
            this._domainNameLabel.Font = Framework.UI.GraphicControls.FontFactory
                .MakeShortSpaceFont(8.25F, System.Drawing.FontStyle.Regular, 
                System.Drawing.GraphicsUnit.Point, ((byte)(1)));
            this._domainNameLabel.Location = new System.Drawing.Point(147, 33);
            this._domainNameLabel.Name = "_domainNameLabel";
            this._domainNameLabel.Size = new System.Drawing.Size(101, 13);
            this._domainNameLabel.TabIndex = 1;
            this._domainNameLabel.Text = "Enter domain name:";
            // 
            // _errorTextBox
            // 
            this._errorTextBox.AutoSize = true;
            this._errorTextBox.ForeColor = System.Drawing.Color.Red;
            this._errorTextBox.Location = new System.Drawing.Point(147, 78);
            this._errorTextBox.Name = "_errorTextBox";
            this._errorTextBox.Size = new System.Drawing.Size(34, 13);
            this._errorTextBox.TabIndex = 2;
            this._errorTextBox.Text = "[error]";
            // 
            // RenameDomainPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this._errorTextBox);
            this.Controls.Add(this._domainNameLabel);
            this.Controls.Add(this._domainNameTextBox);
            this.Name = "RenameDomainPage";
            this.Size = new System.Drawing.Size(623, 136);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #region Component Designer generated method

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.Windows.Forms.TextBox _domainNameTextBox;
        private System.Windows.Forms.Label _domainNameLabel;
        private Label _errorTextBox;

        #endregion
    }
}
