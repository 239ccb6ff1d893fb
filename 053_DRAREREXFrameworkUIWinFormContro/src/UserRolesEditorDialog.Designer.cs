namespace DRAREREX.Framework.UI.WinFormControls
{
    partial class UserRolesEditorDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._mainTable = new System.Windows.Forms.TableLayoutPanel();
            this._okButton = new System.Windows.Forms.Button();
            this._cancelButton = new System.Windows.Forms.Button();
            this._checkedListBox = new System.Windows.Forms.CheckedListBox();
            this._filterTextBox = new System.Windows.Forms.TextBox();
            this._mainTable.SuspendLayout();
            this.SuspendLayout();
            // 
            // _mainTable
            // 
            this._mainTable.ColumnCount = 3;
            this._mainTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._mainTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 133F));
            this._mainTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 133F));
            this._mainTable.Controls.Add(this._okButton, 1, 2);
            this._mainTable.Controls.Add(this._cancelButton, 2, 2);
            this._mainTable.Controls.Add(this._checkedListBox, 0, 1);
            this._mainTable.Controls.Add(this._filterTextBox, 0, 0);
            this._mainTable.Dock = System.Windows.Forms.DockStyle.Fill;
            this._mainTable.Location = new System.Drawing.Point(0, 0);
            this._mainTable.Margin = new System.Windows.Forms.Padding(0);
            this._mainTable.Name = "_mainTable";
            this._mainTable.RowCount = 3;
            this._mainTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 37F));
            this._mainTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._mainTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 49F));
            this._mainTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this._mainTable.Size = new System.Drawing.Size(382, 453);
            this._mainTable.TabIndex = 0;
            // 
            // _okButton
            // 
            this._okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._okButton.Location = new System.Drawing.Point(127, 414);
            this._okButton.Margin = new System.Windows.Forms.Padding(11, 4, 4, 4);
            this._okButton.Name = "_okButton";
            this._okButton.Size = new System.Drawing.Size(118, 28);
            this._okButton.TabIndex = 2;
            this._okButton.Text = "OK";
            this._okButton.UseVisualStyleBackColor = true;
            this._okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // _cancelButton
            // 
            this._cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancelButton.Location = new System.Drawing.Point(253, 414);
            this._cancelButton.Margin = new System.Windows.Forms.Padding(4, 4, 11, 4);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.Size = new System.Drawing.Size(118, 28);
            this._cancelButton.TabIndex = 3;
            this._cancelButton.Text = "Cancel";
            this._cancelButton.UseVisualStyleBackColor = true;
            // 
            // _checkedListBox
            // 
            this._checkedListBox.CheckOnClick = true;
            this._mainTable.SetColumnSpan(this._checkedListBox, 3);
            this._checkedListBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._checkedListBox.Location = new System.Drawing.Point(11, 37);
            this._checkedListBox.Margin = new System.Windows.Forms.Padding(11, 0, 11, 0);
            this._checkedListBox.Name = "_checkedListBox";
            this._checkedListBox.Size = new System.Drawing.Size(360, 367);
            this._checkedListBox.TabIndex = 1;
            this._checkedListBox.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.checkedListBox_ItemCheck);
            // 
            // _filterTextBox
            // 
            this._mainTable.SetColumnSpan(this._filterTextBox, 3);
            this._filterTextBox.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._filterTextBox.Location = new System.Drawing.Point(11, 15);
            this._filterTextBox.Margin = new System.Windows.Forms.Padding(11, 0, 11, 0);
            this._filterTextBox.Name = "_filterTextBox";
            this._filterTextBox.Size = new System.Drawing.Size(360, 22);
            this._filterTextBox.TabIndex = 4;
            this._filterTextBox.TextChanged += new System.EventHandler(this.filterTextBox_TextChanged);
            this._filterTextBox.Enter += new System.EventHandler(this.filterTextBox_GotFocus);
            this._filterTextBox.Leave += new System.EventHandler(this.filterTextBox_LostFocus);
            // 
            // UserRolesEditorDialog
            // 
            this.AcceptButton = this._okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._cancelButton;
            this.ClientSize = new System.Drawing.Size(382, 453);
            this.Controls.Add(this._mainTable);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(300, 400);
            this.Name = "UserRolesEditorDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Roles assignments for new users";
            this._mainTable.ResumeLayout(false);
            this._mainTable.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.TableLayoutPanel _mainTable;
        private System.Windows.Forms.Button _okButton;
        private System.Windows.Forms.Button _cancelButton;
        private System.Windows.Forms.CheckedListBox _checkedListBox;
        private System.Windows.Forms.TextBox _filterTextBox;
    }
}
