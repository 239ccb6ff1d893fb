using Norvivio.Bl.Events;

namespace DRAREREX.BusinessLayer.Model.SystemEvents
{
    /// <summary> Содержит события нотификации из внешней системы 
    /// </summary>
    public sealed class NotificationExternalSystemEvent : SystemEvent<NotificationExternal> 
    {
        /// <summary> Конструктор события нотификации из внешней системы
        /// </summary>
        /// <param name="blEvent">Событие от бэка системы</param>
        /// <param name="domain">Домен-источник события</param>
        public NotificationExternalSystemEvent(Event blEvent, string domain) : base(blEvent, domain)
        {
            // The notifier that sent the notification becomes the event object shown in the
            // journal.
            EventObject = tt.Notifier;
            Type = tt.Type;
        }

        /// <summary> Тип оповещения
        /// </summary>
        public NotificationExternal.Types.ENEType Type { get; }
        /// <summary>
        /// Overridden so that the notifier is exposed in place of the default event object.
        /// </summary>
        public override ComponentRef EventObject { get; }

        /// <summary>
        /// Timestamp and Guid are read from the concrete notification payload.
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
