using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.DeviceConfigurationDialog.DiscoveredIpDevicesView;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.OEM;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog.DiscoveredIpDeviceControlls
{
	/// <summary>
	/// The latitude, longitude and azimuth a discovered device is to be added with. A value is written
	/// into the bound data when its text reads as a number; other text leaves the stored value as it was.
	/// </summary>
	public class GeoLocationView : ThemeableUserControl
	{
		private IDiscoveredIpDeviceData _data;

		public GeoLocationView()
		{
			InitializeComponent();
			_latitudeTitle.Text = StringResources.GeoLocation_Latitude;
			_longitudeTitle.Text = StringResources.GeoLocation_Longitude;
			_azimuthTitle.Text = StringResources.GeoLocation_Azimuth;
			_latitudeTitle.ForeColor = _longitudeTitle.ForeColor = _azimuthTitle.ForeColor = OemUiTuning.LabelTextColor;
			_latitudeValue.TextChanged += value_TextChanged;
			_longitudeValue.TextChanged += value_TextChanged;
			_azimuthValue.TextChanged += value_TextChanged;
		}

		public void Bind(IDiscoveredIpDeviceData data)
		{
			// _data is set after the boxes are filled, so loading them writes nothing back.
			_data = null;
			var bound = Guard.ArgumentNotNull(data, nameof(data));
			_latitudeValue.Text = bound.Latitude.ToString(CultureInfo.CurrentCulture);
			_longitudeValue.Text = bound.Longitude.ToString(CultureInfo.CurrentCulture);
			_azimuthValue.Text = bound.Azimuth.ToString(CultureInfo.CurrentCulture);
			_data = bound;
		}

		public void ResetView()
		{
			_data = null;
		}

		private void value_TextChanged(object sender, EventArgs e)
		{
			if (_data == null || !double.TryParse(((Control)sender).Text, NumberStyles.Float, CultureInfo.CurrentCulture, out var value))
				return;
			if (sender == _latitudeValue)
				_data.Latitude = value;
			else if (sender == _longitudeValue)
				_data.Longitude = value;
			else
				_data.Azimuth = value;
		}

		private void InitializeComponent()
		{
			_latitudeTitle = IdNameView.makeTitle("_latitudeTitle");
			_longitudeTitle = IdNameView.makeTitle("_longitudeTitle");
			_azimuthTitle = IdNameView.makeTitle("_azimuthTitle");
			_latitudeValue = IdNameView.makeValue("_latitudeValue");
			_longitudeValue = IdNameView.makeValue("_longitudeValue");
			_azimuthValue = IdNameView.makeValue("_azimuthValue");
			_mainPanel = new NonFlickerTableLayoutPanel();
			_mainPanel.SuspendLayout();
			SuspendLayout();
			_mainPanel.Dock = DockStyle.Fill;
			_mainPanel.Padding = new Padding(0);
			_mainPanel.BackColor = Color.Transparent;
			_mainPanel.ColumnCount = 2;
			_mainPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
			_mainPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
			_mainPanel.RowCount = 4;
			_mainPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 20F));
			_mainPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 30F));
			_mainPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 20F));
			_mainPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 30F));
			_mainPanel.Name = "_mainPanel";
			_mainPanel.Controls.Add(_latitudeTitle, 0, 0);
			_mainPanel.Controls.Add(_longitudeTitle, 1, 0);
			_mainPanel.Controls.Add(_latitudeValue, 0, 1);
			_mainPanel.Controls.Add(_longitudeValue, 1, 1);
			_mainPanel.Controls.Add(_azimuthTitle, 0, 2);
			_mainPanel.Controls.Add(_azimuthValue, 0, 3);
			Controls.Add(_mainPanel);
			Margin = new Padding(0);
			Name = "GeoLocationView";
			Size = new Size(161, 92);
			_mainPanel.ResumeLayout(false);
			ResumeLayout(false);
		}

		private Label _latitudeTitle;
		private Label _longitudeTitle;
		private Label _azimuthTitle;
		private System.Windows.Forms.TextBox _latitudeValue;
		private System.Windows.Forms.TextBox _longitudeValue;
		private System.Windows.Forms.TextBox _azimuthValue;
		private NonFlickerTableLayoutPanel _mainPanel;
	}
}
