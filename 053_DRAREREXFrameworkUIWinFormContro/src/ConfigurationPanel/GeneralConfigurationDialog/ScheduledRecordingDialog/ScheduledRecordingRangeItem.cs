/*
 * Holds one scheduled recording range: a fixed start and end time plus interval and day-of-week
 * identifiers that can be reassigned later. Shared bounds span one day on 0001-01-01, so only the
 * time of day matters.
 */
using System;

namespace DRAREREX.Framework.UI.WinFormControls.ConfigurationPanel.GeneralConfigurationDialog.ScheduledRecordingDialog
{
    public sealed class ScheduledRecordingRangeItem
    {
        public ScheduledRecordingRangeItem(string intervalID, string dayOfWeekID, DateTime start, DateTime end)
        {
            End = end;
            Start = start;
            IntervalID = intervalID;
            DayOfWeekID = dayOfWeekID;
        }

        public DateTime Start { get; }
        public DateTime End { get; }

        public string IntervalID { get; set; }
        public string DayOfWeekID { get; set; }

        /// <summary>
        /// Both bounds sit on 0001-01-01, so compare them only with times that carry that same
        /// date.
        /// </summary>
        public static DateTime MaxTime { get; } = new DateTime(1, 1, 1, 23, 59, 59);
        public static DateTime MinTime { get; } = new DateTime(1, 1, 1, 0, 0, 0);

        /// <summary>
        /// DateTime.MinValue is midnight on 0001-01-01, so Empty's start and end both equal
        /// MinTime.
        /// </summary>
        public static ScheduledRecordingRangeItem Empty { get; } = new ScheduledRecordingRangeItem(string.Empty, string.Empty, DateTime.MinValue, DateTime.MinValue);
    }
}
