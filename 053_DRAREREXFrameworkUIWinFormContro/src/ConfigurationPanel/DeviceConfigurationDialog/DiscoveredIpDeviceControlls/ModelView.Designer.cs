using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.OEM;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.WinFormControls.AnimatedImage;
using DRAREREX.Framework.UI.WinFormControls.Button;
using DRAREREX.Framework.UI.WinFormControls.CustomAutoCompleteComboBox;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog.DiscoveredIpDeviceControlls
{
    partial class ModelView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this._vendorTitle = new System.Windows.Forms.Label();
            this._vendorValue = new System.Windows.Forms.Label();
            this._modelTitle = new System.Windows.Forms.Label();
            this._modelValue = new System.Windows.Forms.Label();
            this._vendorValues = new EasyCompletionComboBox();
            this._modelValues = new EasyCompletionComboBox();
            this._modelTable = new System.Windows.Forms.TableLayoutPanel();
            this._mainPanel = new System.Windows.Forms.TableLayoutPanel();
            this._vendorsPanel = new System.Windows.Forms.Panel();
            this._probePanel = new System.Windows.Forms.Panel();
            this._modelsPanel = new System.Windows.Forms.Panel();
            this._probePanel.SuspendLayout();
            this._vendorsPanel.SuspendLayout();
            this._modelTable.SuspendLayout();
            this._mainPanel.SuspendLayout();
            // 
            // _probeButton
            // 
            this._probeButton = new SimpleImageButton(PROBE_BUTTON_SKIN_ID);
            // 
            // _animatedProbeWaitImage
            // 
            this._animatedProbeWaitImage = new AnimatedImageBox("{577D901A-BD74-4241-820A-D0B4A8E48968}", true);
            this.SuspendLayout();
            // 
            // _vendorTitle
            // 
            this._vendorTitle.Dock = System.Windows.Forms.DockStyle.Fill;
            this._vendorTitle.Font = FontFactory.MakeShortSpaceFont(7.01F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 1);
            this._vendorTitle.Name = "_vendorTitle";
            this._vendorTitle.TabIndex = 0;
            this._vendorTitle.Text = "Vendor";
            this._vendorTitle.Margin = new System.Windows.Forms.Padding(3,2,0,0);
            this._vendorTitle.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // _vendorValue
            // 
            this._vendorValue.Dock = System.Windows.Forms.DockStyle.Fill;
            this._vendorValue.AutoEllipsis = true;
            this._vendorValue.Font = FontFactory.MakeShortSpaceFont(7.01F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 1);
            this._vendorValue.Name = "_vendorValue";
            this._vendorValue.TabIndex = 1;
            this._vendorValue.Text = "<Axis>";
            // 
            // _modelTitle
            // 
            this._modelTitle.Dock = System.Windows.Forms.DockStyle.Fill;
            this._modelTitle.Font = FontFactory.MakeShortSpaceFont(7.01F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 1);
            this._modelTitle.Name = "_modelTitle";
            this._modelTitle.TabIndex = 4;
            this._modelTitle.Text = "Model";
            this._modelTitle.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this._modelTitle.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // _modelValue
            // 
            this._modelValue.Dock = System.Windows.Forms.DockStyle.Fill;
            this._modelValue.AutoEllipsis = true;
            this._modelValue.Font = FontFactory.MakeShortSpaceFont(7.01F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 1);
            this._modelValue.Name = "_modelValue";
            this._modelValue.TabIndex = 5;
            this._modelValue.Text = "<000>";
            this._modelValue.Padding = new System.Windows.Forms.Padding(1, 3, 0, 0);
            // 
            // _vendorValues
            // 
            this._vendorValues.Dock = System.Windows.Forms.DockStyle.Fill;
            this._vendorValues.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this._vendorValues.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._vendorValues.Font = FontFactory.MakeShortSpaceFont(7.01F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 1);
            this._vendorValues.FormattingEnabled = true;
            this._vendorValues.Name = "_vendorValues";
            this._vendorValues.TabIndex = 7;
            this._vendorValues.Margin = new System.Windows.Forms.Padding(1, 0, 1, 0);

            _cleanup.Add(_vendorValues.DisableMouseWheel());

            // 
            // _modelValues
            // 
            this._modelValues.Dock = System.Windows.Forms.DockStyle.Fill;
            this._modelValues.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
            this._modelValues.DropDownWidth = 144;
            this._modelValues.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this._modelValues.Font = FontFactory.MakeShortSpaceFont(7.01F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 1);
            this._modelValues.FormattingEnabled = true;
            this._modelValues.Name = "_modelValues";
            this._modelValues.TabIndex = 8;
            this._modelValues.Margin = new System.Windows.Forms.Padding(1, 0, 1, 0);

            _cleanup.Add(_modelValues.DisableMouseWheel());
            // 
            // _probeButton
            // 
            this._probeButton.Name = "_probeButton";
            this._probeButton.TabIndex = 9;
            this._probeButton.Visible = false;
            this._probeButton.Size = new System.Drawing.Size(23, 23);
            // 
            // _animatedProbeWaitImage
            // 
            this._animatedProbeWaitImage.Name = "_animatedProbeWaitImage";
            this._animatedProbeWaitImage.Visible = false;
            // 
            // _vendorsPanel
            // 
            this._vendorsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._vendorsPanel.Name = "_vendorsPanel";
            this._vendorsPanel.Controls.Add(this._vendorValue);
            this._vendorsPanel.Controls.Add(this._vendorValues);
            this._vendorsPanel.Margin = new System.Windows.Forms.Padding(0);
            this._vendorsPanel.Padding = new System.Windows.Forms.Padding(3, 3, 3, 0);
            // 
            // _probePanel
            // 
            this._probePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._probePanel.Name = "_probePanel";
            this._probePanel.Controls.Add(this._probeButton);
            this._probePanel.Controls.Add(this._animatedProbeWaitImage);
            this._probePanel.Margin = new System.Windows.Forms.Padding(0);
            // 
            // _modelsPanel
            // 
            this._modelsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._modelsPanel.Name = "_modelsPanel";
            this._modelsPanel.Controls.Add(this._modelValue);
            this._modelsPanel.Controls.Add(this._modelValues);
            this._modelsPanel.Margin = new System.Windows.Forms.Padding(0);
            this._modelsPanel.Padding = new System.Windows.Forms.Padding(4, 0, 4, 0);
            // 
            // _modelTable
            // 
            this._modelTable.Dock = System.Windows.Forms.DockStyle.Fill;
            this._modelTable.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this._modelTable.Name = "_modelTable";
            this._modelTable.ColumnCount = 2;
            this._modelTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._modelTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this._modelTable.RowCount = 1;
            this._modelTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._modelTable.Controls.Add(this._modelsPanel, 0, 0);
            this._modelTable.Controls.Add(this._probePanel, 1, 0);
            // 
            // _mainPanel
            // 
            this._mainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._mainPanel.Margin = new System.Windows.Forms.Padding(0);
            this._mainPanel.Name = "_mainPanel";
            this._mainPanel.ColumnCount = 1;
            this._mainPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._mainPanel.RowCount = 4;
            this._mainPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this._mainPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this._mainPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
            this._mainPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this._mainPanel.Controls.Add(this._vendorTitle, 0, 0);
            this._mainPanel.Controls.Add(this._vendorsPanel, 0, 1);
            this._mainPanel.Controls.Add(this._modelTitle, 0, 2);
            this._mainPanel.Controls.Add(this._modelTable, 0, 3);
            // 
            // ModelView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._mainPanel);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "ModelView";
            this._modelsPanel.ResumeLayout(false);
            this._modelsPanel.PerformLayout();
            this._probePanel.ResumeLayout(false);
            this._probePanel.PerformLayout();
            this._vendorsPanel.ResumeLayout(false);
            this._vendorsPanel.PerformLayout();
            this._modelTable.ResumeLayout(false);
            this._modelTable.PerformLayout();
            this._mainPanel.ResumeLayout(false);
            this._mainPanel.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion

        private SimpleImageButton _probeButton;
        private AnimatedImageBox _animatedProbeWaitImage;
        private System.Windows.Forms.Label _vendorTitle;
        private System.Windows.Forms.Label _vendorValue;
        private System.Windows.Forms.Label _modelTitle;
        private System.Windows.Forms.Label _modelValue;
        private EasyCompletionComboBox _vendorValues;
        private EasyCompletionComboBox _modelValues;
        private System.Windows.Forms.TableLayoutPanel _modelTable;
        private System.Windows.Forms.TableLayoutPanel _mainPanel;
        private System.Windows.Forms.Panel _vendorsPanel;
        private System.Windows.Forms.Panel _modelsPanel;
        private System.Windows.Forms.Panel _probePanel;
    }
}
