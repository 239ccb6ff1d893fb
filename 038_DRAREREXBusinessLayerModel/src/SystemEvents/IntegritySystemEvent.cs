using Norvivio.Bl.Events;

namespace DRAREREX.BusinessLayer.Model.SystemEvents
{
    /// <summary>
    /// Событие системного журнала, отображающее состояние целостности хранилища
    /// </summary>
    public sealed class IntegritySystemEvent : SystemEvent<IntegrityEvent>
    {
        /// <summary> Состояние целостности архива
        /// </summary>
        public IntegrityEvent.Types.EState State { get; }

        /// <summary> Конструктор события системного журнала системных событий
        /// </summary>
        /// <param name="blEvent">Событие от бэка системы</param>
        /// <param name="domain">Домен-источник события</param>
        public IntegritySystemEvent(Event blEvent, string domain) : base(blEvent, domain)
        {
            // The integrity state is copied once at construction, so State reflects the event as
            // received and never changes afterwards.
            State = tt.State;
        }

        /// <summary>
        /// Timestamp and Guid come from the concrete integrity payload rather than from the
        /// wrapping event.
        /// </summary>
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
