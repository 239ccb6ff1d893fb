/*
 * Collects a password and its confirmation in two masked text boxes inside a labelled group box,
 * and filters its host's dialog result. When the host reports OK, ProcessDialogResult compares the
 * two texts. On a mismatch it flags the confirmation box through an ErrorProvider and turns the
 * result into None. Typing in either box clears that flag once the two texts match again.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.UI.WinFormControls.TextBox;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.WinFormControls.PasswordEditor
{
    public class PasswordEditorControl : UserControl, IPasswordEditorControl, IDialogResultObserver
    {
        #region Fields
        private GroupBoxWithSpacesInText _groupBox;
        private TableLayoutPanel _tableLayoutPanel;
        private Label _confirmationLabel;
        private Label _passwordLabel;
        private SmartTextBox _passwordTextBox;
        private SmartTextBox _confirmationTextBox;
        private System.ComponentModel.IContainer _components;

        readonly ErrorProvider _errorProvider = new ErrorProvider();
        #endregion
        public PasswordEditorControl()
        {
            InitializeComponent();

            // The error icon shows at the middle left of the confirmation box, 2 pixels from it,
            // blinking every 200 ms.
            _errorProvider.SetIconAlignment(_confirmationTextBox, ErrorIconAlignment.MiddleLeft);
            _errorProvider.SetIconPadding(_confirmationTextBox, 2);
            _errorProvider.BlinkRate = 200;
            // These localized texts replace the texts set in InitializeComponent.
            _passwordLabel.Text = StringResources.PasswordEditorControl_UserPasswordLabelText;
            _confirmationLabel.Text = StringResources.PasswordEditorControl_UserPasswordConfirmationLabelText;
            _groupBox.Text = StringResources.PasswordEditorControl_UserPasswordGroupBoxText;
            _passwordTextBox.TextChanged += textBox_TextChanged;
            _confirmationTextBox.TextChanged += textBox_TextChanged;
        }

        #region Attributes
        public string Password { get { return _passwordTextBox.Text; } }
        /// <summary>
        /// Reads from the password box only, while setting it masks or unmasks both boxes together.
        /// </summary>
        public bool IsPasswordMode
        {
            get { return _passwordTextBox.IsPasswordMode; }
            set
            {
                _passwordTextBox.IsPasswordMode = value;
                _confirmationTextBox.IsPasswordMode = value;
            }
        }
        #endregion

        public event DataEventHandler<DialogResult> CloseWithResult;
		DialogResult IDialogResultObserver.ProcessDialogResult(DialogResult dialogResult)
        {
            // Any earlier mismatch mark is cleared first, so a Cancel or other non-OK result
            // leaves no error behind.
            _errorProvider.SetError(_confirmationTextBox, string.Empty);
            if (dialogResult == DialogResult.OK && _passwordTextBox.Text != _confirmationTextBox.Text)
            {
                _errorProvider.SetError(_confirmationTextBox, StringResources.Global_PasswordAndItsConfirmationDoNotMatch);
                // None takes the place of OK, so a host acting on the returned value does not
                // accept mismatched texts. For example, "abc" against "abd" yields None, while
                // equal texts pass OK through unchanged.
                dialogResult = DialogResult.None;
            }
            return dialogResult;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (_components != null))
                _components.Dispose();
            base.Dispose(disposing);
        }

        void textBox_TextChanged(object sender, EventArgs e)
        {
            // This handler only clears the mark. A new mismatch is reported when OK is processed,
            // not while typing.
            if (_passwordTextBox.Text == _confirmationTextBox.Text)
                _errorProvider.SetError(_confirmationTextBox, string.Empty);
        }

        #region Windows Form Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            _groupBox = new GroupBoxWithSpacesInText { AutoSize = true };
            _tableLayoutPanel = new TableLayoutPanel();
            _confirmationLabel = new Label();
            _passwordLabel = new Label();
            _passwordTextBox = new SmartTextBox { IsPasswordMode = true };
            _confirmationTextBox = new SmartTextBox { IsPasswordMode = true };
            _groupBox.SuspendLayout();
            _tableLayoutPanel.SuspendLayout();
            SuspendLayout();

            _groupBox.Controls.Add(_tableLayoutPanel);
            _groupBox.Location = new Point(0, 0);
            _groupBox.MaximumSize = new System.Drawing.Size(0, 110);
            _groupBox.Name = "groupBox1";
            _groupBox.Padding = new Padding(10);
            _groupBox.TabIndex = 1;
            _groupBox.TabStop = false;
            _groupBox.Text = "(Установка пароля)";

            _tableLayoutPanel.AutoSize = true;
            _tableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            _tableLayoutPanel.ColumnCount = 2;
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
            _tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            _tableLayoutPanel.Controls.Add(_passwordLabel, 0, 0);
            _tableLayoutPanel.Controls.Add(_passwordTextBox, 1, 0);
            _tableLayoutPanel.Controls.Add(_confirmationLabel, 0, 2);
            _tableLayoutPanel.Controls.Add(_confirmationTextBox, 1, 2);
            _tableLayoutPanel.Dock = DockStyle.Fill;
            _tableLayoutPanel.Margin = new Padding(0);
            _tableLayoutPanel.Name = "tableLayoutPanel1";
            _tableLayoutPanel.RowCount = 2;
            _tableLayoutPanel.RowStyles.Add(new RowStyle());
            _tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 10F));
            _tableLayoutPanel.RowStyles.Add(new RowStyle());
            _tableLayoutPanel.TabIndex = 1;
            // 
            // passwordLabel
            // 
            _passwordLabel.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left));
            _passwordLabel.AutoSize = true;
            _passwordLabel.Margin = new Padding(0, 0, 10, 0);
            _passwordLabel.Name = "_passwordLabel";
            _passwordLabel.TabIndex = 3;
            _passwordLabel.TextAlign = ContentAlignment.MiddleLeft;
            _passwordLabel.Text = "(Пароль):";

            _passwordTextBox.Anchor = ((AnchorStyles)(AnchorStyles.Left | AnchorStyles.Right));
            _passwordTextBox.Name = "_passwordTextBox";
            _passwordTextBox.TabIndex = 2;

            _confirmationLabel.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left));
            _confirmationLabel.AutoSize = true;
            _confirmationLabel.Margin = new Padding(0, 0, 10, 0);
            _confirmationLabel.Name = "_confirmationLabel";
            _confirmationLabel.TabIndex = 1;
            _confirmationLabel.TextAlign = ContentAlignment.MiddleLeft;
            _confirmationLabel.Text = "(Подтверждение):";

            _confirmationTextBox.Anchor = ((AnchorStyles)(AnchorStyles.Left | AnchorStyles.Right));
            _confirmationTextBox.Name = "_confirmationTextBox";
            _confirmationTextBox.TabIndex = 4;

            // PasswordEditor
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            Controls.Add(_groupBox);
            Margin = new Padding(0);
            Name = "PasswordEditorControl";
            Padding = new Padding(5);
            MinimumSize = new Size(250, 0);

            _groupBox.ResumeLayout(false);
            _groupBox.PerformLayout();
            _tableLayoutPanel.ResumeLayout(false);
            _tableLayoutPanel.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion
    }
}
