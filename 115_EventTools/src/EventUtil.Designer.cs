namespace EventTools
{
    partial class EventUtil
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
            this.eventTabs = new System.Windows.Forms.TabControl();
            this.sendButton = new System.Windows.Forms.Button();
            this.clearButton = new System.Windows.Forms.Button();
            this.saveObjectButton = new System.Windows.Forms.Button();
            this.loadObjectButton = new System.Windows.Forms.Button();
            this.ofd = new System.Windows.Forms.OpenFileDialog();
            this.sfd = new System.Windows.Forms.SaveFileDialog();
            this.saveTypesButton = new System.Windows.Forms.Button();
            this.loadTypesButton = new System.Windows.Forms.Button();
            this.sfdt = new System.Windows.Forms.SaveFileDialog();
            this.ofdt = new System.Windows.Forms.OpenFileDialog();
            this.SuspendLayout();
            // 
            // eventTabs
            // 
            this.eventTabs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.eventTabs.Location = new System.Drawing.Point(3, 0);
            this.eventTabs.Name = "eventTabs";
            this.eventTabs.SelectedIndex = 0;
            this.eventTabs.Size = new System.Drawing.Size(541, 297);
            this.eventTabs.TabIndex = 0;
            // 
            // sendButton
            // 
            this.sendButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.sendButton.Enabled = false;
            this.sendButton.Location = new System.Drawing.Point(3, 303);
            this.sendButton.Name = "sendButton";
            this.sendButton.Size = new System.Drawing.Size(60, 23);
            this.sendButton.TabIndex = 1;
            this.sendButton.Text = "Send";
            this.sendButton.UseVisualStyleBackColor = true;
            this.sendButton.Click += new System.EventHandler(this.sendButton_Click);
            // 
            // clearButton
            // 
            this.clearButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.clearButton.Enabled = false;
            this.clearButton.Location = new System.Drawing.Point(70, 303);
            this.clearButton.Name = "clearButton";
            this.clearButton.Size = new System.Drawing.Size(60, 23);
            this.clearButton.TabIndex = 2;
            this.clearButton.Text = "Clear";
            this.clearButton.UseVisualStyleBackColor = true;
            this.clearButton.Click += new System.EventHandler(this.clearButton_Click);
            // 
            // saveObjectButton
            // 
            this.saveObjectButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.saveObjectButton.Enabled = false;
            this.saveObjectButton.Location = new System.Drawing.Point(136, 303);
            this.saveObjectButton.Name = "saveObjectButton";
            this.saveObjectButton.Size = new System.Drawing.Size(82, 23);
            this.saveObjectButton.TabIndex = 4;
            this.saveObjectButton.Text = "Save object...";
            this.saveObjectButton.UseVisualStyleBackColor = true;
            this.saveObjectButton.Click += new System.EventHandler(this.saveObjectButton_Click);
            // 
            // loadObjectButton
            // 
            this.loadObjectButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.loadObjectButton.Enabled = false;
            this.loadObjectButton.Location = new System.Drawing.Point(224, 303);
            this.loadObjectButton.Name = "loadObjectButton";
            this.loadObjectButton.Size = new System.Drawing.Size(84, 23);
            this.loadObjectButton.TabIndex = 5;
            this.loadObjectButton.Text = "Load object...";
            this.loadObjectButton.UseVisualStyleBackColor = true;
            this.loadObjectButton.Click += new System.EventHandler(this.loadObjectButton_Click);
            // 
            // ofd
            // 
            this.ofd.DefaultExt = "object";
            this.ofd.FileName = "object";
            this.ofd.Filter = "Serialized objects (*.object)|*.object|XML files (*.xml)|*.xml|All files (*.*)|*.*";
            this.ofd.Title = "Load serialized event";
            // 
            // sfd
            // 
            this.sfd.DefaultExt = "object";
            this.sfd.Filter = "Serialized objects (*.object)|*.object|XML files (*.xml)|*.xml|All files (*.*)|*.*";
            this.sfd.Title = "Save serialized event";
            // 
            // saveTypesButton
            // 
            this.saveTypesButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.saveTypesButton.Enabled = false;
            this.saveTypesButton.Location = new System.Drawing.Point(314, 303);
            this.saveTypesButton.Name = "saveTypesButton";
            this.saveTypesButton.Size = new System.Drawing.Size(79, 23);
            this.saveTypesButton.TabIndex = 6;
            this.saveTypesButton.Text = "Save types...";
            this.saveTypesButton.UseVisualStyleBackColor = true;
            this.saveTypesButton.Click += new System.EventHandler(this.saveTypesButton_Click);
            // 
            // loadTypesButton
            // 
            this.loadTypesButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.loadTypesButton.Enabled = false;
            this.loadTypesButton.Location = new System.Drawing.Point(399, 303);
            this.loadTypesButton.Name = "loadTypesButton";
            this.loadTypesButton.Size = new System.Drawing.Size(78, 23);
            this.loadTypesButton.TabIndex = 7;
            this.loadTypesButton.Text = "Load types...";
            this.loadTypesButton.UseVisualStyleBackColor = true;
            this.loadTypesButton.Click += new System.EventHandler(this.loadTypesButton_Click);
            // 
            // sfdt
            // 
            this.sfdt.DefaultExt = "types";
            this.sfdt.Filter = "Serialized type codes (*.types)|*.types|XML files (*.xml)|*.xml|All files (*.*)|*.*";
            this.sfdt.Title = "Save serialized event types";
            // 
            // ofdt
            // 
            this.ofdt.DefaultExt = "types";
            this.ofdt.FileName = "typecodes";
            this.ofdt.Filter = "Serialized type codes (*.types)|*.types|XML files (*.xml)|*.xml|All files (*.*)|*.*";
            this.ofdt.Title = "Load serialized event types";
            // 
            // EventUtil
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.loadTypesButton);
            this.Controls.Add(this.saveTypesButton);
            this.Controls.Add(this.loadObjectButton);
            this.Controls.Add(this.saveObjectButton);
            this.Controls.Add(this.clearButton);
            this.Controls.Add(this.sendButton);
            this.Controls.Add(this.eventTabs);
            this.Name = "EventUtil";
            this.Size = new System.Drawing.Size(544, 334);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.TabControl eventTabs;
        private System.Windows.Forms.Button sendButton;
        private System.Windows.Forms.Button clearButton;
        private System.Windows.Forms.Button saveObjectButton;
        private System.Windows.Forms.Button loadObjectButton;
        private System.Windows.Forms.OpenFileDialog ofd;
        private System.Windows.Forms.SaveFileDialog sfd;
        private System.Windows.Forms.Button saveTypesButton;
        private System.Windows.Forms.Button loadTypesButton;
        private System.Windows.Forms.SaveFileDialog sfdt;
        private System.Windows.Forms.OpenFileDialog ofdt;
    }
}
