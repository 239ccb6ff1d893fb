/*
 * Wizard page that reads the server's current node name from the service's option string and lets
 * the user type a new one, checking every edit. The constructor splits the options into key=value
 * pairs, takes the node-name entry, builds the controls and runs validation once. Every later text
 * change runs validation again. An empty box hides the error and blocks the next page. Otherwise
 * the validator's message is shown, and the next page opens only when that message is empty.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.WinFormControls;
using DRAREREX.Framework.UI.WinFormControls.BackupTool;
using DRAREREX.Framework.UI.WinFormControls.BackupTool.Pages;
using DRAREREX.Framework.BaseUtils.WindowsRegistry;

namespace DRAREREX.Application.BackupTool.Pages
{
    public class RenameServerPage
        : BasePage
    {
        public RenameServerPage()
        {
			// Tokens without '=' are dropped, and "--ngp-node-name=abc" becomes key
			// "--ngp-node-name" with value "abc". Only the part between the first and second '='
			// is kept as the value, and a repeated key makes ToDictionary throw.
			var options = RegistryHelper.GetNGPNTServiceOpts().Split( ' ' ).Where( o => o.Contains( '=' ) ).ToDictionary(
				o => o.Split( '=' ).ToArray()[0],
				o => o.Split( '=' ).ToArray()[1] );

            // The indexer throws KeyNotFoundException if the option string has no such key, so the
            // page cannot be built without it.
            _currentServerName = options["--ngp-node-name"];

			InitializeComponent();

			// Replaces the designer's "[error]" placeholder so no message shows before the user
			// types.
			_errorTextBox.Text = String.Empty;
			_serverNameTextBox.TextChanged += serverNameTextBoxTextChanged;

			Header = StringResources.BackupTool_RenameServerPage_Header;
			HeaderDescription = StringResources.BackupTool_RenameServerPage_Description + " " + _currentServerName;
			_domainNameLabel.Text = StringResources.BackupTool_RenameServerLabel;

			// The box is still empty here, so this sets IsNextPageAvailable to false before any
			// input.
			validateNameOfServer();
        }

        public void ApplyStyle( BackupWizardViewStyle style )
        {
            _domainNameLabel.ForeColor = _errorTextBox.ForeColor = style.ForeColor;
        }

        public string CurrentServerName { get { return _currentServerName; } }
        /// <summary>
        /// Returns the raw text without trimming; it is the same string the validator accepted.
        /// </summary>
        public string NewServerName { get { return _serverNameTextBox.Text; } }

        //
        // Server Name Text Box Text Changed
        //
        private void serverNameTextBoxTextChanged( object sender, EventArgs e )
        {
            validateNameOfServer();
        }

        /// <summary>
        /// The validator's return value serves as both the message to show and the pass flag: null
        /// or empty means the name is valid.
        /// </summary>
        private void validateNameOfServer()
        {
            // if server name is empty
            if( String.IsNullOrEmpty( _serverNameTextBox.Text ) )
            {
                _errorTextBox.Text = String.Empty;
                IsNextPageAvailable = false;
            }
            else
            {
                string errorMessage = _serverNameValidator.Validate( _serverNameTextBox.Text );
                _errorTextBox.Text = errorMessage;
                IsNextPageAvailable = String.IsNullOrEmpty( errorMessage );
            }
        }

        // Clean up any resources being used.
        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code

        // Required method for Designer support - do not modify
        // the contents of this method with the code editor.
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            _serverNameTextBox = new System.Windows.Forms.TextBox();
            _domainNameLabel = new HeaderLabel3D( components );
            _errorTextBox = new HeaderLabel3D( components );
            SuspendLayout();
            // 
            // _serverNameTextBox
            // 
            _serverNameTextBox.BorderStyle = BorderStyle.FixedSingle;
            _serverNameTextBox.Location = new System.Drawing.Point( 149, 55 );
            _serverNameTextBox.Name = "_serverNameTextBox";
            _serverNameTextBox.Size = new System.Drawing.Size( 347, 20 );
            _serverNameTextBox.TabIndex = 0;
            // 
            // _domainNameLabel
            // 
            _domainNameLabel.AutoSize = true;
            _domainNameLabel.Font = FontFactory.MakeShortSpaceFont( 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte)( 1 ) ) );
            _domainNameLabel.Location = new System.Drawing.Point( 147, 32 );
            _domainNameLabel.Name = "_domainNameLabel";
            _domainNameLabel.Size = new System.Drawing.Size( 101, 13 );
            _domainNameLabel.TabIndex = 1;
            _domainNameLabel.Text = "Enter domain name:";
            // 
            // _errorTextBox
            // 
            _errorTextBox.AutoSize = true;
            _errorTextBox.ForeColor = System.Drawing.Color.Red;
            _errorTextBox.Location = new System.Drawing.Point( 147, 78 );
            _errorTextBox.Name = "_errorTextBox";
            _errorTextBox.Size = new System.Drawing.Size( 34, 13 );
            _errorTextBox.TabIndex = 2;
            _errorTextBox.Text = "[error]";
            // 
            // RenameDomainPage
            // 
            AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            Controls.Add( _errorTextBox );
            Controls.Add( _domainNameLabel );
            Controls.Add( _serverNameTextBox );
            Name = "RenameDomainPage";
            Size = new System.Drawing.Size( 623, 136 );
            ResumeLayout( false );
            PerformLayout();
        }

        private System.ComponentModel.IContainer components;
        private TextBox _serverNameTextBox;
        private readonly string _currentServerName;
        /// <summary>
        /// Built once per page and reused for every keystroke.
        /// </summary>
        private readonly ServerNameValidator _serverNameValidator = new ServerNameValidator();
        private System.Windows.Forms.Label _domainNameLabel;
        private System.Windows.Forms.Label _errorTextBox;

        #endregion
    }
}
