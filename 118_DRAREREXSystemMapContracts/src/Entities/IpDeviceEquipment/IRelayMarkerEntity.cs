/*
 * Relay marker whose read-only State is changed through UpdateState.
 */
namespace DRAREREX.System.Map.Contracts.Entities.IpDeviceEquipment
{
    public interface IRelayMarkerEntity : IMarkerEntity
    {
        RelayState State { get; }

        void UpdateState(RelayState state);
    }
}
