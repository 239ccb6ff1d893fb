namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel
{
    using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo;

    /// <summary>
    /// What DeviceConfigurationParser.CreateDeviceType gives back: the device type built from the device's
    /// configuration (or the repository's own type) and how the configuration compares with the repository.
    /// </summary>
    internal class DeviceConfigurationParsingResult
    {
        public DeviceConfigurationParsingResult(DeviceType deviceType, EDeviceConfigurationStatus status)
        {
            DeviceType = deviceType;
            Status = status;
        }

        public DeviceType DeviceType { get; private set; }

        public EDeviceConfigurationStatus Status { get; private set; }
    }
}
