using DRAREREX.Framework.UI.WinFormControls.Button;

namespace DRAREREX.Framework.UI.WinFormControls
{
    partial class DemoModeNoticeForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private DRAREREX.Framework.UI.WinFormControls.Button.ThemeableButton _buttonLaunchActivation;
        private System.Windows.Forms.ListView _serverNoticesListView;
        private System.Windows.Forms.ColumnHeader _serverNameColumnHeader;
        private System.Windows.Forms.ColumnHeader _serverStatusColumnHeader;
        private Label3D _labelNotice;
        private System.Windows.Forms.Label _stateDescLabel;
        private NonFlickerTableLayoutPanel _elementsTableLayoutPanel;
        private ThemeableButton _buttonContinueOrClose;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            BackgroundImage = null;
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DemoModeNoticeForm));
            this._buttonLaunchActivation = new DRAREREX.Framework.UI.WinFormControls.Button.ThemeableButton();
            this._elementsTableLayoutPanel = new DRAREREX.Framework.UI.WinFormControls.NonFlickerTableLayoutPanel(-1);
            this._labelNotice = new DRAREREX.Framework.UI.WinFormControls.Label3D(this.components);
            this._serverNoticesListView = new System.Windows.Forms.ListView();
            this._serverNameColumnHeader = new System.Windows.Forms.ColumnHeader();
            this._serverStatusColumnHeader = new System.Windows.Forms.ColumnHeader();
            this._stateDescLabel = new System.Windows.Forms.Label();
            this._buttonContinueOrClose = new DRAREREX.Framework.UI.WinFormControls.Button.ThemeableButton();
            this._elementsTableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _buttonLaunchActivation
            // 
            this._buttonLaunchActivation.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this._buttonLaunchActivation.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._buttonLaunchActivation.Name = "_buttonLaunchActivation";
            this._buttonLaunchActivation.Size = new System.Drawing.Size(230, 29);
            this._buttonLaunchActivation.TabIndex = 10;
            this._buttonLaunchActivation.Text = "(&Ok)";
            this._buttonLaunchActivation.UseVisualStyleBackColor = true;
            // 
            // _elementsTableLayoutPanel
            // 
            this._elementsTableLayoutPanel.BackColor = System.Drawing.Color.Transparent;
            this._elementsTableLayoutPanel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this._elementsTableLayoutPanel.ColumnCount = 5;
            this._elementsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 15F));
            this._elementsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this._elementsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 10F));
            this._elementsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
            this._elementsTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 15F));
            this._elementsTableLayoutPanel.Controls.Add(this._labelNotice, 0, 0);
            this._elementsTableLayoutPanel.Controls.Add(this._serverNoticesListView, 0, 1);
            this._elementsTableLayoutPanel.Controls.Add(this._stateDescLabel, 0, 2);
            this._elementsTableLayoutPanel.Controls.Add(this._buttonContinueOrClose, 3, 3);
            this._elementsTableLayoutPanel.Controls.Add(this._buttonLaunchActivation, 0, 3);
            this._elementsTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this._elementsTableLayoutPanel.Location = new System.Drawing.Point(0, 0);
            this._elementsTableLayoutPanel.Name = "_elementsTableLayoutPanel";
            this._elementsTableLayoutPanel.Padding = new System.Windows.Forms.Padding(0, 115, 0, 15);
            this._elementsTableLayoutPanel.RowCount = 4;
            this._elementsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._elementsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this._elementsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._elementsTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this._elementsTableLayoutPanel.Size = new System.Drawing.Size(600, 409);
            this._elementsTableLayoutPanel.TabIndex = 9;
            this._elementsTableLayoutPanel.SetColumnSpan(this._buttonContinueOrClose, 2);
            this._elementsTableLayoutPanel.SetColumnSpan(this._buttonLaunchActivation, 2);
            // 
            // _labelNotice
            // 
            this._labelNotice.AutoSize = true;
            this._labelNotice.BackColor = System.Drawing.Color.Transparent;
            this._labelNotice.ColorFrom = System.Drawing.SystemColors.Control;
            this._labelNotice.ColorTo = System.Drawing.SystemColors.ControlDark;
            this._elementsTableLayoutPanel.SetColumnSpan(this._labelNotice, 5);
            this._labelNotice.Dock = System.Windows.Forms.DockStyle.Top;
            this._labelNotice.Gradient = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this._labelNotice.Location = new System.Drawing.Point(2, 115);
            this._labelNotice.Margin = new System.Windows.Forms.Padding(2, 0, 2, 5);
            this._labelNotice.Name = "_labelNotice";
            this._labelNotice.Size = new System.Drawing.Size(596, 65);
            this._labelNotice.TabIndex = 9;
            this._labelNotice.Text = resources.GetString("_labelNotice.Text");
            this._labelNotice.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // _serverNoticesListView
            // 
            this._serverNoticesListView.BackColor = System.Drawing.SystemColors.Window;
            this._serverNoticesListView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._serverNoticesListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this._serverNameColumnHeader,
            this._serverStatusColumnHeader});
            this._elementsTableLayoutPanel.SetColumnSpan(this._serverNoticesListView, 5);
            this._serverNoticesListView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._serverNoticesListView.FullRowSelect = true;
            this._serverNoticesListView.Location = new System.Drawing.Point(1, 185);
            this._serverNoticesListView.Margin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this._serverNoticesListView.MultiSelect = false;
            this._serverNoticesListView.Name = "_serverNoticesListView";
            this._serverNoticesListView.Size = new System.Drawing.Size(598, 109);
            this._serverNoticesListView.TabIndex = 20;
            this._serverNoticesListView.UseCompatibleStateImageBehavior = false;
            this._serverNoticesListView.View = System.Windows.Forms.View.Details;
            this._serverNoticesListView.SelectedIndexChanged += new System.EventHandler(this.serverNoticesListView_SelectedIndexChanged);
            // 
            // _serverNameColumnHeader
            // 
            this._serverNameColumnHeader.Text = "Server";
            this._serverNameColumnHeader.Width = 142;
            // 
            // _serverStatusColumnHeader
            // 
            this._serverStatusColumnHeader.Text = "Status";
            this._serverStatusColumnHeader.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this._serverStatusColumnHeader.Width = 307;
            // 
            // _stateDescLabel
            // 
            this._stateDescLabel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(241)))), ((int)(((byte)(241)))), ((int)(((byte)(242)))));
            this._elementsTableLayoutPanel.SetColumnSpan(this._stateDescLabel, 5);
            this._stateDescLabel.Dock = System.Windows.Forms.DockStyle.Top;
            this._stateDescLabel.Location = new System.Drawing.Point(1, 294);
            this._stateDescLabel.Margin = new System.Windows.Forms.Padding(1, 0, 2, 15);
            this._stateDescLabel.Name = "_stateDescLabel";
            this._stateDescLabel.Padding = new System.Windows.Forms.Padding(1, 5, 0, 5);
            this._stateDescLabel.Size = new System.Drawing.Size(597, 50);
            this._stateDescLabel.TabIndex = 0;
            this._stateDescLabel.Text = " ";
            this._stateDescLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _buttonContinueOrClose
            // 
            this._buttonContinueOrClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._buttonContinueOrClose.Location = new System.Drawing.Point(324, 362);
            this._buttonContinueOrClose.Name = "_buttonContinueOrClose";
            this._buttonContinueOrClose.Size = new System.Drawing.Size(230, 29);
            this._buttonContinueOrClose.TabIndex = 0;
            this._buttonContinueOrClose.Text = "(&Cancel)";
            this._buttonContinueOrClose.UseVisualStyleBackColor = true;
            this._buttonContinueOrClose.Click += new System.EventHandler(this.buttonContinueOrCloseClick);
            // 
            // DemoModeNoticeForm
            // 
            this.AcceptButton = this._buttonLaunchActivation;
            this.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(241)))), ((int)(((byte)(241)))), ((int)(((byte)(242)))));
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(600, 409);
            this.Controls.Add(this._elementsTableLayoutPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "DemoModeNoticeForm";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "(DemoModeNoticeForm)";
            this._elementsTableLayoutPanel.ResumeLayout(false);
            this._elementsTableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
