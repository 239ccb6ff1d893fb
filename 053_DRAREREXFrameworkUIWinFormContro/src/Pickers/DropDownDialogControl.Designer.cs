using System.Diagnostics.CodeAnalysis;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.WinFormControls.Pickers
{
    partial class DropDownDialogControl
    {
        #region Component Designer generated code

        #region InitializeComponent
        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            this._tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this._okButton = new System.Windows.Forms.Button();
            this._contentPanel = new System.Windows.Forms.Panel();
            this._cancelButton = new System.Windows.Forms.Button();
            this._tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _tableLayoutPanel
            // 
            this._tableLayoutPanel.ColumnCount = 3;
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this._tableLayoutPanel.Controls.Add(this._contentPanel, 0, 0);
            this._tableLayoutPanel.Controls.Add(this._okButton, 1, 1);
            this._tableLayoutPanel.Controls.Add(this._cancelButton, 2, 1);
            this._tableLayoutPanel.SetColumnSpan(this._contentPanel, 3);
            this._tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._tableLayoutPanel.Name = "_tableLayoutPanel";
            this._tableLayoutPanel.RowCount = 3;
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 3F));
            this._tableLayoutPanel.TabIndex = 1;
            this._tableLayoutPanel.TabStop = true;
            // 
            // _okButton
            // 
            this._okButton.Margin = new System.Windows.Forms.Padding(6, 3, 3, 5);
            this._okButton.MinimumSize = new global::System.Drawing.Size(75, 23);
            this._okButton.Name = "_okButton";
            this._okButton.TabIndex = 1;
            this._okButton.UseVisualStyleBackColor = true;
            this._okButton.Click += new global::System.EventHandler(this.okButton_Click);
            // 
            // _contentPanel
            // 
            this._contentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._contentPanel.Name = "_contentPanel";
            this._contentPanel.TabIndex = 0;
            this._contentPanel.TabStop = true;
            this._contentPanel.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            // 
            // _cancelButton
            // 
            this._cancelButton.Margin = new System.Windows.Forms.Padding(3, 3, 4, 5);
            this._cancelButton.MinimumSize = new global::System.Drawing.Size(75, 23);
            this._cancelButton.Name = "_cancelButton";
            this._cancelButton.TabIndex = 2;
            this._cancelButton.UseVisualStyleBackColor = true;
            this._cancelButton.Click += new global::System.EventHandler(this.cancelButton_Click);
            // 
            // DropDownDialogControl
            // 
            this.BackColor = global::System.Drawing.Color.FromKnownColor(global::System.Drawing.KnownColor.Control);
            this.Margin = new global::System.Windows.Forms.Padding(0);
            this.Controls.Add(this._tableLayoutPanel);
            this.Name = "DropDownDialogControl";
            this._tableLayoutPanel.ResumeLayout(false);
            this._tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.TableLayoutPanel _tableLayoutPanel;
        private System.Windows.Forms.Button _okButton;
        private System.Windows.Forms.Button _cancelButton;
        private System.Windows.Forms.Panel _contentPanel;

        #endregion
    }
}
