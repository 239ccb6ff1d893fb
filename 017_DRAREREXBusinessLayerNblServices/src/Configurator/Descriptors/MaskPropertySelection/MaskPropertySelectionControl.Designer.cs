using System.Windows.Forms;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors.MaskPropertySelection
{
    partial class MaskPropertySelectionControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private global::System.ComponentModel.IContainer components = null;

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
            this.mainPanel = new global::System.Windows.Forms.TableLayoutPanel();
            this.cancelButton = new global::System.Windows.Forms.Button();
            this.applyButton = new global::System.Windows.Forms.Button();
            this.valuesPanel = new global::System.Windows.Forms.FlowLayoutPanel();
            this.mainPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainPanel
            // 
            this.mainPanel.ColumnCount = 2;
            this.mainPanel.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle(global::System.Windows.Forms.SizeType.Percent, 100F));
            this.mainPanel.ColumnStyles.Add(new global::System.Windows.Forms.ColumnStyle());
            this.mainPanel.Controls.Add(this.cancelButton, 1, 1);
            this.mainPanel.Controls.Add(this.applyButton, 0, 1);
            this.mainPanel.Controls.Add(this.valuesPanel, 0, 0);
            this.mainPanel.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this.mainPanel.Location = new global::System.Drawing.Point(0, 0);
            this.mainPanel.Margin = new global::System.Windows.Forms.Padding(0);
            this.mainPanel.Name = "mainPanel";
            this.mainPanel.RowCount = 2;
            this.mainPanel.RowStyles.Add(new global::System.Windows.Forms.RowStyle(global::System.Windows.Forms.SizeType.Percent, 100F));
            this.mainPanel.RowStyles.Add(new global::System.Windows.Forms.RowStyle(global::System.Windows.Forms.SizeType.Absolute, 30F));
            this.mainPanel.RowStyles.Add(new global::System.Windows.Forms.RowStyle(global::System.Windows.Forms.SizeType.Absolute, 20F));
            this.mainPanel.Size = new global::System.Drawing.Size(220, 250);
            this.mainPanel.TabIndex = 0;
            // 
            // cancelButton
            // 
            this.cancelButton.Anchor = ((global::System.Windows.Forms.AnchorStyles)(((global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Bottom)
                        | global::System.Windows.Forms.AnchorStyles.Right)));
            this.cancelButton.Location = new global::System.Drawing.Point(142, 223);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new global::System.Drawing.Size(75, 24);
            this.cancelButton.TabIndex = 0;
            this.cancelButton.Text = "<Cancel>";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new global::System.EventHandler(this.cancelButton_Click);
            // 
            // applyButton
            // 
            this.applyButton.Anchor = ((global::System.Windows.Forms.AnchorStyles)(((global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Bottom)
                        | global::System.Windows.Forms.AnchorStyles.Right)));
            this.applyButton.Location = new global::System.Drawing.Point(61, 223);
            this.applyButton.Name = "applyButton";
            this.applyButton.Size = new global::System.Drawing.Size(75, 24);
            this.applyButton.TabIndex = 1;
            this.applyButton.Text = "<apply>";
            this.applyButton.UseVisualStyleBackColor = true;
            this.applyButton.Click += new global::System.EventHandler(this.applyButton_Click);
            // 
            // valuesPanel
            // 
            this.valuesPanel.AutoScroll = true;
            this.valuesPanel.BorderStyle = global::System.Windows.Forms.BorderStyle.FixedSingle;
            this.mainPanel.SetColumnSpan(this.valuesPanel, 2);
            this.valuesPanel.Dock = global::System.Windows.Forms.DockStyle.Fill;
            this.valuesPanel.FlowDirection = global::System.Windows.Forms.FlowDirection.TopDown;
            this.valuesPanel.Location = new global::System.Drawing.Point(6, 6);
            this.valuesPanel.Margin = new global::System.Windows.Forms.Padding(3, 3, 3, 0);
            this.valuesPanel.Name = "valuesPanel";
            this.valuesPanel.Padding = new global::System.Windows.Forms.Padding(3);
            this.valuesPanel.Size = new global::System.Drawing.Size(208, 208);
            this.valuesPanel.TabIndex = 2;
            this.valuesPanel.WrapContents = false;
            // 
            // MaskPropertySelectionControl
            // 
            this.AutoScaleDimensions = new global::System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.mainPanel);
            this.Name = "MaskPropertySelectionControl";
            this.Size = new global::System.Drawing.Size(220, 250);
            this.mainPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private TableLayoutPanel mainPanel;
        private Button cancelButton;
        private Button applyButton;
        private FlowLayoutPanel valuesPanel;
    }
}
