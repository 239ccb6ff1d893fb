/*
 * Two masked text boxes let the user enter a password and repeat it, and localized labels replace
 * the designer texts once the layout is built. A caller passes a pending dialog result through
 * IDialogResultObserver.ProcessDialogResult. An OK result with mismatched entries becomes None,
 * and an error icon appears beside the confirmation box. Editing either box clears that icon once
 * both texts match. Password exposes the first box's text.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
    public class PasswordEditorControl : UserControl, IDialogResultObserver
    {
        public event DRAREREX.Framework.Utility.DataEventHandler<DialogResult> CloseWithResult;

        private GroupBoxWithSpacesInText _groupBox;
        private TableLayoutPanel _tableLayoutPanel;
        private Label _confirmationLabel;
        private Label _passwordLabel;
        private TextBox _passwordTextBox;
        private TextBox _confirmationTextBox;

        private System.ComponentModel.IContainer _components = null;

        private readonly ErrorProvider _errorProvider = new ErrorProvider();

        public PasswordEditorControl()
        {
            // Must run first, because the lines below configure and relabel controls that
            // InitializeComponent creates, overwriting its literal texts.
            InitializeComponent();

            _errorProvider.SetIconAlignment(_confirmationTextBox, ErrorIconAlignment.MiddleLeft);
            _errorProvider.SetIconPadding(_confirmationTextBox, 2);
            _errorProvider.BlinkRate = 200;

            _passwordLabel.Text = StringResources.PasswordEditorControl_UserPasswordLabelText;
            _confirmationLabel.Text = StringResources.PasswordEditorControl_UserPasswordConfirmationLabelText;
            _groupBox.Text = StringResources.PasswordEditorControl_UserPasswordGroupBoxText;

            _passwordTextBox.TextChanged += textBox_TextChanged;
            _confirmationTextBox.TextChanged += textBox_TextChanged;
        }

        public String Password
        {
            get
            {
                return _passwordTextBox.Text;
            }
        }

        /// <summary>
        /// Clears any earlier error, then vetoes only an OK result whose entries differ by
        /// returning None. Cancel and other results pass through unchanged, so a mismatch never
        /// blocks cancelling.
        /// </summary>
        DialogResult IDialogResultObserver.ProcessDialogResult(DialogResult dialogResult)
        {
            _errorProvider.SetError(_confirmationTextBox, String.Empty);

            if (dialogResult == DialogResult.OK && _passwordTextBox.Text != _confirmationTextBox.Text)
            {
                _errorProvider.SetError(_confirmationTextBox, StringResources.Global_PasswordAndItsConfirmationDoNotMatch);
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

        /// <summary>
        /// Shared by both boxes; it only clears the error on a match and never sets it, so a
        /// mismatch surfaces only when OK is pressed.
        /// </summary>
        private void textBox_TextChanged(object sender, EventArgs e)
        {
            if (_passwordTextBox.Text == _confirmationTextBox.Text)
            {
                _errorProvider.SetError(_confirmationTextBox, String.Empty);
            }
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this._groupBox = new GroupBoxWithSpacesInText();
            this._groupBox.AutoSize = true;
            this._tableLayoutPanel = new TableLayoutPanel();
            this._confirmationLabel = new Label();
            this._passwordLabel = new Label();
            this._passwordTextBox = new TextBox();
            this._confirmationTextBox = new TextBox();
            this._groupBox.SuspendLayout();
            this._tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _groupBox
            // 
            this._groupBox.Controls.Add(this._tableLayoutPanel);
            this._groupBox.Dock = DockStyle.Fill;
            this._groupBox.Location = new Point(0, 0);
            this._groupBox.Name = "groupBox1";
            this._groupBox.Padding = new Padding(10);
            this._groupBox.TabIndex = 1;
            this._groupBox.TabStop = false;
            this._groupBox.Text = "Установка пароля";
            // 
            // tableLayoutPanel1
            // 
            this._tableLayoutPanel.AutoSize = true;
            this._tableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this._tableLayoutPanel.ColumnCount = 2;
            this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            this._tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this._tableLayoutPanel.Controls.Add(this._passwordLabel, 0, 0);
            this._tableLayoutPanel.Controls.Add(this._passwordTextBox, 1, 0);
            this._tableLayoutPanel.Controls.Add(this._confirmationLabel, 0, 2);
            this._tableLayoutPanel.Controls.Add(this._confirmationTextBox, 1, 2);
            this._tableLayoutPanel.Dock = DockStyle.Fill;
            this._tableLayoutPanel.Margin = new Padding(0);
            this._tableLayoutPanel.Name = "tableLayoutPanel1";
            this._tableLayoutPanel.RowCount = 2;
            this._tableLayoutPanel.RowStyles.Add(new RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 10F));
            this._tableLayoutPanel.RowStyles.Add(new RowStyle());
            this._tableLayoutPanel.TabIndex = 1;
            // 
            // _passwordLabel
            // 
            this._passwordLabel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this._passwordLabel.AutoSize = true;
            this._passwordLabel.Margin = new Padding(0, 0, 10, 0);
            this._passwordLabel.Name = "_passwordLabel";
            this._passwordLabel.TabIndex = 3;
            this._passwordLabel.TextAlign = ContentAlignment.MiddleLeft;
            this._passwordLabel.Text = "Пароль:";
            // 
            // _passwordTextBox
            // 
            this._passwordTextBox.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this._passwordTextBox.Name = "_passwordTextBox";
            this._passwordTextBox.TabIndex = 2;
            this._passwordTextBox.UseSystemPasswordChar = true;
            // 
            // _confirmationLabel
            // 
            this._confirmationLabel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
            this._confirmationLabel.AutoSize = true;
            this._confirmationLabel.Margin = new Padding(0, 0, 10, 0);
            this._confirmationLabel.Name = "_confirmationLabel";
            this._confirmationLabel.TabIndex = 1;
            this._confirmationLabel.TextAlign = ContentAlignment.MiddleLeft;
            this._confirmationLabel.Text = "Подтверждение:";
            // 
            // confirmationTextBox
            // 
            this._confirmationTextBox.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            this._confirmationTextBox.Name = "_confirmationTextBox";
            this._confirmationTextBox.TabIndex = 4;
            this._confirmationTextBox.UseSystemPasswordChar = true;
            // 
            // PasswordEditorControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this._groupBox);
            this.Margin = new Padding(0);
            this.Name = "PasswordEditorControl";
            this.Padding = new Padding(5);
            this.MinimumSize = new Size(250, 0);
            this._groupBox.ResumeLayout(false);
            this._groupBox.PerformLayout();
            this._tableLayoutPanel.ResumeLayout(false);
            this._tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
