/*
 * Builds an audit entry for the system event journal from a backend audit event. The constructor
 * copies the component list and the user's name and sets the journal severity to Audit. The camera
 * name and the event object are both taken from that component list. Match adds a case-insensitive
 * check against the audit user. ArchiveTime is worked out lazily on its first read: for barcode,
 * vehicle and head-counter searches it takes the search's begin time, and for any other operation
 * it uses the event time.
 */
using System;
using System.Linq;
using Norvivio.Bl.Events;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using ObjectName = garvito.ngp.Common.ObjectName;

namespace DRAREREX.BusinessLayer.Model.SystemEvents
{
    /// <summary>
    /// Аудит события
    /// </summary>
    public sealed class AuditSystemEvent : SystemEvent<AuditEvent>
    {
        private readonly ComponentRef[] _components;
        private readonly string _user;
        /// <summary>
        /// Set by parseDetectorDetails the first time ArchiveTime is read, not in the constructor.
        /// </summary>
        private DateTime _archiveTime;
        private bool _detailsParsed;

        /// <summary> Конструктор для сохранения аудит-события
        /// </summary>
        /// <param name="blEvent">событие от нового бэка</param>
        /// <param name="domain">Домен-источник события</param>
        public AuditSystemEvent(Event blEvent, string domain) : base(blEvent, domain)
        {
            _components = tt.Components.ToArray();
            _user = tt.User.Name;
            // Audits are always journaled with the Audit severity.
            JournalSeverity = EJournalSeverity.Audit;
        }

        public override DateTime ArchiveTime
        {
            get
            {
                if (!_detailsParsed)
                    parseDetectorDetails();
                return _archiveTime;
            }
        }
        /// <summary>
        /// Uses the access point of the first component that ObjectName.IsVideo accepts. If there
        /// is no such component, or the list is null, the result is an empty string.
        /// </summary>
        public override string CameraName => _components?.FirstOrDefault(c => ObjectName.IsVideo(c.AccessPoint))?.AccessPoint ?? string.Empty;
        /// <summary>
        /// Returns null when the component list is null or empty.
        /// </summary>
        public override ComponentRef EventObject => _components?.FirstOrDefault();
        

        public override bool Match(string[] keywords, string userName)
        {
            // An empty userName matches any user; otherwise the audit user's name must equal it,
            // ignoring case.
            return base.Match(keywords, userName) &&
                   (string.IsNullOrEmpty(userName) || string.Equals(userName, _user, StringComparison.OrdinalIgnoreCase));
        }

        protected override string GetTimestamp()
        {
            return tt.Timestamp;
        }

        protected override string GetGuid()
        {
            return tt.Guid;
        }

        private void parseDetectorDetails()
        {
            // The flag is set before parsing, so a missing or unparsable begin time is not parsed
            // again on later reads.
            _detailsParsed = true;
            // The event time is the fallback whenever no begin time can be used.
            _archiveTime = EventTime;
            switch (tt.Operation)
            {
                case AuditEvent.Types.EAuditEventType.FindBarcode:
                case AuditEvent.Types.EAuditEventType.FindVehicle:
                case AuditEvent.Types.EAuditEventType.FindHeadCounter:
                {
                    // A BeginTime parameter that parses is converted to local time; if it is
                    // absent or does not parse, the event time is kept.
                    var begin = tt.Params.FirstOrDefault(p=>(PropertyName)p.Name == PropertyName.BeginTime);
                    if(begin != null && begin.Value.TryParseTimestamp(out DateTime dt))
                        _archiveTime = dt.ToLocalTime();
                    break;
                }
            }
        }
    }
}
