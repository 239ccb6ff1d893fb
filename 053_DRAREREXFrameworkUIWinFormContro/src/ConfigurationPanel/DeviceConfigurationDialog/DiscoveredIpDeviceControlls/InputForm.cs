using System.Drawing;
using System.Windows.Forms;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.DeviceConfigurationDialog.DiscoveredIpDeviceControlls
{
	/// <summary>
	/// Asks how many virtual cameras to make from the video folders dropped on the discovered-device
	/// list (DiscoveredIpDeviceManager); the caller reads Count once the dialog closes with OK.
	/// </summary>
	public class InputForm : Form
	{
		private readonly NumericUpDown _countValue;

		public InputForm()
		{
			_countValue = new NumericUpDown { Minimum = 1, Maximum = int.MaxValue, Dock = DockStyle.Top };
			var okButton = new System.Windows.Forms.Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Left };
			var cancelButton = new System.Windows.Forms.Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
			var buttons = new Panel { Dock = DockStyle.Bottom, Height = okButton.Height };
			buttons.Controls.Add(okButton);
			buttons.Controls.Add(cancelButton);
			Controls.Add(buttons);
			Controls.Add(_countValue);
			AcceptButton = okButton;
			CancelButton = cancelButton;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			StartPosition = FormStartPosition.CenterParent;
			MinimizeBox = MaximizeBox = ShowInTaskbar = false;
			ClientSize = new Size(200, _countValue.Height + buttons.Height + 8);
		}

		public int Count
		{
			get => (int)_countValue.Value;
			set => _countValue.Value = value;
		}
	}
}
