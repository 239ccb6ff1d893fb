/*
 * Contracts for a device-activation wizard. The model lists device infos, raises DataChanged, and
 * has Create take the chosen infos back. IFullSupportedIpDeviceInfo adds a configurable factory
 * method to a plain named info.
 */
using System;
using System.Collections.Generic;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.Contracts.DeviceActivateWizardModel
{
    public interface IDeviceActivateWizardModel : IDisposable
    {
        event EventHandler DataChanged;
        IEnumerable<IIpDeviceInfo> GetIpDeviceInfo();
        void Update();
        void Create(IEnumerable<IIpDeviceInfo> cameraInfos);
    }

    public interface IIpDeviceInfo
    {
        string Name { get; }
    }

    public interface IFullSupportedIpDeviceInfo: IIpDeviceInfo
    {
        IConfigurableFactoryMethod FactoryMethod { get; }
    }
}
