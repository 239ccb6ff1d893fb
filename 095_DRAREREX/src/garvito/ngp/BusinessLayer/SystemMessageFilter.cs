using System;

namespace garvito.ngp.BusinessLayer
{
    /// <summary>
    /// Which system messages a query reads: the time range in UTC; a null end leaves that side open.
    /// </summary>
    public class SystemMessageFilter
    {
        public DateTime? BeginDate { get; set; }

        public DateTime? EndDate { get; set; }

        /// <summary>The severity a message must have; null reads all.</summary>
        public DRAREREX.BusinessLayer.Contracts.SystemEvents.EJournalSeverity? Severity { get; set; }
    }
}
