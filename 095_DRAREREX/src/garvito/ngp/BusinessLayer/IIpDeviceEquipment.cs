using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;

namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// The equipment of an IP device (older business-layer root): its video channels, each named after the camera
    /// it feeds, its IO channels, and the equipment every holder has.
    /// </summary>
    public partial interface IIpDeviceEquipment : IEquipmentHolder
    {
        new ITypedContainer<IGrabberChannel> VideoChannels { get; }

        IEnumerable<IIoDeviceChannel> IoDeviceChannels { get; }
    }
}
