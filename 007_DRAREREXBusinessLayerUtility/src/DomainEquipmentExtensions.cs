using System.Collections.Generic;
using System.Linq;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.BusinessLayer.Utility
{
    /// <summary>
    /// The older business layer domain's equipment across its hosts (133's older rule views: SmsRuleView,
    /// DetectorInfo).
    /// </summary>
    public static class DomainEquipmentExtensions
    {
        public static IEnumerable<INotifier> GsmNotifiers(this IDomain domain)
        {
            return domain.Hosts.SelectMany(host => host.GsmNotifiers);
        }

        /// <summary>
        /// The IP devices that feed no camera.
        /// </summary>
        public static IEnumerable<IIpDevice> DevicesWithoutCamera(this IDomain domain)
        {
            return domain.Hosts.SelectMany(host => host.IpDevices).Where(device => !device.Equipment.VideoChannels.Any());
        }
    }
}
