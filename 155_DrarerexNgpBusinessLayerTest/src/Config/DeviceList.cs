/*
 * Data types for a device list handled with XmlSerializer. Device holds the driver, vendor, model,
 * firmware and network endpoint of one IP device. DeviceList is the root element, a list of
 * devices with a timeout field.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Drarerex.Ngp.BusinessLayer.Test.Config
{
	public class Device
	{
		public string DriverName;
		public string DriverVersion;

		public string Vendor;
		public string Model;
		public string Firmware;

		public string LANAddress;
		public ushort IPPort;

		/// <summary>
		/// XmlSerializer needs a public parameterless constructor to create instances.
		/// </summary>
		public Device()
		{
		}

		public Device(string driverName, string driverVersion, string vendor, string model, string firmware, string LANAddress, ushort ipPort)
		{
			this.DriverName = driverName; this.DriverVersion = driverVersion;
			this.Vendor = vendor; this.Model = model; this.Firmware = firmware;
			this.LANAddress = LANAddress; this.IPPort = ipPort;
		}
	}

	[XmlRoot("DeviceList")]
	public class DeviceList : List<Device>
	{
		/// <summary>
		/// Starts at 0 unless set.
		/// </summary>
		public int MillisecondsTimeout; public DeviceList() { MillisecondsTimeout = 0; }
	}
}
