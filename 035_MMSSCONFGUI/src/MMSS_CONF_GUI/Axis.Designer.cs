namespace MMSS_CONF_GUI
{
    partial class Axis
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
        private void InitializeComponent() {
            this.IPINTctrl = new System.Windows.Forms.TabControl();
            this.tabMain = new System.Windows.Forms.TabPage();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.checkRetranslate = new System.Windows.Forms.CheckBox();
            this.editPassword = new System.Windows.Forms.TextBox();
            this.editLogin = new System.Windows.Forms.TextBox();
            this.checkAuthentication = new System.Windows.Forms.CheckBox();
            this.labelPassword = new System.Windows.Forms.Label();
            this.labelLogin = new System.Windows.Forms.Label();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.buttonDiscover = new System.Windows.Forms.Button();
            this.buttonProbe = new System.Windows.Forms.Button();
            this.editPort = new System.Windows.Forms.TextBox();
            this.editIpAddress = new System.Windows.Forms.TextBox();
            this.editMacAddress = new System.Windows.Forms.TextBox();
            this.radioIpAddress = new System.Windows.Forms.RadioButton();
            this.radioMacAddress = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.discoveredDevices = new System.Windows.Forms.DataGridView();
            this.selected = new System.Windows.Forms.DataGridViewImageColumn();
            this.macAddress = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ipAddress = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.model = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.eventChannelCtrl = new ConfiguratorInterface.ServiceSelectBox();
            this.tabVideo = new System.Windows.Forms.TabPage();
            this.gridVideo = new System.Windows.Forms.PropertyGrid();
            this.dataGridViewTextBoxColumn1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.IPINTctrl.SuspendLayout();
            this.tabMain.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.discoveredDevices)).BeginInit();
            this.tabVideo.SuspendLayout();
            this.SuspendLayout();
            // 
            // IPINTctrl
            // 
            this.IPINTctrl.Controls.Add(this.tabMain);
            this.IPINTctrl.Controls.Add(this.tabVideo);
            this.IPINTctrl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.IPINTctrl.Location = new System.Drawing.Point(0, 0);
            this.IPINTctrl.Name = "IPINTctrl";
            this.IPINTctrl.SelectedIndex = 0;
            this.IPINTctrl.Size = new System.Drawing.Size(533, 418);
            this.IPINTctrl.TabIndex = 2;
            // 
            // tabMain
            // 
            this.tabMain.Controls.Add(this.groupBox2);
            this.tabMain.Controls.Add(this.groupBox3);
            this.tabMain.Controls.Add(this.label1);
            this.tabMain.Controls.Add(this.groupBox1);
            this.tabMain.Controls.Add(this.eventChannelCtrl);
            this.tabMain.Location = new System.Drawing.Point(4, 22);
            this.tabMain.Name = "tabMain";
            this.tabMain.Padding = new System.Windows.Forms.Padding(3);
            this.tabMain.Size = new System.Drawing.Size(525, 392);
            this.tabMain.TabIndex = 0;
            this.tabMain.Text = "Main";
            this.tabMain.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.checkRetranslate);
            this.groupBox2.Controls.Add(this.editPassword);
            this.groupBox2.Controls.Add(this.editLogin);
            this.groupBox2.Controls.Add(this.checkAuthentication);
            this.groupBox2.Controls.Add(this.labelPassword);
            this.groupBox2.Controls.Add(this.labelLogin);
            this.groupBox2.Location = new System.Drawing.Point(297, 3);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(216, 136);
            this.groupBox2.TabIndex = 26;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Details";
            // 
            // checkRetranslate
            // 
            this.checkRetranslate.AutoSize = true;
            this.checkRetranslate.Checked = true;
            this.checkRetranslate.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkRetranslate.Location = new System.Drawing.Point(10, 19);
            this.checkRetranslate.Name = "checkRetranslate";
            this.checkRetranslate.Size = new System.Drawing.Size(150, 17);
            this.checkRetranslate.TabIndex = 21;
            this.checkRetranslate.Text = "Retranslate media streams";
            this.checkRetranslate.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.checkRetranslate.UseVisualStyleBackColor = true;
            this.checkRetranslate.CheckedChanged += new System.EventHandler(this.OnChange);
            // 
            // editPassword
            // 
            this.editPassword.Location = new System.Drawing.Point(110, 96);
            this.editPassword.Name = "editPassword";
            this.editPassword.PasswordChar = '*';
            this.editPassword.Size = new System.Drawing.Size(79, 20);
            this.editPassword.TabIndex = 14;
            this.editPassword.TextChanged += new System.EventHandler(this.OnChange);
            // 
            // editLogin
            // 
            this.editLogin.Location = new System.Drawing.Point(110, 70);
            this.editLogin.Name = "editLogin";
            this.editLogin.Size = new System.Drawing.Size(79, 20);
            this.editLogin.TabIndex = 13;
            this.editLogin.TextChanged += new System.EventHandler(this.OnChange);
            // 
            // checkAuthentication
            // 
            this.checkAuthentication.AutoSize = true;
            this.checkAuthentication.Location = new System.Drawing.Point(9, 47);
            this.checkAuthentication.Name = "checkAuthentication";
            this.checkAuthentication.Size = new System.Drawing.Size(138, 17);
            this.checkAuthentication.TabIndex = 17;
            this.checkAuthentication.Text = "Requires authentication";
            this.checkAuthentication.UseVisualStyleBackColor = true;
            this.checkAuthentication.CheckedChanged += new System.EventHandler(this.secureCheck_CheckedChanged);
            // 
            // labelPassword
            // 
            this.labelPassword.AutoSize = true;
            this.labelPassword.Location = new System.Drawing.Point(48, 99);
            this.labelPassword.Name = "labelPassword";
            this.labelPassword.Size = new System.Drawing.Size(56, 13);
            this.labelPassword.TabIndex = 16;
            this.labelPassword.Text = "Password:";
            // 
            // labelLogin
            // 
            this.labelLogin.AutoSize = true;
            this.labelLogin.Location = new System.Drawing.Point(48, 77);
            this.labelLogin.Name = "labelLogin";
            this.labelLogin.Size = new System.Drawing.Size(36, 13);
            this.labelLogin.TabIndex = 15;
            this.labelLogin.Text = "Login:";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.buttonDiscover);
            this.groupBox3.Controls.Add(this.buttonProbe);
            this.groupBox3.Controls.Add(this.editPort);
            this.groupBox3.Controls.Add(this.editIpAddress);
            this.groupBox3.Controls.Add(this.editMacAddress);
            this.groupBox3.Controls.Add(this.radioIpAddress);
            this.groupBox3.Controls.Add(this.radioMacAddress);
            this.groupBox3.Location = new System.Drawing.Point(6, 3);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(285, 136);
            this.groupBox3.TabIndex = 25;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Device identification";
            // 
            // buttonDiscover
            // 
            this.buttonDiscover.Location = new System.Drawing.Point(111, 103);
            this.buttonDiscover.Name = "buttonDiscover";
            this.buttonDiscover.Size = new System.Drawing.Size(161, 23);
            this.buttonDiscover.TabIndex = 18;
            this.buttonDiscover.Text = "(Re-)Discover devices...";
            this.buttonDiscover.UseVisualStyleBackColor = true;
            this.buttonDiscover.Click += new System.EventHandler(this.buttonDiscover_Click);
            // 
            // buttonProbe
            // 
            this.buttonProbe.Enabled = false;
            this.buttonProbe.Location = new System.Drawing.Point(111, 70);
            this.buttonProbe.Name = "buttonProbe";
            this.buttonProbe.Size = new System.Drawing.Size(161, 23);
            this.buttonProbe.TabIndex = 18;
            this.buttonProbe.Text = "Probe for specified device...";
            this.buttonProbe.UseVisualStyleBackColor = true;
            // 
            // editPort
            // 
            this.editPort.Enabled = false;
            this.editPort.Location = new System.Drawing.Point(220, 42);
            this.editPort.Name = "editPort";
            this.editPort.Size = new System.Drawing.Size(52, 20);
            this.editPort.TabIndex = 3;
            this.editPort.TextChanged += new System.EventHandler(this.OnChange);
            // 
            // editIpAddress
            // 
            this.editIpAddress.Enabled = false;
            this.editIpAddress.Location = new System.Drawing.Point(111, 42);
            this.editIpAddress.Name = "editIpAddress";
            this.editIpAddress.Size = new System.Drawing.Size(100, 20);
            this.editIpAddress.TabIndex = 2;
            this.editIpAddress.TextChanged += new System.EventHandler(this.address_Change);
            // 
            // editMacAddress
            // 
            this.editMacAddress.Enabled = false;
            this.editMacAddress.Location = new System.Drawing.Point(111, 16);
            this.editMacAddress.Name = "editMacAddress";
            this.editMacAddress.Size = new System.Drawing.Size(161, 20);
            this.editMacAddress.TabIndex = 1;
            this.editMacAddress.TextChanged += new System.EventHandler(this.address_Change);
            // 
            // radioIpAddress
            // 
            this.radioIpAddress.AutoSize = true;
            this.radioIpAddress.Location = new System.Drawing.Point(6, 45);
            this.radioIpAddress.Name = "radioIpAddress";
            this.radioIpAddress.Size = new System.Drawing.Size(105, 17);
            this.radioIpAddress.TabIndex = 0;
            this.radioIpAddress.Text = "IP address && port";
            this.radioIpAddress.UseVisualStyleBackColor = true;
            this.radioIpAddress.CheckedChanged += new System.EventHandler(this.identifiedBy_CheckedChanged);
            // 
            // radioMacAddress
            // 
            this.radioMacAddress.AutoSize = true;
            this.radioMacAddress.Location = new System.Drawing.Point(6, 19);
            this.radioMacAddress.Name = "radioMacAddress";
            this.radioMacAddress.Size = new System.Drawing.Size(88, 17);
            this.radioMacAddress.TabIndex = 0;
            this.radioMacAddress.Text = "MAC address";
            this.radioMacAddress.UseVisualStyleBackColor = true;
            this.radioMacAddress.CheckedChanged += new System.EventHandler(this.identifiedBy_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 151);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(79, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Event channel:";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.discoveredDevices);
            this.groupBox1.Location = new System.Drawing.Point(6, 176);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(510, 210);
            this.groupBox1.TabIndex = 12;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Discovered AXIS devices";
            // 
            // discoveredDevices
            // 
            this.discoveredDevices.AllowUserToAddRows = false;
            this.discoveredDevices.AllowUserToDeleteRows = false;
            this.discoveredDevices.AllowUserToResizeRows = false;
            this.discoveredDevices.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.discoveredDevices.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.selected,
            this.macAddress,
            this.ipAddress,
            this.model});
            this.discoveredDevices.Dock = System.Windows.Forms.DockStyle.Fill;
            this.discoveredDevices.EditMode = System.Windows.Forms.DataGridViewEditMode.EditProgrammatically;
            this.discoveredDevices.Location = new System.Drawing.Point(3, 16);
            this.discoveredDevices.MultiSelect = false;
            this.discoveredDevices.Name = "discoveredDevices";
            this.discoveredDevices.ReadOnly = true;
            this.discoveredDevices.RowHeadersVisible = false;
            this.discoveredDevices.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.discoveredDevices.Size = new System.Drawing.Size(504, 191);
            this.discoveredDevices.TabIndex = 11;
            this.discoveredDevices.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGrid_CellContentDoubleClick);
            // 
            // selected
            // 
            this.selected.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.selected.HeaderText = "^";
            this.selected.MinimumWidth = 20;
            this.selected.Name = "selected";
            this.selected.ReadOnly = true;
            this.selected.Width = 20;
            // 
            // macAddress
            // 
            this.macAddress.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.macAddress.HeaderText = "MAC address";
            this.macAddress.Name = "macAddress";
            this.macAddress.ReadOnly = true;
            this.macAddress.Width = 95;
            // 
            // ipAddress
            // 
            this.ipAddress.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.ipAddress.HeaderText = "IP address";
            this.ipAddress.Name = "ipAddress";
            this.ipAddress.ReadOnly = true;
            this.ipAddress.Width = 82;
            // 
            // model
            // 
            this.model.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.model.HeaderText = "Model";
            this.model.Name = "model";
            this.model.ReadOnly = true;
            // 
            // eventChannelCtrl
            // 
            this.eventChannelCtrl.AllowEmpty = true;
            this.eventChannelCtrl.DefaultUID = "-";
            this.eventChannelCtrl.DisplayMember = "Name";
            this.eventChannelCtrl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.eventChannelCtrl.FormattingEnabled = true;
            this.eventChannelCtrl.Location = new System.Drawing.Point(94, 146);
            this.eventChannelCtrl.Name = "eventChannelCtrl";
            this.eventChannelCtrl.Size = new System.Drawing.Size(273, 21);
            this.eventChannelCtrl.TabIndex = 3;
            this.eventChannelCtrl.ValueMember = "Object";
            this.eventChannelCtrl.SelectedIndexChanged += new System.EventHandler(this.OnChange);
            // 
            // tabVideo
            // 
            this.tabVideo.Controls.Add(this.gridVideo);
            this.tabVideo.Location = new System.Drawing.Point(4, 22);
            this.tabVideo.Name = "tabVideo";
            this.tabVideo.Padding = new System.Windows.Forms.Padding(3);
            this.tabVideo.Size = new System.Drawing.Size(525, 392);
            this.tabVideo.TabIndex = 1;
            this.tabVideo.Text = "Video";
            this.tabVideo.UseVisualStyleBackColor = true;
            // 
            // gridVideo
            // 
            this.gridVideo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridVideo.Location = new System.Drawing.Point(3, 3);
            this.gridVideo.Name = "gridVideo";
            this.gridVideo.PropertySort = System.Windows.Forms.PropertySort.Categorized;
            this.gridVideo.Size = new System.Drawing.Size(519, 386);
            this.gridVideo.TabIndex = 16;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.dataGridViewTextBoxColumn1.HeaderText = "MAC address";
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.dataGridViewTextBoxColumn2.HeaderText = "IP address";
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this.dataGridViewTextBoxColumn3.HeaderText = "Port";
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            // 
            // dataGridViewTextBoxColumn4
            // 
            this.dataGridViewTextBoxColumn4.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.dataGridViewTextBoxColumn4.HeaderText = "Model";
            this.dataGridViewTextBoxColumn4.Name = "dataGridViewTextBoxColumn4";
            // 
            // Axis
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.IPINTctrl);
            this.Name = "Axis";
            this.Size = new System.Drawing.Size(533, 418);
            this.IPINTctrl.ResumeLayout(false);
            this.tabMain.ResumeLayout(false);
            this.tabMain.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.discoveredDevices)).EndInit();
            this.tabVideo.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
        private System.Windows.Forms.TabControl IPINTctrl;
        private System.Windows.Forms.TabPage tabMain;
        private System.Windows.Forms.TabPage tabVideo;
        private System.Windows.Forms.Label label1;
        private ConfiguratorInterface.ServiceSelectBox eventChannelCtrl;
        private System.Windows.Forms.CheckBox checkAuthentication;
        private System.Windows.Forms.Label labelPassword;
        private System.Windows.Forms.Label labelLogin;
        private System.Windows.Forms.TextBox editPassword;
        private System.Windows.Forms.TextBox editLogin;
        private System.Windows.Forms.CheckBox checkRetranslate;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.DataGridView discoveredDevices;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.RadioButton radioIpAddress;
        private System.Windows.Forms.RadioButton radioMacAddress;
        private System.Windows.Forms.TextBox editIpAddress;
        private System.Windows.Forms.TextBox editMacAddress;
        private System.Windows.Forms.TextBox editPort;
        private System.Windows.Forms.Button buttonProbe;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.Button buttonDiscover;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private System.Windows.Forms.DataGridViewImageColumn selected;
        private System.Windows.Forms.DataGridViewTextBoxColumn macAddress;
        private System.Windows.Forms.DataGridViewTextBoxColumn ipAddress;
        private System.Windows.Forms.DataGridViewTextBoxColumn model;
        private System.Windows.Forms.PropertyGrid gridVideo;
    }
}
