using Norvivio.Bl.Events;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;

namespace DRAREREX.BusinessLayer.Model.SystemEvents
{
    /// <summary> Информация о переносе камеры в позицию presetId.
    /// </summary>
    public sealed class PtzSystemEvent : SystemEvent<PTZEvent>
    {
        /// <summary> Конструктор события системного журнала переноса камеры в позицию
        /// </summary>
        /// <param name="blEvent">Событие от бэка системы</param>
        /// <param name="domain">Домен-источник события</param>
        public PtzSystemEvent(Event blEvent, string domain) : base(blEvent, domain)
        {
            // The camera is the one being moved, while the event object is its telemetry
            // component.
            Reason = tt.Reason;
            CameraId = tt.Camera;
            EventObject = tt.Telemetry;
            // Only a failed move raises the severity to Error; any other reason keeps the
            // default severity.
            if (Reason == PTZEvent.Types.Reason.Fail)
                JournalSeverity = EJournalSeverity.Error;
        }

        /// <summary> Причина перемещения камеры
        /// </summary>
        public PTZEvent.Types.Reason Reason { get; }
        public override ComponentRef EventObject { get; }

        protected override string GetTimestamp()
        {
            return tt.Timestamp;
        }

        protected override string GetGuid()
        {
            return tt.Guid;
        }
    }
}
