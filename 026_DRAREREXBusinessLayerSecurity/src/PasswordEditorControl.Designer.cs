namespace DRAREREX.BusinessLayer.Security
{
    partial class PasswordEditorControl
    {
        private void InitializeComponent()
        {
            this._groupBox = new DRAREREX.Framework.UI.Utility.GroupBoxWithSpacesInText();
            this._groupBox.AutoSize = true;
            this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._confirmationLabel = new System.Windows.Forms.Label();
            this._passwordLabel = new System.Windows.Forms.Label();
            this._passwordTextBox = new System.Windows.Forms.TextBox();
            this._confirmationTextBox = new System.Windows.Forms.TextBox();
            this._groupBox.SuspendLayout();
            this._tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            //
            this._groupBox.Controls.Add(this._tableLayoutPanel);
            this._groupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._groupBox.Location = new System.Drawing.Point(0, 0);
            this._groupBox.MaximumSize = new System.Drawing.Size(0, 110);
            this._groupBox.Name = "groupBox1";
            this._groupBox.Padding = new System.Windows.Forms.Padding(10);
            this._groupBox.TabIndex = 1;
            this._groupBox.TabStop = false;
            this._groupBox.Text = "(Установка пароля)";
            // 
            // _tableLayoutPanel
            // 
            this._tableLayoutPanel.AutoSize = true;
            this._tableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._tableLayoutPanel.ColumnCount = 2;
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.Controls.Add(this._passwordLabel, 0, 0);
            this._tableLayoutPanel.Controls.Add(this._passwordTextBox, 1, 0);
            this._tableLayoutPanel.Controls.Add(this._confirmationLabel, 0, 2);
            this._tableLayoutPanel.Controls.Add(this._confirmationTextBox, 1, 2);
            this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this._tableLayoutPanel.Name = "tableLayoutPanel1";
            this._tableLayoutPanel.RowCount = 2;
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 10F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.TabIndex = 1;
            // 
            // _passwordLabel
            // 
            this._passwordLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._passwordLabel.AutoSize = true;
            this._passwordLabel.Margin = new System.Windows.Forms.Padding(0, 0, 10, 0);
            this._passwordLabel.Name = "_passwordLabel";
            this._passwordLabel.TabIndex = 3;
            this._passwordLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._passwordLabel.Text = "(Пароль):";
            // 
            // _passwordTextBox
            // 
            this._passwordTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._passwordTextBox.Name = "_passwordTextBox";
            this._passwordTextBox.TabIndex = 2;
            this._passwordTextBox.UseSystemPasswordChar = true;
            // 
            // _confirmationLabel
            // 
            this._confirmationLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this._confirmationLabel.AutoSize = true;
            this._confirmationLabel.Margin = new System.Windows.Forms.Padding(0, 0, 10, 0);
            this._confirmationLabel.Name = "_confirmationLabel";
            this._confirmationLabel.TabIndex = 1;
            this._confirmationLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._confirmationLabel.Text = "(Подтверждение):";
            // 
            // _confirmationTextBox
            // 
            this._confirmationTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._confirmationTextBox.Name = "_confirmationTextBox";
            this._confirmationTextBox.TabIndex = 4;
            this._confirmationTextBox.UseSystemPasswordChar = true;
            // 
            // PasswordEditorControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this._groupBox);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "PasswordEditorControl";
            this.Padding = new System.Windows.Forms.Padding(5);
            this.MinimumSize = new System.Drawing.Size(250, 0);
            this._groupBox.ResumeLayout(false);
            this._groupBox.PerformLayout();
            this._tableLayoutPanel.ResumeLayout(false);
            this._tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private DRAREREX.Framework.UI.Utility.GroupBoxWithSpacesInText _groupBox;
        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel;
        private System.Windows.Forms.Label _confirmationLabel;
        private System.Windows.Forms.Label _passwordLabel;
        private System.Windows.Forms.TextBox _passwordTextBox;
        private System.Windows.Forms.TextBox _confirmationTextBox;
        private System.ComponentModel.IContainer _components;
    }
}
