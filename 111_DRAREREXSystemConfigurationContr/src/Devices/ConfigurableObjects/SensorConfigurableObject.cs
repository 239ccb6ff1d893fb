/*
 * Configures an IRay sensor attached to a camera. It supplies a CameraPropertyNeededTypeDescriptor
 * over the component settings and the parent camera, and the base class handles saving, auditing
 * as ray setup, and relinking.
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
	public class SensorConfigurableObject : ComponentConfigurableObject<IRay>
	{
		public SensorConfigurableObject(IRay sensor, IDeviceComponent parentCamera) : base(sensor, DisplayableObjectType.RaySetup, parentCamera)
		{
		}

		/// <summary>
		/// The descriptor receives the settings loaded by the base class's CreateDescriptorBy just
		/// before this call.
		/// </summary>
		protected override IBaseObjectDescriptor CreateDescriptor(IDeviceComponent parentCamera)
		{
			return new CameraPropertyNeededTypeDescriptor(ComponentSettings, parentCamera);
		}
	}
}
