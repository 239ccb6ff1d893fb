/*
 * Dialog that collects a new password and its confirmation, and optionally a new user name and the
 * current password, then checks them with a UserPasswordChangeValidator built on the given
 * ISecurityManager. Each edit of the password or confirmation reruns validatePassword, which shows
 * the two error icons and enables Apply only when both checks pass. Apply reruns the full checks
 * in okButton_Click. On failure it shows a warning, sets DialogResult back to No and calls Close,
 * and OnFormClosing cancels that close, so the dialog stays open. UserName and Password expose the
 * typed text.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BL = DRAREREX.BusinessLayer;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Security;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;

namespace DRAREREX.Framework.UI.WinFormControls
{
  public class ChangePasswordDialog : Form
  {
    /// <summary>
    /// When true, the layout gets a user name row and Apply also validates the new user name.
    /// </summary>
    readonly bool _changeUserName;
    readonly bool _isAuthenticated;
    readonly ISecurityManager _securityManager;
    UserPasswordChangeValidator _validator;

    public string UserName
    {
      get { return _userNameTextBox.Text; }
    }

    public string Password
    {
      get { return _passwordTextBox.Text; }
    }

    public ChangePasswordDialog(ISecurityManager securityManager, string description, bool changeUserName, bool isAuthenticated = false)
    {
      _changeUserName     = changeUserName;
      _securityManager    = securityManager;
      // The current password is asked for only when the caller requests it and the security
      // manager reports an authenticated user.
      _isAuthenticated    = isAuthenticated && _securityManager.IsAuthenticated;

      InitializeComponent();
      _descriptionTextBox.Text = description;
      // Starts at No so that OnFormClosing blocks a title-bar close until a button sets another
      // result.
      DialogResult        = DialogResult.No;

      localizeControls();

      _validator = new UserPasswordChangeValidator(_securityManager);
      _incorrectPassword.Visible = _incorrectConfirmation.Visible = false;
      _toolTip.SetToolTip(_incorrectConfirmation, StringResources.Global_PasswordAndItsConfirmationDoNotMatch);
      // Int16.MaxValue is 32767 ms, which keeps each tooltip up for about half a minute.
      _toolTip.AutoPopDelay = Int16.MaxValue;

      _okButton.Enabled = false;

      _currentPasswordLabel.Visible = _currentPasswordTextBox.Visible = _isAuthenticated;
      
      // Runs once before the dialog shows, so the icons and Apply match the boxes' initial text.
      validatePassword();
    }

    private void passwordOrConfirmationTextBox_TextChanged(object sender, EventArgs e)
    {
      validatePassword();
    }

    private void localizeControls()
    {
      Text = StringResources.ChangePasswordDialog_Caption;

      _currentPasswordLabel.Text  = StringResources.PasswordEditorControl_CurrentPasswordLabelText;
      _userNameLabel.Text         = StringResources.ConnectionForm_LabelUserNameText;
      _passwordLabel.Text         = StringResources.PasswordEditorControl_UserPasswordLabelText;
      _confirmationLabel.Text     = StringResources.PasswordEditorControl_UserPasswordConfirmationLabelText;

      _okButton.Text              = StringResources.Global_Apply;
      _cancelButton.Text          = StringResources.Global_Cancel;

      _incorrectPassword.Image = _incorrectConfirmation.Image = Properties.Resources.Validation_Error;
    }

    private void okButton_Click(object sender, EventArgs e)
    {
      string errorMessage;
      // On failure the current password is cleared and focus moves to the confirmation box.
      if (!_validator.ValidatePassword(_currentPasswordTextBox.Text, Password, _confirmationTextBox.Text, _isAuthenticated, out errorMessage))
      {
        ExtendedMessageBox.ShowWarning(this, errorMessage);
        // The OK button has already set OK before this handler runs. Resetting to No makes
        // OnFormClosing cancel the Close below, so the user can correct the input.
        DialogResult = DialogResult.No;
        _currentPasswordTextBox.Text = string.Empty;
        _confirmationTextBox.Select();
        
      }else if (_changeUserName && !_validator.ValidateUserName(_securityManager.CurrentUser.Sid, UserName, out errorMessage)
               || !_validator.ValidatePassword(_securityManager.CurrentUser.Sid, Password, out errorMessage))
      {
        // The condition groups as (_changeUserName && user name fails) || password fails. With
        // _changeUserName false, only the Sid password check decides. When the user name check
        // fails, the password check is skipped and errorMessage comes from the user name check.
        ExtendedMessageBox.ShowWarning(this, errorMessage);
        DialogResult = DialogResult.No;        
        (_changeUserName ? _userNameTextBox : _passwordTextBox).Select();

      }else
        DialogResult = DialogResult.OK;

      // With OK this closes the dialog. With No, OnFormClosing cancels it.
      Close();
    }

    void validatePassword()
    {
      string message;
      // Uses the Sid overload, which is not given the current password, and shows its message as
      // the icon's tooltip.
      _incorrectPassword.Visible = !_validator.ValidatePassword(_securityManager.CurrentUser.Sid, Password, out message);
      _toolTip.SetToolTip(_incorrectPassword, message);
      
      // Uses ordinal string comparison. For example, password "abc" and confirmation "ab" show the
      // icon and keep Apply disabled.
      _incorrectConfirmation.Visible = Password != _confirmationTextBox.Text;

      _okButton.Enabled = !_incorrectConfirmation.Visible && !_incorrectPassword.Visible;
    }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
      // Only user-initiated closes are stopped, and only while the result is still No. A Cancel
      // press has already set Cancel, so it closes.
      if (e.CloseReason == CloseReason.UserClosing && DialogResult == DialogResult.No)
      {
        e.Cancel = true;
        return;
      }
      base.OnFormClosing(e);
    }

    private IContainer components;
    private Label _currentPasswordLabel;
    private Label _userNameLabel;
    private Label _passwordLabel;
    private Label _confirmationLabel;
    private System.Windows.Forms.TextBox _currentPasswordTextBox;
    private System.Windows.Forms.TextBox _userNameTextBox;
    private System.Windows.Forms.TextBox _passwordTextBox;
    private System.Windows.Forms.TextBox _confirmationTextBox;
    private System.Windows.Forms.Button _okButton;
    private System.Windows.Forms.Button _cancelButton;
    private Label _descriptionTextBox;
    private Panel _panel;
    private TableLayoutPanel _tableLayoutPanel;
    private PictureBox _incorrectConfirmation;
    private PictureBox _incorrectPassword;
    private ToolTip _toolTip;

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
        components.Dispose();
      base.Dispose(disposing);
    }

    /// <summary>
    /// Called once for each label and text box in InitializeComponent.
    /// </summary>
    private static Font createControlFont()
    {
      return FontFactory.MakeShortSpaceFont(14.11765f, FontStyle.Regular, GraphicsUnit.Pixel, 1);
    }

    /// <summary>
    /// With _changeUserName the layout has 7 rows and a user name row, 9 when the current password
    /// row is added above it. Otherwise it has 9 rows, with a current password row instead.
    /// </summary>
    private void InitializeComponent()
    {
      this._currentPasswordLabel = new Label();
      this._currentPasswordTextBox = new System.Windows.Forms.TextBox();
      this._userNameLabel = new Label();
      this._userNameTextBox = new System.Windows.Forms.TextBox();
      this._passwordLabel = new Label();
      this._passwordTextBox = new System.Windows.Forms.TextBox();
      this._confirmationLabel = new Label();
      this._confirmationTextBox = new System.Windows.Forms.TextBox();
      this._okButton = new System.Windows.Forms.Button();
      this._cancelButton = new System.Windows.Forms.Button();
      this._descriptionTextBox = new Label();
      this._tableLayoutPanel = new TableLayoutPanel();
      this._panel = new Panel();
      this._incorrectPassword = new PictureBox();
      this._incorrectConfirmation = new PictureBox();
      this._toolTip = new ToolTip();
      ((ISupportInitialize)this._incorrectConfirmation).BeginInit();
      ((ISupportInitialize)this._incorrectPassword).BeginInit();
      this._panel.SuspendLayout();
      this._tableLayoutPanel.SuspendLayout();
      this.SuspendLayout();
      // With a user name change, the current password, when asked for, takes two more rows (its
      // row and a gap) above the user name, and the dialog grows by their 40 pixels.
      var extraRows = _changeUserName && _isAuthenticated ? 2 : 0;
      // 
      // _panel
      // 
      this._panel.BackColor = Color.Transparent;
      this._panel.Controls.Add(this._tableLayoutPanel);
      this._panel.Location = new Point(0, 60);
      this._panel.Margin = new Padding(0);
      this._panel.Padding = new Padding(15, 0, 15, 0);
      this._panel.Name = "_panel";
      this._panel.Size = new Size(386, 110 + extraRows * 20);
      this._panel.TabIndex = 0;
      // 
      // _tableLayoutPanel
      // 
      this._tableLayoutPanel.ColumnCount = 3;
      this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
      this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 23F));
      this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
      this._tableLayoutPanel.Dock = DockStyle.Fill;
      this._tableLayoutPanel.Margin = new Padding(0);
      this._tableLayoutPanel.Name = "tableLayoutPanel1";
      if (_changeUserName)
      {
        this._tableLayoutPanel.RowCount = 7 + extraRows;
        this._tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
        if (extraRows > 0)
        {
          this._tableLayoutPanel.RowStyles.Add(new RowStyle());
          this._tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 10F));
          this._tableLayoutPanel.Controls.Add(this._currentPasswordLabel, 0, 1);
          this._tableLayoutPanel.Controls.Add(this._currentPasswordTextBox, 2, 1);
        }
        this._tableLayoutPanel.RowStyles.Add(new RowStyle());
        this._tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 10F));
        this._tableLayoutPanel.RowStyles.Add(new RowStyle());
        this._tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 10F));
        this._tableLayoutPanel.RowStyles.Add(new RowStyle());
        this._tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
        this._tableLayoutPanel.Controls.Add(this._userNameLabel, 0, extraRows + 1);
        this._tableLayoutPanel.Controls.Add(this._userNameTextBox, 2, extraRows + 1);
        this._tableLayoutPanel.Controls.Add(this._passwordLabel, 0, extraRows + 3);
        this._tableLayoutPanel.Controls.Add(this._incorrectPassword, 1, extraRows + 3);
        this._tableLayoutPanel.Controls.Add(this._passwordTextBox, 2, extraRows + 3);
        this._tableLayoutPanel.Controls.Add(this._confirmationLabel, 0, extraRows + 5);
        this._tableLayoutPanel.Controls.Add(this._incorrectConfirmation, 1, extraRows + 5);
        this._tableLayoutPanel.Controls.Add(this._confirmationTextBox, 2, extraRows + 5);
      }
      else
      {
        this._tableLayoutPanel.RowCount = 9;
        this._tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
        this._tableLayoutPanel.RowStyles.Add(new RowStyle());
        this._tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 10F));
        this._tableLayoutPanel.RowStyles.Add(new RowStyle());
        this._tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
        this._tableLayoutPanel.RowStyles.Add(new RowStyle());
        this._tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 10F));
        this._tableLayoutPanel.RowStyles.Add(new RowStyle());
        this._tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
        this._tableLayoutPanel.Controls.Add(this._currentPasswordLabel, 0, 1);
        this._tableLayoutPanel.Controls.Add(this._currentPasswordTextBox, 2, 1);
        this._tableLayoutPanel.Controls.Add(this._passwordLabel, 0, 3);
        this._tableLayoutPanel.Controls.Add(this._incorrectPassword, 1, 3);
        this._tableLayoutPanel.Controls.Add(this._passwordTextBox, 2, 3);
        this._tableLayoutPanel.Controls.Add(this._confirmationLabel, 0, 7);
        this._tableLayoutPanel.Controls.Add(this._incorrectConfirmation, 1, 7);
        this._tableLayoutPanel.Controls.Add(this._confirmationTextBox, 2, 7);
      }
      // 
      // _currentPasswordLabel
      // 
      this._currentPasswordLabel.Name = "_currentPasswordLabel";
      this._currentPasswordLabel.Size = new Size(160, 13);
      this._currentPasswordLabel.TabIndex = 0;
      this._currentPasswordLabel.TextAlign = ContentAlignment.MiddleRight;
      this._currentPasswordLabel.Dock = DockStyle.Fill;
      this._currentPasswordLabel.Font = createControlFont();
      // 
      // _currentPasswordTextBox
      // 
      this._currentPasswordTextBox.Location = new Point(196, 79);
      this._currentPasswordTextBox.Name = "_currentPasswordTextBox";
      this._currentPasswordTextBox.Size = new Size(163, 20);
      this._currentPasswordTextBox.UseSystemPasswordChar = true;
      this._currentPasswordTextBox.TabIndex = 1;
      this._currentPasswordTextBox.Dock = DockStyle.Top;
      this._currentPasswordTextBox.Font = createControlFont();
      // 
      // _userNameLabel
      // 
      this._userNameLabel.Name = "_userNameLabel";
      this._userNameLabel.Size = new Size(160, 13);
      this._userNameLabel.TabIndex = 0;
      this._userNameLabel.TextAlign = ContentAlignment.MiddleRight;
      this._userNameLabel.Dock = DockStyle.Fill;
      this._userNameLabel.Font = createControlFont();
      // 
      // _userNameTextBox
      // 
      this._userNameTextBox.Location = new Point(196, 69);
      this._userNameTextBox.Name = "_userNameTextBox";
      this._userNameTextBox.Size = new Size(163, 20);
      this._userNameTextBox.Dock = DockStyle.Top;
      this._userNameTextBox.TabIndex = 2;
      this._userNameTextBox.Font = createControlFont();
      // 
      // _passwordLabel
      // 
      this._passwordLabel.Name = "_userNameLabel";
      this._passwordLabel.Size = new Size(160, 13);
      this._passwordLabel.TabIndex = 0;
      this._passwordLabel.TextAlign = ContentAlignment.MiddleRight;
      this._passwordLabel.Dock = DockStyle.Fill;
      this._passwordLabel.Font = createControlFont();
      // 
      // _passwordTextBox
      // 
      this._passwordTextBox.Location = new Point(196, 111);
      this._passwordTextBox.Name = "_passwordTextBox";
      this._passwordTextBox.Size = new Size(163, 20);
      this._passwordTextBox.UseSystemPasswordChar = true;
      this._passwordTextBox.TabIndex = 3;
      this._passwordTextBox.Dock = DockStyle.Top;
      this._passwordTextBox.Font = createControlFont();
      this._passwordTextBox.TextChanged += new EventHandler(this.passwordOrConfirmationTextBox_TextChanged);
      // 
      // _confirmationLabel
      // 
      this._confirmationLabel.Name = "_confirmationLabel";
      this._confirmationLabel.Size = new Size(160, 13);
      this._confirmationLabel.TabIndex = 0;
      this._confirmationLabel.TextAlign = ContentAlignment.MiddleRight;
      this._confirmationLabel.Dock = DockStyle.Fill;
      this._confirmationLabel.Font = createControlFont();
      // 
      // _confirmationTextBox
      // 
      this._confirmationTextBox.Location = new Point(196, 153);
      this._confirmationTextBox.Name = "_confirmationTextBox";
      this._confirmationTextBox.Size = new Size(163, 20);
      this._confirmationTextBox.TabIndex = 4;
      this._confirmationTextBox.UseSystemPasswordChar = true;
      this._confirmationTextBox.Dock = DockStyle.Top;
      this._confirmationTextBox.Font = createControlFont();
      // 
      // _okButton
      // 
      this._okButton.DialogResult = DialogResult.OK;
      this._okButton.Location = new Point(64, 205 + extraRows * 20);
      this._okButton.Name = "_okButton";
      this._okButton.Size = new Size(126, 29);
      this._okButton.TabIndex = 2;
      this._okButton.Text = "OK";
      this._okButton.UseVisualStyleBackColor = true;
      this._okButton.Click += new EventHandler(this.okButton_Click);
      // 
      // _cancelButton
      // 
      this._cancelButton.DialogResult = DialogResult.Cancel;
      this._cancelButton.Location = new Point(196, 205 + extraRows * 20);
      this._cancelButton.Name = "_cancelButton";
      this._cancelButton.Size = new Size(126, 29);
      this._cancelButton.TabIndex = 3;
      this._cancelButton.Text = "Cancel";
      this._cancelButton.UseVisualStyleBackColor = true;
      // 
      // _descriptionTextBox
      // 
      this._descriptionTextBox.Location = new Point(14, 18);
      this._descriptionTextBox.Name = "_descriptionTextBox";
      this._descriptionTextBox.Size = new Size(350, 41);
      this._descriptionTextBox.TabIndex = 5;
      // 
      // _incorrectPassword
      // 
      this._incorrectPassword.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      this._incorrectPassword.Margin = new Padding(0, 5, 0, 0);
      this._incorrectPassword.Size = new Size(23, 23);
      this._incorrectPassword.TabIndex = 4;
      // 
      // _incorrectConfirmation
      // 
      this._incorrectConfirmation.Anchor = AnchorStyles.Top | AnchorStyles.Right;
      this._incorrectConfirmation.Margin = new Padding(0, 5, 0, 0);
      this._incorrectConfirmation.Size = new Size(23, 23);
      this._incorrectConfirmation.TabIndex = 5;
      this._confirmationTextBox.TextChanged += new EventHandler(this.passwordOrConfirmationTextBox_TextChanged);
      // 
      // ChangePasswordDialog
      // 
      this.AcceptButton = this._okButton;
      this.BackColor = Color.White;
      this.CancelButton = this._cancelButton;
      this.ClientSize = new Size(386, 259 + extraRows * 20);
      this.Controls.Add(this._descriptionTextBox);
      this.Controls.Add(this._cancelButton);
      this.Controls.Add(this._okButton);
      this.Controls.Add(this._panel);
      this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
      this.MinimizeBox = false;
      this.MinimumSize = new Size(392, 283 + extraRows * 20);
      this.Name = "ChangePasswordDialog";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = FormStartPosition.CenterScreen;
      this.Text = "ChangePasswordDialog";
      ((ISupportInitialize)this._incorrectPassword).EndInit();
      ((ISupportInitialize)this._incorrectConfirmation).EndInit();
      this._tableLayoutPanel.ResumeLayout(false);
      this._tableLayoutPanel.PerformLayout();
      this._panel.ResumeLayout(false);
      this._panel.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
