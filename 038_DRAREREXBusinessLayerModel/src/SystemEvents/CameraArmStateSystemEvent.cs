using Norvivio.Bl.Events;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;

namespace DRAREREX.BusinessLayer.Model.SystemEvents
{
    /// <summary>
    /// Событие группового сигнала косвенного тревожного режима для этой видеокамеры.
    /// </summary>
    public sealed class CameraArmStateSystemEvent : SystemEvent<CameraArmStateEvent>
    {
        /// <summary> Текущее состояние постановки камеры на КТР
        /// </summary>
        public CameraArmStateEvent.Types.ECameraArmState State { get; }

        /// <summary> Конструктор события системного журнала изменения состояния группового сигнала косвенного тревожного режима для этой видеокамеры
        /// </summary>
        /// <param name="blEvent">Событие от бэка системы</param>
        /// <param name="domain">Домен-источник события</param>
        public CameraArmStateSystemEvent(Event blEvent, string domain) : base(blEvent, domain)
        {
            // The state of the camera's arm signal and the camera it belongs to are taken from the
            // payload once, at construction.
            State = tt.State;
            CameraId = tt.Camera;
        }

        /// <summary>
        /// Timestamp and Guid are read from the concrete arm-state payload.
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
