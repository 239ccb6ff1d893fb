namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    /// <summary>
    /// Descriptor of physical device.
    /// </summary>
    public interface IIpDeviceUnitTypeDescriptor : IUnitTypeDescriptor, IBlockingConfiguration
    {
        /// <summary>
        /// Gets or sets the name of physical device`s manufacturer.
        /// </summary>
        string Vendor { get; set; }

        /// <summary>
        /// Gets or sets the name of physical device`s model.
        /// </summary>
        string Model { get; set; }

        /// <summary>
        /// Gets or sets the display name of physical device`s model.
        /// </summary>
        string ModelDisplayName { get; set; }

        /// <summary>
        /// Gets or sets the IP address of physical device.
        /// </summary>
        string IpAddress { get; set; }

        /// <summary>
        /// Gets the MAC-address of physical device.
        /// </summary>
        string MacAddress { get; }

        /// <summary>
        /// Gets or sets the port of physical device.
        /// </summary>
        int Port { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this device is enabled or not.
        /// </summary>
        bool Enabled { get; set; }

        /// <summary>
        /// Gets or sets the username for physical device.
        /// </summary>
        string User { get; set; }

        /// <summary>
        /// Gets or sets the password for physical device.
        /// </summary>
        string Password { get; set; }

        /// <summary>
        /// Gets a value indicating whether IP device contains SimpleCamera component.
        /// </summary>
        bool IsSimpleCamera { get; }

        /// <summary>
        /// Gets a value indicating whether IP device contains IpServer component.
        /// </summary>
        bool IsIpServer { get; }

        /// <summary>
        /// Gets a value indicating whether IP device contains cameras.
        /// </summary>
        bool IsIpDeviceWithoutCameras { get; }

        /// <summary>
        /// Gets a value indicating whether IP device is text event source.
        /// </summary>
        bool IsTextEventSource { get; }

        /// <summary>
        /// Gets SimpleCamera access point.
        /// </summary>
        string SimpleCameraAccessPoint { get; }
    }
}
