/*
 * Matches system-journal messages raised by a single IP device for a single event type, names the
 * filter for display, and turns matching messages into board events. The display name depends on
 * the event type. For alert-state changes it also depends on the optional alert state, which
 * covers Review and Closed. Matching and event conversion go through helpers of BaseEventFilter,
 * given the device name and a SystemJournalMessageConverter owned by the filter. Equality and
 * hashing use the device and the event type.
 */
namespace DRAREREX.System.Video.Controllers.Monitor.BoardController.EventFilters 
{
    using DRAREREX.BusinessLayer.Contracts;
    using DRAREREX.Framework.UI.LocalizableResources;
    using DRAREREX.Framework.UI.Contracts.GraphicControls;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.BoardEventFilter;
    using DRAREREX.Framework.Utility;
    using DRAREREX.System.Configuration.Controllers.SystemJournal;
    using DRAREREX.System.Video.Contracts.Controls.Monitor.Board.EventFilters;
    using garvito.ngp.BusinessLayer;

    /// <summary>
    /// Филтьр для событий которые происходят у детекторов IpDevice-а
    /// </summary>
    public class IpDeviceSystemJournalFilter : BaseEventFilter
    {
        #region Fields

        /// <summary>
        /// IpDevice на событие которого будет срабатывать фильтр
        /// </summary>
        protected readonly IIpDevice IpDevice;

        /// <summary>
        /// Тип события IpDevice
        /// </summary>
        protected readonly SystemEventType EventType;

        /// <summary>
        /// AlertState если события IpDevice при смене AlertState.
        /// </summary>
        protected readonly DRAREREX.System.Video.Contracts.Controllers.AlertSelector.AlertState? AlertState;

        /// <summary>
        /// Конвертор из сообщения в системном журнале в представление для записей в системном журнале
        /// </summary>
        protected readonly SystemJournalMessageConverter MessageConverter;

        #endregion

        #region Constructor

        /// <summary>
        /// alertState defaults to null and is read only when the name is built for
        /// ALERT_STATE_CHANGED. It takes no part in matching or equality.
        /// </summary>
        public IpDeviceSystemJournalFilter(IIpDevice ipDevice, SystemEventType eventType, DRAREREX.System.Video.Contracts.Controllers.AlertSelector.AlertState? alertState = null)
        {
            IpDevice = ipDevice;
            EventType = eventType;
            AlertState = alertState;
            // Each filter gets its own converter, which ConvertToEvent reuses for every message.
            MessageConverter = new SystemJournalMessageConverter();
        }

        #endregion

        #region BaseFilter implementation

        /// <summary>
        /// FillEventName reads IpDevice.DisplayName for every event type listed, so those cases
        /// need a non-null device.
        /// </summary>
        protected override string FillEventName()
        {
            switch (EventType)
            {
                case SystemEventType.EXTERNAL_DEVICE_CONNECTED:
                    return StringResources.FilterName_IpDeviceConnectedFormat(IpDevice.DisplayName);

                case SystemEventType.EXTERNAL_DEVICE_DISCONNECTED:
                    return StringResources.FilterName_IpDeviceDisconnectedFormat(IpDevice.DisplayName);

                case SystemEventType.STATE_HAS_BEEN_LOST:
                    return StringResources.FilterName_IpDeviceSignalLostFormat(IpDevice.DisplayName);

                case SystemEventType.STATE_HAS_BEEN_RESTORED:
                    return StringResources.FilterName_IpDeviceSignalRestoredFormat(IpDevice.DisplayName);

                case SystemEventType.EXTERNAL_DEVICE_RULE_ALERT_DETECTED:
                    return StringResources.FilterName_IpDeviceRuleAlertDetectedFormat(IpDevice.DisplayName);

                case SystemEventType.ALERT_STATE_CHANGED:
                    // A null or unlisted alert state, for example one created without the optional
                    // argument, gives an empty name.
                    switch (AlertState)
                    {
                        case DRAREREX.System.Video.Contracts.Controllers.AlertSelector.AlertState.Review:
                            return StringResources.FilterName_IpDeviceReviewAlertStateDetectedFormat(IpDevice.DisplayName);

                        case DRAREREX.System.Video.Contracts.Controllers.AlertSelector.AlertState.Closed:
                            return StringResources.FilterName_IpDeviceClosedAlertStateDetectedFormat(IpDevice.DisplayName);
                        default:
                        return string.Empty;
                    }


                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// A filter without a device matches nothing. Otherwise the message is matched by the
        /// device's Name and EventType through IsSystemMessageValid; AlertState is not checked.
        /// </summary>
        public virtual bool IsMessageValid(ISystemMessage message)
        {
            if (IpDevice == null)
                return false;

            if (IsSystemMessageValid(message, IpDevice.Name, EventType))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Delegates to the base conversion with this filter's converter.
        /// SystemMessageRangeConvertingCommand calls it only after IsMessageValid has accepted the
        /// message.
        /// </summary>
        public IEvent ConvertToEvent(IDomain domain, ISystemMessage message)
        {
            return ConvertToEvent(domain, message, MessageConverter);
        }

        /// <summary>
        /// Filters are equal only when both are IpDeviceSystemJournalFilter instances, the base
        /// equality holds, the devices are the same reference and the event types match. Two
        /// filters that differ only in AlertState therefore count as equal.
        /// </summary>
        public override bool Equals(IEventFilter other)
        {
            var filter = other as IpDeviceSystemJournalFilter;
            if (filter == null)
            {
                return false;
            }

            return base.Equals(other) &&
                   IpDevice == filter.IpDevice &&
                   EventType == filter.EventType;
        }

        public override int GetHashCode()
        {
            // The hash uses the device Name while Equals compares device references, so equal
            // filters hash alike. Unlike IsMessageValid, this line reads the device without a null
            // check.
            var hash = HashCodeUtility.Hash(base.GetHashCode(), IpDevice.Name);
            hash = HashCodeUtility.Hash(hash, EventType);
            return hash;
        }

        #endregion
    }
}
