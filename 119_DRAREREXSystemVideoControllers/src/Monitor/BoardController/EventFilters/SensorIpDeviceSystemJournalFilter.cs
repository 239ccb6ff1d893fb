/*
 * Filters journal entries for one sensor on an IP device. It builds a localized name for the four
 * sensor activation and sensor rule event types. A message passes only if the device filter in the
 * base class accepts it and the sensor check against the device's equipment also succeeds.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility.DependencyInjector;
using garvito.ngp.BusinessLayer;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController.EventFilters
{
    public class SensorIpDeviceSystemJournalFilter : IpDeviceSystemJournalFilter
    {
        /// <summary>
        /// May be null; FillEventName then returns an empty name.
        /// </summary>
        private readonly IRay _sensor;
        private readonly IObjectNamingService _objectNamingService;

        public SensorIpDeviceSystemJournalFilter(IIpDevice ipDevice, IRay sensor, SystemEventType eventType)
            : base(ipDevice, eventType)
        {
            _sensor = sensor;
            // Resolved from the service locator at construction, not passed in.
            _objectNamingService = ServiceLocator.GetInstance<IObjectNamingService>();
        }

        protected override string FillEventName()
        {
            if (_sensor == null)
                return string.Empty;
            
            // Each name joins the sensor's full display name with the device's short name; any
            // other event type gives an empty name.
            switch (EventType)
            {
                case SystemEventType.IpDeviceSensorActivated:
                    return StringResources.FilterName_IpDeviceSensorActivatedFormat(_objectNamingService.GetDisplayName(_sensor), _objectNamingService.GetShortDisplayName(IpDevice));
                case SystemEventType.IpDeviceSensorDeactivated:
                    return StringResources.FilterName_IpDeviceSensorDeactivatedFormat(_objectNamingService.GetDisplayName(_sensor), _objectNamingService.GetShortDisplayName(IpDevice));
                case SystemEventType.IpDeviceSensorRuleActivated:
                    return StringResources.FilterName_IpDeviceSensorRuleActivatedFormat(_objectNamingService.GetDisplayName(_sensor), _objectNamingService.GetShortDisplayName(IpDevice));
                case SystemEventType.IpDeviceSensorRuleDeactivated:
                    return StringResources.FilterName_IpDeviceSensorRuleDeactivatedFormat(_objectNamingService.GetDisplayName(_sensor), _objectNamingService.GetShortDisplayName(IpDevice));
                default:
                    return string.Empty;
            }
        }

        public override bool IsMessageValid(ISystemMessage message)
        {
            if (!base.IsMessageValid(message))
                return false;
            // The sensor check runs only after the base device check has accepted the message.
            return IsSensorMessageValid(message, IpDevice.Equipment);
        }
    }
}
