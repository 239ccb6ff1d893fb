using System;
using Norvivio.Bl.Events;

namespace DRAREREX.BusinessLayer.Contracts.Journals
{
    /// <summary>
    /// Audit journal writer. AddEventSync registers an event before returning, while AddEvent does
    /// not wait for it.
    /// </summary>
    public interface IAuditJournalService : IDisposable
    {
        String Domain { get; }
        /// <summary>
        /// Фабрика создания событий
        /// </summary>
        AuditEventFactory AuditEventFactory { get; }
        /// <summary>
        /// Регистрация события
        /// </summary>
        /// <param name="auditEvent">Событие</param>
        void AddEventSync(AuditEvent auditEvent);
        void AddEvent(AuditEvent auditEvent);
    }
}
