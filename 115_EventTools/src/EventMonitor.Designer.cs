namespace EventTools
{
    partial class EventMonitor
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
            this.components = new System.ComponentModel.Container();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.eventSetTabs = new System.Windows.Forms.TabControl();
            this.currentEvent = new System.Windows.Forms.PropertyGrid();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.eventSetTabs);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.currentEvent);
            this.splitContainer1.Size = new System.Drawing.Size(524, 449);
            this.splitContainer1.SplitterDistance = 275;
            this.splitContainer1.TabIndex = 0;
            // 
            // eventSetTabs
            // 
            this.eventSetTabs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.eventSetTabs.Location = new System.Drawing.Point(0, 0);
            this.eventSetTabs.Name = "eventSetTabs";
            this.eventSetTabs.SelectedIndex = 0;
            this.eventSetTabs.Size = new System.Drawing.Size(524, 275);
            this.eventSetTabs.TabIndex = 0;
            // 
            // currentEvent
            // 
            this.currentEvent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.currentEvent.Location = new System.Drawing.Point(0, 0);
            this.currentEvent.Name = "currentEvent";
            this.currentEvent.Size = new System.Drawing.Size(524, 170);
            this.currentEvent.TabIndex = 0;
            // 
            // timer1
            // 
            this.timer1.Interval = 200;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // EventMonitor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer1);
            this.Name = "EventMonitor";
            this.Size = new System.Drawing.Size(524, 449);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.TabControl eventSetTabs;
        private System.Windows.Forms.PropertyGrid currentEvent;
        private System.Windows.Forms.Timer timer1;
    }
}
