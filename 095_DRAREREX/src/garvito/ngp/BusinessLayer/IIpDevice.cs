namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// A network device (IP camera, encoder or IP server) that holds cameras and other equipment.
    /// </summary>
    public partial interface IIpDevice : IComponent, IDeviceComponent, Drarerex.Ngp.BusinessLayer.Configuration.IConfigurable
    {
        string Vendor { get; }

        string Model { get; }

        string IPAddress { get; }

        /// <summary>The host the device belongs to.</summary>
        IHost Host { get; }

        /// <summary>The device's video channels, microphones and other equipment.</summary>
        IIpDeviceEquipment Equipment { get; }

        /// <summary>Reads the device's state (display name, id, whether it is on) from the server again.</summary>
        void UpdateState();

        /// <summary>The cameras of the device.</summary>
        System.Collections.Generic.IEnumerable<ICamera> GetCameras();

        /// <summary>Asks the device for the firmware it runs now; RequestActualFirmwareCompleted tells the answer.</summary>
        void RequestActualFirmware();

        event System.EventHandler<RequestActualFirmwareEventArgs> RequestActualFirmwareCompleted;
    }
}
