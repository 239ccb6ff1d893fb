/*
 * Device node marker refreshed by a parameterless UpdateState.
 */
namespace DRAREREX.System.Map.Contracts.Entities.IpDeviceEquipment
{
    public interface IDeviceNodeMarkerEntity : IMarkerEntity
    {
        void UpdateState();
    }
}
