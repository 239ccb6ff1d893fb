/*
 * Provides static helpers for timezone schedules. They number days from Monday as 1 to Sunday as
 * 7, spot recording intervals that cross midnight, and read timezones from a snapshot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Contracts.Factories;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.ScheduledRecording;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.TimeZone;
using DRAREREX.Framework.UI.Contracts.Windows;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility.IntervalsManagement;
using garvito.ngp.BusinessLayer.Global;

namespace DRAREREX.System.Configuration.Controllers.General
{
    public class SaveTimezoneStrategy
    {
        #region Private static members

        private static short getNextDayIndex(DayOfWeek day)
        {
            IList<DayOfWeek> daysOfWeek = new List<DayOfWeek>((IEnumerable<DayOfWeek>)Enum.GetValues(typeof(DayOfWeek)));

            // Sunday is 7, so 7 + 1 = 8 exceeds the seven days and wraps to Monday, 1.
            int day_index = getDayIndex(day) + 1;
            if (day_index > daysOfWeek.Count)
                day_index = 1;

            return (short)day_index;
        }
        private static short getDayIndex(DayOfWeek day)
        {
            IList<DayOfWeek> daysOfWeek = new List<DayOfWeek>((IEnumerable<DayOfWeek>)Enum.GetValues(typeof(DayOfWeek)));

            // DayOfWeek values list Sunday first, so IndexOf gives Sunday 0 and Saturday 6. Sunday
            // is then moved to 7.
            short day_index = (short)daysOfWeek.IndexOf(day);

            if (day_index == 0)
                day_index = 7; // Sunday

            return day_index;
        }
        private static bool isIntervalComposite(IScheduledRecordingInterval interval)
        {
            DateTime intervalEnd = interval.Start + interval.Length;
            // An interval ending exactly at midnight, such as 22:00 plus 2 hours, stays within its
            // start day. By contrast, 22:00 plus 4 hours ends at 02:00 the next day and counts as
            // composite.
            if (intervalEnd.Hour == 0 && intervalEnd.Minute == 0)
                return false;

            return interval.Start.Day != (interval.Start + interval.Length).Day;
        }
        private static List<Timezone> getRoots(ISnapshot<Timezone> snapshot)
        {
            return new List<Timezone>(snapshot.Get(Generation.OldOrBase));
        }
        private static IList<Timezone> getAllChildrenFor(Timezone timezone, ISnapshot<Timezone> snapshot)
        {
            var result = snapshot.Children(timezone).ToList();

            // Each child's descendants are appended to result while the loop walks it through the
            // buffered iterator. A plain foreach over the List would throw once AddRange changes
            // it.
            foreach (var child in result.CreateBufferedIterator())
                result.AddRange(getAllChildrenFor(child, snapshot));

            return result;
        }
        #endregion
    }
}
