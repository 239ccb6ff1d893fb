using System;

namespace DRAREREX.BusinessLayer.Contracts.Domain.Component
{
    /// <summary>
    /// Аргументы события "изменение состояния"
    /// </summary>
    public class StateChangeEventArgs: EventArgs
    {
        /// <summary>
        /// Возвращает или задает новое состояние
        /// </summary>
        public StateControlSwitch NewState;

        /// <summary>
        /// Возвращает время события по времени сервера в UTC.
        /// </summary>
        public DateTime TimestampUtc { get; }

        /// <summary>
        /// Возвращает время события по локальному времени компьютера.
        /// </summary>
        public DateTime TimestampLocal
        {
            get
            {
                // MinValue stands for an unset time and is kept as it is; converting it to local
                // time could shift it in zones ahead of UTC.
                if (TimestampUtc == DateTime.MinValue) 
                    return DateTime.MinValue;

                // Converts using the machine's time zone; a timestamp of Local kind is returned
                // unchanged.
                return TimestampUtc.ToLocalTime();
            }
        }

        /// <summary>
        /// Конструктор класса StateChangeEventArgs.
        /// </summary>
        /// <param name="newState">Новое состояние.</param>
        /// <param name="timestampUtc">Время изменения состояния.</param>
        public StateChangeEventArgs(StateControlSwitch newState, DateTime timestampUtc)
        {
            NewState = newState;
            TimestampUtc = timestampUtc;
        }
    }
}
