using System;
using System.Collections.Generic;

namespace DRAREREX.BusinessLayer.Contracts.SystemEvents
{
    /// <summary>
    /// An event of the system as the journal, the event boards and the notifications show it.
    /// Events compare by their time.
    /// </summary>
    public interface ISystemEvent : IComparable<ISystemEvent>, IEquatable<ISystemEvent>, IDisposable
    {
        Guid Id { get; }

        Norvivio.Bl.Events.EEventType EventType { get; }

        DateTime EventTime { get; }

        /// <summary>
        /// Time of the event in the archive of its camera.
        /// </summary>
        DateTime ArchiveTime { get; }

        /// <summary>
        /// Domain the event came from.
        /// </summary>
        string Domain { get; }

        /// <summary>
        /// Access points of the components the event is about.
        /// </summary>
        string[] Subjects { get; }

        string CameraName { get; }

        EJournalSeverity JournalSeverity { get; }

        int Priority { get; }

        /// <summary>
        /// Events shown together with this one.
        /// </summary>
        List<ISystemEvent> LinkedEvents { get; set; }

        /// <summary>
        /// Localized text of the event.
        /// </summary>
        string LocalizationText { get; }

        /// <summary>
        /// True when the event matches all keywords and the user name.
        /// </summary>
        bool Match(string[] keywords, string userName);

        /// <summary>
        /// The event's id, type and time (038's SystemEvent holds them; 119's counter board caches them).
        /// </summary>
        IEventMeta Meta { get; }
    }
}
