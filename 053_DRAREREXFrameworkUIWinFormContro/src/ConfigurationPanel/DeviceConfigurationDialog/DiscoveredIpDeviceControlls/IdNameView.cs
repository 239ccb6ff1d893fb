using System;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog.DiscoveredIpDevicesView;
using DRAREREX.Framework.UI.GraphicControls;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.OEM;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog.DiscoveredIpDeviceControlls
{
	/// <summary>
	/// The id and name a discovered device is to be added with, written into the bound data as they
	/// are typed. An id the owner refused (HighlightId) is shown with the id error until it is edited.
	/// </summary>
	public class IdNameView : ThemeableUserControl
	{
		private IDiscoveredIpDeviceData _data;

		public IdNameView()
		{
			InitializeComponent();
			_nameTitle.Text = StringResources.DeviceConfigurationDialog_DiscoveredIpDeviceControlls_ModelView_DeviceName;
			_idValue.TextChanged += idValue_TextChanged;
			_nameValue.TextChanged += nameValue_TextChanged;
			_nameTitle.ForeColor = OemUiTuning.LabelTextColor;
			showIdHighlight();
		}

		public void Bind(IDiscoveredIpDeviceData data)
		{
			// _data is set after the boxes are filled, so loading them writes nothing back.
			_data = null;
			var bound = Guard.ArgumentNotNull(data, nameof(data));
			_idValue.Text = bound.DisplayId;
			_nameValue.Text = bound.DisplayName;
			_data = bound;
			showIdHighlight();
		}

		public void ResetView()
		{
			_data = null;
			showIdHighlight();
		}

		public void HighlightId()
		{
			showIdHighlight();
		}

		private void showIdHighlight()
		{
			var highlight = _data != null && _data.HighlightId;
			_idTitle.Text = highlight
				? StringResources.DeviceConfigurationDialog_DiscoveredIpDeviceControlls_ModelView_DeviceId_Error
				: StringResources.DeviceConfigurationDialog_DiscoveredIpDeviceControlls_ModelView_DeviceId;
			_idTitle.ForeColor = highlight ? Color.Red : OemUiTuning.LabelTextColor;
		}

		private void idValue_TextChanged(object sender, EventArgs e)
		{
			if (_data == null)
				return;
			_data.DisplayId = _idValue.Text.Trim();
			_data.HighlightId = false;
			showIdHighlight();
		}

		private void nameValue_TextChanged(object sender, EventArgs e)
		{
			if (_data != null)
				_data.DisplayName = _nameValue.Text;
		}

		private void InitializeComponent()
		{
			_idTitle = makeTitle("_idTitle");
			_nameTitle = makeTitle("_nameTitle");
			_idValue = makeValue("_idValue");
			_nameValue = makeValue("_nameValue");
			_mainPanel = new NonFlickerTableLayoutPanel();
			_mainPanel.SuspendLayout();
			SuspendLayout();
			_mainPanel.Dock = DockStyle.Fill;
			_mainPanel.Padding = new Padding(0);
			_mainPanel.BackColor = Color.Transparent;
			_mainPanel.ColumnCount = 1;
			_mainPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			_mainPanel.RowCount = 4;
			_mainPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 20F));
			_mainPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 30F));
			_mainPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 20F));
			_mainPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 30F));
			_mainPanel.Name = "_mainPanel";
			_mainPanel.Controls.Add(_idTitle, 0, 0);
			_mainPanel.Controls.Add(_idValue, 0, 1);
			_mainPanel.Controls.Add(_nameTitle, 0, 2);
			_mainPanel.Controls.Add(_nameValue, 0, 3);
			Controls.Add(_mainPanel);
			Margin = new Padding(0);
			Name = "IdNameView";
			Size = new Size(161, 92);
			_mainPanel.ResumeLayout(false);
			ResumeLayout(false);
		}

		internal static Label makeTitle(string name)
		{
			return new Label
			{
				Name = name,
				Dock = DockStyle.Fill,
				TextAlign = ContentAlignment.BottomLeft,
				Margin = new Padding(3, 0, 0, 0),
				Font = FontFactory.MakeShortSpaceFont(7.01F, FontStyle.Regular, GraphicsUnit.Point, 1),
			};
		}

		internal static System.Windows.Forms.TextBox makeValue(string name)
		{
			return new System.Windows.Forms.TextBox
			{
				Name = name,
				Dock = DockStyle.Fill,
				Margin = new Padding(3, 3, 3, 0),
				Font = FontFactory.MakeShortSpaceFont(7.01F, FontStyle.Regular, GraphicsUnit.Point, 1),
			};
		}

		private Label _idTitle;
		private Label _nameTitle;
		private System.Windows.Forms.TextBox _idValue;
		private System.Windows.Forms.TextBox _nameValue;
		private NonFlickerTableLayoutPanel _mainPanel;
	}
}
