/*
 * Marker entity for a device node, adding a settable set of state strings to the shared marker
 * contract.
 */
using DRAREREX.BusinessLayer.Contracts.Map;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Map.Contracts.Entities
{
    public interface IDeviceNodeMarkerEntity : IMarkerEntity<IDeviceNodeMarker>
    {
        DeviceNodeState State { get; set; }
    }
}
