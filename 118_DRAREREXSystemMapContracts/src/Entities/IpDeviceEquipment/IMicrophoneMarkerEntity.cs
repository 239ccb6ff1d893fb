/*
 * Microphone marker whose read-only State is changed through UpdateState.
 */
namespace DRAREREX.System.Map.Contracts.Entities.IpDeviceEquipment
{
    public interface IMicrophoneMarkerEntity : IMarkerEntity
    {
        MicrophoneState State { get; }

        void UpdateState(MicrophoneState state);
    }
}
