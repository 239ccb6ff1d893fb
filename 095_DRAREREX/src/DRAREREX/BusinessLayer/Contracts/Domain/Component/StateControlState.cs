using System;

namespace DRAREREX.BusinessLayer.Contracts.Domain.Component
{
    /// <summary>
    /// Структура, описывающий компонент StateControl.
    /// </summary>
    public class StateControlState
    {
        /// <summary>
        /// AccessPoint объекта StateControl.
        /// </summary>
        public string AccessPoint { get; }

        /// <summary>
        /// Время, к которому относится состояние.
        /// </summary>
        public DateTime TimestampUtc { get; }

        /// <summary>
        /// Возвращает или задает состояние компонента StateControl.
        /// </summary>
        public StateControlSwitch State { get; set; }

        /// <summary>
        /// Конструктор состояния по умолчанию (используется для десериализации).
        /// </summary>
        public StateControlState()
        {
        }

        /// <summary>
        /// Конструктор состояния.
        /// </summary>
        /// <param name="accessPoint">AccessPoint состояния.</param>
        /// <param name="timestampUtc">Время, к которому относится состояние.</param>
        /// <param name="state">Состояние.</param>
        public StateControlState(string accessPoint, DateTime timestampUtc, StateControlSwitch state)
        {
            // Only this constructor sets AccessPoint and TimestampUtc; the default one leaves them
            // null and MinValue.
            AccessPoint = accessPoint;
            TimestampUtc = timestampUtc;
            State = state;
        }
}
}
