/*
 * Adapts a detector event description from the server into the older IDetectorEvent form. It
 * copies the event's id, display name and supplier, and derives the notification phase from the
 * event type.
 */
using Norvivio.Bl.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain;

namespace DRAREREX.BusinessLayer.NblServices.LegacyComponentsImpl
{
    internal class DetectorEventImpl : IDetectorEvent
    {
        public string Name { get; }
        public string EventSupplierName { get; }
        public NotificationPhaseType PhaseType { get; }
        public string LocalizedName { get; }

        /// <summary>
        /// True for both the start and the end of a duration event, and false for every other type.
        /// </summary>
        public static bool IsOccasionalEvent(DetectorEventInfo.Types.EventType eventType)
        {
          return (eventType == DetectorEventInfo.Types.EventType.DurationStart
                  || eventType == DetectorEventInfo.Types.EventType.DurationEnd);
        }

        public DetectorEventImpl(DetectorEventInfo evInfo, string eventSupplierName)
        {
            Name = evInfo.Id;
            EventSupplierName = eventSupplierName;
            // Only DurationEnd maps to Periodic; DurationStart and every other type map to
            // Occasional.
            PhaseType = evInfo.EventType == DetectorEventInfo.Types.EventType.DurationEnd
              ? NotificationPhaseType.Periodic
              : NotificationPhaseType.Occasional;
            LocalizedName = evInfo.Name;
        }
    }
}
