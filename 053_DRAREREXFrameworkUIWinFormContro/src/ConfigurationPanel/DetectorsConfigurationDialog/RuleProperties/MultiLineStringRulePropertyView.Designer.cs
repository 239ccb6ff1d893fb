namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DetectorsConfigurationDialog.RuleProperties
{
    partial class MultiLineStringRulePropertyView
    {
        #region Component Designer generated code
        
        private void InitializeComponent()
        {
            this._textTextBox = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // _textTextBox
            // 
            this._textTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right));
            this._textTextBox.Location = new System.Drawing.Point(23, 21);
            this._textTextBox.Multiline = true;
            this._textTextBox.Name = "_textTextBox";
            this._textTextBox.Size = new System.Drawing.Size(185, 53);
            this._textTextBox.TabIndex = 3;
            // 
            // MultiLineStringRulePropertyView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this._textTextBox);
            this.Name = "MultiLineStringRulePropertyView";
            this.Size = new System.Drawing.Size(220, 82);
            this.Controls.SetChildIndex(this._textTextBox, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox _textTextBox;
    }
}
