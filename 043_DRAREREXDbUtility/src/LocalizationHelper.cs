/*
 * Resolves display text: localized strings from SharpShooterMultiLanguage that fall back to their
 * key, and weekday and month names taken from DbResources.Culture or, when that is null, from the
 * current thread's culture.
 */
using System;
using System.Threading;
using DRAREREX.Localization;

namespace DRAREREX.DbUtility
{
    public class LocalizationHelper
    {
        public static string GetLocalizedName(string section, string name)
        {
            var localizedName = SharpShooterMultiLanguage.GetInstance().GetString(section, name);

            // A null or empty lookup result returns the untranslated name instead.
            return String.IsNullOrEmpty(localizedName) ? name : localizedName;
        }

        public static string LocalizedDayOfWeek(DayOfWeek x)
        {
            var culture = DbResources.Culture ?? Thread.CurrentThread.CurrentCulture;
            return culture.DateTimeFormat.GetDayName(x);
        }

        public static string LocalizedMonth(int month)
        {
            var culture = DbResources.Culture ?? Thread.CurrentThread.CurrentCulture;
            // The month is one-based, e.g. 3 gives that culture's third month name; values outside
            // 1 to 13 throw.
            return culture.DateTimeFormat.GetMonthName(month);
        }
    }
}
