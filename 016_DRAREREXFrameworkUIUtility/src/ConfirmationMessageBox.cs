/*
 * Shows a modal warning dialog with a message, a check box and OK/Cancel buttons, and returns both
 * the button result and the check box state. ShowWarning creates the form. The constructor fills
 * in the text, icon and buttons and only then sizes the window from the laid-out panel, so the
 * size fits the text supplied. The form is disposed when ShowWarning returns.
 */
using System.ComponentModel;
using System.Drawing;
using DRAREREX.Framework.UI.LocalizableResources;
using System.Windows.Forms;
using System.Media;
using DRAREREX.Framework.Utility.Portability;

namespace DRAREREX.Framework.UI.Utility
{
    public sealed class ConfirmationMessageBox : Form
    {
        private const int MAXIMUM_FORM_WIDTH = 700;

        private System.ComponentModel.IContainer components;
        private TableLayoutPanel _mainTablePanel;
        private TableLayoutPanel _textTablePanel;
        private TableLayoutPanel _buttonsTablePanel;
        private PictureBox _icon;
        private Label _textLabel;
        private CheckBox _checkBox;
        private Button _acceptButton;
        private Button _cancelButton;

        private ConfirmationMessageBox(IWin32Window owner, string text, string checkBoxText)
        {
            InitializeComponent();
            if (PortabilityUtils.IsRunUnderUnix)
            {
                // Under Unix no owner is set, and creating a Graphics here makes the form create
                // its window handle first.
                using (CreateGraphics()) { }
            }
            else
            {
                Owner = owner as Form;
            }
            Text = StringResources.Global_WarningCaption;
            _textLabel.Text = text;
            _checkBox.Text = checkBoxText;
            _checkBox.Checked = false;
            _icon.Image = SystemIcons.Warning.ToBitmap();
            _icon.Visible = true;
            SystemSounds.Exclamation.Play();
            configureButtons();
            calculateFormSize();
        }

        /// <summary>
        /// The check box is read after ShowDialog returns but before the using block disposes the
        /// form, so isChecked holds the user's final choice.
        /// </summary>
        public static DialogResult ShowWarning(IWin32Window owner, string text, string checkBoxText, out bool isChecked)
        {
            using (ConfirmationMessageBox box = new ConfirmationMessageBox(owner, text, checkBoxText))
            {
                DialogResult result = box.ShowDialog();
                isChecked = box._checkBox.Checked;
                return result;
            }
        }

        private void configureButtons()
        {
            _acceptButton.Text = StringResources.MessageBox_OK;
            _acceptButton.DialogResult = DialogResult.OK;
            _acceptButton.Visible = true;

            _cancelButton.Text = StringResources.MessageBox_Cancel;
            _cancelButton.DialogResult = DialogResult.Cancel;
            _cancelButton.Visible = true;
        }

        private void calculateFormSize()
        {
            // Size minus ClientSize is the window frame. For example, a preferred size of 300x120
            // with a 16x39 frame gives a minimum of 316x159 and a maximum of 700x159, so the
            // height is fixed and only the width can grow.
            Size sizeDiff = Size - ClientSize;
            Size preferredSize = _mainTablePanel.PreferredSize;
            Size minimumSize = preferredSize + sizeDiff;

            ClientSize = preferredSize;
            MinimumSize = minimumSize;
            MaximumSize = new Size(MAXIMUM_FORM_WIDTH, minimumSize.Height);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this._mainTablePanel = new System.Windows.Forms.TableLayoutPanel();
            this._textTablePanel = new System.Windows.Forms.TableLayoutPanel();
            this._icon = new System.Windows.Forms.PictureBox();
            this._textLabel = new System.Windows.Forms.Label();
            this._checkBox = new System.Windows.Forms.CheckBox();
            this._buttonsTablePanel = new System.Windows.Forms.TableLayoutPanel();
            this._acceptButton = new System.Windows.Forms.Button();
            this._cancelButton = new System.Windows.Forms.Button();

            this._textTablePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._icon)).BeginInit();
            this._buttonsTablePanel.SuspendLayout();
            this._mainTablePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _textTablePanel
            // 
            this._textTablePanel.AutoSize = true;
            this._textTablePanel.ColumnCount = 2;
            this._textTablePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._textTablePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._textTablePanel.Controls.Add(this._icon, 0, 0);
            this._textTablePanel.SetRowSpan(this._icon, 2);
            this._textTablePanel.Controls.Add(this._textLabel, 1, 0);
            this._textTablePanel.Controls.Add(this._checkBox, 1, 1);
            this._textTablePanel.Location = new System.Drawing.Point(0, 0);
            this._textTablePanel.Margin = new System.Windows.Forms.Padding(0);
            this._textTablePanel.Name = "_textTablePanel";
            this._textTablePanel.RowCount = 2;
            this._textTablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._textTablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._textTablePanel.Dock = DockStyle.Fill;
            // 
            // _icon
            // 
            this._icon.Anchor = AnchorStyles.Top;
            this._icon.Margin = new System.Windows.Forms.Padding(10, 10, 5, 5);
            this._icon.Name = "_icon";
            this._icon.Size = new System.Drawing.Size(40, 40);
            this._icon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this._icon.TabIndex = 0;
            this._icon.TabStop = false;
            this._icon.Visible = false;
            // 
            // _textLabel
            // 
            this._textLabel.AutoSize = true;
            this._textLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._textLabel.Margin = new System.Windows.Forms.Padding(5, 10, 10, 5);
            this._textLabel.MaximumSize = new System.Drawing.Size(500, 500);
            this._textLabel.Name = "_textLabel";
            this._textLabel.TabIndex = 0;
            this._textLabel.Text = "<Text>";
            this._textLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _checkBox
            // 
            this._checkBox.AutoSize = true;
            this._checkBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._checkBox.Margin = new System.Windows.Forms.Padding(5, 5, 10, 5);
            this._checkBox.Name = "_checkBox";
            this._checkBox.TabIndex = 1;
            this._checkBox.Text = "<CheckBox>";
            this._checkBox.UseVisualStyleBackColor = true;
            // 
            // _buttonsTablePanel
            // 
            this._buttonsTablePanel.AutoSize = true;
            this._buttonsTablePanel.ColumnCount = 3;
            this._buttonsTablePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._buttonsTablePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._buttonsTablePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._buttonsTablePanel.Controls.Add(this._acceptButton, 1, 0);
            this._buttonsTablePanel.Controls.Add(this._cancelButton, 2, 0);
            this._buttonsTablePanel.Margin = new System.Windows.Forms.Padding(0);
            this._buttonsTablePanel.Name = "_buttonsTablePanel";
            this._buttonsTablePanel.RowCount = 1;
            this._buttonsTablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._buttonsTablePanel.TabIndex = 2;
            this._buttonsTablePanel.Dock = DockStyle.Fill;
            // 
            // _acceptButton
            // 
            this._acceptButton.Dock = System.Windows.Forms.DockStyle.Top;
            this._acceptButton.Margin = new System.Windows.Forms.Padding(0, 3, 8, 8);
            this._acceptButton.Name = "_acceptButton";
            this._acceptButton.Size = new System.Drawing.Size(100, 24);
            this._acceptButton.TabIndex = 2;
            this._acceptButton.Text = "<Ok>";
            this._acceptButton.UseVisualStyleBackColor = true;
            // 
            // _cancelButton
            // 
            this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelButton.Dock = System.Windows.Forms.DockStyle.Top;
            this._cancelButton.Margin = new System.Windows.Forms.Padding(0, 3, 8, 8);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new System.Drawing.Size(100, 24);
            this._cancelButton.TabIndex = 3;
            this._cancelButton.Text = "<Cancel>";
            this._cancelButton.UseVisualStyleBackColor = true;
            this._cancelButton.Visible = false;
            // 
            // _mainTablePanel
            // 
            this._mainTablePanel.AutoSize = true;
            this._mainTablePanel.Dock = DockStyle.Top;
            this._mainTablePanel.ColumnCount = 1;
            this._mainTablePanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._mainTablePanel.Controls.Add(this._textTablePanel, 0, 0);
            this._mainTablePanel.Controls.Add(this._buttonsTablePanel, 0, 1);
            this._mainTablePanel.Margin = new System.Windows.Forms.Padding(0);
            this._mainTablePanel.Name = "_mainTablePanel";
            this._mainTablePanel.RowCount = 2;
            this._mainTablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTablePanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._mainTablePanel.TabIndex = 0;
            // 
            // ConfirmationMessageBox
            //
            this.AcceptButton = this._acceptButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this._cancelButton;
            this.Controls.Add(this._mainTablePanel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConfirmationMessageBox";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;

            this._textTablePanel.ResumeLayout(false);
            this._textTablePanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._icon)).EndInit();
            this._buttonsTablePanel.ResumeLayout(false);
            this._mainTablePanel.ResumeLayout(false);
            this._mainTablePanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
