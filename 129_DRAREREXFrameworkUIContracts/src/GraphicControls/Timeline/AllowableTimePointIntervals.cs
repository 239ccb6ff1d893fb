/*
 * Lists the interval steps allowed for time points, from one second to thirty days, with localized
 * display names. The two arrays are parallel, so Names[i] labels Values[i].
 */
using System;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline
{
    public static class AllowableTimePointIntervals
    {
        /// <summary>
        /// Values ascend strictly, so a caller can scan for the first entry not smaller than the
        /// step it wants. Adding or removing an entry here needs the same change at the same index
        /// in Names, since nothing here checks that the lengths match. The last entry is a fixed 30
        /// days, because TimeSpan has no month unit.
        /// </summary>
        public static readonly TimeSpan[] Values = {
                new TimeSpan(0, 0, 1),
                new TimeSpan(0, 0, 5),
                new TimeSpan(0, 0, 10),
                new TimeSpan(0, 0, 20),
                new TimeSpan(0, 1, 0),
                new TimeSpan(0, 2, 0),
                new TimeSpan(0, 5, 0),
                new TimeSpan(0, 10, 0),
                new TimeSpan(0, 30, 0),
                new TimeSpan(1, 0, 0),
                new TimeSpan(2, 0, 0),
                new TimeSpan(4, 0, 0),
                new TimeSpan(8, 0, 0),
                new TimeSpan(12, 0, 0),
                new TimeSpan(24, 0, 0),
                new TimeSpan(2, 0, 0, 0),
                new TimeSpan(7, 0, 0, 0),
                new TimeSpan(14, 0, 0, 0),
                new TimeSpan(30, 0, 0, 0)
        };

        /// <summary>
        /// These strings are read once, when the type is first initialized, and are not read again
        /// afterwards. Being a public readonly array, only the reference is fixed: callers can
        /// still overwrite its elements.
        /// </summary>
        public static readonly string[] Names = new[]{
            StringResources.AllowableTimeIntervals_1sec,
            StringResources.AllowableTimeIntervals_5sec,
            StringResources.AllowableTimeIntervals_10sec,
            StringResources.AllowableTimeIntervals_20sec,
            StringResources.AllowableTimeIntervals_1min,
            StringResources.AllowableTimeIntervals_2min,
            StringResources.AllowableTimeIntervals_5min,
            StringResources.AllowableTimeIntervals_10min,
            StringResources.AllowableTimeIntervals_30min,
            StringResources.AllowableTimeIntervals_1hour,
            StringResources.AllowableTimeIntervals_2hour,
            StringResources.AllowableTimeIntervals_4hour,
            StringResources.AllowableTimeIntervals_8hour,
            StringResources.AllowableTimeIntervals_12hour,
            StringResources.AllowableTimeIntervals_1day,
            StringResources.AllowableTimeIntervals_2day,
            StringResources.AllowableTimeIntervals_1week,
            StringResources.AllowableTimeIntervals_2week,
            StringResources.AllowableTimeIntervals_1month
        };
    }
}
