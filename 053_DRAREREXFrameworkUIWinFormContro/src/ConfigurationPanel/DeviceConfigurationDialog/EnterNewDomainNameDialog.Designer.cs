using System.Windows.Forms;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog
{
    partial class EnterNewDomainNameDialog
    {
        /// <summary> 
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose (bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose ();
            }
            base.Dispose (disposing);
        }

        #region Код, автоматически созданный конструктором форм Windows

        /// <summary> 
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent ()
        {
            this._domainNameLabel = new System.Windows.Forms.Label();
            this._domainNameTextBox = new System.Windows.Forms.TextBox();
            this._okButton = new System.Windows.Forms.Button();
            this._cancelButton = new System.Windows.Forms.Button();
            this._descriptionTextBox = new System.Windows.Forms.Label();
            this._mainTable = new System.Windows.Forms.TableLayoutPanel();
            this._mainTable.SuspendLayout();
            this.SuspendLayout();
            // 
            // _domainNameLabel
            // 
            this._domainNameLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._domainNameLabel.Location = new System.Drawing.Point(3, 53);
            this._domainNameLabel.Name = "_domainNameLabel";
            this._domainNameLabel.Size = new System.Drawing.Size(182, 53);
            this._domainNameLabel.TabIndex = 0;
            this._domainNameLabel.Text = "Enter new domain name";
            this._domainNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _domainNameTextBox
            // 
            this._domainNameTextBox.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._domainNameTextBox.Location = new System.Drawing.Point(191, 69);
            this._domainNameTextBox.Name = "_domainNameTextBox";
            this._domainNameTextBox.Size = new System.Drawing.Size(163, 20);
            this._domainNameTextBox.TabIndex = 1;
            // 
            // _okButton
            // 
            this._okButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this._okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._okButton.Location = new System.Drawing.Point(59, 118);
            this._okButton.Name = "_okButton";
            this._okButton.Size = new System.Drawing.Size(126, 29);
            this._okButton.TabIndex = 2;
            this._okButton.Text = "OK";
            this._okButton.UseVisualStyleBackColor = true;
            this._okButton.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // _cancelButton
            // 
            this._cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelButton.Location = new System.Drawing.Point(191, 118);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new System.Drawing.Size(126, 29);
            this._cancelButton.TabIndex = 3;
            this._cancelButton.Text = "Cancel";
            this._cancelButton.UseVisualStyleBackColor = true;
            // 
            // _descriptionTextBox
            // 
            this._mainTable.SetColumnSpan(this._descriptionTextBox, 2);
            this._descriptionTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._descriptionTextBox.Location = new System.Drawing.Point(3, 0);
            this._descriptionTextBox.MaximumSize = new System.Drawing.Size(370, 53);
            this._descriptionTextBox.Name = "_descriptionTextBox";
            this._descriptionTextBox.Size = new System.Drawing.Size(370, 53);
            this._descriptionTextBox.TabIndex = 4;
            this._descriptionTextBox.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // _mainTable
            // 
            this._mainTable.ColumnCount = 2;
            this._mainTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._mainTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._mainTable.Controls.Add(this._descriptionTextBox, 0, 0);
            this._mainTable.Controls.Add(this._cancelButton, 1, 2);
            this._mainTable.Controls.Add(this._domainNameLabel, 0, 1);
            this._mainTable.Controls.Add(this._okButton, 0, 2);
            this._mainTable.Controls.Add(this._domainNameTextBox, 1, 1);
            this._mainTable.Dock = System.Windows.Forms.DockStyle.Fill;
            this._mainTable.Location = new System.Drawing.Point(0, 0);
            this._mainTable.Name = "_mainTable";
            this._mainTable.RowCount = 3;
            this._mainTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this._mainTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this._mainTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 33.33333F));
            this._mainTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._mainTable.Size = new System.Drawing.Size(376, 160);
            this._mainTable.TabIndex = 5;
            // 
            // EnterNewDomainNameDialog
            // 
            this.AcceptButton = this._okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this._cancelButton;
            this.ClientSize = new System.Drawing.Size(376, 160);
            this.Controls.Add(this._mainTable);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(392, 199);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(392, 199);
            this.Name = "EnterNewDomainNameDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "EnterNewDomainNameDialog";
            this._mainTable.ResumeLayout(false);
            this._mainTable.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label _domainNameLabel;
        private System.Windows.Forms.TextBox _domainNameTextBox;
        private System.Windows.Forms.Button _okButton;
        private System.Windows.Forms.Button _cancelButton;
        private System.Windows.Forms.Label _descriptionTextBox;
        private System.Windows.Forms.TableLayoutPanel _mainTable;
    }
}
