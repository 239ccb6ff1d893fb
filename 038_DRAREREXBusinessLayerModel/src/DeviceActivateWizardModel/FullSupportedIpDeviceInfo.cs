/*
 * Pairs a device name, kept by IpDeviceInfo, with the configurable factory method of a fully
 * supported IP device.
 */
using DRAREREX.BusinessLayer.Contracts.DeviceActivateWizardModel;
using DRAREREX.Framework.BaseUtils;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.Model.DeviceActivateWizardModel
{
	public class FullSupportedIpDeviceInfo : IpDeviceInfo, IFullSupportedIpDeviceInfo
	{
		public FullSupportedIpDeviceInfo(string name,
		                                 IConfigurableFactoryMethod factoryMethod)
			: base(name)
		{
			// A null factory method is rejected before the property is set.
			factoryMethod.ArgumentNotNull("factoryMethod");
			FactoryMethod = factoryMethod;
		}

		public IConfigurableFactoryMethod FactoryMethod { get; private set; }
	}
}
