using System.Collections.Generic;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.DeviceActivateWizardModel;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.UI.LocalizableResources;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.Model.DeviceActivateWizardModel
{
    /// <summary>
    /// Класс, необходимый для построения контейнера <see cref="IIpDeviceInfo"/>.
    /// </summary>
    internal class IpDeviceInfoBuilder
    {
        private const string VENDOR_PROPERTY_NAME = "Vendor";
        private const string MODEL_PROPERTY_NAME = "Model";

        private readonly IObjectNamingService _namingService;


        /// <summary>
        /// .ctor.
        /// </summary>
        internal IpDeviceInfoBuilder()
        {
            _namingService = ServiceLocator.GetInstance<IObjectNamingService>();
        }

        /// <summary>
        /// Создает контейнер с информацией об устройствах, которые полностью поддерживаются.
        /// </summary>
        /// <param name="factoryMethodCollection">Фабричный метод создания устройств.</param>
        /// <returns>Контейнер с информацией об устройствах.</returns>
        internal IEnumerable<IIpDeviceInfo> CreateFullSupportedIpDeviceInfo(IEnumerable<IConfigurableFactoryMethod> factoryMethodCollection)
        {
            Log.Debug("[IpDeviceInfoBuilder] CreateFullSupportedIpDeviceInfo: factoryMethodCollection count = '{0}'", factoryMethodCollection.Count()); 

            IList<IIpDeviceInfo> ipDeviceInfos = new List<IIpDeviceInfo>();

            IEnumerable<IConfigurableFactoryMethod> deviceWhichFullSupported = getDevicesWhichFullSupported(factoryMethodCollection);

            Log.Debug("[IpDeviceInfoBuilder] Count of full supported ip device = '{0}'", deviceWhichFullSupported.Count());
            
            foreach (var ipDeviceFactory in deviceWhichFullSupported)
            {
                IFullSupportedIpDeviceInfo info = new FullSupportedIpDeviceInfo(getIpDeviceTemplateName(ipDeviceFactory), ipDeviceFactory);
                ipDeviceInfos.Add(info);
            }
            // Sorted by the built name, so devices group by vendor and model in the list.
            return ipDeviceInfos.OrderBy(f => f.Name);
        }

        /// <summary>
        /// Создает контейнер с информацией об устройствах, которые полностью не поддерживаются.
        /// </summary>
        /// <param name="factoryMethodCollection">Фабричный метод создания устройств.</param>
        /// <returns>Контейнер с информацией об устройствах.</returns>
        internal IEnumerable<IIpDeviceInfo> CreateNeedManualAdjustmentIpDeviceInfo(IEnumerable<IConfigurableFactoryMethod> factoryMethodCollection)
        {
            Log.Debug("[IpDeviceInfoBuilder] CreateNeedManualAdjustmentIpDeviceInfo: factoryMethodCollection count = '{0}'", factoryMethodCollection.Count()); 

            IList<IIpDeviceInfo> ipDeviceInfos = new List<IIpDeviceInfo>();

            IEnumerable<IConfigurableFactoryMethod> deviceWichNeedManualAdjustment = getDevicesWichNeedManualAdjustment(factoryMethodCollection);

            Log.Debug("[IpDeviceInfoBuilder] Count of devices wich need manual adjustment = '{0}'", deviceWichNeedManualAdjustment.Count());
            
            foreach (var ipDeviceFactory in deviceWichNeedManualAdjustment)
            {
                var info = new IpDeviceInfo(getIpDeviceTemplateName(ipDeviceFactory));
                ipDeviceInfos.Add(info);
            }
            // Same ordering as the fully supported list.
            return ipDeviceInfos.OrderBy(f => f.Name);
        }

        /// <summary>
        /// Из списка определяет устройсва, которые необходимо настраивать ручную.
        /// </summary>
        /// <param name="factoryMethodCollection">Список устройств поддерживаемых системой.</param>
        /// <returns>Список устройств требующих ручной настройки.</returns>
        private IEnumerable<IConfigurableFactoryMethod> getDevicesWichNeedManualAdjustment(IEnumerable<IConfigurableFactoryMethod> factoryMethodCollection)
        {
            return factoryMethodCollection.Where(method => method.NeedManualAdjustment());
        }

        /// <summary>
        /// Из списка определяет устройсва, которые полностью поддерживаются системой.
        /// </summary>
        /// <param name="factoryMethodCollection">Список устройств поддерживаемых системой.</param>
        /// <returns>Список устройств поддерживаемых системой.</returns>
        private IEnumerable<IConfigurableFactoryMethod> getDevicesWhichFullSupported(IEnumerable<IConfigurableFactoryMethod> factoryMethodCollection)
        {
            return factoryMethodCollection.Where(method => method.IsDeviceFullSupported());
        }

        /// <summary>
        /// Построить имя ip устройства.
        /// </summary>
        /// <param name="ipDeviceFactory">Фабричный метод создания ip устройства.</param>
        /// <returns>Имя ip устройства.</returns>
        private string getIpDeviceTemplateName(IConfigurableFactoryMethod ipDeviceFactory)
        {
            string name = _namingService != null ? _namingService.GetDisplayName(ipDeviceFactory) : StringResources.DeviceConfiguration_IpDeviceTemplate_NameFormat("0.0.0.0");

            string vendorName = string.Empty;
            string model = string.Empty;
            var settings = ipDeviceFactory.GetSafelyCreateParameters();
            // Missing parameters leave vendor and model empty, giving a name such as "  - Camera
            // 1".
            if (settings != null)
            {
                vendorName = settings.GetPropertyValue<string>(VENDOR_PROPERTY_NAME);
                model = settings.GetPropertyValue<string>(MODEL_PROPERTY_NAME);
            }
            // Format is "vendor model - name", for example "Acme X100 - Camera 1".
            return string.Format("{0} {1} - {2}", vendorName, model, name);
        }
    }
}
