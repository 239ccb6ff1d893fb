/*
 * Shows a borderless lock window that asks for the password of a user shown read-only, and keeps
 * the window from closing until the host allows it. The constructor builds the controls, localizes
 * them, applies the theme and then the Style values, and subscribes to a pipe notifier. The host
 * reacts to the two forwarded button events, reads Password, and drives the UI through
 * SetFormEnabled and the progress-text methods. Closing is refused unless CanBeClosed is true, and
 * the pipe handler is removed only once a close actually goes ahead.
 */
namespace DRAREREX.Framework.UI.WinFormControls
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using System.ComponentModel;
    using DRAREREX.Framework.UI.Contracts.ThemeManagement;
    using DRAREREX.Framework.UI.Contracts.WinFormsControls;
    using DRAREREX.Framework.UI.LocalizableResources;
    using DRAREREX.Framework.UI.OEM;
    using DRAREREX.Framework.UI.OEM.Properties;

    public class AppLockForm : Form, IThemeable
    {
        #region Поля
        private IContainer components;
        private Label _descriptionLabel;
        private Label _userNameLabel;
        private Label _userNameValueLabel;
        private Label _passwordLabel;
        private TextBox.SmartTextBox _passwordTextBox;
        private Button.ThemeableButton _buttonConnect;
        private Button.ThemeableButton _buttonCancel;
        private Panel _panel;
        private TableLayoutPanel _tableLayoutPanel;
        /// <summary>
        /// Hidden at startup; only ShowLoadingProgressText makes it visible.
        /// </summary>
        private Label _labelProgressText;
        /// <summary>
        /// Sits directly on the form at a fixed location, outside the table layout that holds the
        /// labels and the password box.
        /// </summary>
        private Panel _buttonPanel;
        #endregion Поля

        /// <summary>
        /// The order matters: InitializeComponent must create the controls before they are
        /// localized or styled. updateAppearanceOfControls dereferences Style, which this
        /// constructor never assigns, so Style must be non-null once the theme manager's Apply
        /// returns. DialogResult.No is the value OnFormClosing checks to refuse user-initiated
        /// closes.
        /// </summary>
        public AppLockForm(string skinId)
        {
            SkinId = skinId;

            InitializeComponent();

            DialogResult = DialogResult.No;

            localizeControls();

            global::DRAREREX.Framework.Utility.DependencyInjector.ServiceLocator.GetInstance<IThemeManager>().Apply(this);

            updateAppearanceOfControls();

            listenStartupNextInstancePipe();
        }

        #region События

        /// <summary>
        /// Subscribers are attached straight to the button's Click, so handlers receive the button,
        /// not the form, as sender.
        /// </summary>
        public event EventHandler ConnectClicked
        {
            add
            {
                _buttonConnect.Click += value;
            }
            remove
            {
                _buttonConnect.Click -= value;
            }
        }

        public event EventHandler CancelClicked
        {
            add
            {
                _buttonCancel.Click += value;
            }
            remove
            {
                _buttonCancel.Click -= value;
            }
        }

        #endregion События

        #region Свойства

        /// <summary>
        /// Read live from the text box on each call; nothing is cached.
        /// </summary>
        public string Password => _passwordTextBox.Text;

        public string UserName
        {
            get => _userNameValueLabel.Text;
            set => _userNameValueLabel.Text = value;
        }

        public string SkinId { get; private set; }

        public IAppLockFormStyle Style { get; set; }

        /// <summary>
        /// Defaults to false, so every close attempt is cancelled until the host sets it.
        /// </summary>
        public bool CanBeClosed { get; set; }

        #endregion Свойства

        #region Методы

        #region Открытые методы

        /// <summary>
        /// A chained assignment gives all three controls the same Enabled value in one statement.
        /// </summary>
        public void SetFormEnabled(bool isEnabled) =>
         _buttonConnect.Enabled = _buttonCancel.Enabled = _passwordTextBox.Enabled = isEnabled;

        public void ShowLoadingProgressText(string txt)
        {
            _labelProgressText.Text = txt;
            _labelProgressText.Visible = true;
        }

        public void HideLoadingProgressText()
        {
            _labelProgressText.Visible = false;
            // The text is cleared only after hiding, so no stale text shows on the next
            // ShowLoadingProgressText.
            _labelProgressText.Text = string.Empty;
        }

        #endregion Открытые методы

        #region Переопределяемые методы

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Focus is requested after the base OnShown, when the window is visible and can
            // actually take focus.
            _passwordTextBox.Focus();
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams _createParams = base.CreateParams;
                // ORs in the Win32 composited extended style, which double-buffers painting of the
                // window and its children.
                _createParams.ExStyle |= UiHelper.WS_EX_COMPOSITED;
                return _createParams;
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // && binds tighter than ||: for example, with CanBeClosed true, a user close with
            // DialogResult still No is cancelled, but the same close with DialogResult OK goes
            // ahead.
            if (!CanBeClosed || e.CloseReason == CloseReason.UserClosing && DialogResult == DialogResult.No)
            {
                e.Cancel = true;
                return;
            }

            base.OnFormClosing(e);

            // Checked again because a base-class or subscriber handler may have cancelled the
            // close.
            if (!e.Cancel)
            {
                PipeFormNotifier.Instance.RemoveMessageReceivedHandler(this);
            }
        }

        #endregion Переопределяемые методы

        #region Закрытые методы

        private void localizeControls()
        {
            _descriptionLabel.Text = StringResources.AppLockForm_DescriptionLabel;
            _userNameLabel.Text = StringResources.ConnectionForm_LabelUserNameText;
            _passwordLabel.Text = StringResources.PasswordEditorControl_CurrentPasswordLabelText;
            _buttonConnect.Text = StringResources.ConnectionForm_ButtonConnectText;
            _buttonCancel.Text = StringResources.SystemToolbar_Exit_Caption;
        }

        private void updateAppearanceOfControls()
        {
            ForeColor = Style.ForeColor;

            _buttonConnect.Size = Style.ConnectButtonSize;
            _buttonConnect.BackColor = Style.ButtonBackColor;
            _buttonConnect.ForeColor = Style.ButtonForeColor;
            _buttonConnect.FlatStyle = Style.ButtonFlatStyle;
            _buttonCancel.Size = Style.CancelButtonSize;
            _buttonCancel.BackColor = Style.ButtonBackColor;
            _buttonCancel.ForeColor = Style.ButtonForeColor;
            _buttonCancel.FlatStyle = Style.ButtonFlatStyle;
            
            // With flat buttons, the border color is set to the back color so that the 1-pixel
            // border matches the fill.
            if (Style.ButtonFlatStyle == FlatStyle.Flat)
            {
                _buttonConnect.FlatAppearance.BorderSize = 1;
                _buttonConnect.FlatAppearance.BorderColor = Style.ButtonBackColor;
                _buttonCancel.FlatAppearance.BorderSize = 1;
                _buttonCancel.FlatAppearance.BorderColor = Style.ButtonBackColor;
            }
            
            BackgroundImage = OemResources.ConfiguratorLoginWindow;
            BackgroundImageLayout = ImageLayout.Stretch;
            // The window is sized to the background bitmap, which overrides the designer's
            // MinimumSize-based layout.
            Size = BackgroundImage.Size;
            // Region clips the borderless window, so the form's visible shape follows the region
            // built from the bitmap and Color.Transparent.
            Region = global::DRAREREX.Framework.Utility.BitmapOnConersVisiblePatternCreator.GetNotTransparentBitmapPartAsRegion(
              (Bitmap)BackgroundImage,
              Color.Transparent
            );

            _userNameLabel.ForeColor = OemUiTuning.MainToolsHeaderTextColor;
            _userNameValueLabel.ForeColor = OemUiTuning.MainToolsHeaderTextColor;
            _passwordLabel.ForeColor = OemUiTuning.MainToolsHeaderTextColor;
            _descriptionLabel.ForeColor = OemUiTuning.MainToolsHeaderTextColor;

            // GetFont is called separately for each control, rather than one Font instance being
            // shared.
            _descriptionLabel.Font = Style.MainFont.GetFont();
            _userNameLabel.Font = Style.MainFont.GetFont();
            _userNameValueLabel.Font = Style.UserNameValueLabelFont.GetFont();
            _passwordLabel.Font = Style.MainFont.GetFont();
            _passwordTextBox.Font = Style.MainFont.GetFont();
            _labelProgressText.Font = Style.MainFont.GetFont();
            _buttonConnect.Font = Style.MainFont.GetFont();
            _buttonCancel.Font = Style.MainFont.GetFont();
        }

        private void listenStartupNextInstancePipe() =>
         PipeFormNotifier.Instance.AddMessageReceivedHandler(this, msg => {
             // A message that TryApplyPipeMessage accepts is consumed there; any other message
             // brings the form to the top.
             if (ClientLogLevelSync.TryApplyPipeMessage(msg))
                 return;
             this.ActivateFormOnTheTop();
         });

        #region Component Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The table has seven rows: rows 0 and 6 each take 50% of the leftover height, which
        /// centers the content vertically. Rows 2 and 4 are fixed 23-pixel gaps between the
        /// description, user-name and password rows. AcceptButton makes Enter trigger Connect.
        /// </summary>
        private void InitializeComponent()
        {
            this._buttonPanel = new System.Windows.Forms.Panel();
            this._userNameLabel = new System.Windows.Forms.Label();
            this._descriptionLabel = new System.Windows.Forms.Label();
            this._userNameValueLabel = new System.Windows.Forms.Label();
            this._labelProgressText = new System.Windows.Forms.Label();
            this._passwordLabel = new System.Windows.Forms.Label();
            this._passwordTextBox = new TextBox.SmartTextBox();
            this._buttonConnect = new Button.ThemeableButton();
            this._buttonCancel = new Button.ThemeableButton();
            this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._panel = new System.Windows.Forms.Panel();
            this._panel.SuspendLayout();
            this._tableLayoutPanel.SuspendLayout();
            this._buttonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _panel
            // 
            this._panel.BackColor = System.Drawing.Color.Transparent;
            this._panel.Controls.Add(this._tableLayoutPanel);
            this._panel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._panel.Margin = new System.Windows.Forms.Padding(0);
            this._panel.Padding = new System.Windows.Forms.Padding(0, 70, 0, 70);
            this._panel.Name = "_panel";
            this._panel.TabIndex = 0;
            // 
            // _buttonPanel
            // 
            this._buttonPanel.BackColor = System.Drawing.Color.Transparent;
            this._buttonPanel.Controls.Add(this._buttonCancel);
            this._buttonPanel.Controls.Add(this._buttonConnect);
            this._buttonPanel.Location = new System.Drawing.Point(147, 352);
            this._buttonPanel.Margin = new System.Windows.Forms.Padding(0);
            this._buttonPanel.Name = "_buttonPanel";
            this._buttonPanel.Size = new System.Drawing.Size(358, 29);
            this._buttonPanel.TabIndex = 0;
            // 
            // _tableLayoutPanel
            // 
            this._tableLayoutPanel.ColumnCount = 2;
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 226F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this._tableLayoutPanel.Name = "tableLayoutPanel1";
            this._tableLayoutPanel.RowCount = 7;
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 23F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._tableLayoutPanel.Controls.Add(this._descriptionLabel, 0, 1);
            this._tableLayoutPanel.SetColumnSpan(this._descriptionLabel, 2);
            this._tableLayoutPanel.Controls.Add(this._userNameLabel, 0, 3);
            this._tableLayoutPanel.Controls.Add(this._userNameValueLabel, 1, 3);
            this._tableLayoutPanel.Controls.Add(this._passwordLabel, 0, 5);
            this._tableLayoutPanel.Controls.Add(this._passwordTextBox, 1, 5);
            // 
            // _descriptionLabel
            // 
            this._descriptionLabel.Name = "_descriptionLabel";
            this._descriptionLabel.AutoSize = true;
            this._descriptionLabel.TabIndex = 0;
            this._descriptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this._descriptionLabel.Dock = System.Windows.Forms.DockStyle.Top;
            // 
            // _userNameLabel
            // 
            this._userNameLabel.Name = "_userNameLabel";
            this._userNameLabel.Size = new System.Drawing.Size(160, 13);
            this._userNameLabel.TabIndex = 0;
            this._userNameLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._userNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _userNameValueLabel
            // 
            this._userNameValueLabel.Name = "_userNameValueLabel";
            this._userNameValueLabel.Size = new System.Drawing.Size(160, 13);
            this._userNameValueLabel.TabIndex = 0;
            this._userNameValueLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._userNameValueLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _passwordLabel
            // 
            this._passwordLabel.Name = "_passwordLabel";
            this._passwordLabel.Size = new System.Drawing.Size(160, 13);
            this._passwordLabel.TabIndex = 0;
            this._passwordLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._passwordLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // _passwordTextBox
            // 
            this._passwordTextBox.Location = new System.Drawing.Point(196, 111);
            this._passwordTextBox.Name = "_passwordTextBox";
            this._passwordTextBox.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this._passwordTextBox.Size = new System.Drawing.Size(236, 23);
            this._passwordTextBox.IsPasswordMode = true;
            this._passwordTextBox.TabIndex = 2;
            // 
            // _labelProgressText
            // 
            this._labelProgressText.BackColor = System.Drawing.Color.Transparent;
            this._labelProgressText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._labelProgressText.ForeColor = System.Drawing.Color.Black;
            this._labelProgressText.Location = new System.Drawing.Point(225, 262);
            this._labelProgressText.Name = "_labelProgressText";
            this._labelProgressText.Size = new System.Drawing.Size(355, 73);
            this._labelProgressText.TabIndex = 10;
            this._labelProgressText.Text = "_labelProgressText";
            this._labelProgressText.Visible = false;
            // 
            // _buttonConnect
            // 
            this._buttonConnect.Dock = DockStyle.Left;
            this._buttonConnect.Location = new System.Drawing.Point(0, 0);
            this._buttonConnect.Name = "_buttonConnect";
            this._buttonConnect.Size = new System.Drawing.Size(127, 29);
            this._buttonConnect.TabIndex = 2;
            this._buttonConnect.Text = "OK";
            this._buttonConnect.UseVisualStyleBackColor = true;
            // 
            // _buttonCancel
            // 
            this._buttonCancel.Location = new System.Drawing.Point(205, 0);
            this._buttonCancel.Name = "_buttonCancel";
            this._buttonCancel.Size = new System.Drawing.Size(127, 29);
            this._buttonCancel.TabIndex = 3;
            this._buttonCancel.Text = "Cancel";
            this._buttonCancel.UseVisualStyleBackColor = true;
            // 
            // ChangePasswordDialog
            // 
            this.AcceptButton = this._buttonConnect;
            this.Controls.Add(this._buttonPanel);
            this.Controls.Add(this._labelProgressText);
            this.Controls.Add(this._panel);
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(392, 283);
            this.Name = "ChangePasswordDialog";
            this.ShowInTaskbar = true;
            this.Icon = OemResources.ConfiguratorAppIcon;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.DoubleBuffered = true;
            this.AllowTransparency = false;
            this._tableLayoutPanel.ResumeLayout(false);
            this._tableLayoutPanel.PerformLayout();
            this._panel.ResumeLayout(false);
            this._panel.PerformLayout();
            this._buttonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion Component Designer generated code
        #endregion Закрытые методы

        #endregion Методы
    }
}
