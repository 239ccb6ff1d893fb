/*
 * Speaker marker whose read-only State is changed through UpdateState.
 */
namespace DRAREREX.System.Map.Contracts.Entities.IpDeviceEquipment
{
    public interface ISpeakerMarkerEntity : IMarkerEntity
    {
        SpeakerState State { get; }

        void UpdateState(SpeakerState state);
    }
}
