using System;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;

namespace DRAREREX.BusinessLayer.NblServices.LegacyComponentsImpl
{
    /// <summary>
    /// The host's own equipment (IHost.Equipment.cs): the server tells equipment of devices only, none of a host.
    /// </summary>
    public partial class HostImpl
    {
        public IEquipmentHolder Equipment => throw new NotSupportedException();
    }
}
