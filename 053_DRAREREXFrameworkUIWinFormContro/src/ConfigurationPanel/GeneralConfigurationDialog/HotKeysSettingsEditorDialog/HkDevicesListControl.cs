using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.Joystick;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog.HotKeysSettingsEditorDialog
{
	/// <summary>
	/// The hot key devices of HotKeysSettingsEditor: one HkDeviceButton per configured device (click selects it, its
	/// delete button removes it) and, below, the devices found but not configured yet; picking one there adds it.
	/// Adding and removing edit the bound lists and are reported through DevicesListChanged.
	/// </summary>
	public class HkDevicesListControl : UserControl
	{
		private readonly FlowLayoutPanel _devicesPanel;
		private readonly ComboBox _newDevicesComboBox;
		private List<IHotKeyDevice> _devices = new List<IHotKeyDevice>();
		private List<IHotKeyDevice> _newDevices = new List<IHotKeyDevice>();
		private int _selectedIndex = -1;

		public HkDevicesListControl()
		{
			_devicesPanel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, WrapContents = false, AutoScroll = true };
			_newDevicesComboBox = new ComboBox { Dock = DockStyle.Bottom, DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = nameof(IHotKeyDevice.LocalizedName) };
			_newDevicesComboBox.SelectionChangeCommitted += newDevicesComboBox_SelectionChangeCommitted;
			Controls.Add(_devicesPanel);
			Controls.Add(_newDevicesComboBox);
		}

		public event CollectionChangeEventHandler DevicesListChanged;

		public event EventHandler SelectedIndexChanged;

		public List<IHotKeyDevice> Devices
		{
			get => _devices;
			set
			{
				_devices = value ?? new List<IHotKeyDevice>();
				fillDevices();
			}
		}

		public List<IHotKeyDevice> NewDevices
		{
			get => _newDevices;
			set
			{
				_newDevices = value ?? new List<IHotKeyDevice>();
				_newDevicesComboBox.Items.Clear();
				_newDevicesComboBox.Items.AddRange(_newDevices.Cast<object>().ToArray());
				_newDevicesComboBox.Visible = _newDevices.Count > 0;
			}
		}

		public int SelectedIndex
		{
			get => _selectedIndex;
			set
			{
				if (_selectedIndex == value)
					return;
				_selectedIndex = value;
				markSelected();
				SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Null when no device is selected.
		/// </summary>
		public IHotKeyDevice SelectedItem
		{
			get => _selectedIndex >= 0 && _selectedIndex < _devices.Count ? _devices[_selectedIndex] : null;
			set => SelectedIndex = _devices.IndexOf(value);
		}

		private void fillDevices()
		{
			_devicesPanel.SuspendLayout();
			foreach (Control control in _devicesPanel.Controls.Cast<Control>().ToList())
			{
				control.Dispose();
			}
			foreach (var device in _devices)
			{
				var button = new HkDeviceButton(device) { Width = _devicesPanel.ClientSize.Width };
				button.SelectedEvent += (s, e) => SelectedItem = device;
				button.DeleteDeviceEvent += (s, e) => removeDevice(device);
				_devicesPanel.Controls.Add(button);
			}
			_devicesPanel.ResumeLayout();
			// A selection past the end of a shorter list moves to its last device.
			if (_selectedIndex >= _devices.Count)
				SelectedIndex = _devices.Count - 1;
			markSelected();
		}

		private void markSelected()
		{
			foreach (HkDeviceButton button in _devicesPanel.Controls)
			{
				button.SetSelect(button.HkDevice == SelectedItem);
			}
		}

		private void removeDevice(IHotKeyDevice device)
		{
			_devices.Remove(device);
			fillDevices();
			DevicesListChanged?.Invoke(this, new CollectionChangeEventArgs(CollectionChangeAction.Remove, device));
		}

		private void newDevicesComboBox_SelectionChangeCommitted(object sender, EventArgs e)
		{
			if (!(_newDevicesComboBox.SelectedItem is IHotKeyDevice device))
				return;
			_newDevices.Remove(device);
			NewDevices = _newDevices;
			_devices.Add(device);
			fillDevices();
			DevicesListChanged?.Invoke(this, new CollectionChangeEventArgs(CollectionChangeAction.Add, device));
			SelectedItem = device;
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			foreach (Control control in _devicesPanel.Controls)
			{
				control.Width = _devicesPanel.ClientSize.Width;
			}
		}
	}
}
