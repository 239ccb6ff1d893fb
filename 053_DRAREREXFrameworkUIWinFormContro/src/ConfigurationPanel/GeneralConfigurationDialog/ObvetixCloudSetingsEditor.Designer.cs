using DRAREREX.Framework.UI.WinFormControls;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog
{
    partial class ObvetixCloudSetingsEditor
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel _substratePanel;
        private System.Windows.Forms.TableLayoutPanel _layoutsLayoutPanel;
        private HeaderLabel3D _captionLabel;
        private DRAREREX.Framework.UI.WinFormControls.Button.ThemeableButton _buttonAddToCloud;
        private System.Windows.Forms.Panel _statusPanel;
        private System.Windows.Forms.ProgressBar _progressBar;
        private Label3D _domainStatusLabel;
        private Label3D _domainControlLabel;
        private Label3D _tokenLabel;
        private System.Windows.Forms.TextBox _tokenTextBox;
        private Label3D _labelCloudUrl;
        private Label3D _proxyEndpointLabel;
        private System.Windows.Forms.TextBox _proxyEndpointTextBox;
        private Label3D _proxyLoginLabel;
        private System.Windows.Forms.TextBox _proxyLoginTextBox;
        private Label3D _proxyPasswordLabel;
        private System.Windows.Forms.TextBox _proxyPasswordTextBox;
        private Label3D _proxyTypeLabel;
        private System.Windows.Forms.ComboBox _proxyTypeComboBox;
        private System.Windows.Forms.TextBox _cloudUrl;
        private System.Windows.Forms.Label _statusLabel;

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
            _substratePanel = new System.Windows.Forms.Panel();
            _layoutsLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            _domainControlLabel = new Label3D(components);
            _tokenLabel = new Label3D(components);
            _tokenTextBox = new System.Windows.Forms.TextBox();
            _proxyEndpointLabel = new Label3D(components);
            _proxyEndpointTextBox = new System.Windows.Forms.TextBox();
            _proxyLoginLabel = new Label3D(components);
            _proxyLoginTextBox = new System.Windows.Forms.TextBox();
            _proxyPasswordLabel = new Label3D(components);
            _proxyPasswordTextBox = new System.Windows.Forms.TextBox();
            _proxyTypeLabel = new Label3D(components);
            _proxyTypeComboBox = new System.Windows.Forms.ComboBox();
            _statusPanel = new System.Windows.Forms.Panel();
            _progressBar = new System.Windows.Forms.ProgressBar();
            _domainStatusLabel = new Label3D(components);
            _buttonAddToCloud = new DRAREREX.Framework.UI.WinFormControls.Button.ThemeableButton();
            _captionLabel = new HeaderLabel3D(components);
            _labelCloudUrl = new Label3D(components);
            _cloudUrl = new System.Windows.Forms.TextBox();
            _statusLabel = new System.Windows.Forms.Label();
            _substratePanel.SuspendLayout();
            _layoutsLayoutPanel.SuspendLayout();
            _statusPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // _substratePanel
            // 
            _substratePanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            _substratePanel.Controls.Add(_layoutsLayoutPanel);
            _substratePanel.Controls.Add(_captionLabel);
            _substratePanel.Dock = System.Windows.Forms.DockStyle.Top;
            _substratePanel.Name = nameof(_substratePanel);
            _substratePanel.Height = 230;
            _substratePanel.AutoSize = true;
            _substratePanel.TabIndex = 22;
            // 
            // _layoutsLayoutPanel
            //
            _layoutsLayoutPanel.BackColor = System.Drawing.Color.Transparent; 
            _layoutsLayoutPanel.CellBorderStyle = System.Windows.Forms.TableLayoutPanelCellBorderStyle.Single;
            _layoutsLayoutPanel.ColumnCount = 2;
            _layoutsLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
            _layoutsLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 70F));
            _layoutsLayoutPanel.Controls.Add(_statusPanel, 1, 0);
            _layoutsLayoutPanel.Controls.Add(_domainStatusLabel, 0, 0);
            _layoutsLayoutPanel.Controls.Add(_tokenLabel, 0, 1);
            _layoutsLayoutPanel.Controls.Add(_tokenTextBox, 1, 1);
            _layoutsLayoutPanel.Controls.Add(_domainControlLabel, 0, 2);
            _layoutsLayoutPanel.Controls.Add(_buttonAddToCloud, 1, 2);
            _layoutsLayoutPanel.Controls.Add(_labelCloudUrl, 0, 3);
            _layoutsLayoutPanel.Controls.Add(_cloudUrl, 1, 3);
            _layoutsLayoutPanel.Controls.Add(_proxyTypeLabel, 0, 4);
            _layoutsLayoutPanel.Controls.Add(_proxyTypeComboBox, 1, 4);
            _layoutsLayoutPanel.Controls.Add(_proxyEndpointLabel, 0, 5);
            _layoutsLayoutPanel.Controls.Add(_proxyEndpointTextBox, 1, 5);
            _layoutsLayoutPanel.Controls.Add(_proxyLoginLabel, 0, 6);
            _layoutsLayoutPanel.Controls.Add(_proxyLoginTextBox, 1, 6);
            _layoutsLayoutPanel.Controls.Add(_proxyPasswordLabel, 0, 7);
            _layoutsLayoutPanel.Controls.Add(_proxyPasswordTextBox, 1, 7);
            _layoutsLayoutPanel.Dock = System.Windows.Forms.DockStyle.Top;
            _layoutsLayoutPanel.Location = new System.Drawing.Point(0, 22);
            _layoutsLayoutPanel.Name = nameof(_layoutsLayoutPanel);
            _layoutsLayoutPanel.RowCount = 8;
            _layoutsLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 70F));
            _layoutsLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            _layoutsLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            _layoutsLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 29F));
            _layoutsLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            _layoutsLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            _layoutsLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            _layoutsLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            _layoutsLayoutPanel.AutoSize = true;
            _layoutsLayoutPanel.TabIndex = 15;
            // 
            // _tokenLabel
            // 
            _tokenLabel.AutoSize = true;
            _tokenLabel.ColorFrom = System.Drawing.SystemColors.Window;
            _tokenLabel.ColorTo = System.Drawing.SystemColors.ControlDark;
            _tokenLabel.Dock = System.Windows.Forms.DockStyle.Right;
            _tokenLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal;
            _tokenLabel.Margin = new System.Windows.Forms.Padding(3);
            _tokenLabel.Name = "_tokenLabel";
            _tokenLabel.TabIndex = 10;
            _tokenLabel.Text = "Token";
            _tokenLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _tokenTextBox
            // 
            _tokenTextBox.Dock = System.Windows.Forms.DockStyle.Top;
            _tokenTextBox.Name = nameof(_tokenTextBox);
            _tokenTextBox.TabIndex = 100;
            _tokenTextBox.TextChanged += new System.EventHandler(tokenTextBox_TextChanged);
            //
            // _proxyTypeLabel
            //
            _proxyTypeLabel.AutoSize = true;
            _proxyTypeLabel.ColorFrom = System.Drawing.SystemColors.Window;
            _proxyTypeLabel.ColorTo = System.Drawing.SystemColors.ControlDark;
            _proxyTypeLabel.Dock = System.Windows.Forms.DockStyle.Right;
            _proxyTypeLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal;
            _proxyTypeLabel.Margin = new System.Windows.Forms.Padding(3);
            _proxyTypeLabel.Name = "_proxyTypeLabel";
            _proxyTypeLabel.TabIndex = 10;
            _proxyTypeLabel.Text = "Proxy Type";
            _proxyTypeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // _proxyTypeComboBox
            //
            _proxyTypeComboBox.Name = nameof(_proxyTypeComboBox);
            _proxyTypeComboBox.Dock = System.Windows.Forms.DockStyle.Top;
            _proxyTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            _proxyTypeComboBox.TabIndex = 400;
            _proxyTypeComboBox.SelectedIndexChanged += new System.EventHandler(proxyComboBox_SelectedChanged);
            //
            // _proxyEndpointLabel
            //
            _proxyEndpointLabel.AutoSize = true;
            _proxyEndpointLabel.ColorFrom = System.Drawing.SystemColors.Window;
            _proxyEndpointLabel.ColorTo = System.Drawing.SystemColors.ControlDark;
            _proxyEndpointLabel.Dock = System.Windows.Forms.DockStyle.Right;
            _proxyEndpointLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal;
            _proxyEndpointLabel.Margin = new System.Windows.Forms.Padding(3);
            _proxyEndpointLabel.Name = "_proxyEndpointLabel";
            _proxyEndpointLabel.TabIndex = 10;
            _proxyEndpointLabel.Text = "Proxy Endpoint";
            _proxyEndpointLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // _proxyEndpointTextBox
            //
            _proxyEndpointTextBox.Dock = System.Windows.Forms.DockStyle.Top;
            _proxyEndpointTextBox.Name = nameof(_proxyEndpointTextBox);
            _proxyEndpointTextBox.TabIndex = 500;
            _proxyEndpointTextBox.Visible = false;
            _proxyEndpointTextBox.TextChanged += new System.EventHandler(tokenTextBox_TextChanged);
            //
            // _proxyLoginLabel
            //
            _proxyLoginLabel.AutoSize = true;
            _proxyLoginLabel.ColorFrom = System.Drawing.SystemColors.Window;
            _proxyLoginLabel.ColorTo = System.Drawing.SystemColors.ControlDark;
            _proxyLoginLabel.Dock = System.Windows.Forms.DockStyle.Right;
            _proxyLoginLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal;
            _proxyLoginLabel.Margin = new System.Windows.Forms.Padding(3);
            _proxyLoginLabel.Name = "_proxyLoginLabel";
            _proxyLoginLabel.TabIndex = 10;
            _proxyLoginLabel.Text = "Proxy Login";
            _proxyLoginLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // _proxyLoginTextBox
            //
            _proxyLoginTextBox.Dock = System.Windows.Forms.DockStyle.Top;
            _proxyLoginTextBox.Name = nameof(_proxyLoginTextBox);
            _proxyLoginTextBox.TabIndex = 600;
            _proxyLoginTextBox.Visible = false;
            _proxyLoginTextBox.TextChanged += new System.EventHandler(tokenTextBox_TextChanged);
            //
            // _proxyPasswordLabel
            //
            _proxyPasswordLabel.AutoSize = true;
            _proxyPasswordLabel.ColorFrom = System.Drawing.SystemColors.Window;
            _proxyPasswordLabel.ColorTo = System.Drawing.SystemColors.ControlDark;
            _proxyPasswordLabel.Dock = System.Windows.Forms.DockStyle.Right;
            _proxyPasswordLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal;
            _proxyPasswordLabel.Margin = new System.Windows.Forms.Padding(3);
            _proxyPasswordLabel.Name = "_proxyPasswordLabel";
            _proxyPasswordLabel.TabIndex = 10;
            _proxyPasswordLabel.Text = "Proxy Password";
            _proxyPasswordLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            // _proxyPasswordTextBox
            //
            _proxyPasswordTextBox.Dock = System.Windows.Forms.DockStyle.Top;
            _proxyPasswordTextBox.Name = nameof(_tokenTextBox);
            _proxyPasswordTextBox.TabIndex = 7;
            _proxyPasswordTextBox.Visible = false;
            _proxyPasswordTextBox.UseSystemPasswordChar = true;
            _proxyPasswordTextBox.TextChanged += new System.EventHandler(tokenTextBox_TextChanged);
            // 
            // _domainControlLabel
            // 
            _domainControlLabel.AutoSize = true;
            _domainControlLabel.ColorFrom = System.Drawing.SystemColors.Window;
            _domainControlLabel.ColorTo = System.Drawing.SystemColors.ControlDark;
            _domainControlLabel.Dock = System.Windows.Forms.DockStyle.Right;
            _domainControlLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal;
            _domainControlLabel.Margin = new System.Windows.Forms.Padding(3);
            _domainControlLabel.Name = "_domainControlLabel";
            _domainControlLabel.TabIndex = 10;
            _domainControlLabel.Text = "Domain control";
            _domainControlLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            //_labelCloudUrl
            //
            _labelCloudUrl.AutoSize = true;
            _labelCloudUrl.ColorFrom = System.Drawing.SystemColors.Window;
            _labelCloudUrl.ColorTo = System.Drawing.SystemColors.ControlDark;
            _labelCloudUrl.Dock = System.Windows.Forms.DockStyle.Right;
            _labelCloudUrl.Gradient = System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal;
            _labelCloudUrl.Margin = new System.Windows.Forms.Padding(3);
            _labelCloudUrl.Name = nameof(_labelCloudUrl);
            _labelCloudUrl.Text = "Cloud url";
            _labelCloudUrl.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            //
            //_cloudUrl
            //
            _cloudUrl.Dock = System.Windows.Forms.DockStyle.Top;
            _cloudUrl.Name = nameof(_cloudUrl);
            _cloudUrl.TabIndex = 300;
            // 
            // _statusPanel
            // 
            _statusPanel.Controls.Add(_progressBar);
            _statusPanel.Controls.Add(_statusLabel);
            _statusPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            _statusPanel.Name = "_statusPanel";
            _statusPanel.TabIndex = 23;
            //
            //_statusLabel
            //
            _statusLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            _statusLabel.Margin = new System.Windows.Forms.Padding(0);
            _statusLabel.Name = nameof(_statusLabel);
            _statusLabel.Height = 16;
            _statusLabel.TabIndex = 22;
            _statusLabel.Text = "Connected";
            _statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            //
            //_progressBar
            //
            _progressBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            _progressBar.Name = nameof(_progressBar);
            _progressBar.Height = 7;
            _progressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            _progressBar.TabIndex = 23;
            _progressBar.Visible = false;
            // 
            // _domainStatusLabel
            // 
            _domainStatusLabel.AutoSize = true;
            _domainStatusLabel.ColorFrom = System.Drawing.SystemColors.Window;
            _domainStatusLabel.ColorTo = System.Drawing.SystemColors.ControlDark;
            _domainStatusLabel.Dock = System.Windows.Forms.DockStyle.Right;
            _domainStatusLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal;
            _domainStatusLabel.Margin = new System.Windows.Forms.Padding(3);
            _domainStatusLabel.Name = "_domainStatusLabel";
            _domainStatusLabel.TabIndex = 12;
            _domainStatusLabel.Text = "Domain status";
            _domainStatusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // _buttonAddToCloud
            // 
            _buttonAddToCloud.Dock = System.Windows.Forms.DockStyle.Fill;
            _buttonAddToCloud.Margin = new System.Windows.Forms.Padding(1);
            _buttonAddToCloud.Name = "_buttonAddToCloud";
            _buttonAddToCloud.TabIndex = 200;
            _buttonAddToCloud.Text = "Connect domain";
            _buttonAddToCloud.UseVisualStyleBackColor = true;
            _buttonAddToCloud.Click += new System.EventHandler(_buttonAddToCloud_Click);
            // 
            // _captionLabel
            // 
            _captionLabel.Dock = System.Windows.Forms.DockStyle.Top;
            _captionLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal;
            _captionLabel.Margin = new System.Windows.Forms.Padding(0);
            _captionLabel.Name = "_captionLabel";
            _captionLabel.ShowGradient = true;
            _captionLabel.Height = 22;
            _captionLabel.TabIndex = 15;
            _captionLabel.Text = "Connecting to Obvetix Cloud";
            _captionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ObvetixCloudSetingsEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(_substratePanel);
            this.Name = "ObvetixCloudSetingsEditor";
            this.Height = 339;
            _substratePanel.ResumeLayout(false);
            _layoutsLayoutPanel.ResumeLayout(false);
            _statusPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
