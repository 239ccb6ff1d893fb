/*
 * Two NUnit fixtures run against a host connected to "LOCALHOST" through NgpTestBase.
 * ActivationTest reads a device list from ActivationTest.xml in SetUp and creates one IP device
 * per entry, keeping only those whose create command succeeded. Its tests then switch each kind of
 * equipment, camera and detector off, on and off again, or append "Test" to display names.
 * TearDown deletes those devices and disconnects. AutoGenerateIdTest loads repository files when
 * connected, and each test creates and deletes one device, optionally renaming each generated
 * component through a creation callback and checking that the names appear on the device.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

using NUnit.Framework;
using Drarerex.Ngp.BusinessLayer.Configuration;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser;
using Drarerex.Ngp.BusinessLayer.Test.Config;
using Drarerex.Ngp.BusinessLayer.Test.Commands;
using Ipint = Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl;
using garvito.ngp.BusinessLayer;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using garvito.ngp.BusinessLayer.Impl;
using garvito.ngp.Common;

namespace Drarerex.Ngp.BusinessLayer.Test
{
	/// <summary>
	/// Measures test.
	/// </summary>
	[TestFixture]
	public class ActivationTest : NgpTestBase
	{
		#region Tested compoenents activation implementation

		/// <summary>
		/// Uses only the devices created in SetUp, so when no device was created, the test passes
		/// without asserting anything.
		/// </summary>
		private void equipmentActivation<T>() where T : IComponent
		{
			bool success = false;
			foreach (IIpDevice device in _ipDevices)
			{
				foreach (T equipment in device.Equipment.GetProvider<T>())
				{
					IComponent component = equipment as IComponent;
					// A direct cast, so equipment that does not implement IActivatedComponent
					// stops the test with InvalidCastException.
					IActivatedComponent activatedComponent = (IActivatedComponent)component;
					// Setting Enable property to false
					success = new SetEnabledCommand(_host, device, activatedComponent).SetValue(false).Invoke();
					Assert.IsTrue(success, "{0}{1}.Enabled=false", ((IFriendlyNamedComponent)component).DisplayId, activatedComponent);
					// Setting Enable property to true
					success = new SetEnabledCommand(_host, device, activatedComponent).SetValue(true).Invoke();
					Assert.IsTrue(success, "{0}{1}.Enabled=true", ((IFriendlyNamedComponent)component).DisplayId, activatedComponent);
					// Setting Enable property to false to avoid an ipint crash under debian (threading problem)
					success = new SetEnabledCommand(_host, device, activatedComponent).SetValue(false).Invoke();
					Assert.IsTrue(success, "{0}{1}.Enabled=false", ((IFriendlyNamedComponent)component).DisplayId, activatedComponent);
				}
			}
		}

		#endregion

		#region Tests

		private const string CONFIG_FILENAME = "ActivationTest.xml";
		private DeviceList _devices;

		/// <summary>
		/// Writes a sample configuration file.
		/// Copy the file in the folder containing the test assembly
		/// and make sure the file is copied to the output folder.
		/// </summary>
		[Conditional("CREATE_CONFIG")]
		static void CreateConfiguration()
		{
			// Because of the Conditional attribute, calls to this method are removed unless
			// CREATE_CONFIG is defined, and it writes the file into the current directory.
			XmlSerializer s = new XmlSerializer(typeof(DeviceList));
			var list = new DeviceList();
			list.Add(new Device("Axis", "3.0.0", "Axis", "233D", "4.41", "127.0.0.1", 80));
			list.Add(new Device("Axis", "3.0.0", "Axis", "231D", "4.47", "127.0.0.1", 80));
			
			XmlWriterSettings xmlSettings = new XmlWriterSettings();
			xmlSettings.Indent = true;
			xmlSettings.IndentChars = "\t";
			// The output is tab-indented with no XML declaration, in the same DeviceList shape
			// that SetUp deserializes.
			xmlSettings.OmitXmlDeclaration = true;
			using (XmlWriter writer = XmlWriter.Create(CONFIG_FILENAME, xmlSettings))
			{
				s.Serialize(writer, list);
			}
		}

		#region Setup/Teardown overridding

		private List<IIpDevice> _ipDevices = new List<IIpDevice>();

		[SetUp]
		public virtual void SetUp()
		{
			// FileMode.Open throws if the file is missing; this happens before the try block, so
			// TearDown is not run in that case.
			using (var fs = new FileStream(CONFIG_FILENAME, FileMode.Open))
			{
				XmlSerializer s = new XmlSerializer(typeof(DeviceList));
				_devices = (DeviceList)s.Deserialize(fs);
			}

			try
			{
				dumpNow("connect...");
				connect("LOCALHOST");
				dumpNow("connect...done.");

				foreach (var device in _devices)
				{
					dumpNow("Creation IpDevice {0}\\{1}...", device.Vendor, device.Model);
					CreateIpDeviceCommand createIpDeviceCommand = new CreateIpDeviceCommand(
						_host, device.Vendor, device.Model,
						device.LANAddress, device.IPPort,
						device.DriverName, device.DriverVersion, device.Firmware, _devices.MillisecondsTimeout);
					// A failed create is skipped silently, so later tests and TearDown only see
					// devices that really exist.
					if (createIpDeviceCommand.Invoke())
					{
						_ipDevices.Add(createIpDeviceCommand.NewDevice);
					}
					dumpNow("Creation IpDevice {0}\\{1} completed.", device.Vendor, device.Model);
				}
			}
			catch (Exception)
			{
				// Calling TearDown here deletes devices created before the failure and
				// disconnects, because NUnit skips TearDown when SetUp throws.
				TearDown();
				throw;
			}
		}

		[TearDown]
		public void TearDown()
		{
			// Does nothing when _root is null, so it can be called safely from SetUp's catch block
			// and again by NUnit.
			if (_root != null)
			{
				string deviceName;
				foreach (IIpDevice ipDevice in _ipDevices)
				{
					deviceName = ipDevice.Name;
					dumpNow("Deleting IpDevice {0} ...", deviceName);

					DeleteIpDeviceCommand deleteIpDeviceCommand =
					new DeleteIpDeviceCommand(_host, deviceName, _devices.MillisecondsTimeout);
					// Each delete has its own try, so one failing device is logged and the rest
					// are still deleted before the disconnect.
					try
					{
						bool success = deleteIpDeviceCommand.Invoke();
						dumpNow("Deleting IpDevice {0} completed.", deviceName);
					}
					catch (Exception ex)
					{
						dumpNow("DeleteIpDeviceCommand {0} throw exception {1}.", deviceName, ex.Message);
					}
				}
				_ipDevices.Clear();

				dumpNow("disconnect...");
				disconnect();
				dumpNow("disconnect...done.");

				_results = new StringBuilder();
			}
		}

		#endregion

		/// <summary>
		/// A lazy iterator that yields microphones, PTZs, speakers, then each I/O channel followed
		/// by its rays and relays, and finally embedded storages.
		/// </summary>
		private static IEnumerable<IFriendlyNamedComponent> getEquipment(IIpDevice device)
		{
			foreach (IFriendlyNamedComponent microphone in device.Equipment.Microphones)
			{
				yield return microphone;
			}
			foreach (IFriendlyNamedComponent telemetry in device.Equipment.PTZs)
			{
				yield return telemetry;
			}
			foreach (IFriendlyNamedComponent speaker in device.Equipment.Speakers)
			{
				yield return speaker;
			}
			foreach (IIoDeviceChannel ioChannel in device.Equipment.IoDeviceChannels)
			{
				yield return ioChannel;
				foreach (IRay ray in ioChannel.Rays)
				{
					yield return ray;
				}
				foreach (IRelay relay in ioChannel.Relays)
				{
					yield return relay;
				}
			}

			foreach (IFriendlyNamedComponent storage in device.Equipment.EmbeddedStorages)
			{
				yield return storage;
			}
		}

		[Test]
		public void MicrophonesActivation()
		{
			equipmentActivation<IMicrophone>();
		}

		[Test]
		public void SpeakersActivation()
		{
			equipmentActivation<ISpeaker>();
		}

		[Test]
		public void TelemetriesActivation()
		{
			equipmentActivation<ITelemetry>();
		}

		[Test]
		public void RaysActivation()
		{
			equipmentActivation<IRay>();
		}

		[Test]
		public void RelaysActivation()
		{
			equipmentActivation<IRelay>();
		}

		[Test]
		public void CamerasActivation()
		{
			bool success = false;
			foreach (IIpDevice device in _ipDevices)
			{
				// Devices with exactly one video channel are skipped, and devices with none loop
				// over nothing, so only multi-channel devices have their cameras switched here.
				if (device.Equipment.VideoChannels.Count != 1)
				{
					foreach (IGrabberChannel channel in device.Equipment.VideoChannels)
					{
						// Cameras are matched by channel name; a channel with no camera on the
						// host is skipped.
						ICamera camera = _host.Cameras.Lookup(channel.Name);
						if (camera != null)
						{
							// Désactivation du composant
							success = new SetEnabledCommand(_host, device, camera).SetValue(false).Invoke();
							Assert.IsTrue(success, "{0}{1}.Enabled=false", camera.DisplayId, camera);
							// Activation du composant

							success = new SetEnabledCommand(_host, device, camera).SetValue(true).Invoke();
							Assert.IsTrue(success, "{0}{1}.Enabled=true", camera.DisplayId, camera);
							success = new SetEnabledCommand(_host, device, camera).SetValue(false).Invoke();
							Assert.IsTrue(success, "{0}{1}.Enabled=false", camera.DisplayId, camera);
						}
					}
				}
			}
		}

		[Test]
		public void DetectorsActivation()
		{
			bool success = false;
			foreach (IIpDevice device in _ipDevices)
			{
				foreach (IGrabberChannel channel in device.Equipment.VideoChannels)
				{
					ICamera camera = _host.Cameras.Lookup(channel.Name);
					if (camera != null)
					{
						// Unlike CamerasActivation, this covers single-channel devices as well,
						// and the camera, not the device, is passed as the detector's parent.
						foreach (IDetector2 detector in camera.Detectors)
						{
							// Désactivation du composant
							success = new SetEnabledCommand(_host, camera, detector).SetValue(false).Invoke();
							Assert.IsTrue(success, "{0}{1}.Enabled=false", detector.DisplayId, detector);
							// Activation du composant
							success = new SetEnabledCommand(_host, camera, detector).SetValue(true).Invoke();
							Assert.IsTrue(success, "{0}{1}.Enabled=true", detector.DisplayId, detector);
							success = new SetEnabledCommand(_host, camera, detector).SetValue(false).Invoke();
							Assert.IsTrue(success, "{0}{1}.Enabled=false", detector.DisplayId, detector);
						}
					}
				}
			}
		}

		#region Friendly Naming Test

		private bool changeDisplayNameAndIdCheck(IHost host, IFriendlyNamedComponent component)
		{
			// A null name becomes "Test"; "Lobby" becomes "LobbyTest".
			string displayName = component.DisplayName == null ? "Test" : component.DisplayName + "Test";
			bool success = new ChangeDisplayNameAndIdCommand(host, component).SetValues(displayName).Invoke();
			Assert.IsTrue(success, "Can not change DisplayName or DisplayId in {0}", component);
			return success;
		}

		/// <summary>
		/// If the ipDevice contains only one video channel, the ipDevice changes the displayName
		/// of the camera the associate with the channel.
		/// </summary>
		private bool changeIpDeviceDisplayNameAndIdCheck(IHost host, IIpDevice ipDevice)
		{
			bool success = false;
			// Only a device with more than one channel is renamed like any other component; with
			// zero or one channel, the camera on that channel must take the device's new name.
			if (ipDevice.Equipment.VideoChannels.Count > 1)
			{
				return changeDisplayNameAndIdCheck(host, ipDevice as IFriendlyNamedComponent);
			}
			string displayName = ipDevice.DisplayName == null ? "Test" : ipDevice.DisplayName + "Test";
			success = new ChangeDisplayNameAndIdCommand(host, ipDevice).SetValues(displayName).Invoke();
			foreach (var videochl in ipDevice.Equipment.VideoChannels)
			{
				ICamera cam = _host.Cameras.Lookup(videochl.Name);
				if (cam != null)
				{
					// Once a camera's DisplayName differs, success stays false; channels with no
					// camera are not checked.
					success = success && cam.DisplayName == displayName;
				}
			}
			 

			Assert.IsTrue(success, "Can not change DisplayName or DisplayId in IpDevice {0} with single videochannel", ipDevice);
			return success;
		}

		[Test]
		public void IpDeviceFriendlyName()
		{
			foreach (IIpDevice ipDevice in _ipDevices)
			{
				changeIpDeviceDisplayNameAndIdCheck(_host, ipDevice);										
			}
		}

		[Test]
		public void DetectorFriendlyName()
		{
			foreach (IIpDevice ipDevice in _ipDevices)
			{
				foreach (IGrabberChannel grabberChannel in ipDevice.Equipment.VideoChannels)
				{
					ICamera camera = _host.Cameras.Lookup(grabberChannel.Name);
					if (camera != null)
					{
						foreach (IDetector2 detector in camera.Detectors)
						{							
							changeDisplayNameAndIdCheck(_host, detector);							
						}
					}
				}
			}
		}

		[Test]
		public void FriendlyName()
		{
			foreach (IIpDevice ipDevice in _ipDevices)
			{

				foreach (var equipment in getEquipment(ipDevice))
				{
					// Rays are excluded from renaming, although relays and I/O channels are
					// renamed.
					if (equipment is IRay)
						continue;
					changeDisplayNameAndIdCheck(_host, equipment);					
				}
				foreach (IGrabberChannel grabberChannel in ipDevice.Equipment.VideoChannels)
				{
					ICamera camera = _host.Cameras.Lookup(grabberChannel.Name);
					// On a single-channel device the camera follows the device's name, as
					// changeIpDeviceDisplayNameAndIdCheck expects, so only cameras of
					// multi-channel devices are renamed directly.
					if (camera != null && ipDevice.Equipment.VideoChannels.Count > 1)
					{
						changeDisplayNameAndIdCheck(_host, camera);
					}
				}
			}
		}
		#endregion

		#endregion
	}

	[TestFixture]
	public class AutoGenerateIdTest : NgpTestBase
	{
		/// <summary>
		/// Builds "DisplayName.DisplayId" entries for every component tied to the device: cameras
		/// found by reference equality on IpDevice, with their detectors, then microphones, PTZs,
		/// I/O channels with their relays and rays, speakers and storages; the device itself is not
		/// listed.
		/// </summary>
		internal List<string> getIpDeviceComponentsAsString(IIpDevice ipDevice)
		{
			List<string> list = new List<string>();

			foreach (var component in ipDevice.Host.Cameras)
			{
				if (component.IpDevice == ipDevice)
				{
					list.Add(component.DisplayName + "." + component.DisplayId);
					foreach (IDetector2 detector in component.Detectors)
					{
						list.Add(detector.DisplayName + "." + detector.DisplayId);
					}
				}
			}
			foreach (IFriendlyNamedComponent component in ipDevice.Equipment.Microphones)
			{
				list.Add(component.DisplayName + "." + component.DisplayId);
			}
			foreach (IFriendlyNamedComponent component in ipDevice.Equipment.PTZs)
			{
				list.Add(component.DisplayName + "." + component.DisplayId);
			}
			foreach (var ioChannel in ipDevice.Equipment.IoDeviceChannels)
			{
				list.Add(ioChannel.DisplayName + "." + ioChannel.DisplayId);
				foreach (IFriendlyNamedComponent component in ioChannel.Relays)
				{
					list.Add(component.DisplayName + "." + component.DisplayId);
				}
				foreach (IFriendlyNamedComponent component in ioChannel.Rays)
				{
					list.Add(component.DisplayName + "." + component.DisplayId);
				}
			}
			foreach (IFriendlyNamedComponent component in ipDevice.Equipment.Speakers)
			{
				list.Add(component.DisplayName + "." + component.DisplayId);
			}
			foreach (IFriendlyNamedComponent component in ipDevice.Equipment.EmbeddedStorages)
			{
				list.Add(component.DisplayName + "." + component.DisplayId);
			}

			return list;
		}

		internal void creatingAndDeletingIpDevice(string vendor, string model, bool useDefaultDelegate)
		{
			List<string> createdComponentsList = new List<string>();

			CreateIpDeviceCommand createIpDeviceCommand;
			uint currentCount = 123;
			uint prevCount = currentCount - 1;

			// The create call receives no address, port 0, no driver details and timeout 0; only
			// the second branch adds a ComponentCreationParameters callback.
			if (useDefaultDelegate)
			{
				createIpDeviceCommand = new CreateIpDeviceCommand(
					_host, vendor, model,
					null, 0,
					null, null, null, 0);
			}
			else
			{
				prevCount = currentCount - 1;
				createIpDeviceCommand = new CreateIpDeviceCommand(
					_host, vendor, model,
					null, 0,
					null, null, null, 0,
					new ComponentCreationParameters((p) =>
					{
						Assert.IsNotNull(p);
						if (p.Type != typeof(IIpDevice))
						{
							// The interface name minus its first letter is appended, so a camera
							// typed as ICamera named "Cam1" becomes "Cam1/Camera"; the device
							// itself (IIpDevice) is neither renamed nor recorded.
							p.DisplayName = p.DisplayName + "/" + p.Type.Name.ToString().Substring(1);

							createdComponentsList.Add(p.DisplayName);
						}
					})
					);
			}
			bool invoked = createIpDeviceCommand.Invoke();
			Assert.IsTrue(invoked);
			Assert.IsNotNull(createIpDeviceCommand.NewDevice);

			Assert.Less(prevCount, currentCount);

			ISettings newSettings = (createIpDeviceCommand.NewDevice as IConfigurable).GetSettings();
			// Reads back the new device's settings through Command.GetValue to confirm that vendor
			// and model were stored as requested.
			Assert.AreEqual(vendor, Command.GetValue<string>(newSettings, "Vendor"), "Device vendor right.");
			Assert.AreEqual(model, Command.GetValue<string>(newSettings, "Model"), "Device model right.");

			// checking ids is used for test2
			if (!useDefaultDelegate)
			{
				List<string> newDeviceList = getIpDeviceComponentsAsString(createIpDeviceCommand.NewDevice);
				// Each component the callback renamed must match one entry from
				// getIpDeviceComponentsAsString, with equal counts on both sides.
				Assert.AreEqual(createdComponentsList.Count, newDeviceList.Count);
				foreach (string s in createdComponentsList)
				{
					Assert.IsTrue(newDeviceList.Contains(s));
				}
			}
			// The device is deleted within the test itself, since this fixture's TearDown only
			// disconnects.
			DeleteIpDeviceCommand deleteIpDeviceCommand = new DeleteIpDeviceCommand(_host, createIpDeviceCommand.NewDevice.Name, 0);
			invoked = deleteIpDeviceCommand.Invoke();
			Assert.IsTrue(invoked);
		}

		protected override void onConnected(IRoot root)
		{
			base.onConnected(root);

			// Once the base class has handled the connection, the unknown-vendor, core-detector
			// and situation-detector repository files under LocalDirectory are loaded, so that
			// "UnknownVendor" devices can be created.
			string unknownVendorPath = Path.Combine(LocalDirectory, @"rep/Ipint.UnknownVendor.rep");
			string coreDetectorPath = Path.Combine(LocalDirectory, @"rep/CoreDetector.rep");
			string situationDetectorPath = Path.Combine(LocalDirectory, @"rep/SituationDetector.rep");
			string[] path = new string[] { unknownVendorPath, coreDetectorPath, situationDetectorPath };
			initializeRepository(path);
		}

		#region Teardown overridding
		[SetUp]
		public virtual void SetUp()
		{
			dumpNow("connect...");
			connect("LOCALHOST");
			dumpNow("connect...done.");
		}

		[TearDown]
		public void TearDown()
		{
			if (_root != null)
			{
				dumpNow("disconnect...");
				disconnect();
				dumpNow("disconnect...done.");

				_results = new StringBuilder();
			}
		}
		#endregion

		[Test]
		public void TestComponentCreatingWithCustomNaming()
		{
			creatingAndDeletingIpDevice("UnknownVendor", "unknown device 2", true);
		}

		[Test]
		public void TestComponentCreating()
		{
			creatingAndDeletingIpDevice("UnknownVendor", "unknown device 2", false);
		}

	}
}
