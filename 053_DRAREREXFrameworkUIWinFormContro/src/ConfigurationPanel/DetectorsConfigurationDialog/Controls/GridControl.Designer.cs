namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DetectorsConfigurationDialog.Controls
{
    partial class GridControl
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
            components = new System.ComponentModel.Container();
            this.PropertiesGroupBox = new DRAREREX.Framework.UI.WinFormControls.GroupBoxWithHeader();
            this.StreamSettingsCheckBox = new DRAREREX.Framework.UI.WinFormControls.CustomCheckBox();
            this._configurationStatusPanel = new DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.ArchiveConfigurationDialog.ValidationSummaryPanel();
            this._propertiesPanel = new System.Windows.Forms.TableLayoutPanel();
            this._propertiesPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // StreamSettingsCheckBox
            // 
            this.StreamSettingsCheckBox.Name = "StreamSettingsCheckBox";
            this.StreamSettingsCheckBox.Text = DRAREREX.Framework.UI.LocalizableResources.StringResources.DeviceConfiguration_StreamSettings;
            this.StreamSettingsCheckBox.Location = new System.Drawing.Point(0, 0);
            this.StreamSettingsCheckBox.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.StreamSettingsCheckBox.Visible = false;
            // 
            // PropertiesGroupBox
            // 
            this.PropertiesGroupBox.HeaderText = "";
            this.PropertiesGroupBox.Location = new System.Drawing.Point(3, 25);
            this.PropertiesGroupBox.Margin = new System.Windows.Forms.Padding(0);
            this.PropertiesGroupBox.Name = "PropertiesGroupBox";
            this.PropertiesGroupBox.Size = new System.Drawing.Size(489, 600);
            this.PropertiesGroupBox.TabIndex = 0;
            // 
            // _propertyGridContainer
            // 
            _propertyGridContainer.Visible = true;
            _propertyGridContainer.Grid.ToolbarVisible = false;
            _propertyGridContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            _propertyGridContainer.Margin = new System.Windows.Forms.Padding(0);
            // 
            // _propertiesPanel
            // 
            this._propertiesPanel.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._propertiesPanel.Controls.Add(StreamSettingsCheckBox, 0, 0);
            this._propertiesPanel.Controls.Add(_propertyGridContainer, 0, 1);
            this._propertiesPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._propertiesPanel.Margin = new System.Windows.Forms.Padding(0);
            this._propertiesPanel.Padding = new System.Windows.Forms.Padding(0);
            this._propertiesPanel.Name = "_propertiesPanel";
            this._propertiesPanel.TabIndex = 1;
            this._propertiesPanel.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.None;
            this._propertiesPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this._propertiesPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100f));
            // 
            // _configurationStatusPanel
            // 
            this._configurationStatusPanel.Size = System.Drawing.Size.Empty;
            this._configurationStatusPanel.Margin = System.Windows.Forms.Padding.Empty;
            this._configurationStatusPanel.AutoSize = true;
            this._configurationStatusPanel.Padding = System.Windows.Forms.Padding.Empty;
            this._configurationStatusPanel.Visible = false;
            this._configurationStatusPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            // 
            // GridControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.PropertiesGroupBox);
            this.Controls.Add(this._configurationStatusPanel);
            this.Name = "GridControl";
            this.Size = new System.Drawing.Size(1059, 829);
            this.Padding = new System.Windows.Forms.Padding(0);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.ResumeLayout(false);
            this._propertiesPanel.ResumeLayout(false);
        }

        #endregion

        protected DRAREREX.Framework.UI.WinFormControls.GroupBoxWithHeader PropertiesGroupBox;
        private DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.PropertyGridContainer _propertyGridContainer;
        private System.Windows.Forms.TableLayoutPanel _propertiesPanel;
        private DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.ArchiveConfigurationDialog.ValidationSummaryPanel _configurationStatusPanel;
    }
}
