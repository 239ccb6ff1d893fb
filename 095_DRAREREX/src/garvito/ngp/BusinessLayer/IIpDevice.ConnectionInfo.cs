namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// What the older devices tab's similar-cameras list (111 SameCameraController) reads and writes of a device: who
    /// made it, its model and firmware, and whether its configuration is blocked.
    /// </summary>
    public partial interface IIpDevice
    {
        IIpDeviceConnectionInfo ConnectionInfo { get; }

        bool BlockingConfiguration { get; set; }
    }

    /// <summary>
    /// The vendor, model and firmware a device tells.
    /// </summary>
    public interface IIpDeviceConnectionInfo
    {
        string Vendor { get; }

        string Model { get; }

        string Firmware { get; }
    }
}
