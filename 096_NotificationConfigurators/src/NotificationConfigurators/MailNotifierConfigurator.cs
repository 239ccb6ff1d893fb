/*
 * Provides the e-mail notifier settings panel, which moves an EMailModuleConfig into its controls
 * and back. ConfigToWindow loads the sending mode, SMTP host, port, login, password, SSL flag,
 * certificate path, sender and recipients, and WindowToConfig builds a new config from the current
 * control values. The handlers keep the controls' enabled state in step with the choices: the
 * certificate path and Browse button follow the SSL box, and the SMTP group and sender box are
 * enabled only while Cloud is unchecked. Every edit calls RaiseConfigChanged(true).
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ConfiguratorInterface;

namespace NotificationConfigurators
{
    using System.ComponentModel;

    public class MailNotifierConfigurator : BasicBSConfigurator<EMailModuleConfig>
    {
        private string uid;
        private IContainer components;
        private System.Windows.Forms.TabPage TabPage;
        private System.Windows.Forms.GroupBox RequisitesGroupBox;
        private System.Windows.Forms.TextBox Recipients;
        private System.Windows.Forms.Label RecipientsLabel;
        private System.Windows.Forms.TabControl TabControl;
        private System.Windows.Forms.TextBox Sender;
        private System.Windows.Forms.Label SenderLabel;
        private System.Windows.Forms.GroupBox SmtpGroupBox;
        private System.Windows.Forms.TextBox Password;
        private System.Windows.Forms.Label PasswordLabel;
        private System.Windows.Forms.TextBox Login;
        private System.Windows.Forms.Label LoginLabel;
        private System.Windows.Forms.TextBox Host;
        private System.Windows.Forms.Label HostLabel;
        private System.Windows.Forms.CheckBox SSL;
        private System.Windows.Forms.Label PromptLabel;
        private System.Windows.Forms.Button BrowseButton;
        private System.Windows.Forms.TextBox SertificatePath;
        private System.Windows.Forms.NumericUpDown Port;
        private System.Windows.Forms.Label PortLabel;
        private System.Windows.Forms.GroupBox ModeGroupBox;
        private System.Windows.Forms.RadioButton Smtp;
        private System.Windows.Forms.RadioButton Cloud;


        public MailNotifierConfigurator(IManager manager, string uid) : base(manager)
        {
            this.uid = uid;
            InitializeComponent();
        }


        private void OnChanged(object sender, EventArgs e)
        {
            RaiseConfigChanged(true);
        }

        protected override void ConfigToWindow(EMailModuleConfig configuration)
        {
            // Mode 1 selects Cloud and Mode 0 selects Smtp; any other value leaves both buttons
            // unchecked. Setting Checked to a new value fires SendingModeChanged, which updates
            // the SMTP group.
            if (configuration.Mode == 1)
                Cloud.Checked = true;
            else
                Cloud.Checked = false;

            if (configuration.Mode == 0)
                Smtp.Checked = true;
            else
                Smtp.Checked = false;

            Host.Text = configuration.Host;
            // The control accepts 0 to 65535, which is the same range as the ushort cast in
            // WindowToConfig.
            Port.Value = configuration.Port;
            Login.Text = configuration.Login;
            Password.Text = configuration.Password;
            // Any nonzero Ssl counts as on, while WindowToConfig writes back only 0 or 1.
            if (configuration.Ssl == 0)
                SSL.Checked = false;
            else
                SSL.Checked = true;
            SertificatePath.Text = configuration.Sertificate;
            // The enabled state is set here explicitly because SSL_CheckedChanged runs only when
            // Checked actually changes. Loading a value equal to the current state would otherwise
            // skip it.
            if (SSL.Checked) {
                SertificatePath.Enabled = true;
                BrowseButton.Enabled = true;
            }
            else {
                SertificatePath.Enabled = false;
                BrowseButton.Enabled = false;
            }
            Sender.Text = configuration.Sender;
            Recipients.Text = configuration.Recipients;
        }

        protected override EMailModuleConfig WindowToConfig(IList<string> dependencies, IList<OfferBase> offers,
                                                            Dictionary<string, int> licensedFeatures)
        {
            var config = new EMailModuleConfig();
            config.FillOffers(offers, dependencies, string.Empty);
            // Anything other than Cloud is saved as Mode 0, so a loaded mode outside 0 and 1 comes
            // back as 0.
            if (!Cloud.Checked)
                config.Mode = 0;
            else
                config.Mode = 1;
            config.Host = Host.Text;
            // The cast keeps the exact value because the control shows no decimal places and its
            // range stays within 0 to 65535.
            config.Port = (ushort) Port.Value;
            config.Login = Login.Text;
            config.Password = Password.Text;
            if (!SSL.Checked)
                config.Ssl = 0;
            else
                config.Ssl = 1;
            config.Sertificate = SertificatePath.Text;
            config.Sender = Sender.Text;
            // Semicolons become commas, so "a;b" is saved as "a,b".
            config.Recipients = Recipients.Text.Replace(";", ",");

            return config;
        }

        /// <summary>
        /// Follows the same enable rule as ConfigToWindow, then reports the change.
        /// </summary>
        private void SSL_CheckedChanged(object sender, EventArgs e)
        {
            if (SSL.Checked)
            {
                SertificatePath.Enabled = true;
                BrowseButton.Enabled = true;
            }
            else
            {
                SertificatePath.Enabled = false;
                BrowseButton.Enabled = false;
            }

            RaiseConfigChanged(true);
        }

        private void BrowseButton_Click(object sender, EventArgs e)
        {
            OpenFileDialog sertificatePath = new OpenFileDialog();
            sertificatePath.Title = "Select a sertificate";
            // The path changes only when the user confirms with OK; cancelling leaves the text as
            // it was and raises nothing.
            if (sertificatePath.ShowDialog() == DialogResult.OK)
            {
                SertificatePath.Text = sertificatePath.FileName;
                RaiseConfigChanged(true);
            }
        }

        /// <summary>
        /// This handler is wired to both radio buttons, so a mode switch runs it twice: once for
        /// the button that loses its check and once for the one that gains it. Cloud.Checked reads
        /// the same on both runs, so both runs set the same enabled state.
        /// </summary>
        private void SendingModeChanged(object sender, EventArgs e) {
            if (Cloud.Checked) {
                SmtpGroupBox.Enabled = false;
                Sender.Enabled = false;
            }
            else {
                SmtpGroupBox.Enabled = true;
                Sender.Enabled = true;
            }
            RaiseConfigChanged(true);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);  
        }

        private void InitializeComponent()
        {
            this.TabPage = new System.Windows.Forms.TabPage();
            this.ModeGroupBox = new System.Windows.Forms.GroupBox();
            this.Smtp = new System.Windows.Forms.RadioButton();
            this.Cloud = new System.Windows.Forms.RadioButton();
            this.SmtpGroupBox = new System.Windows.Forms.GroupBox();
            this.Port = new System.Windows.Forms.NumericUpDown();
            this.PortLabel = new System.Windows.Forms.Label();
            this.PromptLabel = new System.Windows.Forms.Label();
            this.BrowseButton = new System.Windows.Forms.Button();
            this.SertificatePath = new System.Windows.Forms.TextBox();
            this.SSL = new System.Windows.Forms.CheckBox();
            this.Host = new System.Windows.Forms.TextBox();
            this.HostLabel = new System.Windows.Forms.Label();
            this.Password = new System.Windows.Forms.TextBox();
            this.PasswordLabel = new System.Windows.Forms.Label();
            this.Login = new System.Windows.Forms.TextBox();
            this.LoginLabel = new System.Windows.Forms.Label();
            this.RequisitesGroupBox = new System.Windows.Forms.GroupBox();
            this.Sender = new System.Windows.Forms.TextBox();
            this.SenderLabel = new System.Windows.Forms.Label();
            this.Recipients = new System.Windows.Forms.TextBox();
            this.RecipientsLabel = new System.Windows.Forms.Label();
            this.TabControl = new System.Windows.Forms.TabControl();
            this.TabPage.SuspendLayout();
            this.ModeGroupBox.SuspendLayout();
            this.SmtpGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Port)).BeginInit();
            this.RequisitesGroupBox.SuspendLayout();
            this.TabControl.SuspendLayout();
            this.SuspendLayout();
            // 
            // TabPage
            // 
            this.TabPage.Controls.Add(this.ModeGroupBox);
            this.TabPage.Controls.Add(this.SmtpGroupBox);
            this.TabPage.Controls.Add(this.RequisitesGroupBox);
            this.TabPage.Location = new System.Drawing.Point(4, 22);
            this.TabPage.Name = "TabPage";
            this.TabPage.Padding = new System.Windows.Forms.Padding(3);
            this.TabPage.Size = new System.Drawing.Size(426, 353);
            this.TabPage.TabIndex = 0;
            this.TabPage.Text = "Settings";
            this.TabPage.UseVisualStyleBackColor = true;
            // 
            // ModeGroupBox
            // 
            this.ModeGroupBox.Controls.Add(this.Smtp);
            this.ModeGroupBox.Controls.Add(this.Cloud);
            this.ModeGroupBox.Location = new System.Drawing.Point(6, 6);
            this.ModeGroupBox.Name = "ModeGroupBox";
            this.ModeGroupBox.Size = new System.Drawing.Size(414, 46);
            this.ModeGroupBox.TabIndex = 6;
            this.ModeGroupBox.TabStop = false;
            this.ModeGroupBox.Text = "Sending service";
            // 
            // Smtp
            // 
            this.Smtp.AutoSize = true;
            this.Smtp.Location = new System.Drawing.Point(126, 17);
            this.Smtp.Name = "Smtp";
            this.Smtp.Size = new System.Drawing.Size(87, 17);
            this.Smtp.TabIndex = 1;
            this.Smtp.Text = "SMTP server";
            this.Smtp.UseVisualStyleBackColor = true;
            this.Smtp.CheckedChanged += new System.EventHandler(this.SendingModeChanged);
            // 
            // Cloud
            // 
            this.Cloud.AutoSize = true;
            this.Cloud.Checked = true;
            this.Cloud.Location = new System.Drawing.Point(13, 17);
            this.Cloud.Name = "Cloud";
            this.Cloud.Size = new System.Drawing.Size(84, 17);
            this.Cloud.TabIndex = 0;
            this.Cloud.TabStop = true;
            this.Cloud.Text = "Oblavio Cloud";
            this.Cloud.UseVisualStyleBackColor = true;
            this.Cloud.CheckedChanged += new System.EventHandler(this.SendingModeChanged);
            // 
            // SmtpGroupBox
            // 
            this.SmtpGroupBox.Controls.Add(this.Port);
            this.SmtpGroupBox.Controls.Add(this.PortLabel);
            this.SmtpGroupBox.Controls.Add(this.PromptLabel);
            this.SmtpGroupBox.Controls.Add(this.BrowseButton);
            this.SmtpGroupBox.Controls.Add(this.SertificatePath);
            this.SmtpGroupBox.Controls.Add(this.SSL);
            this.SmtpGroupBox.Controls.Add(this.Host);
            this.SmtpGroupBox.Controls.Add(this.HostLabel);
            this.SmtpGroupBox.Controls.Add(this.Password);
            this.SmtpGroupBox.Controls.Add(this.PasswordLabel);
            this.SmtpGroupBox.Controls.Add(this.Login);
            this.SmtpGroupBox.Controls.Add(this.LoginLabel);
            this.SmtpGroupBox.Enabled = false;
            this.SmtpGroupBox.Location = new System.Drawing.Point(6, 58);
            this.SmtpGroupBox.Name = "SmtpGroupBox";
            this.SmtpGroupBox.Size = new System.Drawing.Size(414, 204);
            this.SmtpGroupBox.TabIndex = 5;
            this.SmtpGroupBox.TabStop = false;
            this.SmtpGroupBox.Text = "SMTP";
            // 
            // Port
            // 
            this.Port.Location = new System.Drawing.Point(297, 26);
            this.Port.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.Port.Name = "Port";
            this.Port.Size = new System.Drawing.Size(103, 20);
            this.Port.TabIndex = 19;
            this.Port.ValueChanged += new System.EventHandler(this.OnChanged);
            // 
            // PortLabel
            // 
            this.PortLabel.AutoSize = true;
            this.PortLabel.Location = new System.Drawing.Point(262, 29);
            this.PortLabel.Name = "PortLabel";
            this.PortLabel.Size = new System.Drawing.Size(29, 13);
            this.PortLabel.TabIndex = 18;
            this.PortLabel.Text = "Port:";
            // 
            // PromptLabel
            // 
            this.PromptLabel.AutoSize = true;
            this.PromptLabel.Location = new System.Drawing.Point(10, 150);
            this.PromptLabel.Name = "PromptLabel";
            this.PromptLabel.Size = new System.Drawing.Size(201, 13);
            this.PromptLabel.TabIndex = 17;
            this.PromptLabel.Text = "Point a path to sertificate if it is necessary";
            // 
            // BrowseButton
            // 
            this.BrowseButton.Location = new System.Drawing.Point(316, 164);
            this.BrowseButton.Name = "BrowseButton";
            this.BrowseButton.Size = new System.Drawing.Size(84, 23);
            this.BrowseButton.TabIndex = 16;
            this.BrowseButton.Text = "Browse";
            this.BrowseButton.UseVisualStyleBackColor = true;
            this.BrowseButton.Click += new System.EventHandler(this.BrowseButton_Click);
            // 
            // SertificatePath
            // 
            this.SertificatePath.Location = new System.Drawing.Point(13, 166);
            this.SertificatePath.Name = "SertificatePath";
            this.SertificatePath.Size = new System.Drawing.Size(297, 20);
            this.SertificatePath.TabIndex = 15;
            this.SertificatePath.TextChanged += new System.EventHandler(this.OnChanged);
            // 
            // SSL
            // 
            this.SSL.AutoSize = true;
            this.SSL.Checked = true;
            this.SSL.CheckState = System.Windows.Forms.CheckState.Checked;
            this.SSL.Location = new System.Drawing.Point(13, 116);
            this.SSL.Name = "SSL";
            this.SSL.Size = new System.Drawing.Size(68, 17);
            this.SSL.TabIndex = 14;
            this.SSL.Text = "Use SSL";
            this.SSL.UseVisualStyleBackColor = true;
            this.SSL.CheckedChanged += new System.EventHandler(this.SSL_CheckedChanged);
            // 
            // Host
            // 
            this.Host.Location = new System.Drawing.Point(72, 26);
            this.Host.Name = "Host";
            this.Host.Size = new System.Drawing.Size(180, 20);
            this.Host.TabIndex = 11;
            this.Host.TextChanged += new System.EventHandler(this.OnChanged);
            // 
            // HostLabel
            // 
            this.HostLabel.AutoSize = true;
            this.HostLabel.Location = new System.Drawing.Point(33, 29);
            this.HostLabel.Name = "HostLabel";
            this.HostLabel.Size = new System.Drawing.Size(32, 13);
            this.HostLabel.TabIndex = 10;
            this.HostLabel.Text = "Host:";
            // 
            // Password
            // 
            this.Password.Location = new System.Drawing.Point(72, 79);
            this.Password.Name = "Password";
            this.Password.Size = new System.Drawing.Size(180, 20);
            this.Password.TabIndex = 9;
            this.Password.UseSystemPasswordChar = true;
            this.Password.TextChanged += new System.EventHandler(this.OnChanged);
            // 
            // PasswordLabel
            // 
            this.PasswordLabel.AutoSize = true;
            this.PasswordLabel.Location = new System.Drawing.Point(10, 81);
            this.PasswordLabel.Name = "PasswordLabel";
            this.PasswordLabel.Size = new System.Drawing.Size(56, 13);
            this.PasswordLabel.TabIndex = 8;
            this.PasswordLabel.Text = "Password:";
            // 
            // Login
            // 
            this.Login.Location = new System.Drawing.Point(72, 52);
            this.Login.Name = "Login";
            this.Login.Size = new System.Drawing.Size(180, 20);
            this.Login.TabIndex = 7;
            this.Login.TextChanged += new System.EventHandler(this.OnChanged);
            // 
            // LoginLabel
            // 
            this.LoginLabel.AutoSize = true;
            this.LoginLabel.Location = new System.Drawing.Point(29, 55);
            this.LoginLabel.Name = "LoginLabel";
            this.LoginLabel.Size = new System.Drawing.Size(36, 13);
            this.LoginLabel.TabIndex = 0;
            this.LoginLabel.Text = "Login:";
            // 
            // RequisitesGroupBox
            // 
            this.RequisitesGroupBox.Controls.Add(this.Sender);
            this.RequisitesGroupBox.Controls.Add(this.SenderLabel);
            this.RequisitesGroupBox.Controls.Add(this.Recipients);
            this.RequisitesGroupBox.Controls.Add(this.RecipientsLabel);
            this.RequisitesGroupBox.Location = new System.Drawing.Point(6, 268);
            this.RequisitesGroupBox.Name = "RequisitesGroupBox";
            this.RequisitesGroupBox.Size = new System.Drawing.Size(414, 79);
            this.RequisitesGroupBox.TabIndex = 4;
            this.RequisitesGroupBox.TabStop = false;
            this.RequisitesGroupBox.Text = "Requisites";
            // 
            // Sender
            // 
            this.Sender.Enabled = false;
            this.Sender.Location = new System.Drawing.Point(72, 23);
            this.Sender.Name = "Sender";
            this.Sender.Size = new System.Drawing.Size(336, 20);
            this.Sender.TabIndex = 6;
            this.Sender.TextChanged += new System.EventHandler(this.OnChanged);
            // 
            // SenderLabel
            // 
            this.SenderLabel.AutoSize = true;
            this.SenderLabel.Location = new System.Drawing.Point(22, 26);
            this.SenderLabel.Name = "SenderLabel";
            this.SenderLabel.Size = new System.Drawing.Size(44, 13);
            this.SenderLabel.TabIndex = 5;
            this.SenderLabel.Text = "Sender:";
            // 
            // Recipients
            // 
            this.Recipients.Location = new System.Drawing.Point(72, 49);
            this.Recipients.Name = "Recipients";
            this.Recipients.Size = new System.Drawing.Size(336, 20);
            this.Recipients.TabIndex = 4;
            this.Recipients.TextChanged += new System.EventHandler(this.OnChanged);
            // 
            // RecipientsLabel
            // 
            this.RecipientsLabel.AutoSize = true;
            this.RecipientsLabel.Location = new System.Drawing.Point(6, 52);
            this.RecipientsLabel.Name = "RecipientsLabel";
            this.RecipientsLabel.Size = new System.Drawing.Size(60, 13);
            this.RecipientsLabel.TabIndex = 3;
            this.RecipientsLabel.Text = "Recipients:";
            // 
            // TabControl
            // 
            this.TabControl.Controls.Add(this.TabPage);
            this.TabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TabControl.Location = new System.Drawing.Point(0, 0);
            this.TabControl.Name = "TabControl";
            this.TabControl.SelectedIndex = 0;
            this.TabControl.Size = new System.Drawing.Size(434, 379);
            this.TabControl.TabIndex = 5;
            // 
            // MailNotifierConfigurator
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.TabControl);
            this.Name = "MailNotifierConfigurator";
            this.Size = new System.Drawing.Size(434, 379);
            this.TabPage.ResumeLayout(false);
            this.ModeGroupBox.ResumeLayout(false);
            this.ModeGroupBox.PerformLayout();
            this.SmtpGroupBox.ResumeLayout(false);
            this.SmtpGroupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Port)).EndInit();
            this.RequisitesGroupBox.ResumeLayout(false);
            this.RequisitesGroupBox.PerformLayout();
            this.TabControl.ResumeLayout(false);
            this.ResumeLayout(false);

        }

    }

    /// <summary>
    /// Maps the object type name EMailModule to this configurator.
    /// </summary>
    [ConfiguratorFactoryAttribute(ObjectTypeName = "EMailModule")]
    public class MailNotifierConfiguratorFactory : IConfiguratorFactory
    {
        public IConfigurator CreateConfigurator(IManager mgr, string uid)
        {
            return new MailNotifierConfigurator(mgr, uid);
        }
    }
}
