namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// A network device (IP camera, encoder or IP server) that holds cameras and other equipment.
    /// </summary>
    public interface IIpDevice : IComponent, Drarerex.Ngp.BusinessLayer.Configuration.IConfigurable
    {
        string Vendor { get; }

        string Model { get; }

        string IPAddress { get; }

        /// <summary>
        /// Raised when the device's display id or display name changes.
        /// </summary>
        event System.EventHandler DisplayNameChanged;
    }
}
