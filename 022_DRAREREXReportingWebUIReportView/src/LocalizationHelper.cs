/*
 * Turns resource keys, weekdays and month numbers into display text; day and month names use the
 * resource culture when set, otherwise the thread's formatting culture.
 */
namespace DRAREREX.Reporting.WebUI.ReportViewerResources
{

    public class LocalizationHelper
    {

        public static string GetLocalizedName(string name)
        {

            var localizedString = Resources.ResourceManager.GetString(name, Resources.Culture);
            // A missing or empty entry falls back to the key itself.
            if (!string.IsNullOrEmpty(localizedString))
            {
                return localizedString;
            }
            return name;
        }

        public static string LocalizedDayOfWeek(System.DayOfWeek x)
        {

            // Falls back to CurrentCulture, not CurrentUICulture.
            var culture = (Resources.Culture == null) ? System.Threading.Thread.CurrentThread.CurrentCulture : Resources.Culture;
            var localizedDay = culture.DateTimeFormat.GetDayName(x);

            return localizedDay;
        }

        public static string LocalizedMonth(int month)
        {
            var culture = (Resources.Culture == null) ? System.Threading.Thread.CurrentThread.CurrentCulture : Resources.Culture;
            // Month is 1-based; GetMonthName throws ArgumentOutOfRangeException outside 1 to 13.
            var localizedMonth = culture.DateTimeFormat.GetMonthName(month);

            return localizedMonth;
        }
    }
}
