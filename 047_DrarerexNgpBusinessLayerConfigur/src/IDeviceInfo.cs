
/*
 * Adds a settable category, a settable category list and a read-only description to the connection
 * details.
 */
namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl
{
    public interface IDeviceInfo : IConnectionInfo
    {
        EDeviceInfoCategory DeviceInfoCategory { get; set; }

        EDeviceInfoCategory[] DeviceInfoCategories { get; set; }

        string DeviceDescription { get; }
    }
}
