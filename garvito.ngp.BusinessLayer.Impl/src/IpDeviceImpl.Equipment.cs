using System;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel;

namespace garvito.ngp.BusinessLayer.Impl
{
    /// <summary>
    /// The older camera page's equipment reset (IIpDevice.Equipment.cs): a device is generic by its model, as a device
    /// unit tells it; the CORBA configuration holds no device repository to rebuild a device's equipment from.
    /// </summary>
    internal partial class IpDeviceImpl
    {
        public bool IsGeneric
        {
            get { return string.Equals(Model, DeviceUnit.GENERIC_MODEL, StringComparison.OrdinalIgnoreCase); }
        }

        public void UpdateGenericTopology()
        {
            throw new NotSupportedException();
        }

        public void ResetEquipment()
        {
            throw new NotSupportedException();
        }
    }
}
