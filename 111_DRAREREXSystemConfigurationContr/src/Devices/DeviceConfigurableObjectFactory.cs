/*
 * Turns unit descriptors from the configuration into the configurable-object wrappers that the
 * configuration panel works with. Most methods wrap the given descriptor in one concrete class.
 * CreateDeviceConfigurableObject and CreateAcfaDeviceConfigurableObject instead branch on the
 * descriptor's UnitType. They either pick a dedicated class or choose a DisplayableObjectType for
 * a shared generic wrapper. The factory holds no state, so its methods can be called in any order.
 */
using System;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.System.Configuration.Contracts.Devices;
using DRAREREX.System.Configuration.Contracts.Devices.ConfigurableObject;
using DRAREREX.System.Configuration.Contracts.Devices.Factory;
using DRAREREX.System.Configuration.Controllers.Detectors.ConfigurableObjects;
using DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects;
using DRAREREX.System.Configuration.Controllers.Devices.Descriptors;
using CameraConfigurableObject = DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects.CameraConfigurableObject;
using DRAREREX.BusinessLayer.Contracts.Configuration.Protocols;

namespace DRAREREX.System.Configuration.Controllers.Devices
{
	public class DeviceConfigurableObjectFactory : IDeviceConfigurableObjectFactory
	{
		public IConfigurableObject CreateHostSpeakerConfigurableObject(IUnitTypeDescriptor unit)
		{
			return new HostSpeakerConfigurableObject(unit);
		}

		public IConfigurableObject CreateRealtimeRecognizerExternalConfigurableObject(IUnitTypeDescriptor unit)
		{
			return new RealtimeRecognizerExternalConfigurableObject(unit);
		}

		public IConfigurableObject CreateGlobalTrackerConfigurableObject(IGlobalTrackerUnitTypeDescriptor unit)
		{
			return new GlobalTrackerConfigurableObject(unit);
		}

		/// <summary>
		/// The IP device descriptor is first wrapped in a TextEventSourceTypeDescriptor, and the
		/// configurable object is built around that wrapper rather than the raw device descriptor.
		/// </summary>
		public IConfigurableObject CreateTextEventSource(IIpDeviceUnitTypeDescriptor ipDeviceUnit)
		{
			return new TextEventSourceConfigurableObject(new TextEventSourceTypeDescriptor(ipDeviceUnit), true);
		}

		/// <summary>
		/// An IP device without cameras gets exactly the same object as an IP server, because this
		/// only delegates to CreateIpServerConfigurableObject.
		/// </summary>
		public IConfigurableObject CreateIpDeviceWithoutCameras(IIpDeviceUnitTypeDescriptor ipDeviceUnit)
		{
			return CreateIpServerConfigurableObject(ipDeviceUnit);
		}

		/// <summary>
		/// Microphone, telemetry and plugin units get their own classes and return early. Seven
		/// further types share ComponentConfigurableObject and differ only in the display type
		/// chosen below. Any other unit type returns null, so callers have to handle a null result.
		/// </summary>
		public IConfigurableObject CreateDeviceConfigurableObject(IUnitTypeDescriptor componentUnit)
		{
			if (componentUnit.Type == UnitType.Microphone)
			{
				return new MicrophoneConfigurableObject(componentUnit);
			}
			else if (componentUnit.Type == UnitType.Telemetry)
			{
				// The cast assumes every Telemetry unit implements ITelemetryUnitTypeDescriptor; a
				// descriptor that does not will throw InvalidCastException here.
				return new TelemetryConfigurableObject((ITelemetryUnitTypeDescriptor)componentUnit);
			}
			else if (componentUnit.Type == UnitType.Plugin)
			{
				return new PluginConfigurableObject(componentUnit);
			}

			DisplayableObjectType displayType;
			// AudioMonitor and Speaker units share the Speaker display type.
			if (componentUnit.Type == UnitType.AudioMonitor || componentUnit.Type == UnitType.Speaker)
			{
				displayType = DisplayableObjectType.Speaker;
			}
			else if (componentUnit.Type == UnitType.EmailModule)
			{
				displayType = DisplayableObjectType.EmailModule;
			}
			else if (componentUnit.Type == UnitType.MMExportAgent)
			{
				displayType = DisplayableObjectType.MultimediaArchiveExportAgent;
			}
			else if (componentUnit.Type == UnitType.EmbeddedStorage)
			{
				displayType = DisplayableObjectType.EmbeddedArchive;
			}
			else if (componentUnit.Type == UnitType.Ray)
			{
				// A Ray unit is given the LineCrossingDetector display type.
				displayType = DisplayableObjectType.LineCrossingDetector;
			}
			else if (componentUnit.Type == UnitType.Relay)
			{
				displayType = DisplayableObjectType.Relay;
			}
			else if (componentUnit.Type == UnitType.IoDevice)
			{
				displayType = DisplayableObjectType.IoDevice;
			}
			else
			{
				return null;
			}

			return new ComponentConfigurableObject(componentUnit, displayType);
		}

		/// <summary>
		/// The camera object receives a CameraTypeDescriptor built from the IP device unit, not the
		/// unit itself.
		/// </summary>
		public ICameraConfigurableObject CreateCameraConfigurableObject(IIpDeviceUnitTypeDescriptor cameraUnit)
		{
			return new CameraConfigurableObject(new CameraTypeDescriptor(cameraUnit), true);
		}

		public IConfigurableObject CreateIpServerConfigurableObject(IIpDeviceUnitTypeDescriptor ipServer)
		{
			return new IpServerConfigurableObject(ipServer);
		}

		public IConfigurableObject CreateAcfaConfigurableObject(IAcfaUnitTypeDescriptor acfaUnit)
		{
			return new AcfaConfigurableObject(acfaUnit);
		}

		/// <summary>
		/// Nine ACFA unit types map one to one onto display types of the same name. Any other type
		/// falls through to AcfaMultiplier rather than returning null, unlike
		/// CreateDeviceConfigurableObject.
		/// </summary>
		public IConfigurableObject CreateAcfaDeviceConfigurableObject(IAcfaDeviceUnitTypeDescriptor acfaDeviceUnit)
		{
			DisplayableObjectType displayType;
			if (acfaDeviceUnit.Type == UnitType.AcfaController)
				displayType = DisplayableObjectType.AcfaController;
			else if (acfaDeviceUnit.Type == UnitType.AcfaLoop)
				displayType = DisplayableObjectType.AcfaLoop;
			else if (acfaDeviceUnit.Type == UnitType.AcfaReader)
				displayType = DisplayableObjectType.AcfaReader;
			else if (acfaDeviceUnit.Type == UnitType.AcfaSensor)
				displayType = DisplayableObjectType.AcfaSensor;
			else if (acfaDeviceUnit.Type == UnitType.AcfaRelay)
				displayType = DisplayableObjectType.AcfaRelay;
			else if (acfaDeviceUnit.Type == UnitType.AcfaLock)
				displayType = DisplayableObjectType.AcfaLock;
			else if (acfaDeviceUnit.Type == UnitType.AcfaArea)
				displayType = DisplayableObjectType.AcfaArea;
			else if (acfaDeviceUnit.Type == UnitType.AcfaGroupArea)
				displayType = DisplayableObjectType.AcfaGroupArea;
			else if (acfaDeviceUnit.Type == UnitType.AcfaFence)
				displayType = DisplayableObjectType.AcfaFence;
			else
				displayType = DisplayableObjectType.AcfaMultiplier;

			return new AcfaDeviceConfigurableObject(acfaDeviceUnit, displayType);
		}
	}
}
