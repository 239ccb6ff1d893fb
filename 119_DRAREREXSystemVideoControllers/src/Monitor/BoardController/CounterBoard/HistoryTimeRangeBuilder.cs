/*
 * Works out the time window the chart shows. The window ends at the last visible time and reaches
 * back by the board's visible point count times the slot length times the editor's factor. The
 * slot length comes from the editor's averaging interval.
 */
using System;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController.CounterBoard
{
    public class HistoryTimeRangeBuilder
    {
        private readonly ICounterBoardEditor _editor;
        private readonly ICounterBoard _board;

        public HistoryTimeRangeBuilder(ICounterBoardEditor editor, ICounterBoard board)
        {
            _editor = Guard.ArgumentNotNull(editor, nameof(editor));
            _board = Guard.ArgumentNotNull(board, nameof(board));
        }

        public TimeRange GetTimeRange(DateTime lastVisibleTime)
        {
            var timeInterval = GetTimeSpan(_board.Chart.VisiblePointCount);

            return new TimeRange(lastVisibleTime - timeInterval, lastVisibleTime);
        }

        public TimeSpan GetTimeSpan(int pointCount)
        {
            // For Hour, factor 2 and 24 visible points this is 60 × 2 × 24 = 2880 minutes, a
            // 48-hour window.
            return TimeSpan.FromMinutes(GetTimeSpanForIntervalInMinutes() * _editor.Factor * pointCount);
        }

        public double GetTimeSpanForIntervalInMinutes()
        {
            double minutes;
            switch (_editor.Interval)
            {
                case AveragingIntervalType.Minute:
                    minutes = TimeSpan.FromMinutes(1).TotalMinutes;
                    break;
                case AveragingIntervalType.Hour:
                    minutes = TimeSpan.FromHours(1).TotalMinutes;
                    break;
                case AveragingIntervalType.Day:
                    minutes = TimeSpan.FromDays(1).TotalMinutes;
                    break;
                case AveragingIntervalType.Week:
                    minutes = TimeSpan.FromDays(7).TotalMinutes;
                    break;
                case AveragingIntervalType.Month:
                    // A month is taken as a fixed 31 days here, unlike the calendar months
                    // MonthPointBuilder steps through.
                    minutes = TimeSpan.FromDays(31).TotalMinutes;
                    break;
                // Any other interval value falls back to one minute.
                default:
                    minutes = TimeSpan.FromMinutes(1).TotalMinutes;
                    break;
            }

            return minutes;
        }
    }
}
