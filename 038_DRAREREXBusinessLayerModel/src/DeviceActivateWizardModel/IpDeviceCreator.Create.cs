using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.DeviceActivateWizardModel;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils.Logging;

namespace DRAREREX.BusinessLayer.Model.DeviceActivateWizardModel
{
    internal partial class IpDeviceCreator
    {
        /// <summary>
        /// Creates each device through its factory method, one after another, under the name the wizard shows.
        /// </summary>
        private void create(IEnumerable<IFullSupportedIpDeviceInfo> fullSupportedDevices)
        {
            foreach (IFullSupportedIpDeviceInfo info in fullSupportedDevices)
            {
                Log.Debug("[IpDeviceCreator] Creating ip device '{0}'.", info.Name);
                info.FactoryMethod.CreateObjectWith(null);
            }
        }
    }
}
