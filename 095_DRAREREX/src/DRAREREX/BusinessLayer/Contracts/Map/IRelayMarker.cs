namespace DRAREREX.BusinessLayer.Contracts.Map
{
    /// <summary>
    /// Marker of a relay of an IP device on the map.
    /// </summary>
    public interface IRelayMarker : IIpDeviceEquipmentMarker
    {
    }
}
