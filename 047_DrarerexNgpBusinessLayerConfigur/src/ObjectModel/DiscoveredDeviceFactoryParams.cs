using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo;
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
			else
			{
				// Chosen by hand: recognized when the repository describes a driver, free to choose when several.
				int drivers = deviceTypes.Select(d => d.Driver).Distinct().Count();
				if (drivers > 0)
					_status = UnitCreationFlags.Recognized | (drivers > 1 ? UnitCreationFlags.FreeDriverPackageFound : 0);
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

		private static IEnumerable<DeviceType> deviceTypes
		{
			get { return RepositoryManager.Get().UnitTypeRegistry.DeviceTypes; }
		}

		private string _vendor, _model, _driverVersion, _firmware;

		/// <summary>
		/// The vendors of the models the repository describes, each once, as written.
		/// </summary>
		[Browsable(false)]
		public IEnumerable<string> VendorEnum
		{
			get { return deviceTypes.SelectMany(d => d.Models).Select(m => m.Vendor).Distinct(); }
		}

		/// <summary>
		/// Choosing a vendor chooses the driver package that describes its models.
		/// </summary>
		[Browsable(false)]
		public string Vendor
		{
			get { return _vendor; }
			set
			{
				_vendor = value;
				DeviceType type = deviceTypes.FirstOrDefault(d => d.Models.Any(m => m.Vendor == value));
				if (type != null)
				{
					CurrentDriverName = type.Driver.Name;
					DriverVersion = type.Driver.Version.ToString();
				}
			}
		}

		/// <summary>
		/// Choosing a model takes its firmware from the chosen driver package.
		/// </summary>
		[Browsable(false)]
		public string Model
		{
			get { return _model; }
			set
			{
				_model = value;
				Model model = deviceTypes.Where(d => d.Driver.Name == CurrentDriverName && d.Driver.Version.ToString() == DriverVersion)
					.SelectMany(d => d.Models).FirstOrDefault(m => m.Vendor == _vendor && m.Name == value);
				if (model != null)
					Firmware = model.Firmware;
			}
		}

		[Browsable(false)]
		public string DriverVersion
		{
			get { return _driverVersion; }
			set { _driverVersion = value; }
		}

		[Browsable(false)]
		public string Firmware
		{
			get { return _firmware; }
			set { _firmware = value; }
		}
	}
}
