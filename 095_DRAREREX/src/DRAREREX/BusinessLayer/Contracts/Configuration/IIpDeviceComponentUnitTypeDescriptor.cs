namespace DRAREREX.BusinessLayer.Contracts.Configuration
{
    /// <summary>
    /// Descriptor for type of ip device component.
    /// </summary>
    public interface IIpDeviceComponentUnitTypeDescriptor : IUnitTypeDescriptor
    {
        /// <summary>
        /// Gets IP device that is used by this component.
        /// </summary>
        IIpDeviceUnitTypeDescriptor IpDevice { get; }
    }
}
