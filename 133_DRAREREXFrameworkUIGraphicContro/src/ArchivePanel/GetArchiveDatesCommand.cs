/*
 * Collects the distinct days on which any of the given camera archives has footage within a time
 * range, and hands them to Completed listeners. Execute queries each adapter for its archive's
 * ranges and expands each range into its start instant plus every later midnight before its end.
 * It then marshals the list to the UI thread, where onCompleted raises Completed.
 */
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Contracts;
using garvito.ngp.BusinessLayer;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.Framework.UI.GraphicControls.ArchivePanel
{
    public class GetArchiveDatesCommand : ICommand
    {
        private readonly IDictionary<ICameraAdapter, IArchive> _source;
        private TimeRange _range;

        public GetArchiveDatesCommand(IDictionary<ICameraAdapter, IArchive> source, TimeRange range)
        {
            _source = Guard.ArgumentNotNull(source, "source");
            _range = range;
        }

        public event DataEventHandler<IList<DateTime>> Completed;

        /// <summary>
        /// Runs all the work synchronously on the caller's thread and then returns an already
        /// completed task; the token is not consulted.
        /// </summary>
        public Task ExecuteAsync(CancellationToken token = default)
        {
            Execute();
            return Task.CompletedTask;
        }

        public void Execute()
        {
            var result = new List<DateTime>();
            foreach (KeyValuePair<ICameraAdapter, IArchive> pair in _source)
            {
                // The count argument is the range length in whole days, truncated, so a span of
                // 2.9 days passes 2.
                IList<TimeRange> ranges = pair.Key.QueryArchive(pair.Value, _range, (int) _range.Span.TotalDays, TimeSpan.FromDays(1));
                foreach (TimeRange timeRange in ranges)
                {
                    // Begin is added with its time of day, then the loop adds each later midnight
                    // strictly before End: Begin at 14:30 and End at 10:00 two days later yield
                    // Begin plus the next two midnights.
                    addDayToResults(result, timeRange.Begin);
                    DateTime current = timeRange.Begin;
                    for (DateTime next = getNextDate(current); next < timeRange.End; next = getNextDate(next))
                    {
                        addDayToResults(result, next);
                    }
                }
            }

            ISynchronizeInvoke synchronizer = DependencyInjector.ServiceLocator.GetInstance<ISynchronizeInvoke>();
            synchronizer.AsyncMarshalToUIThreadIfRequired(onCompleted, result);
        }

        private void onCompleted(List<DateTime> result)
        {
            DataEventHandler<IList<DateTime>> handler = Completed;
            if (handler != null)
                handler(this, new DataEventArgs<IList<DateTime>>(result));
        }

        private static DateTime getNextDate(DateTime currentDate)
        {
            // Dropping the time of day makes every step land on the following midnight; the new
            // value's Kind is Unspecified whatever the input's Kind.
            var nextDate = new DateTime(currentDate.Year, currentDate.Month, currentDate.Day, 0, 0, 0, 0);
            return nextDate.AddDays(1);
        }

        private void addDayToResults(List<DateTime> result, DateTime dateTime)
        {
            // The linear search drops repeats and keeps first-seen order; equality compares ticks,
            // so a 14:30 begin and that day's midnight are both kept.
            if (!result.Contains(dateTime))
                result.Add(dateTime);
        }
    }
}
