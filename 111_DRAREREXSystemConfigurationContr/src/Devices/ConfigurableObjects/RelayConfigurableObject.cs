/*
 * Configures a relay that belongs to a camera. It supplies a CameraPropertyNeededTypeDescriptor
 * over the component settings and the parent camera, and the base class handles saving, auditing
 * as relay setup, and channel-aware relinking.
 */
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.System.Configuration.Controllers.Devices.Descriptors;
using Drarerex.Ngp.BusinessLayer.Configuration;
using garvito.ngp.BusinessLayer;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;

namespace DRAREREX.System.Configuration.Controllers.Devices.ConfigurableObjects
{
	public class RelayConfigurableObject : ComponentConfigurableObject<IRelay>
	{
		public RelayConfigurableObject(IRelay relay, IDeviceComponent parentCamera) : base(relay, DisplayableObjectType.RelaySetup, parentCamera)
		{
		}

		/// <summary>
		/// Uses a CameraPropertyNeededTypeDescriptor, so the base class never gets a
		/// ChildComponentOfCameraTypeDescriptor from this override.
		/// </summary>
		protected override IBaseObjectDescriptor CreateDescriptor(IDeviceComponent parentCamera)
		{
			return new CameraPropertyNeededTypeDescriptor(ComponentSettings, parentCamera);
		}
	}
}
