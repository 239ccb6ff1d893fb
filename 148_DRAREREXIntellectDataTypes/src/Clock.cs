using System;

namespace DRAREREX.Intellect.DataTypes
{
    public static class Clock
    {
        public static readonly Func<DateTime> DefaultTimePassageStrategy = () => DateTime.Now;

        /// <summary>
        /// Starts on the system clock; tests replace it through SetTimePassageStrategy and restore
        /// it with DefaultTimePassageStrategy.
        /// </summary>
        private static Func<DateTime> _now = DefaultTimePassageStrategy;

        /// <summary>
        /// Возвращает текущие дату и время.
        /// </summary>
        public static DateTime Now
        {
            get
            {
                return _now();
            }
        }

        /// <summary>
        /// Устанавливает стратегию истечения времени. Применяется в тестах интерфейсной логики.
        /// </summary>
        public static void SetTimePassageStrategy(Func<DateTime> strategy)
        {
            // No null check is made: after passing null, every read of Now throws.
            _now = strategy;
        }
    }
}
