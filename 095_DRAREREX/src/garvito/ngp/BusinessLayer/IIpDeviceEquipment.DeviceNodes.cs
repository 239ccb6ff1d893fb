using System.Collections.Generic;

namespace garvito.ngp.BusinessLayer
{
    public partial interface IIpDeviceEquipment
    {
        /// <summary>The device nodes of the device (133 MapObjectTreePanel lists them under it).</summary>
        IEnumerable<IDeviceNode> DeviceNodes { get; }
    }
}
