namespace DRAREREX.BusinessLayer.Contracts.Map
{
    /// <summary>
    /// Marker of a speaker of an IP device on the map.
    /// </summary>
    public interface ISpeakerMarker : IIpDeviceEquipmentMarker
    {
    }
}
