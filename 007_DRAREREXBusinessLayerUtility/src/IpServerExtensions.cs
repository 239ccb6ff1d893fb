using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.Utility
{
    /// <summary>
    /// Whether an IP device is an IP server (a device that relays other devices' cameras), from its settings'
    /// IsIpServer, and whether a camera belongs to one.
    /// </summary>
    public static class IpServerExtensions
    {
        private const string IS_IP_SERVER_PROPERTY_NAME = "IsIpServer";

        public static bool IsIpServer(this IIpDevice ipDevice)
        {
            var settings = ipDevice.GetSettings();
            return settings != null && settings.GetPropertyValue<bool>(IS_IP_SERVER_PROPERTY_NAME);
        }

        public static bool BelongsToIpServer(this ICamera camera)
        {
            return camera.IpDevice != null && camera.IpDevice.IsIpServer();
        }
    }
}
