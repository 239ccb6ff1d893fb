/*
 * Modal dialog that asks for a user name and password and exposes both as read-only text. The
 * designer places a description label above a two-column table of labels and text boxes, with OK
 * and Cancel buttons below. The constructor then replaces the placeholder texts with localized
 * strings and sets one shared font on the two labels and two inputs. The dialog result starts as
 * Cancel and becomes OK only through the OK button.
 */
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.Utility.Theme;
using System;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.WinFormControls.TextBox;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.WinFormControls {
    public class EnterLoginPasswordDialog : Form {
        #region Attributes

        private System.ComponentModel.IContainer components;

        public string UserName {
            get { return _userNameTextBox.Text; }
        }

        public string Password {
            get { return _passwordTextBox.Text; }
        }

        #endregion

        #region CTOR DECTOR

        public EnterLoginPasswordDialog() {
            InitializeComponent();
            _descriptionTextBox.Text = StringResources.EnterLoginPasswordDialog_Caption;
            // Starts as Cancel so that closing the window any way other than OK reports Cancel to
            // the caller.
            DialogResult = DialogResult.Cancel;
            localizeControls();
            Font fontLabel = FontFactory.MakeShortSpaceFont(10, FontStyle.Regular, GraphicsUnit.Point);
            // Applied after InitializeComponent, so it overrides any font the designer set on
            // these four controls.
            _passwordTextBox.Font = _passwordLabel.Font = _userNameTextBox.Font = _userNameLabel.Font = fontLabel;
        }

        #endregion

        #region Utility functions

        private void localizeControls() {
            this.Text = StringResources.ChangePasswordDialog_Caption;
            _userNameLabel.Text = StringResources.ConnectionForm_LabelUserNameText;
            _passwordLabel.Text = StringResources.ConnectionForm_LabelPasswordText;
            _okButton.Text = StringResources.Global_Apply;
            _cancelButton.Text = StringResources.Global_Cancel;
        }

        #endregion

        #region Windows Form Designer generated code

        private void btnClose_Click(object sender, System.EventArgs e) {
            // Sets OK explicitly and closes the form, on top of the DialogResult the button
            // already carries.
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this._userNameLabel = new System.Windows.Forms.Label();
            this._userNameTextBox = new System.Windows.Forms.TextBox();
            this._passwordLabel = new System.Windows.Forms.Label();
            this._passwordTextBox = new SmartTextBox();
            this._okButton = new System.Windows.Forms.Button();
            this._cancelButton = new System.Windows.Forms.Button();
            this._descriptionTextBox = new System.Windows.Forms.Label();
            this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._panel = new System.Windows.Forms.Panel();
            this._panel.SuspendLayout();
            this._tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _panel
            // 
            this._panel.BackColor = System.Drawing.Color.Transparent;
            this._panel.Controls.Add(this._tableLayoutPanel);
            this._panel.Location = new System.Drawing.Point(0, 60);
            this._panel.Margin = new System.Windows.Forms.Padding(0);
            this._panel.Padding = new System.Windows.Forms.Padding(15, 0, 15, 0);
            this._panel.Name = "_panel";
            this._panel.Size = new System.Drawing.Size(386, 110);
            this._panel.TabIndex = 0;
            // 
            // tableLayoutPanel1
            // 
            this._tableLayoutPanel.ColumnCount = 2;
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this._tableLayoutPanel.Name = "tableLayoutPanel1";
            this._tableLayoutPanel.RowCount = 5;
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._tableLayoutPanel.Controls.Add(this._userNameLabel, 0, 1);
            this._tableLayoutPanel.Controls.Add(this._userNameTextBox, 1, 1);
            this._tableLayoutPanel.Controls.Add(this._passwordLabel, 0, 3);
            this._tableLayoutPanel.Controls.Add(this._passwordTextBox, 1, 3);
            // 
            // _userNameLabel
            // 
            this._userNameLabel.Name = "_userNameLabel";
            this._userNameLabel.Size = new System.Drawing.Size(160, 13);
            this._userNameLabel.TabIndex = 0;
            this._userNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._userNameLabel.Dock = DockStyle.Fill;
            this._userNameLabel.Text = "[Username:]";
            // 
            // _userNameTextBox
            // 
            this._userNameTextBox.Location = new System.Drawing.Point(196, 69);
            this._userNameTextBox.Name = "_userNameTextBox";
            this._userNameTextBox.Size = new System.Drawing.Size(163, 20);
            this._userNameTextBox.Dock = System.Windows.Forms.DockStyle.Top;
            this._userNameTextBox.TabIndex = 1;
            // 
            // _passwordLabel
            // 
            this._passwordLabel.Name = "_userNameLabel";
            this._passwordLabel.Size = new System.Drawing.Size(160, 13);
            this._passwordLabel.TabIndex = 0;
            this._passwordLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._passwordLabel.Dock = DockStyle.Fill;
            this._passwordLabel.Text = "[New password:]";
            // 
            // _passwordTextBox
            // 
            this._passwordTextBox.Location = new System.Drawing.Point(196, 111);
            this._passwordTextBox.Name = "_passwordTextBox";
            this._passwordTextBox.Size = new System.Drawing.Size(163, 20);
            this._passwordTextBox.IsPasswordMode = true;
            this._passwordTextBox.TabIndex = 2;
            this._passwordTextBox.Dock = System.Windows.Forms.DockStyle.Top;
            // 
            // _okButton
            // 
            this._okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._okButton.Location = new System.Drawing.Point(64, 205);
            this._okButton.Name = "_okButton";
            this._okButton.Size = new System.Drawing.Size(126, 29);
            this._okButton.TabIndex = 2;
            this._okButton.Text = "OK";
            this._okButton.UseVisualStyleBackColor = true;
            this._okButton.Click += this.btnClose_Click;
            // 
            // _cancelButton
            // 
            this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelButton.Location = new System.Drawing.Point(196, 205);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new System.Drawing.Size(126, 29);
            this._cancelButton.TabIndex = 3;
            this._cancelButton.Text = "Cancel";
            this._cancelButton.UseVisualStyleBackColor = true;
            // 
            // _descriptionTextBox
            // 
            this._descriptionTextBox.Location = new System.Drawing.Point(14, 18);
            this._descriptionTextBox.Name = "_descriptionTextBox";
            this._descriptionTextBox.Size = new System.Drawing.Size(350, 41);
            this._descriptionTextBox.TabIndex = 4;
            // 
            // EnterLoginPasswordDialog
            // 
            this.AcceptButton = this._okButton;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this._cancelButton;
            this.ClientSize = new System.Drawing.Size(386, 259);
            this.Controls.Add(this._descriptionTextBox);
            this.Controls.Add(this._cancelButton);
            this.Controls.Add(this._okButton);
            this.Controls.Add(this._panel);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(392, 283);
            this.Name = "EnterLoginPasswordDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "EnterLoginPasswordDialog";
            this._tableLayoutPanel.ResumeLayout(false);
            this._tableLayoutPanel.PerformLayout();
            this._panel.ResumeLayout(false);
            this._panel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private Label _userNameLabel;
        private Label _passwordLabel;
        private System.Windows.Forms.TextBox _userNameTextBox;
        /// <summary>
        /// The password box is a SmartTextBox switched to password mode; Password reads its Text.
        /// </summary>
        private SmartTextBox _passwordTextBox;
        private System.Windows.Forms.Button _okButton;
        private System.Windows.Forms.Button _cancelButton;
        private Label _descriptionTextBox;
        private Panel _panel;
        /// <summary>
        /// Two columns, the label and then a stretching input; the 50% rows above and below centre
        /// the user name and password rows vertically, with a 10-pixel gap row between them.
        /// </summary>
        private TableLayoutPanel _tableLayoutPanel;
    }
}
