/*
 * Fronts the five slot builders and forwards each call to the one matching IntervalType. No
 * builder is chosen until IntervalType is first set. That setter must therefore run before
 * GetIntervalData, BuildHistory or GetRangeForLastPoint, which use the current builder without a
 * null check. CheckTimeIntervalElapsed and GetIntervalRangeFor instead return false and
 * TimeRange.Empty.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Chart;
using DRAREREX.Framework.Utility;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController.CounterBoard
{
    public class PointsBuilder
    {
        private IList<BasePointBuilder> _builders;
        private BasePointBuilder _currentBuilder;
        private AveragingIntervalType _intervalType;
        
        public PointsBuilder()
        {
            createBuilders();
           
        }

        public bool CheckTimeIntervalElapsed(DateTime time, DateTime lastEventTime)
        {
            return _currentBuilder != null && _currentBuilder.CheckTimeIntervalElapsed(time, lastEventTime);
        }

        public AveragingIntervalType IntervalType
        {
            get
            {
                return _intervalType;
            }
            set
            {
                // The null check lets the first assignment pick a builder even when the value
                // equals the field's default.
                if (_intervalType == value && _currentBuilder != null)
                    return;

                _intervalType = value;
                setCurrentBuilder();
            }
        }

        public IList<IntervalData> GetIntervalData(IEnumerable<IEventMeta> events, TimeRange range)
        {
            return _currentBuilder.BuildIntervalData(events, range);
        }

        public IList<ChartPoint> BuildHistory( TimeRange range, IEnumerable<IntervalData> intervalData, int factor)
        {
            return _currentBuilder.BuildPointForHistory(range, intervalData, factor, DateTime.Now);
        }

        public TimeRange GetRangeForLastPoint(DateTime time)
        {
            // Covers the unfinished slot up to time, so on hourly slots 14:37 gives 14:00–14:37.
            return new TimeRange(_currentBuilder.GetIntervalTimeFor(time), time);
        }

        public TimeRange GetIntervalRangeFor(DateTime dateTime)
        {
            return _currentBuilder?.GetIntervalRangeFor(dateTime) ?? TimeRange.Empty;
        }

        public ChartPoint CreateLastPoint(DateTime time, int value)
        {
            // Labels use the long time pattern T, which includes seconds, unlike the short
            // patterns of the history points.
            return new ChartPoint(time, value, time.ToString("T"));
        }

        private void setCurrentBuilder()
        {
            // Each builder supports one interval type; a type none supports leaves the builder
            // null.
            _currentBuilder = _builders.FirstOrDefault(builder => builder.IsSupported(IntervalType));
        }

        private void createBuilders()
        {
            _builders = new List<BasePointBuilder>();
            _builders.Add(new MinutesPointBuilder());
            _builders.Add(new HourPointBuilder());
            _builders.Add(new DayPointBuilder());
            _builders.Add(new WeekPointBuilder());
            _builders.Add(new MonthPointBuilder());
        }
    }
}
