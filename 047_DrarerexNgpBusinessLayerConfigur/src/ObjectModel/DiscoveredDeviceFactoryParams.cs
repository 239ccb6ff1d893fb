using System.ComponentModel;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Localization;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel
{
	/// <summary>
	/// The parameters for creating a device, taken from a discovered device or, with none, chosen by hand: the
	/// name of the new device and its driver. While the creation status is not Enabled, the name is read-only.
	/// </summary>
	public class DiscoveredDeviceFactoryParams : INotifyPropertyChanged
	{
		private string _displayName = string.Empty;
		private string _currentDriverName;
		private UnitCreationFlags _status;

		/// <summary>
		/// A discovered device brings its driver; with null, the driver is chosen later.
		/// </summary>
		public DiscoveredDeviceFactoryParams(IDeviceInfo discoveredDevice)
		{
			if (discoveredDevice != null)
			{
				_currentDriverName = discoveredDevice.DriverName;
			}
		}

		[VariableReadOnly("DisplayNameReadOnly")]
		[LocalizedCategory("Category_NewDevice")]
		[LocalizedDisplayName("Device_DisplayName")]
		[LocalizedDescription("Device_DisplayNameDescription")]
		public string DisplayName
		{
			get { return _displayName; }
			set
			{
				if (_displayName != value)
				{
					_displayName = value;
					onPropertyChanged("DisplayName");
				}
			}
		}

		[Browsable(false)]
		public bool DisplayNameReadOnly
		{
			get { return (_status & UnitCreationFlags.Enabled) != UnitCreationFlags.Enabled; }
		}

		[Browsable(false)]
		public UnitCreationFlags Status
		{
			get { return _status; }
			set
			{
				if (_status != value)
				{
					_status = value;
					onPropertyChanged("Status");
				}
			}
		}

		[Browsable(false)]
		public string CurrentDriverName
		{
			get { return _currentDriverName; }
			set
			{
				if (_currentDriverName != value)
				{
					_currentDriverName = value;
					onPropertyChanged("CurrentDriverName");
				}
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		protected void onPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
