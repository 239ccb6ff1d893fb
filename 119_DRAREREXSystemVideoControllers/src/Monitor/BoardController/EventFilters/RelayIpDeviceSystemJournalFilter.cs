using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility.DependencyInjector;
using garvito.ngp.BusinessLayer;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController.EventFilters
{
    /// <summary>
    /// Represents the filter for IP device relay events.
    /// </summary>    
    public class RelayIpDeviceSystemJournalFilter : IpDeviceSystemJournalFilter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RelayIpDeviceSystemJournalFilter"/> class.
        /// </summary>
        /// <param name="eventType">Type of the system event</param>        
        public RelayIpDeviceSystemJournalFilter(IIpDevice ipDevice, IRelay relay, SystemEventType eventType)
            : base(ipDevice, eventType, null)
        {
            _relay = relay;
            _objectNamingService = ServiceLocator.GetInstance<IObjectNamingService>();
        }

        /// <summary>
        /// Fills the name of the event.
        /// </summary>        
        protected override string FillEventName()
        {
            // Without a relay the filter has no name.
            if (_relay == null)
            {
                return string.Empty;
            }
            switch (EventType)
            {
                case SystemEventType.RelayActivated:
                    return StringResources.FilterName_IpDeviceRelayActivatedFormat(
                        _objectNamingService.GetDisplayName(_relay),
                        _objectNamingService.GetShortDisplayName(IpDevice));
                case SystemEventType.RelayDeactivated:
                    return StringResources.FilterName_IpDeviceRelayDeactivatedFormat(
                        _objectNamingService.GetDisplayName(_relay),
                        _objectNamingService.GetShortDisplayName(IpDevice));
            }
            // Event types other than relay activation and deactivation give an empty name.
            return string.Empty;
        }

        /// <summary>
        /// Determines whether the message is valid.
        /// </summary>                
        /// <param name="message">System message.</param>        
        /// <returns>
        /// <c>true</c> if the message is valid; otherwise, <c>false</c>.
        /// </returns>        
        public override bool IsMessageValid(ISystemMessage message)
        {
            // Without an IP device no message passes; otherwise matching is delegated to the relay
            // check against the device equipment.
            return IpDevice != null && IsRelayMessageValid(message, IpDevice.Equipment);
        }

        private readonly IRelay _relay;
        private readonly IObjectNamingService _objectNamingService;
    }
}
