namespace RemoteProtocolConnector
{
    partial class Form1
    {
        private System.ComponentModel.IContainer components = null;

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
            this.lblLanguage = new System.Windows.Forms.Label();
            this.cmbLanguage = new System.Windows.Forms.ComboBox();
            this.gpbMain = new System.Windows.Forms.GroupBox();
            this.lblIntellectCS = new System.Windows.Forms.Label();
            this.txtIntellectCS = new System.Windows.Forms.TextBox();
            this.lblProtocolCS = new System.Windows.Forms.Label();
            this.txtProtocolCS = new System.Windows.Forms.TextBox();
            this.chkCreateProtocolDB = new System.Windows.Forms.CheckBox();
            this.txtProtocolDBName = new System.Windows.Forms.TextBox();
            this.chkReversConn = new System.Windows.Forms.CheckBox();
            this.chkMoveEvents = new System.Windows.Forms.CheckBox();
            this.lblSetCommandTimeOut = new System.Windows.Forms.Label();
            this.numCommandTimeOut = new System.Windows.Forms.NumericUpDown();
            this.chkDropOldProtocol = new System.Windows.Forms.CheckBox();
            this.gpbWTConfig = new System.Windows.Forms.GroupBox();
            this.chkWTSynonyms = new System.Windows.Forms.CheckBox();
            this.btnStart = new System.Windows.Forms.Button();
            this.txtMessages = new System.Windows.Forms.TextBox();
            this.lblLanguage.Location = new System.Drawing.Point(12, 15);
            this.lblLanguage.Name = "lblLanguage";
            this.lblLanguage.Size = new System.Drawing.Size(120, 20);
            this.cmbLanguage.Location = new System.Drawing.Point(140, 12);
            this.cmbLanguage.Name = "cmbLanguage";
            this.cmbLanguage.Size = new System.Drawing.Size(150, 21);
            this.cmbLanguage.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbLanguage.SelectedIndexChanged += new System.EventHandler(this.cmbLanguage_SelectedIndexChanged);
            this.gpbMain.Location = new System.Drawing.Point(12, 45);
            this.gpbMain.Name = "gpbMain";
            this.gpbMain.Size = new System.Drawing.Size(460, 240);
            this.lblIntellectCS.Location = new System.Drawing.Point(10, 22);
            this.lblIntellectCS.Name = "lblIntellectCS";
            this.lblIntellectCS.Size = new System.Drawing.Size(440, 18);
            this.gpbMain.Controls.Add(this.lblIntellectCS);
            this.txtIntellectCS.Location = new System.Drawing.Point(10, 42);
            this.txtIntellectCS.Name = "txtIntellectCS";
            this.txtIntellectCS.Size = new System.Drawing.Size(440, 20);
            this.gpbMain.Controls.Add(this.txtIntellectCS);
            this.lblProtocolCS.Location = new System.Drawing.Point(10, 68);
            this.lblProtocolCS.Name = "lblProtocolCS";
            this.lblProtocolCS.Size = new System.Drawing.Size(440, 18);
            this.gpbMain.Controls.Add(this.lblProtocolCS);
            this.txtProtocolCS.Location = new System.Drawing.Point(10, 88);
            this.txtProtocolCS.Name = "txtProtocolCS";
            this.txtProtocolCS.Size = new System.Drawing.Size(440, 20);
            this.gpbMain.Controls.Add(this.txtProtocolCS);
            this.chkCreateProtocolDB.Location = new System.Drawing.Point(10, 116);
            this.chkCreateProtocolDB.Name = "chkCreateProtocolDB";
            this.chkCreateProtocolDB.Size = new System.Drawing.Size(280, 20);
            this.gpbMain.Controls.Add(this.chkCreateProtocolDB);
            this.txtProtocolDBName.Location = new System.Drawing.Point(300, 116);
            this.txtProtocolDBName.Name = "txtProtocolDBName";
            this.txtProtocolDBName.Size = new System.Drawing.Size(150, 20);
            this.txtProtocolDBName.Text = "Protocol";
            this.gpbMain.Controls.Add(this.txtProtocolDBName);
            this.chkReversConn.Location = new System.Drawing.Point(10, 140);
            this.chkReversConn.Name = "chkReversConn";
            this.chkReversConn.Size = new System.Drawing.Size(440, 20);
            this.gpbMain.Controls.Add(this.chkReversConn);
            this.chkMoveEvents.Location = new System.Drawing.Point(10, 164);
            this.chkMoveEvents.Name = "chkMoveEvents";
            this.chkMoveEvents.Size = new System.Drawing.Size(280, 20);
            this.gpbMain.Controls.Add(this.chkMoveEvents);
            this.lblSetCommandTimeOut.Location = new System.Drawing.Point(10, 188);
            this.lblSetCommandTimeOut.Name = "lblSetCommandTimeOut";
            this.lblSetCommandTimeOut.Size = new System.Drawing.Size(280, 18);
            this.gpbMain.Controls.Add(this.lblSetCommandTimeOut);
            this.numCommandTimeOut.Location = new System.Drawing.Point(300, 188);
            this.numCommandTimeOut.Name = "numCommandTimeOut";
            this.numCommandTimeOut.Size = new System.Drawing.Size(150, 20);
            this.numCommandTimeOut.Maximum = new decimal(new int[] { 86400, 0, 0, 0 });
            this.gpbMain.Controls.Add(this.numCommandTimeOut);
            this.chkDropOldProtocol.Location = new System.Drawing.Point(10, 212);
            this.chkDropOldProtocol.Name = "chkDropOldProtocol";
            this.chkDropOldProtocol.Size = new System.Drawing.Size(440, 20);
            this.gpbMain.Controls.Add(this.chkDropOldProtocol);
            this.gpbWTConfig.Location = new System.Drawing.Point(12, 290);
            this.gpbWTConfig.Name = "gpbWTConfig";
            this.gpbWTConfig.Size = new System.Drawing.Size(460, 50);
            this.chkWTSynonyms.Location = new System.Drawing.Point(10, 20);
            this.chkWTSynonyms.Name = "chkWTSynonyms";
            this.chkWTSynonyms.Size = new System.Drawing.Size(440, 20);
            this.gpbWTConfig.Controls.Add(this.chkWTSynonyms);
            this.btnStart.Location = new System.Drawing.Point(12, 348);
            this.btnStart.Name = "btnStart";
            this.btnStart.Size = new System.Drawing.Size(100, 25);
            this.btnStart.Click += new System.EventHandler(this.btnStart_Click);
            this.txtMessages.Location = new System.Drawing.Point(12, 380);
            this.txtMessages.Name = "txtMessages";
            this.txtMessages.Size = new System.Drawing.Size(460, 180);
            this.txtMessages.Multiline = true;
            this.txtMessages.ReadOnly = true;
            this.txtMessages.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.ClientSize = new System.Drawing.Size(484, 572);
            this.Controls.Add(this.lblLanguage);
            this.Controls.Add(this.cmbLanguage);
            this.Controls.Add(this.gpbMain);
            this.Controls.Add(this.gpbWTConfig);
            this.Controls.Add(this.btnStart);
            this.Controls.Add(this.txtMessages);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "Form1";
        }

        private System.Windows.Forms.Label lblLanguage;
        private System.Windows.Forms.ComboBox cmbLanguage;
        private System.Windows.Forms.GroupBox gpbMain;
        private System.Windows.Forms.Label lblIntellectCS;
        private System.Windows.Forms.TextBox txtIntellectCS;
        private System.Windows.Forms.Label lblProtocolCS;
        private System.Windows.Forms.TextBox txtProtocolCS;
        private System.Windows.Forms.CheckBox chkCreateProtocolDB;
        private System.Windows.Forms.TextBox txtProtocolDBName;
        private System.Windows.Forms.CheckBox chkReversConn;
        private System.Windows.Forms.CheckBox chkMoveEvents;
        private System.Windows.Forms.Label lblSetCommandTimeOut;
        private System.Windows.Forms.NumericUpDown numCommandTimeOut;
        private System.Windows.Forms.CheckBox chkDropOldProtocol;
        private System.Windows.Forms.GroupBox gpbWTConfig;
        private System.Windows.Forms.CheckBox chkWTSynonyms;
        private System.Windows.Forms.Button btnStart;
        private System.Windows.Forms.TextBox txtMessages;
    }
}
