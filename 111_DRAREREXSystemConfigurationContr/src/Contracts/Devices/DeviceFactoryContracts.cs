namespace DRAREREX.System.Configuration.Contracts.Devices.Factory
{
    /// <summary>
    /// The factory of the devices tree's nodes (DeviceConfigurableObjectFactory); the tree builders of the devices,
    /// groups and detectors tabs call the class itself.
    /// </summary>
    public interface IDeviceConfigurableObjectFactory
    {
    }
}
