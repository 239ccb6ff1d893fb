using System.Collections.Generic;

namespace DRAREREX.BusinessLayer.Contracts.Domain.Component;

public partial interface IEquipmentHolder
{
  /// <summary>
  /// The holder's I/O channels, each with its rays and relays (older business layer; 133 DetectorInfo lists a
  /// camera's rays through them).
  /// </summary>
  IEnumerable<garvito.ngp.BusinessLayer.IIoDeviceChannel> IoDeviceChannels { get; }
}
