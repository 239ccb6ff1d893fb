using System;
using System.Collections.Generic;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.OpenGL.Archive
{
    /// <summary>
    /// Представлен алгоритм поиска интервалов архива в случае их отсутствия за требуемый отрезок времени
    /// </summary>
    public class RangeForDownloadingStrategy {
        /// <summary>
        /// Window lengths, longest first. Because they are pushed onto a stack in this order, the
        /// shortest window (one hour) is popped first, so each failed search widens the window,
        /// ending with one of 100000 days.
        /// </summary>
        private readonly TimeSpan[] _timeIntervals = new[] {
            new TimeSpan( 100000, 0, 0, 0 ),
            new TimeSpan( 90, 0, 0, 0 ),
            new TimeSpan( 30, 0, 0, 0 ),
            new TimeSpan( 10, 0, 0, 0 ),
            new TimeSpan( 5, 0, 0, 0 ),
            new TimeSpan( 2, 0, 0, 0 ),
            new TimeSpan( 1, 0, 0, 0 ),
            new TimeSpan( 0, 12, 0, 0 ),
            new TimeSpan( 0, 8, 0, 0 ),
            new TimeSpan( 0, 4, 0, 0 ),
            new TimeSpan( 0, 2, 0, 0 ),
            new TimeSpan( 0, 1, 0, 0 )
        };

        /// <summary>
        /// Windows still left to try in the current search. Empty means the search is exhausted and
        /// both range methods return TimeRange.Empty.
        /// </summary>
        private readonly Stack<TimeSpan> _currentTimeIntervals;
        private static readonly ILogger Log = Framework.BaseUtils.Logging.Log.WithContext<RangeForDownloadingStrategy>();

        public RangeForDownloadingStrategy() {
            _currentTimeIntervals = new Stack<TimeSpan>();
        }

        /// <summary>
        /// Инициализировать мак. интервалы для поиска фрагментов
        /// </summary>
        public void InitTimeIntervalsForSearchingFragments() {
            // Clear first so that a search that ended early (stack cleared on reaching a bound) or
            // halfway starts over from the one-hour window.
            _currentTimeIntervals.Clear();
            foreach (var interval in _timeIntervals) {
                _currentTimeIntervals.Push(interval);
            }
        }

        /// <summary>
        /// Вернуть интервал для поиска предыдущих фрагментов
        /// </summary>
        public TimeRange GetPreviousRange(DateTime rightEdgeForSearchingInterval) {
            // No windows left: every width has been tried, or the previous call already reached
            // DateTime.MinValue.
            if (_currentTimeIntervals.Count == 0) {
                Log.Warn("Searching of previous fragment was unsuccessful.");
                return TimeRange.Empty;
            }
            // Each call pops one window, so repeated calls widen it: 1 h, 2 h, 4 h, 8 h, 12 h, 1
            // day, and so on.
            TimeSpan span = _currentTimeIntervals.Pop();
            //possible overflow while subtracting time 
            if (DateTime.MinValue + span > rightEdgeForSearchingInterval)
            {
                // The range already reaches DateTime.MinValue, so no wider window can add
                // anything. Clearing the stack makes the next call return Empty.
                _currentTimeIntervals.Clear();
                // вернем интельвал от начала для текущей даты, чтобы не проверять снова. т.к. предыдуший меньше текущего
                return new TimeRange(DateTime.MinValue, rightEdgeForSearchingInterval);
            }
            // Cannot underflow: the check above ensures that span is not larger than rightEdge -
            // MinValue.
            return new TimeRange(rightEdgeForSearchingInterval - span, rightEdgeForSearchingInterval);
        }


        /// <summary>
        /// Номер 1486, проверка левой границы интервала на выход за пределы текущего времени
        /// </summary>
        /// <param name="leftEdgeForSearchingInterval">левая граница интервала для поиска</param>
        /// <returns>следующий интервал поиска. Если исчерпаны попытки или левая граница больше текущего времени - тогда empty</returns>
        public TimeRange GetNextRange(DateTime leftEdgeForSearchingInterval) {
            // Read once so the check and the clamped range use the same instant.
            var currentDateTime = DateTime.Now;
            // A left edge at or after now has no future archive to search.
            if (_currentTimeIntervals.Count == 0 || leftEdgeForSearchingInterval >= currentDateTime) {
                Log.Warn("Searching of next fragment was unsuccessful.");
                return TimeRange.Empty;
            }
            TimeRange range;
            TimeSpan span = _currentTimeIntervals.Pop();
            if (leftEdgeForSearchingInterval + span > currentDateTime) {
                // The window already reaches now, so any wider one would be clamped the same way.
                // Clearing the stack stops further widening.
                _currentTimeIntervals.Clear();
                range = new TimeRange(leftEdgeForSearchingInterval, currentDateTime);
            } else {
                range = new TimeRange(leftEdgeForSearchingInterval, leftEdgeForSearchingInterval + span);
            }
            return range;
        }

        
    }
}
