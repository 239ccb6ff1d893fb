namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog.Controls
{
    /// <summary>
    /// Domain control
    /// </summary>
    public partial class DomainControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private GroupBoxWithHeader _groupBox;
        private System.Windows.Forms.Label _labelDomainName;
        private System.Windows.Forms.Label _labelSerialNumber;
        private System.Windows.Forms.TextBox _boxSerialNumber;
        private System.Windows.Forms.TextBox _boxDomainName;
        private System.Windows.Forms.Label _keyExpired;
        private System.Windows.Forms.TableLayoutPanel _mainPanel;
        private System.Windows.Forms.TableLayoutPanel _domainPanel;
        private DRAREREX.Framework.UI.WinFormControls.TreeViewControl.MultiSelectionTreeView _treeView;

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
            this.components = new System.ComponentModel.Container();
            this._labelDomainName = new System.Windows.Forms.Label();
            this._labelSerialNumber = new System.Windows.Forms.Label();
            this._boxSerialNumber = new System.Windows.Forms.TextBox();
            this._boxDomainName = new System.Windows.Forms.TextBox();
            this._keyExpired = new System.Windows.Forms.Label();
            this._mainPanel = new DRAREREX.Framework.UI.WinFormControls.NonFlickerTableLayoutPanel(-1);
            this._domainPanel = new DRAREREX.Framework.UI.WinFormControls.NonFlickerTableLayoutPanel(-1);
            this._groupBox = new DRAREREX.Framework.UI.WinFormControls.GroupBoxWithHeader();
            this._treeView = new DRAREREX.Framework.UI.WinFormControls.TreeViewControl.MultiSelectionTreeView(this.components);
            this._mainPanel.SuspendLayout();
            this._domainPanel.SuspendLayout();
            this._groupBox.InnerPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _labelDomainName
            // 
            this._labelDomainName.Dock = System.Windows.Forms.DockStyle.Top;
            this._labelDomainName.Location = new System.Drawing.Point(3, 0);
            this._labelDomainName.Name = "_labelDomainName";
            this._labelDomainName.Size = new System.Drawing.Size(93, 20);
            this._labelDomainName.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelDomainName.TabIndex = 0;
            this._labelDomainName.Text = "[Domain name]";
            this._labelDomainName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _labelSerialNumber
            // 
            this._labelSerialNumber.Dock = System.Windows.Forms.DockStyle.Top;
            this._labelSerialNumber.Location = new System.Drawing.Point(201, 0);
            this._labelSerialNumber.Name = "_labelSerialNumber";
            this._labelSerialNumber.Size = new System.Drawing.Size(93, 20);
            this._labelSerialNumber.Dock = System.Windows.Forms.DockStyle.Fill;
            this._labelSerialNumber.TabIndex = 4;
            this._labelSerialNumber.Text = "[Serial number]";
            this._labelSerialNumber.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _boxSerialNumber
            // 
            this._boxSerialNumber.BackColor = this.BackColor;
            this._boxSerialNumber.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._boxSerialNumber.Dock = System.Windows.Forms.DockStyle.Fill;
            this._boxSerialNumber.Location = new System.Drawing.Point(297, 0);
            this._boxSerialNumber.Margin = new System.Windows.Forms.Padding(0);
            this._boxSerialNumber.Name = "_boxSerialNumber";
            this._boxSerialNumber.ReadOnly = true;
            this._boxSerialNumber.Size = new System.Drawing.Size(101, 20);
            this._boxSerialNumber.TabIndex = 4;
            // 
            // _boxDomainName
            // 
            this._boxDomainName.BackColor = this.BackColor;
            this._boxDomainName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._boxDomainName.Dock = System.Windows.Forms.DockStyle.Fill;
            this._boxDomainName.Location = new System.Drawing.Point(99, 0);
            this._boxDomainName.Margin = new System.Windows.Forms.Padding(0);
            this._boxDomainName.Name = "_boxDomainName";
            this._boxDomainName.Size = new System.Drawing.Size(99, 20);
            this._boxDomainName.TabIndex = 3;
            // 
            // _keyExpired
            // 
            this._keyExpired.Location = new System.Drawing.Point(407, 0);
            this._keyExpired.Name = "_keyExpired";
            this._keyExpired.Size = new System.Drawing.Size(400, 20);
            this._keyExpired.TabIndex = 1;
            this._keyExpired.Dock = System.Windows.Forms.DockStyle.Fill;
            this._keyExpired.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _mainPanel
            // 
            this._mainPanel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this._mainPanel.ColumnCount = 2;
            this._mainPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._mainPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this._mainPanel.Controls.Add(this._domainPanel, 0, 0);
            this._mainPanel.Controls.Add(this._keyExpired, 1, 0);
            this._mainPanel.Controls.Add(this._groupBox, 0, 1);
            this._mainPanel.Location = new System.Drawing.Point(0, 0);
            this._mainPanel.Margin = new System.Windows.Forms.Padding(0);
            this._mainPanel.Name = "_mainPanel";
            this._mainPanel.RowCount = 2;
            this._mainPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this._mainPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._mainPanel.Size = new System.Drawing.Size(808, 574);
            this._mainPanel.TabIndex = 0;
            // 
            // _domainPanel
            // 
            this._domainPanel.ColumnCount = 4;
            this._domainPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this._domainPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this._domainPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this._domainPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this._domainPanel.Controls.Add(this._labelDomainName, 0, 0);
            this._domainPanel.Controls.Add(this._boxDomainName, 1, 0);
            this._domainPanel.Controls.Add(this._labelSerialNumber, 2, 0);
            this._domainPanel.Controls.Add(this._boxSerialNumber, 3, 0);
            this._domainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._domainPanel.Location = new System.Drawing.Point(3, 3);
            this._domainPanel.Name = "_domainPanel";
            this._domainPanel.RowCount = 1;
            this._domainPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._domainPanel.Size = new System.Drawing.Size(398, 22);
            this._domainPanel.TabIndex = 0;
            // 
            // _groupBox
            // 
            this._groupBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this._groupBox.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // _groupBox.InnerPanel
            // 
            this._groupBox.InnerPanel.Controls.Add(this._treeView);
            this._groupBox.InnerPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._groupBox.InnerPanel.Location = new System.Drawing.Point(0, 0);
            this._groupBox.InnerPanel.Name = "InnerPanel";
            this._groupBox.InnerPanel.Size = new System.Drawing.Size(397, 544);
            this._groupBox.InnerPanel.TabIndex = 0;
            this._groupBox.Location = new System.Drawing.Point(0, 28);
            this._groupBox.Margin = new System.Windows.Forms.Padding(0, 0, 5, 0);
            this._groupBox.Name = "_groupBox";
            this._groupBox.Size = new System.Drawing.Size(399, 546);
            this._groupBox.TabIndex = 1;
            // 
            // _treeView
            // 
            this._treeView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._treeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._treeView.Location = new System.Drawing.Point(0, 0);
            this._treeView.MultiSelect = false;
            this._treeView.Name = "_treeView";
            this._treeView.Size = new System.Drawing.Size(397, 544);
            this._treeView.TabIndex = 2;
            // 
            // DomainControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._mainPanel);
            this.Name = "DomainControl";
            this.Size = new System.Drawing.Size(810, 600);
            this._mainPanel.ResumeLayout(false);
            this._domainPanel.ResumeLayout(false);
            this._domainPanel.PerformLayout();
            this._groupBox.InnerPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
