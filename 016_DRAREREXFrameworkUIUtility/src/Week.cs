/*
 * Helpers around DayOfWeek: stepping to the next day with wrap-around, looking up localized full
 * and short day names, and reading the culture's first day of the week. The name lookups read the
 * calendar type from the IConfigurationStorage service on each call and pick the Persian names
 * when it is CalendarType.Persian.
 */
using System;
using System.Threading;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.UI.LocalizableResources;


namespace DRAREREX.Framework.UI.Utility
{
    public static class Week
    {
        /// <summary>
        /// DayOfWeek runs from Sunday = 0 to Saturday = 6, so Friday gives Saturday. Saturday + 1 =
        /// 7 is not defined and wraps to the first enum value, Sunday.
        /// </summary>
        public static DayOfWeek GetNextDay(DayOfWeek dayOfWeek)
        {
            if (!Enum.IsDefined(typeof(DayOfWeek), (DayOfWeek)((int)dayOfWeek + 1)))
            {
                return (DayOfWeek)Enum.GetValues(typeof (DayOfWeek)).GetValue(0);
            }
            return (DayOfWeek)((int)dayOfWeek + 1);
        }

        public static string GetDayOfWeekFullName(DayOfWeek weekDay)
        {
            // Resolved through the ServiceLocator on every call, so the name follows the calendar
            // type the service reports at the time of the call.
            bool isPersian = ServiceLocator.GetInstance<IConfigurationStorage>().CalendarType == DRAREREX.Framework.Utility.CalendarType.Persian;

            switch(weekDay)
            {
                case DayOfWeek.Monday:
                    return !isPersian ? StringResources.DayOfWeek_Monday : StringResources.DayOfWeek_PersianMonday;
                case DayOfWeek.Tuesday:
                    return !isPersian ? StringResources.DayOfWeek_Tuesday : StringResources.DayOfWeek_PersianTuesday;
                case DayOfWeek.Wednesday:
                    return !isPersian ? StringResources.DayOfWeek_Wednesday : StringResources.DayOfWeek_PersianWednesday;
                case DayOfWeek.Thursday:
                    return !isPersian ? StringResources.DayOfWeek_Thursday : StringResources.DayOfWeek_PersianThursday;
                case DayOfWeek.Friday:
                    return !isPersian ? StringResources.DayOfWeek_Friday : StringResources.DayOfWeek_PersianFriday;
                case DayOfWeek.Saturday:
                    return !isPersian ? StringResources.DayOfWeek_Saturday : StringResources.DayOfWeek_PersianSaturday;
                case DayOfWeek.Sunday:
                    return !isPersian ? StringResources.DayOfWeek_Sunday : StringResources.DayOfWeek_PersianSunday;
                default:
                    // Values outside the seven named days, such as (DayOfWeek)7, go to
                    // Guard.ThrowValueNotSupported; the empty string is returned only if that call
                    // returns.
                    Guard.ThrowValueNotSupported(weekDay, "DayOfWeek");
                    return string.Empty;
            }
        }
        
        /// <summary>
        /// Same lookup as GetDayOfWeekFullName, but the Persian branch returns the same resources
        /// as the full names.
        /// </summary>
        public static string GetDayOfWeekShortName(DayOfWeek dayOfWeek)
        {
            bool isPersian = ServiceLocator.GetInstance<IConfigurationStorage>().CalendarType == DRAREREX.Framework.Utility.CalendarType.Persian;
            switch (dayOfWeek)
            {
                case DayOfWeek.Monday:
                    return !isPersian ? StringResources.DayOfWeek_MondayShort : StringResources.DayOfWeek_PersianMonday;
                case DayOfWeek.Tuesday:
                    return !isPersian ? StringResources.DayOfWeek_TuesdayShort : StringResources.DayOfWeek_PersianTuesday;
                case DayOfWeek.Wednesday:
                    return !isPersian ? StringResources.DayOfWeek_WednesdayShort : StringResources.DayOfWeek_PersianWednesday;
                case DayOfWeek.Thursday:
                    return !isPersian ? StringResources.DayOfWeek_ThursdayShort : StringResources.DayOfWeek_PersianThursday;
                case DayOfWeek.Friday:
                    return !isPersian ? StringResources.DayOfWeek_FridayShort : StringResources.DayOfWeek_PersianFriday;
                case DayOfWeek.Saturday:
                    return !isPersian ? StringResources.DayOfWeek_SaturdayShort : StringResources.DayOfWeek_PersianSaturday;
                case DayOfWeek.Sunday:
                    return !isPersian ? StringResources.DayOfWeek_SundayShort : StringResources.DayOfWeek_PersianSunday;
                default:
                    Guard.ThrowValueNotSupported(dayOfWeek, "DayOfWeek");
                    return string.Empty;
            }
        }

        /// <summary>
        /// Taken from the current thread's culture and independent of the configured calendar type,
        /// so it can differ between threads.
        /// </summary>
        public static DayOfWeek FirstDayOfWeek
        {
            get { return Thread.CurrentThread.CurrentCulture.DateTimeFormat.FirstDayOfWeek; }
        }
    }
}
