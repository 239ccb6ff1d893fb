/*
 * Backs a device activation wizard in which Update starts a discovery search, and each search
 * progress report raises DataChanged asynchronously, on the UI thread when marshaling is needed.
 * GetIpDeviceInfo rebuilds the device descriptions from the provider's current factory methods on
 * every call. Create passes the given entries to an IpDeviceCreator built over the business layer
 * provider. Dispose detaches the progress handler that the constructor attached.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.DeviceActivateWizardModel;
using DRAREREX.BusinessLayer.Contracts.Services;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.Model.DeviceActivateWizardModel
{
	public class DeviceActivateWizardModel : IDeviceActivateWizardModel
	{
		private readonly IDiscoveryProvider<IIpDevice> _discoveryProvider;
		private IpDeviceInfoBuilder _deviceInfoBuilder;
		private IpDeviceCreator _deviceCreator;

		public DeviceActivateWizardModel(IBusinessLayerProvider businessLayerProvider,
		                                 IDiscoveryProvider<IIpDevice> discoveryProvider)
		{
			_discoveryProvider = discoveryProvider.ArgumentNotNull("discoveryProvider");
			businessLayerProvider.ArgumentNotNull("businessLayerProvider");

			_discoveryProvider.SearchProgressChanged += discoveryProvider_SearchProgressChanged;

			_deviceInfoBuilder = new IpDeviceInfoBuilder();
			_deviceCreator = new IpDeviceCreator(businessLayerProvider);
		}

		#region Implementation of IDeviceActivateWizardModel

		public event EventHandler DataChanged;

		public void Dispose()
		{
			_discoveryProvider.SearchProgressChanged -= discoveryProvider_SearchProgressChanged;
		}

		public IEnumerable<IIpDeviceInfo> GetIpDeviceInfo()
		{
			List<IIpDeviceInfo> result = new List<IIpDeviceInfo>();
			// Fully supported devices are listed first and those that need manual adjustment come
			// after, both built from the same factory method set.
			result.AddRange(_deviceInfoBuilder.CreateFullSupportedIpDeviceInfo(_discoveryProvider.FactoryMethods));
			result.AddRange(_deviceInfoBuilder.CreateNeedManualAdjustmentIpDeviceInfo(_discoveryProvider.FactoryMethods));
			return result;
		}

		public void Create(IEnumerable<IIpDeviceInfo> ipDeviceInfos)
		{
			_deviceCreator.Create(ipDeviceInfos);
		}

		public void Update()
		{
			_discoveryProvider.StartSearch();
		}

		#endregion

		private void discoveryProvider_SearchProgressChanged(object sender, EventArgs e)
		{
			// The ISynchronizeInvoke is fetched from ServiceLocator on each report and raises
			// DataChanged asynchronously, moving to the UI thread only when the call is not
			// already there.
			ServiceLocator.GetInstance<ISynchronizeInvoke>().AsyncMarshalToUIThreadIfRequired(() => DataChanged.Call(this));
		}
	}
}
