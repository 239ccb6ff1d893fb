using System;
using System.Windows.Forms;
using SAA7134_GUI;

namespace SAA7134_MMSS
{
	/// <summary>
	/// The video page of a capture device panel: the grabber's settings (TVADCGrabberConfig), one numeric box per
	/// value as the device takes it, and the automatic adjustment box.
	/// </summary>
	public class VideoControl : UserControl
	{
		private static readonly string[] Fields = { "signal_type", "resolution", "pixel_format", "brightness", "contrast", "saturation", "hue" };
		private readonly NumericUpDown[] boxes = new NumericUpDown[Fields.Length];
		private readonly CheckBox autoAdjust = new CheckBox { Name = "autoAdjust", Text = "Auto adjust", AutoSize = true };

		/// <summary>Raised when the user changes a value.</summary>
		public event EventHandler ConfigChanged;

		public VideoControl()
		{
			TableLayoutPanel table = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Dock = DockStyle.Top };
			for (int i = 0; i < Fields.Length; ++i)
			{
				boxes[i] = new NumericUpDown { Name = Fields[i], Minimum = -255, Maximum = 255 };
				boxes[i].ValueChanged += OnChanged;
				table.Controls.Add(new Label { Text = Fields[i].Replace('_', ' ') + ":", AutoSize = true, Anchor = AnchorStyles.Left });
				table.Controls.Add(boxes[i]);
			}
			autoAdjust.CheckedChanged += OnChanged;
			table.Controls.Add(autoAdjust);
			Controls.Add(table);
		}

		public void LoadTvadc(TVADCGrabberConfig config)
		{
			for (int i = 0; i < Fields.Length; ++i)
				boxes[i].Value = (int)typeof(TVADCGrabberConfig).GetField(Fields[i]).GetValue(config);
			autoAdjust.Checked = config.autoAdjust != 0;
		}

		public void SaveTvadc(TVADCGrabberConfig config)
		{
			for (int i = 0; i < Fields.Length; ++i)
				typeof(TVADCGrabberConfig).GetField(Fields[i]).SetValue(config, (int)boxes[i].Value);
			config.autoAdjust = autoAdjust.Checked ? 1 : 0;
		}

		private void OnChanged(object sender, EventArgs e)
		{
			if (ConfigChanged != null)
				ConfigChanged(this, EventArgs.Empty);
		}
	}
}
