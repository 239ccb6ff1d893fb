/*
 * A WinForms user control that collects a new username, a new password with its confirmation, and
 * optionally the current password. It also shows a description above the inputs and a read-only
 * requirements box below them. Three flags decide which input rows are visible. updateInputsLayout
 * turns those flags into row visibility and absolute row heights, and it runs from the property
 * setters, the constructor, Load and size changes. CheckInputedData calls the public Validate
 * methods, marks failing fields with an error icon and tooltip, and joins their messages. Policy
 * checks go through SecurityManager; when it is null, the current password always fails while the
 * username and new-password policy checks are skipped.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.WinFormControls.TextBox;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.WinFormControls.Properties;

namespace DRAREREX.Framework.UI.WinFormControls.ChangeCredentials
{
    public class ChangeCredentialsControl : UserControl
    {
        #region Fields

        /// <summary>
        /// When true and PasswordMustBeChanged is also true, the current password row is shown and
        /// checked before the new password.
        /// </summary>
        private bool _requestCurrentPassword;
        /// <summary>
        /// Re-entrancy guard: the SizeChanged handlers wired in the constructor call
        /// updateInputsLayout, so a nested call made while rows are being resized returns at once.
        /// </summary>
        private bool _updatingLayout;
        private bool _usernameMustBeChanged;
        private IContainer components;
        private NonFlickerTableLayoutPanel _mainTableLayoutPanel;
        private NonFlickerTableLayoutPanel _inputsTableLayoutPanel;
        private SmartTextBox _currentPasswordTextBox;
        private SmartTextBox _passwordTextBox;
        private SmartTextBox _confirmationTextBox;
        private Label _currentPasswordLabel;
        private Label _passwordLabel;
        private Label _confirmationLabel;
        private Label _usernameLabel;
        private System.Windows.Forms.TextBox _usernameTextBox;
        private Label _descriptionTextBox;
        private PictureBox _incorrectPassword;
        private PictureBox _incorrectConfirmation;
        private PictureBox _incorrectUsername;
        private ToolTip _toolTip;
        private System.Windows.Forms.TextBox _requirementsTextBox;
        /// <summary>
        /// Starts true, matching its DefaultValue(true), so the password rows show by default while
        /// the username row does not.
        /// </summary>
        private bool _passwordMustBeChanged = true;
        #endregion

        #region Constructors and destructors

        /// <summary>
        /// InitializeComponent must run first because every later step uses the child controls.
        /// Resource strings and images are applied only outside the designer. The error icons start
        /// hidden, and the first layout pass sizes the rows for the default flags.
        /// </summary>
        public ChangeCredentialsControl()
        {
            InitializeComponent();

            if (!this.IsDesignMode())
                localizeControls();

            clearAllValidations();

            // Row heights are absolute pixel values taken from child heights, so they are
            // recomputed whenever this control or the main panel is resized.
            SizeChanged += (s, e) => updateInputsLayout();
            if (_mainTableLayoutPanel != null)
                _mainTableLayoutPanel.SizeChanged += (s, e) => updateInputsLayout();
            updateInputsLayout();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// These Requirements* properties pass straight through to the requirements text box; a
        /// font change also re-runs the scrollbar check through its FontChanged handler.
        /// </summary>
        [Category("Appearance"), Description("Font for the password requirements field.")]
        public Font RequirementsFont
        {
            get { return _requirementsTextBox.Font; }
            set { _requirementsTextBox.Font = value; }
        }

        [Category("Appearance"), Description("ForeColor for the password requirements field.")]
        public Color RequirementsForeColor
        {
            get { return _requirementsTextBox.ForeColor; }
            set { _requirementsTextBox.ForeColor = value; }
        }

        [Category("Appearance"), Description("BackColor for the password requirements field.")]
        public Color RequirementsBackColor
        {
            get { return _requirementsTextBox.BackColor; }
            set { _requirementsTextBox.BackColor = value; }
        }

        /// <summary>
        /// Raised from inputTextBox_TextChanged on each text change in the username box.
        /// </summary>
        [Category("Action"), Description("Username changed.")]
        public event EventHandler UsernameChanged;

        /// <summary>
        /// Raised for edits in the new password or confirmation box; the current password box has
        /// no TextChanged handler, so its edits raise nothing.
        /// </summary>
        [Category("Action"), Description("Password or Confirmation password changed.")]
        public event EventHandler PasswordOrConfirmChanged;

        #endregion

        #region Public Methods and Operators

        [Browsable(false)]
        public string Password
        {
            // Raw text of the new password box, returned whether or not that row is visible.
            get { return _passwordTextBox.Text; }
        }

        [Browsable(false)]
        public string Username
        {
            // Falls back to an empty string when the username box is null.
            get { return _usernameTextBox?.Text ?? string.Empty; }
        }

        [DefaultValue(false)]
        [Category("Appearance"), Description("Determines whether the username field will be shown.")]
        public bool UsernameMustBeChanged
        {
            get { return _usernameMustBeChanged; }
            set
            {
                _usernameMustBeChanged = value;
                updateInputsLayout();
            }
        }

        [DefaultValue(true)]
        [Category("Appearance"), Description("Determines whether the password fields will be shown.")]
        public bool PasswordMustBeChanged
        {
            get { return _passwordMustBeChanged; }
            set
            {
                _passwordMustBeChanged = value;
                updateInputsLayout();
            }
        }

        [DefaultValue("")]
        [Category("Appearance"), Description("Describes the reason for the password change.")]
        public string Description
        {
            get { return _descriptionTextBox.Text; }
            set
            {
                _descriptionTextBox.Text = value;
            }
        }

        [DefaultValue("")]
        [Category("Appearance"), Description("Describes the credentials requirements (username and/or password).")]
        public string Requirements
        {
            get { return _requirementsTextBox.Text; }
            set
            {
                _requirementsTextBox.Text = value;
            }
        }

        [DefaultValue(false)]
        [Category("Appearance"), Description("Determines whether the current password field will be shown.")]
        public bool RequestCurrentPassword
        {
            get
            {
                return _requestCurrentPassword;
            }
            set
            {
                _requestCurrentPassword = value;
                updateInputsLayout();
            }
        }

        /// <summary>
        /// Supplies the password check and the account policy. While it is null, current-password
        /// checks fail and username or new-password policy checks pass.
        /// </summary>
        [DefaultValue(null)]
        public IBaseSecurityManager SecurityManager { get; set; }

        /// <summary>
        /// Besides the base color, pushes the value to the description and the four labels; the
        /// text boxes keep their own colors.
        /// </summary>
        public override Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }
            set
            {
                base.ForeColor = value;
                applyStyle(value);
            }
        }

        /// <summary>
        /// The username is checked on its own, but the password checks form an else-if chain, so
        /// only the first failing password check is reported. Example: an empty username plus a
        /// mismatched confirmation gives two lines in error. The username box is selected first and
        /// the confirmation box afterwards, so the confirmation box ends up focused. Returns true
        /// only when no check failed, and error is then an empty string.
        /// </summary>
        public bool CheckInputedData(out string error)
        {
            clearAllValidations();

            var errors = new System.Collections.Generic.List<string>();

            if (UsernameMustBeChanged)
            {
                string usernameError;
                if (!ValidateUsername(out usernameError))
                {
                    errors.Add(usernameError);
                    _usernameTextBox.Select();
                }
            }

            if (PasswordMustBeChanged)
            {
                string currentPasswordError;
                string newPasswordError;
                string confirmPasswordError;

                if (_requestCurrentPassword && !ValidateCurrentPassword(out currentPasswordError))
                {
                    errors.Add(currentPasswordError);
                    // A rejected current password is wiped so the user retypes it.
                    _currentPasswordTextBox.Text = string.Empty;
                    _currentPasswordTextBox.Select();
                }
                else if (!ValidateNewPassword(out newPasswordError))
                {
                    errors.Add(newPasswordError);
                    _passwordTextBox.Select();
                }
                else if (!ValidateConfirmationPassword(out confirmPasswordError))
                {
                    errors.Add(confirmPasswordError);
                    _confirmationTextBox.Select();
                }
            }

            error = string.Join(Environment.NewLine, errors);
            return !errors.Any();
        }

        /// <summary>
        /// Passes only when a SecurityManager exists and verifying the typed text returns Success.
        /// Any other code, or a missing manager, gives the localized invalid-current-password
        /// message. This row has no error icon, so only the message and focus signal the failure.
        /// </summary>
        public bool ValidateCurrentPassword(out string error)
        {
            if (SecurityManager != null
                && SecurityManager.VerifyCurrentUserPassword(_currentPasswordTextBox.Text) == Norvivio.Bl.Auth.AuthenticateResponseEx.Types.EAuthenticateCode.Success)
            {
                error = string.Empty;
                return true;
            }

            error = StringResources.Global_InvalidCurrentPassword;
            return false;
        }

        /// <summary>
        /// Empty or whitespace-only text fails first. The policy's own out message is then replaced
        /// by a generic localized one, and in both cases that message also becomes the tooltip on
        /// the visible username icon.
        /// </summary>
        public bool ValidateUsername(out string error)
        {
            if (string.IsNullOrWhiteSpace(_usernameTextBox?.Text))
            {
                error = StringResources.UserProvider_UserNameIsEmpty;
                _toolTip.SetToolTip(_incorrectUsername, error);
                _incorrectUsername.Visible = true;
                return false;
            }

            if (SecurityManager != null
                && !SecurityManager.UserAccountPolicy.ValidateUserName(_usernameTextBox.Text, out error))
            {
                error = StringResources.Global_UsernameDoesNotMeetRequirements;
                _toolTip.SetToolTip(_incorrectUsername, error);
                _incorrectUsername.Visible = true;
                return false;
            }

            _incorrectUsername.Visible = false;
            error = string.Empty;
            return true;
        }

        /// <summary>
        /// The policy check receives the current user's Sid together with the new password. The
        /// policy's message is replaced by a localized one, and a missing SecurityManager counts as
        /// a pass.
        /// </summary>
        public bool ValidateNewPassword(out string error)
        {
            if (SecurityManager == null
                || SecurityManager.UserAccountPolicy.ValidatePassword(
                    SecurityManager.CurrentUser.Sid, Password, out error))
            {
                error = string.Empty;
                _incorrectPassword.Visible = false;
                return true;
            }

            error = StringResources.Global_PasswordDoesNotMeetRequirements;
            _toolTip.SetToolTip(_incorrectPassword, error);
            _incorrectPassword.Visible = true;
            return false;
        }

        /// <summary>
        /// string.Equals(string) is an ordinal, case-sensitive comparison, so two empty boxes match
        /// and pass.
        /// </summary>
        public bool ValidateConfirmationPassword(out string error)
        {
            if (_confirmationTextBox.Text.Equals(_passwordTextBox.Text))
            {
                error = string.Empty;
                _incorrectConfirmation.Visible = false;
                return true;
            }

            error = StringResources.Global_PasswordAndItsConfirmationDoNotMatch;
            _toolTip.SetToolTip(_incorrectConfirmation, error);
            _incorrectConfirmation.Visible = true;
            return false;
        }

        /// <summary>
        /// Changes only Enabled, so hidden rows are disabled too and visibility is left as it is.
        /// </summary>
        public void DisableEditors()
        {
            _usernameTextBox.Enabled = false;
            _currentPasswordTextBox.Enabled = false;
            _passwordTextBox.Enabled = false;
            _confirmationTextBox.Enabled = false;
        }

        public void EnableEditors()
        {
            _usernameTextBox.Enabled = true;
            _currentPasswordTextBox.Enabled = true;
            _passwordTextBox.Enabled = true;
            _confirmationTextBox.Enabled = true;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Replaces the designer's placeholder texts, puts one shared error image on all three
        /// icons, and sets the tooltip auto-pop delay to 32767 ms so validation messages stay up
        /// longer.
        /// </summary>
        private void localizeControls()
        {
            _usernameLabel.Text = StringResources.ConnectionForm_LabelUserNameText;
            _currentPasswordLabel.Text = StringResources.PasswordEditorControl_CurrentPasswordLabelText;
            _passwordLabel.Text = StringResources.PasswordEditorControl_UserPasswordLabelText;
            _confirmationLabel.Text = StringResources.PasswordEditorControl_UserPasswordConfirmationLabelText;
            _incorrectPassword.Image = _incorrectConfirmation.Image = _incorrectUsername.Image = Resources.Validation_Error;
            _toolTip.AutoPopDelay = 32767;
        }

        /// <summary>
        /// Routes the shared TextChanged handler to the matching event through the Call helper,
        /// using the sender to pick which one.
        /// </summary>
        private void inputTextBox_TextChanged(object sender, EventArgs e)
        {
            if (sender == _usernameTextBox)
                this.Call(UsernameChanged);
            else if (sender == _passwordTextBox || sender == _confirmationTextBox)
                this.Call(PasswordOrConfirmChanged);
        }

        /// <summary>
        /// Sets visibility first because getRowHeight reads it. Example with only the password rows
        /// shown: rows 1 and 2 get 0, and rows 3 and 4 get 20 + 6 = 26 each, using the designer's
        /// 20-pixel box height. The main panel's input row then becomes 52. Rows 0 and 5 of the
        /// inputs panel stay at 0.
        /// </summary>
        private void updateInputsLayout()
        {
            if (_updatingLayout || _inputsTableLayoutPanel == null || _mainTableLayoutPanel == null)
                return;

            _updatingLayout = true;
            try
            {
                _usernameLabel.Visible = _usernameTextBox.Visible = UsernameMustBeChanged;
                _currentPasswordLabel.Visible = _currentPasswordTextBox.Visible = _requestCurrentPassword && PasswordMustBeChanged;
                _passwordLabel.Visible = _passwordTextBox.Visible = PasswordMustBeChanged;
                _confirmationLabel.Visible = _confirmationTextBox.Visible = PasswordMustBeChanged;

                _inputsTableLayoutPanel.RowStyles[1].Height = getRowHeight(_usernameTextBox);
                _inputsTableLayoutPanel.RowStyles[2].Height = getRowHeight(_currentPasswordTextBox);
                _inputsTableLayoutPanel.RowStyles[3].Height = getRowHeight(_passwordTextBox);
                _inputsTableLayoutPanel.RowStyles[4].Height = getRowHeight(_confirmationTextBox);

                _mainTableLayoutPanel.RowStyles[0].Height = _descriptionTextBox.Height + _descriptionTextBox.Margin.Vertical;
                _mainTableLayoutPanel.RowStyles[1].Height = _inputsTableLayoutPanel.RowStyles[1].Height +
                                                            _inputsTableLayoutPanel.RowStyles[2].Height +
                                                            _inputsTableLayoutPanel.RowStyles[3].Height +
                                                            _inputsTableLayoutPanel.RowStyles[4].Height;
            }
            finally
            {
                _updatingLayout = false;
            }
        }

        /// <summary>
        /// A visible editor's height plus its bottom margin, else 0. Control.Visible reports
        /// effective visibility, so the result is 0 while any parent is hidden; the Load and
        /// SizeChanged passes recompute it later.
        /// </summary>
        private float getRowHeight(Control field)
        {
            return field.Visible ? field.Height + field.Margin.Bottom : 0;
        }

        /// <summary>
        /// Hides the three error icons; the tooltip texts stay until the next failure overwrites
        /// them.
        /// </summary>
        private void clearAllValidations()
        {
            _incorrectUsername.Visible = false;
            _incorrectPassword.Visible = false;
            _incorrectConfirmation.Visible = false;
        }

        /// <summary>
        /// Measures the word-wrapped text at the box width with unbounded height. Scrollbars appear
        /// only when that height exceeds the client area. Any exception from setting ScrollBars is
        /// ignored.
        /// </summary>
        private void requirementsTextBox_Changed(object sender, EventArgs e)
        {
            var textRequiredSize = TextRenderer.MeasureText(_requirementsTextBox.Text, _requirementsTextBox.Font,
                new Size(_requirementsTextBox.Width, int.MaxValue),
                TextFormatFlags.TextBoxControl | TextFormatFlags.WordBreak);

            try
            {
                _requirementsTextBox.ScrollBars = textRequiredSize.Height > _requirementsTextBox.ClientSize.Height
                    ? ScrollBars.Both
                    : ScrollBars.None;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Resize re-measuring of the requirements box is hooked only here, once the control loads;
        /// font and text changes were already wired during construction.
        /// </summary>
        private void changePasswordControl_Load(object sender, EventArgs e)
        {
            _requirementsTextBox.SizeChanged += requirementsTextBox_Changed;
            updateInputsLayout();
        }

        private void applyStyle(Color color)
        {
            _descriptionTextBox.ForeColor = color;
            _usernameLabel.ForeColor = color;
            _currentPasswordLabel.ForeColor = color;
            _passwordLabel.ForeColor = color;
            _confirmationLabel.ForeColor = color;
        }

        /// <summary>
        /// The components container owns the tooltip; child controls are disposed by the base
        /// class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the main table with three rows: the description, the inputs table, and the
        /// requirements box filling the rest. The inputs table has three equal columns (label,
        /// editor, error icon) and six rows, all starting at height 0. The current password row has
        /// no error icon. The requirements box is read-only, has shortcuts disabled, and gets an
        /// empty ContextMenu in place of the default menu.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            _toolTip = new ToolTip(components);
            _mainTableLayoutPanel = new NonFlickerTableLayoutPanel();
            _descriptionTextBox = new Label();
            _inputsTableLayoutPanel = new NonFlickerTableLayoutPanel();
            _usernameLabel = new Label();
            _usernameTextBox = new System.Windows.Forms.TextBox();
            _incorrectUsername = new PictureBox();
            _currentPasswordLabel = new Label();
            _currentPasswordTextBox = new SmartTextBox();
            _passwordLabel = new Label();
            _passwordTextBox = new SmartTextBox();
            _incorrectPassword = new PictureBox();
            _confirmationLabel = new Label();
            _confirmationTextBox = new SmartTextBox();
            _incorrectConfirmation = new PictureBox();
            _requirementsTextBox = new System.Windows.Forms.TextBox();
            _mainTableLayoutPanel.SuspendLayout();
            _inputsTableLayoutPanel.SuspendLayout();
            ((ISupportInitialize)_incorrectUsername).BeginInit();
            ((ISupportInitialize)_incorrectPassword).BeginInit();
            ((ISupportInitialize)_incorrectConfirmation).BeginInit();
            SuspendLayout();
            //
            // _mainTableLayoutPanel
            //
            _mainTableLayoutPanel.ColumnCount = 1;
            _mainTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _mainTableLayoutPanel.Controls.Add(_descriptionTextBox, 0, 0);
            _mainTableLayoutPanel.Controls.Add(_inputsTableLayoutPanel, 0, 1);
            _mainTableLayoutPanel.Controls.Add(_requirementsTextBox, 0, 2);
            _mainTableLayoutPanel.Dock = DockStyle.Fill;
            _mainTableLayoutPanel.Level = -1;
            _mainTableLayoutPanel.Location = new Point(0, 0);
            _mainTableLayoutPanel.Margin = new Padding(0);
            _mainTableLayoutPanel.Name = "_mainTableLayoutPanel";
            _mainTableLayoutPanel.RowCount = 3;
            _mainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 36F));
            _mainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 90F));
            _mainTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            _mainTableLayoutPanel.Size = new Size(600, 225);
            _mainTableLayoutPanel.TabIndex = 0;
            //
            // _descriptionTextBox
            //
            _descriptionTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _descriptionTextBox.BackColor = Color.Transparent;
            _descriptionTextBox.Location = new Point(3, 0);
            _descriptionTextBox.Name = "_descriptionTextBox";
            _descriptionTextBox.Size = new Size(594, 36);
            _descriptionTextBox.TabIndex = 9;
            _descriptionTextBox.TextAlign = ContentAlignment.MiddleCenter;
            //
            // _inputsTableLayoutPanel
            //
            _inputsTableLayoutPanel.AutoSize = false;
            _inputsTableLayoutPanel.ColumnCount = 3;
            _inputsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33332F));
            _inputsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33334F));
            _inputsTableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 33.33334F));
            _inputsTableLayoutPanel.Controls.Add(_usernameLabel, 0, 1);
            _inputsTableLayoutPanel.Controls.Add(_usernameTextBox, 1, 1);
            _inputsTableLayoutPanel.Controls.Add(_incorrectUsername, 2, 1);
            _inputsTableLayoutPanel.Controls.Add(_currentPasswordLabel, 0, 2);
            _inputsTableLayoutPanel.Controls.Add(_currentPasswordTextBox, 1, 2);
            _inputsTableLayoutPanel.Controls.Add(_passwordLabel, 0, 3);
            _inputsTableLayoutPanel.Controls.Add(_passwordTextBox, 1, 3);
            _inputsTableLayoutPanel.Controls.Add(_incorrectPassword, 2, 3);
            _inputsTableLayoutPanel.Controls.Add(_confirmationLabel, 0, 4);
            _inputsTableLayoutPanel.Controls.Add(_confirmationTextBox, 1, 4);
            _inputsTableLayoutPanel.Controls.Add(_incorrectConfirmation, 2, 4);
            _inputsTableLayoutPanel.Dock = DockStyle.Fill;
            _inputsTableLayoutPanel.Level = -1;
            _inputsTableLayoutPanel.Location = new Point(0, 45);
            _inputsTableLayoutPanel.Margin = new Padding(0);
            _inputsTableLayoutPanel.Name = "_inputsTableLayoutPanel";
            _inputsTableLayoutPanel.RowCount = 6;
            _inputsTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 0F));
            _inputsTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 0F));
            _inputsTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 0F));
            _inputsTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 0F));
            _inputsTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 0F));
            _inputsTableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 0F));
            _inputsTableLayoutPanel.Size = new Size(600, 88);
            _inputsTableLayoutPanel.TabIndex = 0;
            //
            // _usernameLabel
            //
            _usernameLabel.BackColor = Color.Transparent;
            _usernameLabel.Dock = DockStyle.Fill;
            _usernameLabel.ForeColor = Color.Black;
            _usernameLabel.Location = new Point(3, 0);
            _usernameLabel.Margin = new Padding(0, 0, 4, 4);
            _usernameLabel.Name = "_usernameLabel";
            _usernameLabel.Size = new Size(193, 1);
            _usernameLabel.TabIndex = 17;
            _usernameLabel.Text = "Username:";
            _usernameLabel.TextAlign = ContentAlignment.MiddleRight;
            //
            // _usernameTextBox
            //
            _usernameTextBox.Dock = DockStyle.Fill;
            _usernameTextBox.Location = new Point(199, 0);
            _usernameTextBox.Margin = new Padding(0, 0, 0, 6);
            _usernameTextBox.Name = "_usernameTextBox";
            _usernameTextBox.Size = new Size(200, 20);
            _usernameTextBox.TabIndex = 18;
            _usernameTextBox.TextChanged += inputTextBox_TextChanged;
            //
            // _incorrectUsername
            //
            _incorrectUsername.Location = new Point(399, 0);
            _incorrectUsername.Margin = new Padding(0);
            _incorrectUsername.Name = "_incorrectUsername";
            _incorrectUsername.Size = new Size(39, 33);
            _incorrectUsername.TabIndex = 19;
            _incorrectUsername.TabStop = false;
            //
            // _currentPasswordLabel
            //
            _currentPasswordLabel.BackColor = Color.Transparent;
            _currentPasswordLabel.Dock = DockStyle.Fill;
            _currentPasswordLabel.ForeColor = Color.Black;
            _currentPasswordLabel.Location = new Point(3, 0);
            _currentPasswordLabel.Margin = new Padding(0, 0, 4, 4);
            _currentPasswordLabel.Name = "_currentPasswordLabel";
            _currentPasswordLabel.Size = new Size(193, 22);
            _currentPasswordLabel.TabIndex = 14;
            _currentPasswordLabel.Text = "(Current:)";
            _currentPasswordLabel.TextAlign = ContentAlignment.MiddleRight;
            //
            // _currentPasswordTextBox
            //
            _currentPasswordTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _currentPasswordTextBox.BackColor = SystemColors.ButtonHighlight;
            _currentPasswordTextBox.ForeColor = Color.Black;
            _currentPasswordTextBox.IsPasswordMode = true;
            _currentPasswordTextBox.Location = new Point(199, 0);
            _currentPasswordTextBox.Margin = new Padding(0, 0, 0, 6);
            _currentPasswordTextBox.Name = "_currentPasswordTextBox";
            _currentPasswordTextBox.PromptText = null;
            _currentPasswordTextBox.ShowLettersButtonVisible = true;
            _currentPasswordTextBox.Size = new Size(200, 20);
            _currentPasswordTextBox.TabIndex = 0;
            _currentPasswordTextBox.UseSystemPasswordChar = true;
            //
            // _passwordLabel
            //
            _passwordLabel.BackColor = Color.Transparent;
            _passwordLabel.Dock = DockStyle.Fill;
            _passwordLabel.ForeColor = Color.Black;
            _passwordLabel.Location = new Point(3, 22);
            _passwordLabel.Margin = new Padding(0, 0, 4, 4);
            _passwordLabel.Name = "_passwordLabel";
            _passwordLabel.Size = new Size(193, 33);
            _passwordLabel.TabIndex = 15;
            _passwordLabel.Text = "(Password:)";
            _passwordLabel.TextAlign = ContentAlignment.MiddleRight;
            //
            // _passwordTextBox
            //
            _passwordTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _passwordTextBox.BackColor = SystemColors.ButtonHighlight;
            _passwordTextBox.ForeColor = Color.Black;
            _passwordTextBox.IsPasswordMode = true;
            _passwordTextBox.Location = new Point(199, 22);
            _passwordTextBox.Margin = new Padding(0, 0, 0, 6);
            _passwordTextBox.Name = "_passwordTextBox";
            _passwordTextBox.PromptText = null;
            _passwordTextBox.ShowLettersButtonVisible = true;
            _passwordTextBox.Size = new Size(200, 20);
            _passwordTextBox.TabIndex = 1;
            _passwordTextBox.UseSystemPasswordChar = true;
            _passwordTextBox.TextChanged += inputTextBox_TextChanged;
            //
            // _incorrectPassword
            //
            _incorrectPassword.Location = new Point(399, 22);
            _incorrectPassword.Margin = new Padding(0);
            _incorrectPassword.Name = "_incorrectPassword";
            _incorrectPassword.Size = new Size(39, 33);
            _incorrectPassword.TabIndex = 4;
            _incorrectPassword.TabStop = false;
            //
            // _confirmationLabel
            //
            _confirmationLabel.Dock = DockStyle.Fill;
            _confirmationLabel.ForeColor = Color.Black;
            _confirmationLabel.Location = new Point(3, 55);
            _confirmationLabel.Margin = new Padding(0, 0, 4, 4);
            _confirmationLabel.Name = "_confirmationLabel";
            _confirmationLabel.Size = new Size(193, 33);
            _confirmationLabel.TabIndex = 16;
            _confirmationLabel.Text = "(Confirm password:)";
            _confirmationLabel.TextAlign = ContentAlignment.MiddleRight;
            //
            // _confirmationTextBox
            //
            _confirmationTextBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            _confirmationTextBox.BackColor = SystemColors.ButtonHighlight;
            _confirmationTextBox.ForeColor = Color.Black;
            _confirmationTextBox.IsPasswordMode = true;
            _confirmationTextBox.Location = new Point(199, 55);
            _confirmationTextBox.Margin = new Padding(0, 0, 0, 6);
            _confirmationTextBox.Name = "_confirmationTextBox";
            _confirmationTextBox.PromptText = null;
            _confirmationTextBox.ShowLettersButtonVisible = true;
            _confirmationTextBox.Size = new Size(200, 20);
            _confirmationTextBox.TabIndex = 2;
            _confirmationTextBox.UseSystemPasswordChar = true;
            _confirmationTextBox.TextChanged += inputTextBox_TextChanged;
            //
            // _incorrectConfirmation
            //
            _incorrectConfirmation.Location = new Point(399, 55);
            _incorrectConfirmation.Margin = new Padding(0);
            _incorrectConfirmation.Name = "_incorrectConfirmation";
            _incorrectConfirmation.Size = new Size(39, 33);
            _incorrectConfirmation.TabIndex = 5;
            _incorrectConfirmation.TabStop = false;
            //
            // _requirementsTextBox
            //
            _requirementsTextBox.BackColor = SystemColors.ButtonHighlight;
            _requirementsTextBox.Dock = DockStyle.Fill;
            _requirementsTextBox.Location = new Point(50, 137);
            _requirementsTextBox.Margin = new Padding(50, 0, 50, 4);
            _requirementsTextBox.Multiline = true;
            _requirementsTextBox.Name = "_requirementsTextBox";
            _requirementsTextBox.ReadOnly = true;
            _requirementsTextBox.ScrollBars = ScrollBars.Both;
            _requirementsTextBox.Size = new Size(500, 80);
            _requirementsTextBox.TabIndex = 7;
            _requirementsTextBox.TabStop = false;
            _requirementsTextBox.ShortcutsEnabled = false;
            _requirementsTextBox.ContextMenu = new ContextMenu();
            _requirementsTextBox.FontChanged += requirementsTextBox_Changed;
            _requirementsTextBox.TextChanged += requirementsTextBox_Changed;
            //
            // ChangeCredentialsControl
            //
            AutoScaleMode = AutoScaleMode.Inherit;
            BackColor = SystemColors.Control;
            Controls.Add(_mainTableLayoutPanel);
            Name = "ChangeCredentialsControl";
            Size = new Size(600, 225);
            Load += changePasswordControl_Load;
            _mainTableLayoutPanel.ResumeLayout(false);
            _mainTableLayoutPanel.PerformLayout();
            _inputsTableLayoutPanel.ResumeLayout(false);
            _inputsTableLayoutPanel.PerformLayout();
            ((ISupportInitialize)_incorrectUsername).EndInit();
            ((ISupportInitialize)_incorrectPassword).EndInit();
            ((ISupportInitialize)_incorrectConfirmation).EndInit();
            ResumeLayout(false);
        }

        #endregion
    }
}
