using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.OEM;
using DRAREREX.Framework.UI.WinFormControls.TextBox;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog.DiscoveredIpDeviceControlls
{
    public partial class LoginPassword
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
            this._loginTitle = new System.Windows.Forms.Label();
            this._loginValue = new SmartTextBox();
            this._passwordTitle = new System.Windows.Forms.Label();
            this._passwordValue = new SmartTextBox();
            this._mainPanel = new NonFlickerTableLayoutPanel();
            this._mainPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _loginTitle
            // 
            this._loginTitle.Dock = System.Windows.Forms.DockStyle.Fill;
            this._loginTitle.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this._loginTitle.Font = FontFactory.MakeShortSpaceFont(7.01F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 1);
            this._loginTitle.Margin = new System.Windows.Forms.Padding(0);
            this._loginTitle.Padding = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this._loginTitle.Name = "_loginTitle";
            this._loginTitle.TabIndex = 0;
            this._loginTitle.Text = "Login";
            // 
            // _loginValue
            // 
            this._loginValue.Dock = System.Windows.Forms.DockStyle.Fill;
            this._loginValue.Margin = new System.Windows.Forms.Padding(3,3,3,0);
            this._loginValue.BackColor = System.Drawing.Color.White;
            this._loginValue.AutoFont = FontFactory.MakeShortSpaceFont(7.01F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, 1);
            this._loginValue.NormalFont = FontFactory.MakeShortSpaceFont(7.01F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 1);
            this._loginValue.ForeColor = System.Drawing.Color.DimGray;
            this._loginValue.Name = "_loginValue";
            this._loginValue.TabIndex = 1;
            // 
            // _passwordTitle
            // 
            this._passwordTitle.Dock = System.Windows.Forms.DockStyle.Fill;
            this._passwordTitle.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this._passwordTitle.Margin = new System.Windows.Forms.Padding(0);
            this._passwordTitle.Padding = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this._passwordTitle.Font = FontFactory.MakeShortSpaceFont(7.01F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 1);
            this._passwordTitle.Name = "_passwordTitle";
            this._passwordTitle.TabIndex = 2;
            this._passwordTitle.Text = "Password";
            // 
            // _passwordValue
            // 
            this._passwordValue.Dock = System.Windows.Forms.DockStyle.Fill;
            this._passwordValue.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this._passwordValue.BackColor = System.Drawing.Color.White;
            this._passwordValue.NormalFont = FontFactory.MakeShortSpaceFont(7.01F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 1);
            this._passwordValue.AutoFont = FontFactory.MakeShortSpaceFont(7.01F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, 1);
            this._passwordValue.ForeColor = System.Drawing.Color.DimGray;
            this._passwordValue.Name = "_passwordValue";
            this._passwordValue.TabIndex = 3;
            this._passwordValue.IsPasswordMode = true;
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
            this._mainPanel.Controls.Add(_loginTitle, 0, 0);
            this._mainPanel.Controls.Add(_loginValue, 0, 1);
            this._mainPanel.Controls.Add(_passwordTitle, 0, 2);
            this._mainPanel.Controls.Add(_passwordValue, 0, 3);
            // 
            // LoginPassword
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._mainPanel);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "LoginPassword";
            this.Size = new System.Drawing.Size(136, 92);
            this._mainPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        private System.Windows.Forms.Label _loginTitle;
        private SmartTextBox _loginValue;
        private System.Windows.Forms.Label _passwordTitle;
        private SmartTextBox _passwordValue;
        private NonFlickerTableLayoutPanel _mainPanel;

    }
}
