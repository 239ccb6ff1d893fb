using System.Linq;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.System.Configuration.Controllers.SystemJournal;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board.EventFilters;
using garvito.ngp.BusinessLayer;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController.EventFilters
{
    /// <summary>
    /// The older system journal's filters (CameraSystemJournalFilter, IpDeviceSystemJournalFilter and theirs): a filter
    /// names itself through FillEventName (empty here), turns an accepted journal message into a board event and
    /// checks a message's event type and the object, sensor or relay it is about.
    /// </summary>
    public partial class BaseEventFilter
    {
        protected virtual string FillEventName()
        {
            return string.Empty;
        }

        /// <summary>
        /// The board event of a journal message, with the converter's time, camera and text; null for a message the
        /// converter skips.
        /// </summary>
        public static IEvent ConvertToEvent(IDomain domain, ISystemMessage message, SystemJournalMessageConverter converter)
        {
            var journalMessage = converter.ConvertServerMessageIntoGuiMessage(domain, message);
            if (journalMessage == null)
                return null;
            return new Event(journalMessage.EventLocalDateTime, journalMessage.CameraAdapter, journalMessage.EventLocalizedDescription, journalMessage.EventPlaceInArchive);
        }

        /// <summary>
        /// Whether the message is of the event type and about the named object (its camera, IP device or object).
        /// </summary>
        protected static bool IsSystemMessageValid(ISystemMessage message, string objectName, SystemEventType eventType)
        {
            return message.EventType == eventType && getObjectName(message) == objectName;
        }

        /// <summary>
        /// Whether the message is about one of the equipment's sensors (its detector engine names the sensor).
        /// </summary>
        protected static bool IsSensorMessageValid(ISystemMessage message, IEquipmentHolder equipment)
        {
            var sensorName = getParameter(message, SystemEventParameterType.DetectorEngine) ?? getParameter(message, SystemEventParameterType.Detector);
            return sensorName != null && equipment.Rays.Any(ray => ray.Name == sensorName);
        }

        /// <summary>
        /// Whether the message tells of one of the equipment's relays switching.
        /// </summary>
        protected static bool IsRelayMessageValid(ISystemMessage message, IEquipmentHolder equipment)
        {
            if (message.EventType != SystemEventType.RelayActivated && message.EventType != SystemEventType.RelayDeactivated)
                return false;
            var relayName = getObjectName(message);
            return relayName != null && equipment.Relays.Any(relay => relay.Name == relayName);
        }

        private static string getObjectName(ISystemMessage message)
        {
            return getParameter(message, SystemEventParameterType.Camera) ?? getParameter(message, SystemEventParameterType.IpDevice) ??
                   getParameter(message, SystemEventParameterType.Object);
        }

        private static string getParameter(ISystemMessage message, SystemEventParameterType type)
        {
            return message.EventParameters.FirstOrDefault(parameter => parameter.Key == type).Value;
        }
    }
}
