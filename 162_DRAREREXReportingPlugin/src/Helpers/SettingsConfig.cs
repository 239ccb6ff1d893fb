using System.Threading;
using DRAREREX.Localization;

namespace DRAREREX.Utility.Settings
{
    /// <summary>
    /// Settings of the current request that the reports format by: the interface language (the web application sets
    /// the thread's UI culture from the user's choice) and the money format.
    /// </summary>
    public static class SettingsConfig
    {
        public static bool IsPersianLanguageUse
        {
            get { return Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName == "fa"; }
        }

        public static bool IsArabicLanguageUse
        {
            get { return Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName == "ar"; }
        }

        /// <summary>
        /// A sum followed by the localized currency name, as the POS reports print prices.
        /// </summary>
        public static string CurrencyFormat
        {
            get { return "{0} " + SharpShooterMultiLanguage.GetInstance().GetString("Shared", "Currency"); }
        }
    }
}
