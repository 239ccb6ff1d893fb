namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// A device of a host that equipment (a relay, sensor, speaker, I/O channel) belongs to: a camera or an IP device
    /// (older business-layer root).
    /// </summary>
    public interface IDeviceComponent : IComponent
    {
        IHost Host { get; }
    }
}
