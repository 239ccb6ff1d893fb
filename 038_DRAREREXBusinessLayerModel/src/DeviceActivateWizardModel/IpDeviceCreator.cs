using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.DeviceActivateWizardModel;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;

namespace DRAREREX.BusinessLayer.Model.DeviceActivateWizardModel
{
    /// <summary>
    /// Класс, необходимый для создания Ip устройств.
    /// </summary>
    internal partial class IpDeviceCreator
    {
        /// <summary>
        /// Провайдер ядра службы
        /// </summary>
        private readonly IBusinessLayerProvider _businessLayerProvider;

        /// <summary>
        /// .ctor
        /// </summary>
        internal IpDeviceCreator(IBusinessLayerProvider businessLayerProvider)
        {
            _businessLayerProvider = businessLayerProvider.ArgumentNotNull("businessLayerProvider");
        }

        /// <summary>
        /// Создает ip устройства.
        /// </summary>
        /// <param name="ipDeviceInfos">Информация об устройствах, которые необходимо создать.</param>
        internal void Create(IEnumerable<IIpDeviceInfo> ipDeviceInfos)
        {
            ipDeviceInfos.ArgumentNotNull("ipDeviceInfos");

            // An empty sequence is a no-op; Count() enumerates the whole input once here and again
            // below.
            if (ipDeviceInfos.Count() == 0)
            {
                Log.Debug("[IpDeviceCreator] Ip device creation. FactoryMethod collection is empty.");
                return;
            }

            // Only items that are IFullSupportedIpDeviceInfo are created; all other infos are
            // silently skipped.
            IEnumerable<IFullSupportedIpDeviceInfo> fullSupportedDevices = getFullSupportedDeviceInfo(ipDeviceInfos);

            //создать устройства которые полность поддерживаються
            create(fullSupportedDevices);
        }

        /// <summary>
        /// По списку информации об устройствах создает список информации об устройствах, которые полностью поддерживаются.
        /// </summary>
        /// <param name="ipDeviceInfos">Информация об устройствах.</param>
        /// <returns>Список полностью поддерживаемых устройств.</returns>
        private IEnumerable<IFullSupportedIpDeviceInfo> getFullSupportedDeviceInfo(IEnumerable<IIpDeviceInfo> ipDeviceInfos)
        {
            // OfType filters lazily, so the input is enumerated again when the result is consumed.
            return ipDeviceInfos.OfType<IFullSupportedIpDeviceInfo>();
        }
    }
}
