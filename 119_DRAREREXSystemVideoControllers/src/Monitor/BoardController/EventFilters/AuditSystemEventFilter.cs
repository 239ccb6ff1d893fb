/*
 * Predefined board event filter for audit events about one component. It only passes the audit
 * event type and the subject to the base filter and adds no checks of its own.
 */
using DRAREREX.BusinessLayer.Model.SystemEvents;
using DRAREREX.Framework.Utility;
using ComponentRef = Norvivio.Bl.Events.ComponentRef;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController.EventFilters
{
    public sealed class AuditSystemEventFilter : PredefinedEventFilter
    {
        #region Constructors

        public AuditSystemEventFilter(ComponentRef subject)
          : base(Norvivio.Bl.Events.EEventType.AuditEvent, subject)
        {
        }

        #endregion
    }
}
