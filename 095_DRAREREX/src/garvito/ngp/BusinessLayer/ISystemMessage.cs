using System;
using System.Collections.Generic;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;

namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// A message of the system journal as the system message service delivers it.
    /// </summary>
    public interface ISystemMessage
    {
        /// <summary>
        /// Time of the message in UTC.
        /// </summary>
        DateTime Date { get; }

        SystemEventType EventType { get; }

        /// <summary>
        /// Severity of the message; the journal names it by the resource "SystemMessageSeverity_" + its name.
        /// </summary>
        EJournalSeverity Severity { get; }

        /// <summary>
        /// Parameters of the message, each a key with its value as text.
        /// </summary>
        IEnumerable<KeyValuePair<SystemEventParameterType, string>> EventParameters { get; }
    }
}
