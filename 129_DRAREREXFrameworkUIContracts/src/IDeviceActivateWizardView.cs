/*
 * View contract for a wizard that activates IP devices. It is filled by Initialize, raises a
 * search request and an activation request carrying device infos, and takes a flag to suspend
 * actions.
 */
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.DeviceActivateWizardModel;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts
{
    public interface IDeviceActivateWizardView
    {
        event System.EventHandler SearchRequested;
        event DataEventHandler<IEnumerable<IIpDeviceInfo>> ActivateIpDevicesRequested;

        void Initialize(IEnumerable<IIpDeviceInfo> ipDeviceInfoCollection);
        void SuspendActions(bool isSuspended);
        event System.EventHandler Shown;
    }
}
