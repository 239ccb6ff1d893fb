namespace DRAREREX.BusinessLayer.Contracts.Map
{
    /// <summary>
    /// Marker of a microphone of an IP device on the map.
    /// </summary>
    public interface IMicrophoneMarker : IIpDeviceEquipmentMarker
    {
    }
}
