namespace MMSS_CONF_GUI
{
    partial class IntellectCam
    {
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.hostLabel = new System.Windows.Forms.Label();
            this.hostBox = new System.Windows.Forms.TextBox();
            this.channelLabel = new System.Windows.Forms.Label();
            this.eventChannelCtrl = new ConfiguratorInterface.ServiceSelectBox();
            this.typeLabel = new System.Windows.Forms.Label();
            this.typeBox = new System.Windows.Forms.TextBox();
            this.idLabel = new System.Windows.Forms.Label();
            this.idBox = new System.Windows.Forms.TextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.speedBox = new System.Windows.Forms.TextBox();
            this.speedLabel = new System.Windows.Forms.Label();
            this.compressionComboBox = new System.Windows.Forms.ComboBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.compressionLabel = new System.Windows.Forms.Label();
            this.checkCompressed = new System.Windows.Forms.CheckBox();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // hostLabel
            // 
            this.hostLabel.AutoSize = true;
            this.hostLabel.Location = new System.Drawing.Point(16, 25);
            this.hostLabel.Name = "hostLabel";
            this.hostLabel.Size = new System.Drawing.Size(108, 13);
            this.hostLabel.TabIndex = 0;
            this.hostLabel.Text = "Intellect camera host:";
            // 
            // hostBox
            // 
            this.hostBox.Location = new System.Drawing.Point(152, 22);
            this.hostBox.Name = "hostBox";
            this.hostBox.Size = new System.Drawing.Size(105, 20);
            this.hostBox.TabIndex = 1;
            this.hostBox.TextChanged += new System.EventHandler(this.OnChange);
            // 
            // channelLabel
            // 
            this.channelLabel.AutoSize = true;
            this.channelLabel.Location = new System.Drawing.Point(16, 237);
            this.channelLabel.Name = "channelLabel";
            this.channelLabel.Size = new System.Drawing.Size(79, 13);
            this.channelLabel.TabIndex = 4;
            this.channelLabel.Text = "Event channel:";
            // 
            // eventChannelCtrl
            // 
            this.eventChannelCtrl.AllowEmpty = true;
            this.eventChannelCtrl.DefaultUID = "-";
            this.eventChannelCtrl.DisplayMember = "Name";
            this.eventChannelCtrl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.eventChannelCtrl.FormattingEnabled = true;
            this.eventChannelCtrl.Location = new System.Drawing.Point(19, 254);
            this.eventChannelCtrl.Name = "eventChannelCtrl";
            this.eventChannelCtrl.Size = new System.Drawing.Size(238, 21);
            this.eventChannelCtrl.TabIndex = 5;
            this.eventChannelCtrl.ValueMember = "Object";
            this.eventChannelCtrl.SelectedIndexChanged += new System.EventHandler(this.OnChange);
            // 
            // typeLabel
            // 
            this.typeLabel.AutoSize = true;
            this.typeLabel.Location = new System.Drawing.Point(17, 50);
            this.typeLabel.Name = "typeLabel";
            this.typeLabel.Size = new System.Drawing.Size(102, 13);
            this.typeLabel.TabIndex = 6;
            this.typeLabel.Text = "Intellect object type:";
            // 
            // typeBox
            // 
            this.typeBox.Location = new System.Drawing.Point(152, 47);
            this.typeBox.Name = "typeBox";
            this.typeBox.Size = new System.Drawing.Size(105, 20);
            this.typeBox.TabIndex = 7;
            this.typeBox.TextChanged += new System.EventHandler(this.OnChange);
            // 
            // idLabel
            // 
            this.idLabel.AutoSize = true;
            this.idLabel.Location = new System.Drawing.Point(17, 76);
            this.idLabel.Name = "idLabel";
            this.idLabel.Size = new System.Drawing.Size(90, 13);
            this.idLabel.TabIndex = 8;
            this.idLabel.Text = "Intellect object id:";
            // 
            // idBox
            // 
            this.idBox.Location = new System.Drawing.Point(152, 73);
            this.idBox.Name = "idBox";
            this.idBox.Size = new System.Drawing.Size(105, 20);
            this.idBox.TabIndex = 9;
            this.idBox.TextChanged += new System.EventHandler(this.OnChange);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.speedBox);
            this.groupBox1.Controls.Add(this.speedLabel);
            this.groupBox1.Location = new System.Drawing.Point(20, 99);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(237, 48);
            this.groupBox1.TabIndex = 10;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Video parameters:";
            // 
            // speedBox
            // 
            this.speedBox.Location = new System.Drawing.Point(132, 16);
            this.speedBox.Name = "speedBox";
            this.speedBox.Size = new System.Drawing.Size(99, 20);
            this.speedBox.TabIndex = 1;
            this.speedBox.TextChanged += new System.EventHandler(this.OnChange);
            // 
            // speedLabel
            // 
            this.speedLabel.AutoSize = true;
            this.speedLabel.Location = new System.Drawing.Point(7, 20);
            this.speedLabel.Name = "speedLabel";
            this.speedLabel.Size = new System.Drawing.Size(41, 13);
            this.speedLabel.TabIndex = 0;
            this.speedLabel.Text = "Speed:";
            // 
            // compressionComboBox
            // 
            this.compressionComboBox.FormattingEnabled = true;
            this.compressionComboBox.Items.AddRange(new object[] {
            "0",
            "1",
            "2",
            "3",
            "4",
            "5"});
            this.compressionComboBox.Location = new System.Drawing.Point(111, 43);
            this.compressionComboBox.Name = "compressionComboBox";
            this.compressionComboBox.Size = new System.Drawing.Size(121, 21);
            this.compressionComboBox.TabIndex = 11;
            this.compressionComboBox.SelectedIndexChanged += new System.EventHandler(this.OnChange);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.compressionLabel);
            this.groupBox2.Controls.Add(this.checkCompressed);
            this.groupBox2.Controls.Add(this.compressionComboBox);
            this.groupBox2.Location = new System.Drawing.Point(19, 152);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(238, 78);
            this.groupBox2.TabIndex = 12;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Compression settings:";
            // 
            // compressionLabel
            // 
            this.compressionLabel.AutoSize = true;
            this.compressionLabel.Location = new System.Drawing.Point(8, 47);
            this.compressionLabel.Name = "compressionLabel";
            this.compressionLabel.Size = new System.Drawing.Size(95, 13);
            this.compressionLabel.TabIndex = 12;
            this.compressionLabel.Text = "Compression level:";
            // 
            // checkCompressed
            // 
            this.checkCompressed.AutoSize = true;
            this.checkCompressed.Location = new System.Drawing.Point(11, 20);
            this.checkCompressed.Name = "checkCompressed";
            this.checkCompressed.Size = new System.Drawing.Size(147, 17);
            this.checkCompressed.TabIndex = 0;
            this.checkCompressed.Text = "Use Intellect compression";
            this.checkCompressed.UseVisualStyleBackColor = true;
            this.checkCompressed.CheckedChanged += new System.EventHandler(this.checkCompressed_CheckedChanged);
            // 
            // IntellectCam
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.idBox);
            this.Controls.Add(this.idLabel);
            this.Controls.Add(this.typeBox);
            this.Controls.Add(this.typeLabel);
            this.Controls.Add(this.eventChannelCtrl);
            this.Controls.Add(this.channelLabel);
            this.Controls.Add(this.hostBox);
            this.Controls.Add(this.hostLabel);
            this.Name = "IntellectCam";
            this.Size = new System.Drawing.Size(274, 332);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label hostLabel;
        private System.Windows.Forms.TextBox hostBox;
        private System.Windows.Forms.Label channelLabel;
        private ConfiguratorInterface.ServiceSelectBox eventChannelCtrl;
        private System.Windows.Forms.Label typeLabel;
        private System.Windows.Forms.TextBox typeBox;
        private System.Windows.Forms.Label idLabel;
        private System.Windows.Forms.TextBox idBox;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TextBox speedBox;
        private System.Windows.Forms.Label speedLabel;
        private System.Windows.Forms.ComboBox compressionComboBox;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox checkCompressed;
        private System.Windows.Forms.Label compressionLabel;
    }
}
