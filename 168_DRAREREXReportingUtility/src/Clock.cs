using System;
namespace DRAREREX.Reporting.Utility
{
    public static class Clock
    {
        /// <summary>
        /// Get the current time using the injected clock
        /// </summary>
        public static DateTime Now { get { return _now(); } }
        /// <summary>
        /// Inject a new clock to use
        /// </summary>
        public static void SetTimePassageStrategy(Func<DateTime> strategy) { _now = strategy; }
        /// <summary>
        /// Default clock ticks normally
        /// </summary>
        public static readonly Func<DateTime> DefaultTimePassageStrategy = () =>
        {
            return DateTime.Now;
        };
        /// <summary>
        /// Starts on the default strategy. SetTimePassageStrategy swaps it for every caller of Now
        /// until it is set again, for example back to DefaultTimePassageStrategy.
        /// </summary>
        private static Func<DateTime> _now = DefaultTimePassageStrategy;

    }
}
