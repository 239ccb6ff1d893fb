/*
 * A WinForms user control that shows details about one host in a bordered table: its name, server,
 * client and driver pack versions, host status and license status. A column of buttons on the left
 * raises events asking for a new email, SMS, voice or export object, or asking to remove the host
 * from the domain. The owner fills the display through write-only properties and listens to the
 * two events. The constructor must run InitializeComponent before it sets tooltips, localized
 * texts, appearance and margins, because those steps touch the child controls it creates.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.WinFormsControls;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.WinFormControls.ArchiveCreationWizardView;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog.Controls
{
	[InvariantAppeareranceControlAttribute]
	public class HostInfoControl : UserControl, IHostInfoControl
	{
        #region Designer Fields
        
        /// <summary>
        /// Owns the Label3D instances that are created with it, and is disposed in Dispose.
        /// </summary>
        private IContainer components;
        
        private System.Windows.Forms.Button _createEmail;
        
        private System.Windows.Forms.Button _createSms;

        private System.Windows.Forms.Button _createSpeaker;

	    private System.Windows.Forms.Button _removeFromDomain;

	    private System.Windows.Forms.Button _createExport;

        private TableLayoutPanel _buttonsPanel;

        /// <summary>
        /// Each Label3D title and the value control beside it share one row of _tablePanel, with
        /// titles in column 1 and values in column 2.
        /// </summary>
        private Label3D _serverVersionTitle;
		private System.Windows.Forms.TextBox _serverVersionValue;

		private System.Windows.Forms.TextBox _driverPackValue;
		private Label3D _driverPackTitle;

		private System.Windows.Forms.TextBox _clientVersionValue;
		private Label3D _clientVersionTitle;

		private Label3D _hostStatusValue;
	    private Label3D _licenseStatusValue;
		private Label3D _hostStatusTitle;
	    private Label3D _licenseStatusTitle;

        private System.Windows.Forms.TextBox _serverNameValue;
        private Label3D _serverNameTitle;

        private TableLayoutPanel _tablePanel;
    

        #endregion // Designer Fields

		/// <summary>
		/// Adds a colon after each localized title, so a resource text "X" is shown as "X:".
		/// </summary>
		const string TITLE_FORMAT = "{0}:";
        /// <summary>
        /// One tooltip serves the buttons and the overflow hints that value_MouseHover sets on the
        /// value text boxes.
        /// </summary>
        public ToolTip _toolTip;

		public HostInfoControl()
		{
            // The tooltip is created before InitializeComponent, and the SetToolTip calls come
            // after it because they need the buttons to exist.
            _toolTip = new ToolTip();
            _toolTip.Active = true;

			InitializeComponent();

			// These styles turn on double-buffered user painting for this control.
			this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			this.SetStyle(ControlStyles.UserPaint, true);
			this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
			DoubleBuffered = true;

            _toolTip.SetToolTip(_createSms, StringResources.DeviceConfiguration_SmsNotifierTemplateCreate_ToolTip);
            _toolTip.SetToolTip(_createEmail, StringResources.DeviceConfiguration_EmailNotifierTemplateCreate_ToolTip);
            _toolTip.SetToolTip(_createExport, StringResources.DeviceConfiguration_ExportAgentTemplateCreate_ToolTip);
            _toolTip.SetToolTip(_createSpeaker, StringResources.DeviceConfiguration_SpeakerTemplateCreate_ToolTip);
            _toolTip.SetToolTip(_removeFromDomain, StringResources.DeviceConfiguration_RemoveHostFromDomainMenuItem_Text);

		    _serverNameTitle.Text = string.Format(TITLE_FORMAT, StringResources.HostStatusInfoPresenter_HostName);
            // The client version title comes from a resource format method called with the fixed
            // argument "Arkiv".
            _clientVersionTitle.Text = string.Format(TITLE_FORMAT, StringResources.HostTypeDescriptor_ClientVersionFormat("Arkiv")); ;
            _driverPackTitle.Text = string.Format(TITLE_FORMAT,StringResources.PlatformInfoKeys_NorviVio__IPDriverPack); ;
            _serverVersionTitle.Text = string.Format(TITLE_FORMAT, StringResources.HostInfoControl_ServerVersion); ;
            _hostStatusTitle.Text = string.Format(TITLE_FORMAT, StringResources.HostInfoControl_HostStatus); ;
            _licenseStatusTitle.Text = string.Format(TITLE_FORMAT, StringResources.HostInfoControl_LicenseStatus);

            _createEmail.Text = StringResources.HostTypeDescriptor_CreateEmail;
		    _createEmail.Visible = true;
            _createSms.Text = StringResources.HostTypeDescriptor_CreateSms;
		    _createSms.Visible = true;
            _createSpeaker.Text = StringResources.HostTypeDescriptor_CreateVoice;
		    _createSpeaker.Visible = true;
            _createExport.Text = StringResources.HostTypeDescriptor_CreateExportAgent;
		    _createExport.Visible = true;
		    _removeFromDomain.Text = StringResources.HostTypeDescriptor_ExcludeServer;

            // The appearance setter is resolved through the service locator. The loop covers only
            // direct children, and after InitializeComponent that is just _tablePanel.
            var appearanceSetter = Framework.Utility.DependencyInjector.ServiceLocator.GetInstance<IWinFormControlAppearanceSetter>();
            foreach (Control c in Controls)
            {
                appearanceSetter.SetAppearance(c);
            }

            // Sets a top margin that roughly centres each text box in a row one sixth of the panel
            // height; for example, a height of 157 gives 157/6 = 26 in integer division, and a
            // 20-pixel box gets (26-20)/2 = 3.
            _tablePanel.Controls.OfType<System.Windows.Forms.TextBox>().ForEach(textBox =>
            {
                textBox.Margin = new Padding(3, (_tablePanel.Height / 6 - textBox.Height) / 2, 0, 0);
            });


		}

		
		public event EventHandler RemoveHostFromDomain;
		public event Framework.Utility.DataEventHandler<DisplayableObjectType> NewDisplayableObjectRequested;

        /// <summary>
        /// Write-only. Both not_running and critical show the stopped text, while any status not
        /// listed, including unknown values, shows the started text.
        /// </summary>
        public garvito.ngp.BusinessLayer.SHostStatus HostStatus
        {
            set
            {
				switch( value.Status )
				{
				case garvito.ngp.BusinessLayer.EHostStatus.forbidden:
					_hostStatusValue.Text = StringResources.HostInfoControl_ServerForbidden;
					break;
				case garvito.ngp.BusinessLayer.EHostStatus.alien:
					_hostStatusValue.Text = StringResources.HostInfoControl_ServerAlien;
					break;
                case garvito.ngp.BusinessLayer.EHostStatus.not_running:
				case garvito.ngp.BusinessLayer.EHostStatus.critical:
					_hostStatusValue.Text = StringResources.HostInfoControl_ServerStopped;
					break;
				default:
					_hostStatusValue.Text = StringResources.HostInfoControl_ServerStarted;
					break;
                }
            }
        }

		public string LicenseStatus
		{
			set
			{
				_licenseStatusValue.Text = value;
			}
		}

		/// <summary>
		/// When true, disables the four create buttons. The remove button is left alone and is
		/// controlled only by IsHostDeletableFromDomain.
		/// </summary>
		public bool IsHostUnavailable
        {
            set
            {
                _createEmail.Enabled = 
                    _createSms.Enabled =  
                    _createSpeaker.Enabled =
					_createExport.Enabled = !value;
            }
        }

		public bool IsHostDeletableFromDomain
		{
			get
			{
				return _removeFromDomain.Enabled;
			}
			set
			{
				_removeFromDomain.Enabled = value;
			}
		}

		/// <summary>
		/// Keeps only the text before the first '-', so "1.2.3-rc" shows as "1.2.3", and a value
		/// with no dash is shown whole. A null value throws on Split.
		/// </summary>
		public string ServerVersion
		{
			set
			{
				var longVersion = value.Split('-').FirstOrDefault();
                _serverVersionValue.Text = SorterVersionIfNeed(longVersion);
			}
		}

        /// <summary>
        /// Returns the text box itself rather than a string. Unlike the other value boxes, it is
        /// not set ReadOnly, so its text can be edited.
        /// </summary>
        public System.Windows.Forms.TextBox ServerName
        {
            get { return _serverNameValue; }
        }

		public string ClientVersion
		{
			set
			{
                // The " x64" or " x32" suffix reflects the bitness of the current process, not the
                // operating system.
                _clientVersionValue.Text = SorterVersionIfNeed(value) + (Environment.Is64BitProcess ? " x64" : " x32"); 
			}
		}

        public string DriverPackVersion
		{
			set
			{
				_driverPackValue.Text = SorterVersionIfNeed(value);
			}
		}

        /// <summary>
        /// Returns its input unchanged. All three version setters route their text through here.
        /// </summary>
        private string SorterVersionIfNeed(string fullVersion)
        {
            return fullVersion;
        }

        /// <summary>
        /// Wired to the MouseHover event of all four value text boxes. It shows the full text as a
        /// tooltip only when the rendered width is larger than the box, and clears the tooltip
        /// otherwise.
        /// </summary>
        void value_MouseHover(object sender, EventArgs e)
        {
            var textBox = (System.Windows.Forms.TextBox) sender;
            if (TextRenderer.MeasureText(textBox.Text, textBox.Font).Width > textBox.Width)
            {
                _toolTip.SetToolTip(textBox, textBox.Text);
                _toolTip.Active = true;
            }
            else
                _toolTip.SetToolTip(textBox, null);
        }
         
	    /// <summary>
	    /// Each create button click maps to one DisplayableObjectType and goes through
	    /// onNewDisplayableObjectRequested.
	    /// </summary>
	    void createEmail_Click(object sender, EventArgs e)
	    {
            onNewDisplayableObjectRequested(DisplayableObjectType.EmailNotifier);
	    }

 		void createSms_Click(object sender, EventArgs e)
 	    {
			onNewDisplayableObjectRequested(DisplayableObjectType.SmsNotifier);
 	    }

	    void createSpeaker_Click(object sender, EventArgs e)
	    {
			onNewDisplayableObjectRequested(DisplayableObjectType.VoiceNotifier);
	    }

	    void createExport_Click(object sender, EventArgs e)
	    {
			onNewDisplayableObjectRequested(DisplayableObjectType.Export);
	    }

	    /// <summary>
	    /// Shows the warning and message separated by a blank line, and raises RemoveHostFromDomain
	    /// with this control as sender only if the user picks Yes.
	    /// </summary>
	    void removeFromDomain_Click(object sender, EventArgs e)
	    {
	        if (LocalizedMessageBox.Show(this,
	                                     StringResources.DeviceConfiguration_ConfirmRemovingHostFromDomain_Warning + 
	                                     "\n\n" +
	                                     StringResources.DeviceConfiguration_ConfirmRemovingHostFromDomain_Message,
	                                     StringResources.Global_WarningCaption,
	                                     MessageBoxButtons.YesNo,
	                                     MessageBoxIcon.Warning) == DialogResult.Yes)
	            Framework.Utility.CallHelper.Call(RemoveHostFromDomain, this);
	    }
	    
	    void runUtility_Click(object sender, EventArgs e)
	    {
	       
	    }

	    /// <summary>
	    /// Public, so the request can also be raised without a button click. The control itself is
	    /// passed as the sender.
	    /// </summary>
	    public void onNewDisplayableObjectRequested(DisplayableObjectType deviceType)
		{
			Framework.Utility.CallHelper.Call(NewDisplayableObjectRequested, this, deviceType);
		}

		#region IDisposable Members

		/// <summary>
		/// Disposes the component container holding the Label3D instances before base disposal
		/// releases the control and its children.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion
        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();

            this._createEmail = new System.Windows.Forms.Button();
            this._createSms = new System.Windows.Forms.Button();
            this._createSpeaker = new System.Windows.Forms.Button();
            this._removeFromDomain = new System.Windows.Forms.Button();
            this._createExport = new System.Windows.Forms.Button();

            this._clientVersionValue = new System.Windows.Forms.TextBox();
            this._driverPackValue = new System.Windows.Forms.TextBox();
            this._serverVersionValue = new System.Windows.Forms.TextBox();
            this._serverNameValue = new System.Windows.Forms.TextBox();

            this._licenseStatusValue = new Label3D(this.components);
            this._hostStatusValue = new Label3D(this.components);

            this._serverNameTitle = new Label3D(this.components);
            this._licenseStatusTitle = new Label3D(this.components);
            this._hostStatusTitle = new Label3D(this.components);
            this._clientVersionTitle = new Label3D(this.components);
            this._driverPackTitle = new Label3D(this.components);
            this._serverVersionTitle = new Label3D(this.components);
            // 
            // _tablePanel
            // 
            _tablePanel = new TableLayoutPanel();
            // 
            // _buttonsPanel
            // 
            _buttonsPanel = new TableLayoutPanel();
            _tablePanel.SuspendLayout();
            _buttonsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _createEmail
            // 
            this._createEmail.Name = "_createEmail";
            this._createEmail.TabIndex = 0;
            this._createEmail.Text = "<Create Email>";
            this._createEmail.UseVisualStyleBackColor = true;
            this._createEmail.Click += new System.EventHandler(this.createEmail_Click);
            // 
            // _createSms
            // 
            this._createSms.Name = "_createSms";
            this._createSms.TabIndex = 1;
            this._createSms.Text = "<Create SMS>";
            this._createSms.UseVisualStyleBackColor = true;
            this._createSms.Click += new System.EventHandler(this.createSms_Click);
            // 
            // _createSpeaker
            // 
            this._createSpeaker.Name = "_createSpeaker";
            this._createSpeaker.TabIndex = 2;
            this._createSpeaker.Text = "<Create voice>";
            this._createSpeaker.UseVisualStyleBackColor = true;
            this._createSpeaker.Click += new System.EventHandler(this.createSpeaker_Click);
            // 
            // _createExport
            // 
            this._createExport.Name = "_createExport";
            this._createExport.TabIndex = 23;
            this._createExport.Text = "<Create export>";
            this._createExport.UseVisualStyleBackColor = true;
            this._createExport.Click += new System.EventHandler(this.createExport_Click);
            // 
            // _removeFromDomain
            // 
            this._removeFromDomain.Name = "_removeFromDomain";
            this._removeFromDomain.TabIndex = 3;
            this._removeFromDomain.Text = "<Exclude from domain>";
            this._removeFromDomain.UseVisualStyleBackColor = true;
            this._removeFromDomain.Click += new System.EventHandler(this.removeFromDomain_Click);
            // 
            // _serverNameValue
            // 
            this._serverNameValue.ForeColor = Color.Black;
            this._serverNameValue.Name = "_serverNameValue";
            this._serverNameValue.TabIndex = 29;
            this._serverNameValue.Dock = System.Windows.Forms.DockStyle.Fill;
            this._serverNameValue.Text = "<>";
            this._serverNameValue.MouseHover += new EventHandler(value_MouseHover);
            // 
            // _serverNameTitle
            // 
            this._serverNameTitle.AutoSize = true;
            this._serverNameTitle.ColorFrom = System.Drawing.SystemColors.Control;
            this._serverNameTitle.ColorTo = System.Drawing.SystemColors.ControlDark;
            this._serverNameTitle.Gradient = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this._serverNameTitle.Name = "_serverNameTitle";
            this._serverNameTitle.MinimumSize = new System.Drawing.Size(50, 13);
            this._serverNameTitle.Margin = new Padding(0,2,0,0);
            this._serverNameTitle.TabIndex = 28;
            this._serverNameTitle.Dock = System.Windows.Forms.DockStyle.Fill;
            this._serverNameTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._serverNameTitle.Text = "<Server name>";
            // 
            // _serverVersionValue
            // 
            this._serverVersionValue.Name = "_serverVersionValue";
            this._serverVersionValue.ReadOnly = true;
            this._serverVersionValue.TabIndex = 7;
            this._serverVersionValue.Dock = System.Windows.Forms.DockStyle.Fill;
            this._serverVersionValue.Text = "<>";
            this._serverVersionValue.MouseHover += new EventHandler(value_MouseHover);
            // 
            // _serverVersionTitle
            // 
            this._serverVersionTitle.AutoSize = true;
            this._serverVersionTitle.ColorFrom = System.Drawing.SystemColors.Control;
            this._serverVersionTitle.ColorTo = System.Drawing.SystemColors.ControlDark;
            this._serverVersionTitle.Gradient = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this._serverVersionTitle.Name = "_serverVersionTitle";
            this._serverVersionTitle.MinimumSize = new System.Drawing.Size(50, 13);
            this._serverVersionTitle.Margin = new Padding(0, 2, 0, 0);
            this._serverVersionTitle.TabIndex = 6;
            this._serverVersionTitle.Dock = System.Windows.Forms.DockStyle.Fill;
            this._serverVersionTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._serverVersionTitle.Text = "<Server version>";
            // 
            // _clientVersionValue
            // 
            this._clientVersionValue.Name = "_clientVersionValue";
            this._clientVersionValue.ReadOnly = true;
            this._clientVersionValue.TabIndex = 15;
            this._clientVersionValue.Dock = System.Windows.Forms.DockStyle.Fill;
            this._clientVersionValue.Text = "<>";
            this._clientVersionValue.MouseHover += new EventHandler(value_MouseHover);
            // 
            // _clientVersionTitle
            // 
            this._clientVersionTitle.AutoSize = true;
            this._clientVersionTitle.ColorFrom = System.Drawing.SystemColors.Control;
            this._clientVersionTitle.ColorTo = System.Drawing.SystemColors.ControlDark;
            this._clientVersionTitle.Gradient = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this._clientVersionTitle.Name = "_clientVersionTitle";
            this._clientVersionTitle.MinimumSize = new System.Drawing.Size(50, 13);
            this._clientVersionTitle.Margin = new Padding(0, 2, 0, 0);
            this._clientVersionTitle.TabIndex = 20;
            this._clientVersionTitle.Dock = System.Windows.Forms.DockStyle.Fill;
            this._clientVersionTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._clientVersionTitle.Text = "<Client version>";
            // 
            // _driverPackValue
            // 
            this._driverPackValue.Name = "_driverPackValue";
            this._driverPackValue.ReadOnly = true;
            this._driverPackValue.TabIndex = 13;
            this._driverPackValue.Dock = System.Windows.Forms.DockStyle.Fill;
            this._driverPackValue.Text = "<>";
            this._driverPackValue.MouseHover += new EventHandler(value_MouseHover);
            // 
            // _driverPackTitle
            // 
            this._driverPackTitle.AutoSize = true;
            this._driverPackTitle.ColorFrom = System.Drawing.SystemColors.Control;
            this._driverPackTitle.ColorTo = System.Drawing.SystemColors.ControlDark;
            this._driverPackTitle.Gradient = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this._driverPackTitle.Name = "_driverPackTitle";
            this._driverPackTitle.MinimumSize = new System.Drawing.Size(50, 13);
            this._driverPackTitle.Margin = new Padding(0, 2, 0, 0);
            this._driverPackTitle.TabIndex = 14;
            this._driverPackTitle.Dock = System.Windows.Forms.DockStyle.Fill;
            this._driverPackTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._driverPackTitle.Text = "<Driver pack version>";
            // 
            // _hostStatusValue
            // 
            this._hostStatusValue.Name = "_hostStatusValue";
            this._hostStatusValue.TabIndex = 13;
            this._hostStatusValue.Dock = System.Windows.Forms.DockStyle.Fill;
            this._hostStatusValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._hostStatusValue.Text = "<>";
            // 
            // _hostStatusTitle
            // 
            this._hostStatusTitle.AutoSize = true;
            this._hostStatusTitle.ColorFrom = System.Drawing.SystemColors.Control;
            this._hostStatusTitle.ColorTo = System.Drawing.SystemColors.ControlDark;
            this._hostStatusTitle.Gradient = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this._hostStatusTitle.Name = "_hostStatusTitle";
            this._hostStatusTitle.MinimumSize = new System.Drawing.Size(50, 13);
            this._hostStatusTitle.TabIndex = 26;
            this._hostStatusTitle.Dock = DockStyle.Fill;
            this._hostStatusTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._hostStatusTitle.Text = "<Host status>";
            this._hostStatusTitle.Margin = new Padding(0);
            // 
            // _licenseStatusValue
            // 
            this._licenseStatusValue.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._licenseStatusValue.Name = "_hostStatusValue";
            this._licenseStatusValue.TabIndex = 13;
            this._licenseStatusValue.Dock = System.Windows.Forms.DockStyle.Fill;
            this._licenseStatusValue.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._licenseStatusValue.Text = "<>";
            // 
            // _licenseStatusTitle
            // 
            this._licenseStatusTitle.AutoSize = true;
            this._licenseStatusTitle.ColorFrom = System.Drawing.SystemColors.Control;
            this._licenseStatusTitle.ColorTo = System.Drawing.SystemColors.ControlDark;
            this._licenseStatusTitle.Gradient = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this._licenseStatusTitle.Name = "_licenseStatusTitle";
            this._licenseStatusTitle.TabIndex = 27;
            this._licenseStatusTitle.MinimumSize = new System.Drawing.Size(50, 13);
            this._licenseStatusTitle.Dock = System.Windows.Forms.DockStyle.Fill;
            this._licenseStatusTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this._licenseStatusTitle.Text = "<License Status>";
            this._licenseStatusTitle.Margin = new Padding(0);
            // 
            // _buttonsPanel
            // 
            _buttonsPanel.Controls.Add(_createExport);
            _buttonsPanel.Controls.Add(_removeFromDomain);
            _buttonsPanel.Controls.Add(_createSpeaker);
            _buttonsPanel.Controls.Add(_createSms);
            _buttonsPanel.Controls.Add(_createEmail);
            _buttonsPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            _buttonsPanel.Padding = Padding.Empty;
            _buttonsPanel.Margin = Padding.Empty;
            _buttonsPanel.RowCount = _buttonsPanel.Controls.Count;
            _buttonsPanel.ColumnCount = 1;
            foreach (Control button in _buttonsPanel.Controls)
            {
                button.Dock = DockStyle.Top;
                button.Size = new Size(100, 27);
                button.Padding = Padding.Empty;
                button.Margin = new Padding(0, 3, 8, 3);
                _buttonsPanel.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Percent, 100f / _buttonsPanel.Controls.Count));
            }
            // 
            // _tablePanel
            // 
            _tablePanel.Name = "MainTableLayoutPanel";
            _tablePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            _tablePanel.Padding = Padding.Empty;
            _tablePanel.Margin = Padding.Empty;
            _tablePanel.ColumnCount = 3;
            _tablePanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 200));
            _tablePanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 120));
            _tablePanel.ColumnStyles.Add(new ColumnStyle());
            _tablePanel.RowCount = 6;
            _tablePanel.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Percent, 14));
            _tablePanel.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Percent, 14));
            _tablePanel.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Percent, 14));
            _tablePanel.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Percent, 14));
            _tablePanel.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Percent, 24));
            _tablePanel.RowStyles.Add(new RowStyle(System.Windows.Forms.SizeType.Percent, 20));
            _tablePanel.Controls.Add(_buttonsPanel, 0, 0);
            _tablePanel.SetRowSpan(_buttonsPanel, 6);
            _tablePanel.Controls.Add(_serverNameTitle, 1, 0);
            _tablePanel.Controls.Add(_serverNameValue, 2, 0);
            _tablePanel.Controls.Add(_serverVersionTitle, 1, 1);
            _tablePanel.Controls.Add(_serverVersionValue, 2, 1);
			_tablePanel.Controls.Add(_clientVersionTitle, 1, 2);
			_tablePanel.Controls.Add(_clientVersionValue, 2, 2);
			_tablePanel.Controls.Add(_driverPackTitle, 1, 3);
			_tablePanel.Controls.Add(_driverPackValue, 2, 3);
			_tablePanel.Controls.Add(_hostStatusTitle, 1, 4);
			_tablePanel.Controls.Add(_hostStatusValue, 2, 4);
            _tablePanel.Controls.Add(_licenseStatusTitle, 1, 5);
            _tablePanel.Controls.Add(_licenseStatusValue, 2, 5);


            // 
            // HostInfoControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Name = "HostInfoControl";
            this.Padding = new System.Windows.Forms.Padding(8, 5, 8, 5);
            this.Size = new System.Drawing.Size(570, 169);
            this.Controls.Add(_tablePanel);
            _buttonsPanel.ResumeLayout(false);
            _tablePanel.ResumeLayout(false);
            this.ResumeLayout();

        }

        #endregion // Windows Form Designer generated code
    }
}
