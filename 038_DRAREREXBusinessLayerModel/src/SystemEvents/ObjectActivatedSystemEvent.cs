using DRAREREX.BusinessLayer.Contracts.SystemEvents;

namespace DRAREREX.BusinessLayer.Model.SystemEvents
{
    using Norvivio.Bl.Events;


    /// <summary>
    /// Represents object activation system event.
    /// </summary>
    public sealed class ObjectActivatedSystemEvent : SystemEvent<ObjectActivatedEvent>
    {
        /// <summary>
        /// Инициализирует экземпляр класса <see cref="ObjectActivatedSystemEvent"/>.
        /// </summary>
        /// <param name="blEvent">Событие сервер-клиент.</param>
        /// <param name="domain">Домен.</param>
        public ObjectActivatedSystemEvent(Event blEvent, string domain)
            : base(blEvent, domain)
        {
            // The component whose activation changed is the subject of this event, in place of the
            // camera.
            this.EventObject = this.tt.ObjectIdExt;

            // The flag is copied so that it stays readable after Dispose clears the unpacked
            // message.
            this.IsActivated = this.tt.IsActivated;
        }

        public bool IsActivated { get; }

        /// <summary>
        /// Возвращает объект.
        /// </summary>
        public override ComponentRef EventObject { get; }
        protected override string GetTimestamp()
        {
            return this.tt.Timestamp;
        }

        protected override string GetGuid()
        {
            return this.tt.Guid;
        }
    }
}
