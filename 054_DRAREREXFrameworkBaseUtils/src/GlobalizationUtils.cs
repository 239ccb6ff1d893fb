using System.Globalization;

namespace DRAREREX.Framework.BaseUtils
{
    /// <summary>
    /// Tells which language the current UI culture of the thread is; callers switch fonts, text
    /// sizes and right-to-left rendering on it.
    /// </summary>
    public static class GlobalizationUtils
    {
        public static bool IsKorean()
        {
            return isCurrentLanguage("ko");
        }

        public static bool IsPersian()
        {
            return isCurrentLanguage("fa");
        }

        /// <summary>Farsi is the language's own name for Persian.</summary>
        public static bool IsFarsi()
        {
            return IsPersian();
        }

        public static bool IsArabic()
        {
            return isCurrentLanguage("ar");
        }

        public static bool IsHebrew()
        {
            return isCurrentLanguage("he");
        }

        private static bool isCurrentLanguage(string twoLetterIsoLanguageName)
        {
            return CultureInfo.CurrentUICulture.TwoLetterISOLanguageName == twoLetterIsoLanguageName;
        }
    }
}
