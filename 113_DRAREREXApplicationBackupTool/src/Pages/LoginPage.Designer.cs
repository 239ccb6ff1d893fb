namespace DRAREREX.Application.BackupTool.Pages
{
    partial class LoginPage
    {
        private System.ComponentModel.IContainer components = null;
        private DRAREREX.Framework.UI.WinFormControls.CustomAutoCompleteComboBox.EasyCompletionComboBox _hosts;
        private DRAREREX.Framework.UI.WinFormControls.CustomAutoCompleteComboBox.EasyCompletionComboBox _comboClusterNodes;
        private DRAREREX.Framework.UI.WinFormControls.Button.ThemeableButton _buttonDiscoveryCluster;
        private DRAREREX.Framework.UI.WinFormControls.AnimatedImage.AnimatedImageBox _animatedWaitImage;
        private System.Windows.Forms.TextBox _login;
        private DRAREREX.Framework.UI.WinFormControls.TextBox.SmartTextBox _password;
        private DRAREREX.Framework.UI.WinFormControls.HeaderLabel3D _hostLabel;
        private DRAREREX.Framework.UI.WinFormControls.HeaderLabel3D _loginLabel;
        private DRAREREX.Framework.UI.WinFormControls.HeaderLabel3D _passwordLabel;

        /// <summary> 
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором компонентов

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._hosts = new DRAREREX.Framework.UI.WinFormControls.CustomAutoCompleteComboBox.EasyCompletionComboBox();
            this._buttonDiscoveryCluster = new DRAREREX.Framework.UI.WinFormControls.Button.ThemeableButton();
            this._comboClusterNodes = new DRAREREX.Framework.UI.WinFormControls.CustomAutoCompleteComboBox.EasyCompletionComboBox();
            this._login = new System.Windows.Forms.TextBox();
            this._password = new DRAREREX.Framework.UI.WinFormControls.TextBox.SmartTextBox();
            this._hostLabel = new DRAREREX.Framework.UI.WinFormControls.HeaderLabel3D(this.components);
            this._loginLabel = new DRAREREX.Framework.UI.WinFormControls.HeaderLabel3D(this.components);
            this._passwordLabel = new DRAREREX.Framework.UI.WinFormControls.HeaderLabel3D(this.components);
            this._animatedWaitImage = new DRAREREX.Framework.UI.WinFormControls.AnimatedImage.AnimatedImageBox();
            this.SuspendLayout();
            // 
            // _hosts
            // 
            this._hosts.FormattingEnabled = true;
            this._hosts.Location = new System.Drawing.Point(232, 50);
            this._hosts.Name = "_hosts";
            this._hosts.Size = new System.Drawing.Size(239, 24);
            this._hosts.TabIndex = 0;
            // 
            // _buttonDiscoveryCluster
            // 
            this._buttonDiscoveryCluster.Location = new System.Drawing.Point(475, 49);
            this._buttonDiscoveryCluster.Name = "_buttonDiscoveryCluster";
            this._buttonDiscoveryCluster.Size = new System.Drawing.Size(35, 23);
            this._buttonDiscoveryCluster.TabIndex = 5;
            this._buttonDiscoveryCluster.Text = ">>";
            this._buttonDiscoveryCluster.UseVisualStyleBackColor = true;
            this._buttonDiscoveryCluster.Visible = false;
            // 
            // _comboClusterNodes
            // 
            this._comboClusterNodes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._comboClusterNodes.FormattingEnabled = true;
            this._comboClusterNodes.Location = new System.Drawing.Point(514, 50);
            this._comboClusterNodes.Name = "_comboClusterNodes";
            this._comboClusterNodes.Size = new System.Drawing.Size(100, 24);
            this._comboClusterNodes.TabIndex = 4;
            this._comboClusterNodes.Visible = false;
            // 
            // _login
            // 
            this._login.Location = new System.Drawing.Point(232, 93);
            this._login.Name = "_login";
            this._login.Size = new System.Drawing.Size(239, 22);
            this._login.TabIndex = 1;
            // 
            // _password
            // 
            this._password.Location = new System.Drawing.Point(232, 136);
            this._password.Name = "_password";
            this._password.ShowLettersButtonVisible = true;
            this._password.Size = new System.Drawing.Size(239, 22);
            this._password.TabIndex = 2;
            this._password.IsPasswordMode = true;
            // 
            // _hostLabel
            // 
            this._hostLabel.ColorFrom = System.Drawing.SystemColors.Control;
            this._hostLabel.ColorTo = System.Drawing.SystemColors.ControlDark;
            this._hostLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this._hostLabel.Location = new System.Drawing.Point(44, 48);
            this._hostLabel.ManualColoring = false;
            this._hostLabel.MirrorText = false;
            this._hostLabel.Name = "_hostLabel";
            this._hostLabel.SingleLineText = false;
            this._hostLabel.Size = new System.Drawing.Size(180, 23);
            this._hostLabel.TabIndex = 3;
            this._hostLabel.Text = "Host";
            this._hostLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._hostLabel.VerticalText = false;
            // 
            // _loginLabel
            // 
            this._loginLabel.ColorFrom = System.Drawing.SystemColors.Control;
            this._loginLabel.ColorTo = System.Drawing.SystemColors.ControlDark;
            this._loginLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this._loginLabel.Location = new System.Drawing.Point(44, 92);
            this._loginLabel.ManualColoring = false;
            this._loginLabel.MirrorText = false;
            this._loginLabel.Name = "_loginLabel";
            this._loginLabel.SingleLineText = false;
            this._loginLabel.Size = new System.Drawing.Size(180, 21);
            this._loginLabel.TabIndex = 4;
            this._loginLabel.Text = "Login";
            this._loginLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._loginLabel.VerticalText = false;
            // 
            // _passwordLabel
            // 
            this._passwordLabel.ColorFrom = System.Drawing.SystemColors.Control;
            this._passwordLabel.ColorTo = System.Drawing.SystemColors.ControlDark;
            this._passwordLabel.Gradient = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this._passwordLabel.Location = new System.Drawing.Point(44, 135);
            this._passwordLabel.ManualColoring = false;
            this._passwordLabel.MirrorText = false;
            this._passwordLabel.Name = "_passwordLabel";
            this._passwordLabel.SingleLineText = false;
            this._passwordLabel.Size = new System.Drawing.Size(180, 20);
            this._passwordLabel.TabIndex = 5;
            this._passwordLabel.Text = "Password";
            this._passwordLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this._passwordLabel.VerticalText = false;
            // 
            // _animatedWaitImage
            // 
            this._animatedWaitImage.BackColor = System.Drawing.Color.Transparent;
            this._animatedWaitImage.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this._animatedWaitImage.FolderName = null;
            this._animatedWaitImage.Location = new System.Drawing.Point(514, 46);
            this._animatedWaitImage.Margin = new System.Windows.Forms.Padding(1);
            this._animatedWaitImage.Name = "_animatedWaitImage";
            this._animatedWaitImage.Size = new System.Drawing.Size(50, 50);
            this._animatedWaitImage.Stop = false;
            this._animatedWaitImage.TabIndex = 6;
            this._animatedWaitImage.Visible = false;
            // 
            // LoginPage
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.Controls.Add(this._passwordLabel);
            this.Controls.Add(this._loginLabel);
            this.Controls.Add(this._hostLabel);
            this.Controls.Add(this._password);
            this.Controls.Add(this._login);
            this.Controls.Add(this._hosts);
            this.Controls.Add(this._comboClusterNodes);
            this.Controls.Add(this._buttonDiscoveryCluster);
            this.Controls.Add(this._animatedWaitImage);
            this.Name = "LoginPage";
            this.Size = new System.Drawing.Size(623, 213);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
