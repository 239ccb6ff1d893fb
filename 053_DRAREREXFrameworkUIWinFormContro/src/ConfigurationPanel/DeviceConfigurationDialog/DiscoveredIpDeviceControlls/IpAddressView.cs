/*
 * Shows, and where allowed edits, the address, port and either the MAC address or the device
 * category of one discovered IP device bound through Bind. UpdateFields reads the bound data's
 * read-only flags and IsEditable, then shows the values either in labels or in text boxes and a
 * category combo box. Edits flow back into the data through the shared TextChanged handler, which
 * raises IpAddressChanged. The view follows the data's SetDuplicate event to show a red
 * duplicate-address warning, and Bind and ResetView move that subscription.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Norvivio.Bl.Config;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog.DiscoveredIpDevicesView;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.OEM;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.Utility.Portability;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog.DiscoveredIpDeviceControlls
{
	public class IpAddressView : ThemeableUserControl
	{
		/// <summary>
		/// Null before Bind and after ResetView; UpdateFields and showDuplicateIpAddressAlert read
		/// it without a null check, so they must only run while data is bound.
		/// </summary>
		private IDiscoveredIpDeviceData _data;
		private bool _isEditable;

		#region Contructors
		public IpAddressView()
		{
			InitializeComponent();
  
			_deviceTypeValues.DisableMouseWheel();
			setDeviceTypeItems();

			_portTitle.Text = StringResources.DeviceConfigurationDialog_DiscoveredIpDeviceControlls_ModelView_Port;
			_ipAddressTitle.Text = StringResources.DeviceConfigurationDialog_DiscoveredIpDeviceControlls_ModelView_IpAddress;
			_ipAddressAlertLabel.Text = StringResources.DeviceConfigurationDialog_DiscoveredIpDeviceControlls_ModelView_IpAddressAlert;

			// Both text boxes share these handlers, so an edit in either one writes both the
			// address and the port back into the data.
			_ipAddressValue.Click += ipAddressValue_Click;
			_ipAddressEdit.KeyUp += ipTextBox_KeyUp;
			_ipAddressEdit.TextChanged += ipAddressEdit_TextChanged;
			_portEdit.KeyUp += ipTextBox_KeyUp;
			_portEdit.TextChanged += ipAddressEdit_TextChanged;

			applyStyle();
		}

		private void applyStyle()
		{
			_ipAddressAlertLabel.ForeColor =
				_ipAddressTitle.ForeColor =
				_macAddressTitle.ForeColor =
				_macAddressValue.ForeColor =
				_portTitle.ForeColor =
				_portValue.ForeColor =
				OemUiTuning.LabelTextColor;

			ServiceLocator.GetInstance<IWinFormControlAppearanceSetter>().SetAppearance(_ipAddressValue);
		}
		#endregion

		#region Events

		public event DataEventHandler<EDeviceCategory> DeviceCategoryChangeRequested;
		public event EventHandler AutoDetectRequested;
		public event EventHandler IpAddressChanged;
		#endregion

		public bool IsEditable
		{
			get => _isEditable;
			set
			{
				// An unchanged value returns early, so setting the same value does not call
				// UpdateFields, which needs bound data.
				if (_isEditable == value)
				{
					return;
				}
				_isEditable = value;
				UpdateFields();
			}
		}

		/// <summary>
		/// The old data's SetDuplicate handler is removed first, so a previously bound object no
		/// longer drives this view's warning. _isEditable is assigned directly so that UpdateFields
		/// runs exactly once, even when the flag is unchanged.
		/// </summary>
		public void Bind(IDiscoveredIpDeviceData data, bool isEditable = true)
		{
			if (_data != null)
			{
				_data.SetDuplicate -= showDuplicateIpAddressAlert;
			}

			_data = Guard.ArgumentNotNull(data, nameof(data));
			_data.SetDuplicate += showDuplicateIpAddressAlert;
			_isEditable = isEditable;

			UpdateFields();
		}

		public void UpdateFields()
		{
			var isIPReadOnly = _data.IsIPAddressReadOnly;
			var isCategoryReadOnly = _data.IsCategoryReadOnly;
			// For example, with IsEditable true, a writable category and a read-only address, the
			// combo box is shown, the address appears as a link, and both text boxes are hidden.
			var isCategoryEditable = IsEditable && !isCategoryReadOnly;
			var isIpEditable = IsEditable && !isIPReadOnly;

			if (isCategoryEditable)
			{
				// Detaching the handler keeps this selection, made in code, from raising
				// DeviceCategoryChangeRequested.
				_deviceTypeValues.SelectedIndexChanged -= deviceTypeValues_SelectedIndexChanged;
				_deviceTypeValues.SelectedItem = _data.Category;
				_deviceTypeValues.SelectedIndexChanged += deviceTypeValues_SelectedIndexChanged;
			}

			// A read-only category titles the third row as the MAC address shown below it;
			// otherwise the title names the device-type combo box.
			_macAddressTitle.Text = isCategoryReadOnly ?
				StringResources.DeviceConfigurationDialog_DiscoveredIpDeviceControlls_ModelView_MACAddress :
				StringResources.DeviceConfigurationDialog_DiscoveredIpDeviceControlls_ModelView_DeviceType;
			setMacAddress(_data.MacAddress);

			// Without detaching, writing the data's values into the boxes would copy them straight
			// back into the data and raise IpAddressChanged.
			_ipAddressEdit.TextChanged -= ipAddressEdit_TextChanged;
			_portEdit.TextChanged -= ipAddressEdit_TextChanged;

			setIpAddress(_data.IpAddress, isIPReadOnly);
			setPort(_data.Port.ToString(), isIPReadOnly);

			_ipAddressEdit.TextChanged += ipAddressEdit_TextChanged;
			_portEdit.TextChanged += ipAddressEdit_TextChanged;

			_ipAddressValue.Visible = isIPReadOnly;
			_ipAddressValue.Enabled = isValidIpAddress(_ipAddressValue.Text);
			_portValue.Visible = isIPReadOnly;
			_ipAddressEdit.Visible = _portEdit.Visible = isIpEditable;
			// ACFA devices keep the boxes visible but disabled.
			_ipAddressEdit.Enabled = _portEdit.Enabled = isIpEditable && _data.Category != EDeviceCategory.AcfaDevice;
			_macAddressValue.Visible = isCategoryReadOnly;
			_deviceTypeValues.Visible = isCategoryEditable;

			// Refreshes the duplicate warning from the newly bound data.
			showDuplicateIpAddressAlert(null, null);
		}

		private void setDeviceTypeItems()
		{
			_deviceTypeValues.BeginUpdate();
			try
			{
				_deviceTypeValues.Items.Add(new ComboBoxItem(StringResources.VideoDeviceInfoCategory_value, EDeviceCategory.IpDevice));
				_deviceTypeValues.Items.Add(new ComboBoxItem(StringResources.VideoDeviceInfoCategoryWidthEmbedded_value, EDeviceCategory.IpDeviceWithStorage));
				_deviceTypeValues.Items.Add(new ComboBoxItem(StringResources.TextEventDevice_value, EDeviceCategory.TextEventDevice));
				_deviceTypeValues.Items.Add(new ComboBoxItem(StringResources.ACFADevice_value, EDeviceCategory.AcfaDevice));
			}
			finally
			{
				_deviceTypeValues.EndUpdate();
			}
			_deviceTypeValues.AutoExtendDropDownWidth();
		}

		private bool isValidIpAddress(string ip)
		{
			return IpAddressHelper.IsValidIpAddress(ip);
		}

		public void ResetView()
		{
			if (_data != null)
			{
				_data.SetDuplicate -= showDuplicateIpAddressAlert;
			}

			_data = null;
			_portValue.Visible = false;
			_ipAddressValue.Visible = false;
			_ipAddressEdit.Visible = false;
			_portEdit.Visible = false;
			_macAddressValue.Visible = false;
			_deviceTypeValues.Visible = false;
			_picWarning.Visible = false;
		}

		#region Private Methods
		
		private void ipAddressValue_Click(object sender, EventArgs e)
		{
			// In read-only mode these labels hold the data's address and port, as set by
			// UpdateFields.
			PortabilityUtils.FileManager.OpenUrl("http://" + _ipAddressValue.Text + ":" + _portValue.Text);
		}

		private void ipAddressEdit_TextChanged(object sender, EventArgs e)
		{
			if (_data == null)
				return;

			// The address is always written, but the port only when it parses: "8080 " trims to
			// 8080, while "70000" exceeds 65535 and leaves the data's port unchanged.
			_data.IpAddress = _ipAddressEdit.Text.Trim();
			if (tryParsePort(out var port))
				_data.Port = port;

			CallHelper.Call(this, IpAddressChanged);
		}

		private void ipTextBox_KeyUp(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Return)
				CheckAutoDetect();
		}

		/// <summary>
		/// UpdateFields and a category change overwrite this enabled state again.
		/// </summary>
		public void UpdateReadOnlyProperties(bool isPortEnable)
		{
			_portEdit.Enabled = isPortEnable;
		}

		private void deviceTypeValues_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (_data == null || !(_deviceTypeValues.SelectedItem is ComboBoxItem item))
				return;

			var category = (EDeviceCategory)item.Value;
			// Applies the same ACFA rule as UpdateFields right away, but the category itself is
			// only requested through the event, not written to the data.
			_ipAddressEdit.Enabled = _portEdit.Enabled = category != EDeviceCategory.AcfaDevice;
			CallHelper.Call(this, DeviceCategoryChangeRequested, category);
		}

		private void setMacAddress(string value)
		{
			// A null or empty MAC shows the localized NotDefined text.
			_macAddressValue.Text = string.IsNullOrEmpty(value) ? StringResources.DeviceConfigurationDialog_DiscoveredIpDeviceControlls_ModelView_NotDefined : value;
		}

		private void setIpAddress(string value, bool isReadOnly)
		{
			if (isReadOnly)
			{
				_ipAddressValue.Text = value;
			}
			else
			{
				_ipAddressEdit.Text = value;
			}
		}

		private void setPort(string value, bool isReadOnly)
		{
			if (isReadOnly)
			{
				_portValue.Text = value;
			}
			else
			{
				_portEdit.Text = value;
			}
		}

		private bool tryParsePort(out ushort port)
		{
			port = 0;
			return !string.IsNullOrEmpty(_portEdit.Text) && ushort.TryParse(_portEdit.Text.Trim(), out port);
		}

		private void CheckAutoDetect()
		{
			if (_data == null)
				return;

			// Auto-detect runs only when an address is present and the port is above 0; an
			// unparsable port never reaches the data.
			if (!string.IsNullOrEmpty(_data.IpAddress) && _data.Port > 0)
				CallHelper.Call(this, AutoDetectRequested);
		}

		void showDuplicateIpAddressAlert(object sender, EventArgs e)
		{
			// The red is set again here because applyStyle replaces the designer's red with the
			// OEM label color.
			_ipAddressAlertLabel.ForeColor = Color.Red;
			// A duplicate swaps the address and port titles for the warning icon and alert text in
			// the same row.
			_picWarning.Visible = _ipAddressAlertLabel.Visible = _data.Duplicate;
			_ipAddressTitle.Visible = _portTitle.Visible = !_data.Duplicate;
		}
		#endregion

		#region .Net Designer Region
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds a two-column, four-row table. Row 0 holds the address title or alert and the port
		/// title, and row 1 holds the address and port values. Row 2 holds the MAC/device title,
		/// and row 3 holds the MAC label or combo box, spanning both columns.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this._ipAddressTitle = new System.Windows.Forms.Label();
			this._ipAddressValue = new System.Windows.Forms.LinkLabel();
			this._portTitle = new System.Windows.Forms.Label();
			this._portValue = new System.Windows.Forms.Label();
			this._macAddressTitle = new System.Windows.Forms.Label();
			this._macAddressValue = new System.Windows.Forms.Label();
			this._ipAddressEdit = new System.Windows.Forms.TextBox();
			this._portEdit = new System.Windows.Forms.TextBox();
			this._deviceTypeValues = new System.Windows.Forms.ComboBox();
			this._picWarning = new System.Windows.Forms.PictureBox();
			this._ipAddressAlertLabel = new System.Windows.Forms.Label();
			this._mainPanel = new NonFlickerTableLayoutPanel();
			this._ipAddressPanel = new System.Windows.Forms.Panel();
			this._portPanel = new System.Windows.Forms.Panel();
			this._ipAddressLabelPanel = new System.Windows.Forms.Panel();
			this._deviceAndMacPanel = new System.Windows.Forms.Panel();
			this._portPanel.SuspendLayout();
			this._ipAddressPanel.SuspendLayout();
			this._ipAddressLabelPanel.SuspendLayout();
			this._deviceAndMacPanel.SuspendLayout();
			this._mainPanel.SuspendLayout();
			this.SuspendLayout();

			this._ipAddressTitle.Dock = System.Windows.Forms.DockStyle.Fill;
			this._ipAddressTitle.Font = DRAREREX.Framework.UI.GraphicControls.FontFactory.MakeShortSpaceFont(7.01F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0x01)));
			this._ipAddressTitle.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
			this._ipAddressTitle.Padding = new Padding(0);
			this._ipAddressTitle.Margin = new Padding(0);
			this._ipAddressTitle.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			this._ipAddressTitle.Name = "_ipAddressTitle";
			this._ipAddressTitle.TabIndex = 0;
			this._ipAddressTitle.Text = "IP Address";

			this._picWarning.Visible = false;
			this._picWarning.Name = "_picWarning";
			this._picWarning.Dock = System.Windows.Forms.DockStyle.Left;
			this._picWarning.TabIndex = 10;
			this._picWarning.TabStop = false;
			var bitmap = new Bitmap(ResourceManager.GetResource("ConfigurationDialog_PropertyWarningStatus"));
			this._picWarning.BackgroundImage = bitmap;
			this._picWarning.Size = bitmap.Size;
			this._picWarning.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;

			this._ipAddressAlertLabel.Visible = false;
			this._ipAddressAlertLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._ipAddressAlertLabel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			this._ipAddressAlertLabel.Font = DRAREREX.Framework.UI.GraphicControls.FontFactory.MakeShortSpaceFont(7.01F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0x01)));
			this._ipAddressAlertLabel.ForeColor = System.Drawing.Color.Red;
			this._ipAddressAlertLabel.Margin = new Padding(0);
			this._ipAddressAlertLabel.Name = "_ipAddressAlertLabel";
			this._ipAddressAlertLabel.TabIndex = 0;

			this._ipAddressValue.Dock = System.Windows.Forms.DockStyle.Fill;
			this._ipAddressValue.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this._ipAddressValue.Font = DRAREREX.Framework.UI.GraphicControls.FontFactory.MakeShortSpaceFont(7.01F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0x01)));
			this._ipAddressValue.Padding = new Padding(0, 3, 0, 0);
			this._ipAddressValue.Name = "_ipAddressValue";
			this._ipAddressValue.Size = new System.Drawing.Size(115, 15);
			this._ipAddressValue.TabIndex = 1;
			this._ipAddressValue.Text = "000.000.000.000";

			this._portTitle.Dock = System.Windows.Forms.DockStyle.Fill;
			this._portTitle.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			this._portTitle.Font = DRAREREX.Framework.UI.GraphicControls.FontFactory.MakeShortSpaceFont(7.01F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0x01)));
			this._portTitle.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
			this._portTitle.Location = new System.Drawing.Point(117, 3);
			this._portTitle.Margin = new Padding(3, 0, 0, 0);
			this._portTitle.Name = "_portTitle";
			this._portTitle.TabIndex = 2;
			this._portTitle.Text = "Port";
			this._portTitle.MaximumSize = new System.Drawing.Size(44, 20);
			this._portTitle.AutoEllipsis = true;

			this._portValue.Dock = System.Windows.Forms.DockStyle.Fill;
			this._portValue.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this._portValue.Font = DRAREREX.Framework.UI.GraphicControls.FontFactory.MakeShortSpaceFont(7.01F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0x01)));
			this._portValue.Margin = new System.Windows.Forms.Padding(0);
			this._portValue.Name = "_portValue";
			this._portValue.TabIndex = 3;
			this._portValue.Text = "8081";

			this._macAddressTitle.Dock = System.Windows.Forms.DockStyle.Fill;
			this._macAddressTitle.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			this._macAddressTitle.Font = DRAREREX.Framework.UI.GraphicControls.FontFactory.MakeShortSpaceFont(7.01F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0x01)));
			this._macAddressTitle.ForeColor = System.Drawing.Color.FromArgb(51, 51, 51);
			this._macAddressTitle.Margin = new Padding(3, 0, 0, 0);
			this._macAddressTitle.Name = "_macAddressTitle";
			this._macAddressTitle.TabIndex = 4;
			this._macAddressTitle.Text = "MAC - address";

			this._macAddressValue.Dock = System.Windows.Forms.DockStyle.Fill;
			this._macAddressValue.TextAlign = System.Drawing.ContentAlignment.TopLeft;
			this._macAddressValue.Font = DRAREREX.Framework.UI.GraphicControls.FontFactory.MakeShortSpaceFont(7.01F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0x01)));
			this._macAddressValue.Margin = new System.Windows.Forms.Padding(0);
			this._macAddressValue.Name = "_macAddressValue";
			this._macAddressValue.TabIndex = 5;
			this._macAddressValue.Text = "0000000000";

			this._ipAddressEdit.Font = DRAREREX.Framework.UI.GraphicControls.FontFactory.MakeShortSpaceFont(7.01F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0x01)));
			this._ipAddressEdit.Name = "_ipAddressEdit";
			this._ipAddressEdit.Dock = System.Windows.Forms.DockStyle.Fill;
			this._ipAddressEdit.TabIndex = 6;
			this._ipAddressEdit.Visible = false;

			this._portEdit.Dock = System.Windows.Forms.DockStyle.Fill;
			this._portEdit.Font = DRAREREX.Framework.UI.GraphicControls.FontFactory.MakeShortSpaceFont(7.01F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0x01)));
			this._portEdit.Name = "_portEdit";
			this._portEdit.TabIndex = 7;
			this._portEdit.Visible = false;

			this._deviceTypeValues.Dock = System.Windows.Forms.DockStyle.Fill;
			this._deviceTypeValues.Font = DRAREREX.Framework.UI.GraphicControls.FontFactory.MakeShortSpaceFont(7.01F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0x01)));
			this._deviceTypeValues.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this._deviceTypeValues.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this._deviceTypeValues.FormattingEnabled = true;
			this._deviceTypeValues.Name = "_deviceTypeValues";
			this._deviceTypeValues.TabIndex = 8;

			this._ipAddressPanel.Name = "_ipAddressPanel";
			this._ipAddressPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._ipAddressPanel.Padding = new Padding(3, 3, 0, 1);
			this._ipAddressPanel.Margin = new Padding(0);
			this._ipAddressPanel.Controls.Add(_ipAddressValue);
			this._ipAddressPanel.Controls.Add(_ipAddressEdit);

			this._portPanel.Name = "_portPanel";
			this._portPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._portPanel.Padding = new Padding(0);
			this._portPanel.Margin = new Padding(3, 3, 3, 0);
			this._portPanel.Controls.Add(_portEdit);
			this._portPanel.Controls.Add(_portValue);

			this._ipAddressLabelPanel.Name = "_ipAddressLabelPanel";
			this._ipAddressLabelPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._ipAddressLabelPanel.Padding = new Padding(0);
			this._ipAddressLabelPanel.Margin = new Padding(3, 0, 0, 0);
			this._ipAddressLabelPanel.Controls.Add(_picWarning);
			this._ipAddressLabelPanel.Controls.Add(_ipAddressAlertLabel);
			this._ipAddressLabelPanel.Controls.Add(_ipAddressTitle);

			this._deviceAndMacPanel.Name = "_deviceAndMacPanel";
			this._deviceAndMacPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._deviceAndMacPanel.Padding = new Padding(0);
			this._deviceAndMacPanel.Margin = new Padding(3, 3, 3, 0);
			this._deviceAndMacPanel.Controls.Add(this._deviceTypeValues);
			this._deviceAndMacPanel.Controls.Add(this._macAddressValue);

			//
			// _mainPanel
			//
			this._mainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this._mainPanel.Padding = new Padding(0);
			this._mainPanel.BackColor = Color.Transparent;
			this._mainPanel.ColumnCount = 2;
			this._mainPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this._mainPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 45F));
			this._mainPanel.RowCount = 4;
			this._mainPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
			this._mainPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 30F));
			this._mainPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 20F));
			this._mainPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 30F));
			this._mainPanel.Name = "_mainPanel";
			this._mainPanel.Controls.Add(_ipAddressLabelPanel, 0, 0);
			this._mainPanel.Controls.Add(_ipAddressPanel, 0, 1);
			this._mainPanel.Controls.Add(_portTitle, 1, 0);
			this._mainPanel.Controls.Add(_portPanel, 1, 1);
			this._mainPanel.Controls.Add(_macAddressTitle, 0, 2);
			this._mainPanel.Controls.Add(_deviceAndMacPanel, 0, 3);
			this._mainPanel.SetColumnSpan(_deviceAndMacPanel, 2);

			//
			// IpAddressView
			//
			this.Controls.Add(this._mainPanel);
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Margin = new System.Windows.Forms.Padding(0);
			this.Name = "IpAddressView";
			this.Size = new System.Drawing.Size(161, 92);
			this._deviceAndMacPanel.ResumeLayout(false);
			this._ipAddressPanel.ResumeLayout(false);
			this._ipAddressLabelPanel.ResumeLayout(false);
			this._portPanel.ResumeLayout(false);
			this._mainPanel.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		private IContainer components;
		private System.Windows.Forms.Label _ipAddressTitle;
		private System.Windows.Forms.LinkLabel _ipAddressValue;
		private System.Windows.Forms.Label _portTitle;
		private System.Windows.Forms.Label _portValue;
		private System.Windows.Forms.Label _macAddressTitle;
		private System.Windows.Forms.Label _macAddressValue;
		private System.Windows.Forms.TextBox _ipAddressEdit;
		private System.Windows.Forms.TextBox _portEdit;
		private System.Windows.Forms.ComboBox _deviceTypeValues;
		private System.Windows.Forms.PictureBox _picWarning;
		private System.Windows.Forms.Label _ipAddressAlertLabel;

		private System.Windows.Forms.Panel _ipAddressPanel;
		private System.Windows.Forms.Panel _ipAddressLabelPanel;
		private System.Windows.Forms.Panel _portPanel;
		private System.Windows.Forms.Panel _deviceAndMacPanel;

		private NonFlickerTableLayoutPanel _mainPanel;
		#endregion
	}
}
