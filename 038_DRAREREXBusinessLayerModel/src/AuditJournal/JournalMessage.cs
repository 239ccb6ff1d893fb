namespace DRAREREX.BusinessLayer.Model.AuditJournal
{
    using global::System;

    using DRAREREX.BusinessLayer.Contracts.Journals;
    using DRAREREX.BusinessLayer.Contracts.SystemEvents;
    using DRAREREX.Framework.Utility;

    /// <summary>
    /// One row of the system journal (111's JournalsService and JournalsExporter), made from a system event.
    /// </summary>
    public class JournalMessage : IJournalMessage
    {
        public static IJournalMessage Create(ISystemEvent systemEvent)
        {
            return new JournalMessage
            {
                EventLocalDateTime = systemEvent.EventTime,
                EventPlaceInArchive = systemEvent.ArchiveTime,
                JournalsGuiSeverity = JournalsGuiSeverity.Values[systemEvent.JournalSeverity],
                EventLocalizedDescription = systemEvent.LocalizationText,
                Camera = systemEvent.CameraName == null ? DisplayNameValue<string>.Empty : new DisplayNameValue<string>(systemEvent.CameraName, systemEvent.CameraName),
                Domain = systemEvent.Domain
            };
        }

        public DateTime EventLocalDateTime { get; private set; }

        public DateTime EventPlaceInArchive { get; private set; }

        public string EventSeverityLocalizedName => JournalsGuiSeverity.LocalizedName;

        public string EventLocalizedDescription { get; private set; }

        public DisplayNameValue<string> Camera { get; private set; }

        public JournalsGuiSeverity JournalsGuiSeverity { get; private set; }

        public string Domain { get; private set; }

        public bool Equals(IJournalMessage message)
        {
            return message != null
                   && message.EventLocalDateTime == EventLocalDateTime
                   && message.Camera.Equals(Camera)
                   && message.EventSeverityLocalizedName == EventSeverityLocalizedName
                   && message.EventLocalizedDescription == EventLocalizedDescription;
        }
    }
}
