using System;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;

namespace garvito.ngp.BusinessLayer.Impl
{
    /// <summary>
    /// The host's own equipment (IHost.Equipment.cs): the host agent serves none of a host's boards.
    /// </summary>
    internal partial class HostImpl
    {
        public IEquipmentHolder Equipment
        {
            get { throw new NotSupportedException(); }
        }
    }
}
