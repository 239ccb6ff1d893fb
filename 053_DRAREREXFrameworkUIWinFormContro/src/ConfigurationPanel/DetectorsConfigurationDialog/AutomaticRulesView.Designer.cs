using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.WinFormControls.Button;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DetectorsConfigurationDialog
{
    partial class AutomaticRulesView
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
            this._flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this._addRuleButton = new CustomRegionCustomFontsButton("8DD0E714-9399-4831-A3C4-C7655A6432BD");
            this._contextMenu = new System.Windows.Forms.ContextMenu();
            this._handleTypeComboBox = new System.Windows.Forms.ComboBox();
            this._handleTypeLabel = new System.Windows.Forms.Label();
            this._timezoneLabel = new System.Windows.Forms.Label();
            this._timezoneComboBox = new System.Windows.Forms.ComboBox();
            this._topPanel=new Panel();
            this.SuspendLayout();
            //
            // _topPanel
            //
            this._topPanel.Dock = DockStyle.Top;
            this._topPanel.Height = 80;
            this._topPanel.Padding=new Padding(10,0,10,5);
            //
            // _handleTypeLabel
            //
            this._handleTypeLabel.AutoEllipsis = true;
            this._handleTypeLabel.TabIndex = 0;
            this._handleTypeLabel.Size = new System.Drawing.Size(151, 17);
            this._handleTypeLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this._handleTypeLabel.Dock=DockStyle.Top;
            //
            // _handleTypeComboBox
            //
            this._handleTypeComboBox.Name = "_handleTypeComboBox";
            this._handleTypeComboBox.DropDownStyle=ComboBoxStyle.DropDownList;
            this._handleTypeComboBox.AutoSize = true;
            this._handleTypeComboBox.TabIndex = 1;
            this._handleTypeComboBox.Size=new Size(151,18);
            this._handleTypeComboBox.Dock = DockStyle.Top;
            //
            // _timezoneLabel
            //
            this._timezoneLabel.Size = new System.Drawing.Size(151, 17);
            this._timezoneLabel.AutoEllipsis = true;
            this._timezoneLabel.TabIndex = 2;
            this._timezoneLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this._timezoneLabel.Dock = DockStyle.Top;
            //
            // _timezoneComboBox
            //
            this._timezoneComboBox.Size = new System.Drawing.Size(151, 17);
            this._timezoneComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._timezoneComboBox.AutoSize = true;
            this._timezoneComboBox.TabIndex = 3;
            this._timezoneComboBox.Dock = DockStyle.Top;
            // 
            // _flowLayoutPanel
            //
             this._flowLayoutPanel.AutoScroll = true;
            this._flowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._flowLayoutPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this._flowLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._flowLayoutPanel.Name = "_flowLayoutPanel";
            this._flowLayoutPanel.Size = new System.Drawing.Size(142, 166);
            this._flowLayoutPanel.TabIndex = 4;
            this._flowLayoutPanel.WrapContents = false;
            //
            // _addRuleButton
            // 
            this._addRuleButton.Description = "";
            this._addRuleButton.DescriptionPadding = new System.Windows.Forms.Padding(0);
            this._addRuleButton.Location = new System.Drawing.Point(0, 0);
            this._addRuleButton.Margin = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this._addRuleButton.Name = "_addRuleButton";
            this._addRuleButton.Size = new System.Drawing.Size(295, 51);
            this._addRuleButton.TabIndex = 5;
            this._addRuleButton.Title = "";
            this._addRuleButton.TitlePadding = new System.Windows.Forms.Padding(0);
            this._addRuleButton.UseVisualStyleBackColor = true;
            //
            //AutomaticRulesView
            //
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(_flowLayoutPanel);
            this._topPanel.Controls.Add(this._timezoneComboBox);
            this._topPanel.Controls.Add(this._timezoneLabel);
            this._topPanel.Controls.Add(this._handleTypeComboBox);
            this._topPanel.Controls.Add(this._handleTypeLabel);
            this.Name = "AutomaticRulesView";
            this.Size = new System.Drawing.Size(142, 166);
            this.ResumeLayout(false);
        }
        #endregion

        private System.Windows.Forms.FlowLayoutPanel _flowLayoutPanel;
        private CustomRegionCustomFontsButton _addRuleButton;
        private System.Windows.Forms.ContextMenu _contextMenu;
        private System.Windows.Forms.Label _handleTypeLabel;
        private System.Windows.Forms.Label _timezoneLabel;
        private System.Windows.Forms.ComboBox _handleTypeComboBox;
        private System.Windows.Forms.ComboBox _timezoneComboBox;
    }
}
