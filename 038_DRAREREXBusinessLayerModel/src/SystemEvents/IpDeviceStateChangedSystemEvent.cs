using DRAREREX.BusinessLayer.Contracts.SystemEvents;

namespace DRAREREX.BusinessLayer.Model.SystemEvents
{
    using Norvivio.Bl.Events;


    /// <summary>
    /// Represents IP device state changed system event.
    /// </summary>
    public sealed class IpDeviceStateChangedSystemEvent : SystemEvent<IpDeviceStateChangedEvent>
    {
        /// <summary>
        /// Инициализирует экземпляр класса <see cref="IpDeviceStateChangedSystemEvent"/>.
        /// </summary>
        /// <param name="blEvent">Событие сервер-клиент.</param>
        /// <param name="domain">Домен.</param>
        public IpDeviceStateChangedSystemEvent(Event blEvent, string domain)
            : base(blEvent, domain)
        {
            this.EventObject = this.tt.ObjectIdExt;
            this.State = this.tt.State;

            // Offline, Online, unauthorized access and the fan and temperature states, including
            // their restored forms, are logged as Error; every other state keeps Info.
            switch (this.State)
            {
                case IpDeviceStateChangedEvent.Types.State.Offline:
                case IpDeviceStateChangedEvent.Types.State.Online:
                case IpDeviceStateChangedEvent.Types.State.Unauthorized:
                case IpDeviceStateChangedEvent.Types.State.FanFailure:
                case IpDeviceStateChangedEvent.Types.State.FanRestored:
                case IpDeviceStateChangedEvent.Types.State.TemperatureWarning:
                case IpDeviceStateChangedEvent.Types.State.TemperatureWarningRestored:
                case IpDeviceStateChangedEvent.Types.State.TemperatureCritical:
                case IpDeviceStateChangedEvent.Types.State.TemperatureCriticalRestored:
                    this.JournalSeverity = EJournalSeverity.Error;
                    break;
                default:
                    this.JournalSeverity = EJournalSeverity.Info;
                    break;

            }
        }

        /// <summary>
        /// Возвращает состояние устройства
        /// </summary>
        public IpDeviceStateChangedEvent.Types.State State { get; }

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
