namespace DRAREREX.Framework.UI.Utility.PropertyGridCustomization
{
    partial class LdapLoginEditorControl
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._groupBox1 = new System.Windows.Forms.GroupBox();
            this._progressBar = new System.Windows.Forms.ProgressBar();
            this._ldapEntriesDataGridView = new System.Windows.Forms.DataGridView();
            this._txtBoxSearch = new System.Windows.Forms.TextBox();
            this._groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._ldapEntriesDataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // _groupBox1
            // 
            this._groupBox1.AutoSize = true;
            this._groupBox1.Controls.Add(this._progressBar);
            this._groupBox1.Controls.Add(this._ldapEntriesDataGridView);
            this._groupBox1.Controls.Add(this._txtBoxSearch);
            this._groupBox1.Location = new System.Drawing.Point(5, 5);
            this._groupBox1.Name = "_groupBox1";
            this._groupBox1.Size = new System.Drawing.Size(464, 305);
            this._groupBox1.TabIndex = 26;
            this._groupBox1.TabStop = false;
            this._groupBox1.Text = "Установка логина LDAP";
            // 
            // _progressBar
            // 
            this._progressBar.Location = new System.Drawing.Point(9, 51);
            this._progressBar.Name = "_progressBar";
            this._progressBar.Size = new System.Drawing.Size(448, 7);
            this._progressBar.TabIndex = 30;
            // 
            // _ldapEntriesDataGridView
            // 
            this._ldapEntriesDataGridView.AllowUserToAddRows = false;
            this._ldapEntriesDataGridView.AllowUserToDeleteRows = false;
            this._ldapEntriesDataGridView.AllowUserToResizeRows = false;
            this._ldapEntriesDataGridView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._ldapEntriesDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._ldapEntriesDataGridView.Location = new System.Drawing.Point(9, 64);
            this._ldapEntriesDataGridView.MultiSelect = false;
            this._ldapEntriesDataGridView.Name = "_ldapEntriesDataGridView";
            this._ldapEntriesDataGridView.ReadOnly = true;
            this._ldapEntriesDataGridView.RowHeadersVisible = false;
            this._ldapEntriesDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this._ldapEntriesDataGridView.Size = new System.Drawing.Size(448, 235);
            this._ldapEntriesDataGridView.TabIndex = 28;
            this._ldapEntriesDataGridView.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this._ldapEntriesDataGridView_CellDoubleClick);
            // 
            // _txtBoxSearch
            // 
            this._txtBoxSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this._txtBoxSearch.Location = new System.Drawing.Point(9, 25);
            this._txtBoxSearch.Name = "_txtBoxSearch";
            this._txtBoxSearch.Size = new System.Drawing.Size(448, 20);
            this._txtBoxSearch.TabIndex = 26;
            this._txtBoxSearch.TextChanged += new System.EventHandler(this._txtBoxSearch_TextChanged);
            // 
            // LdapLoginEditorControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this._groupBox1);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "LdapLoginEditorControl";
            this.Padding = new System.Windows.Forms.Padding(5);
            this.Size = new System.Drawing.Size(477, 318);
            this._groupBox1.ResumeLayout(false);
            this._groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._ldapEntriesDataGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox _groupBox1;
        private System.Windows.Forms.DataGridView _ldapEntriesDataGridView;
        private System.Windows.Forms.TextBox _txtBoxSearch;
        private System.Windows.Forms.ProgressBar _progressBar;

    }
}
