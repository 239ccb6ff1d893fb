using DRAREREX.BusinessLayer.Contracts.Domain.Component;
namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects.Nbl
{
    /// <summary>
    /// Device identity.
    /// </summary>
    public interface IDeviceIdentity : IComponentIdentity
    {
        /// <summary>
        /// Gets the device model.
        /// </summary>
        string Model { get; }

        /// <summary>
        /// Gets the device vendor.
        /// </summary>
        string Vendor { get; }

        /// <summary>
        /// Gets the device IP address.
        /// </summary>
        string IpAddress { get; }
    }
}
