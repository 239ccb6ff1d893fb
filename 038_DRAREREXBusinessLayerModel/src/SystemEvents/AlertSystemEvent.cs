/*
 * Builds an alert entry for the system event journal from a backend event. The constructor copies
 * the initiator type, initiator and camera from ConcreteEvent and always sets the journal severity
 * to Alert. Match narrows the base keyword match to alerts whose initiator equals the requested
 * user. The timestamp and GUID are read from the same alert payload.
 */
using System;
using Norvivio.Bl.Events;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;

namespace DRAREREX.BusinessLayer.Model.SystemEvents
{
    /// <summary>
    /// Событие тревоги  
    /// </summary>
    public sealed class AlertSystemEvent : SystemEvent<Alert>, IAlertSystemEvent
    {
        /// <summary>
        /// конструктор для сохранения алерта
        /// </summary>
        /// <param name="blEvent">событие от нового бэка</param>
        /// <param name="domain">Домен-источник события</param>
        public AlertSystemEvent(Event blEvent, string domain) : base(blEvent, domain)
        {
            InitiatorType = ConcreteEvent.InitiatorType;
            Initiator     = ConcreteEvent.Initiator;
            CameraId      = ConcreteEvent.Camera;
            // Alerts are always journaled with the Alert severity.
            JournalSeverity = EJournalSeverity.Alert;
        }

        public Alert.Types.EInitiatorType InitiatorType { get; }

        public string Initiator { get; }

        public override bool Match(string[] keywords, string userName)
        {
            // A null or empty userName skips the user check, so only the base keyword match
            // decides. Otherwise the initiator must equal userName, ignoring case; "ADMIN" matches
            // "admin".
            return base.Match(keywords, userName) && 
                   (string.IsNullOrEmpty(userName) || string.Equals(userName, Initiator, StringComparison.OrdinalIgnoreCase)); 
        }

        protected override string GetTimestamp()
        {
            return ConcreteEvent.Timestamp;
        }

        protected override string GetGuid()
        {
            return ConcreteEvent.Guid;
        }

        /// <summary>
        /// This typed alert payload feeds the constructor and the timestamp and GUID overrides.
        /// </summary>
        public Alert ConcreteEvent => tt;
    }
}
