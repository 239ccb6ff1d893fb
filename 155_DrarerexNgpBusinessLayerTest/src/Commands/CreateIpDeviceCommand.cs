/*
 * Creates an IP device on the host and returns it once the host's device collection reports it.
 * Invoke names the factory with a GUID-based label and fills the creation settings from the stored
 * values. It then calls Create, with the optional callback when one was given, and waits.
 * NewDevice holds the device whose display name contains that label, or null if no such device
 * appeared.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using garvito.ngp.Common;
using garvito.ngp.BusinessLayer;

using SettingsList = System.Collections.Generic.List<Drarerex.Ngp.BusinessLayer.Configuration.ISettings>;
namespace Drarerex.Ngp.BusinessLayer.Test.Commands
{
	class CreateIpDeviceCommand : Command
	{
		IIpDevice _newDevice;

		readonly string _driverName, _driverVersion, _vendor, _model, _firmware;
		readonly string _address; readonly ushort _port;
		ComponentCreationParameters _callback;

		public CreateIpDeviceCommand(IHost host, string vendor, string model, string address, ushort port,
			string driverName, string driverVersion, string firmware, int millisecondsTimeout, ComponentCreationParameters callback)
			: base(host, millisecondsTimeout)
		{
			// Empty input falls back to defaults: for example, a null address and port 0 become
			// DEFAULT_IP and 80.
			_address = !string.IsNullOrEmpty(address) ? address : DEFAULT_IP;
			_port = port != 0 ? port : (ushort)80;
			_vendor = vendor; _model = model;
			_driverName = driverName; _driverVersion = driverVersion; _firmware = firmware;
			_callback = callback;
		}
		public CreateIpDeviceCommand(IHost host, string vendor, string model, string address, ushort port,
			string driverName, string driverVersion, string firmware, int millisecondsTimeout)
			: this(host, vendor, model, address, port, driverName, driverVersion, firmware, millisecondsTimeout, null)
		{ }

		public override bool Invoke()
		{
			var factory = _host.IpDevices.CreateFactoryMethod();
			// A fresh GUID in the name lets the handler pick out this device among any others
			// added at the same time.
			factory.Name = "Test IpDevice - " + Guid.NewGuid().ToString();

			System.ComponentModel.CollectionChangeEventHandler d = (s, e) =>
			{
				if (e.Action != System.ComponentModel.CollectionChangeAction.Add) return;
				var dev = (IIpDevice)e.Element;

				var name = dev.DisplayName;
				// Matching uses Contains, so a display name with extra text around the factory
				// name still matches. Empty names are skipped.
				if (string.IsNullOrEmpty(name) || !name.Contains(factory.Name)) return;
				{ _newDevice = dev; onCompleted(); }
			};
			_host.IpDevices.CollectionChanged += d;

			var settings = factory.CreateParameters;
			SetValue(settings, "LANAddress", _address);
			SetValue(settings, "IPPort", _port);
			SetValue(settings, "Vendor", _vendor);
			SetValue(settings, "Model", _model);

			// These three calls pass an extra true argument to SetValue, unlike the four above.
			// The values may be null, as in the call VisualElementTest makes.
			SetValue(settings, "DriverName", _driverName, true);
			SetValue(settings, "DriverVersion", _driverVersion, true);
			SetValue(settings, "Firmware", _firmware, true);
			if (_callback != null)
				factory.Create(_callback);
			else factory.Create();

			WaitCompletion();
			_host.IpDevices.CollectionChanged -= d;
			return _newDevice != null;
		}

		public IIpDevice NewDevice { get { return _newDevice; } }
	}
}
