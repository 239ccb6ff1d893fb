namespace DRAREREX.BusinessLayer.Contracts.Map
{
    /// <summary>
    /// Marker of a sensor (alarm input) of an IP device on the map.
    /// </summary>
    public interface ISensorMarker : IIpDeviceEquipmentMarker
    {
    }
}
