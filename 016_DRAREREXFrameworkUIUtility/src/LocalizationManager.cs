/*
 * Finds which cultures have both a StringResources resource set and a satellite resources assembly
 * beside the executable. It also applies a chosen culture to the current thread, to the default
 * thread cultures and to StringResources. GetApplicationCulture turns a name into a CultureInfo
 * for both discovery and initialization, preferring a specific culture. InitThreadLocalization
 * sets the cultures first, then for two calendar types sets TimeRange.FixedMinDateTime to that
 * calendar's minimum supported date as UTC. GetOsSpecificString reads resource strings in the
 * invariant culture under Unix and in the current StringResources culture elsewhere.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;

using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Portability;

namespace DRAREREX.Framework.UI.Utility
{
    /// <summary>
    ///     Helper for localization support.
    /// </summary>
    public static class LocalizationManager
    {
        public static readonly CultureInfo EnglishUSCulture = new CultureInfo("en-US");

        /// <summary>
        ///     Name of satellite localization library.
        /// </summary>
        private static readonly string ResourcesLibFileName = typeof(StringResources).Namespace + ".resources.dll";

        /// <summary>
        ///     Returns list of available localizations.
        /// </summary>
        /// <returns>List of available localizations</returns>
        public static IEnumerable<CultureInfo> GetAvailableLocalizations()
        {
            var cultureDescriptions = new List<CultureInfo>();

            // AllCultures includes neutral and specific cultures, so a language can pass the
            // checks under both forms.
            foreach (var cultureInfo in CultureInfo.GetCultures(CultureTypes.AllCultures))
            {
                try
                {
                    // The invariant culture is skipped because it is the fallback, not a
                    // localization. With tryParents set to false, a culture only counts if it has
                    // resources of its own, not through its parent's.
                    if (cultureInfo.Equals(CultureInfo.InvariantCulture) ||
                        StringResources.ResourceManager.GetResourceSet(cultureInfo, true, false) == null ||
                        !checkResourceFileExists(cultureInfo))
                    {
                        continue;
                    }

                    // The name goes through GetApplicationCulture, so a neutral "de" may come back
                    // as a specific culture such as "de-DE". It then duplicates a "de-DE" entry,
                    // which is why results are made distinct by name below.
                    cultureDescriptions.Add(GetApplicationCulture(cultureInfo.Name));
                }
                catch (CultureNotFoundException)
                {
                    // Some cultures are defined in .NET 4.0 and higher only.
                }
            }

            // Only one culture per name is returned, so duplicates created by the
            // neutral-to-specific mapping appear once.
            return cultureDescriptions.DistinctBy(x => x.Name);
        }

        private static bool checkResourceFileExists(CultureInfo cultureInfo)
        {
            string applicationDirectory = Path.GetDirectoryName(Application.ExecutablePath);
            // An empty or missing executable directory means no satellite folder can be located,
            // so the culture is treated as unavailable.
            if (string.IsNullOrEmpty(applicationDirectory))
            {
                return false;
            }

            var resourcesLibFilePath = Path.Combine(
                Path.Combine(applicationDirectory, cultureInfo.Name), ResourcesLibFileName);
            return File.Exists(resourcesLibFilePath);
        }

        /// <summary>
        ///     Initialize localization of application and it's library.
        /// </summary>
        /// <param name="cultureString">Culture name.</param>
        /// <param name="calendarType">Calendar type.</param>
        public static void InitThreadLocalization(string cultureString, CalendarType calendarType)
        {
            setThreadCulture(cultureString, calendarType);

            // Calendar types without a case leave FixedMinDateTime unchanged.
            switch (calendarType)
            {
                case CalendarType.DateTimeKindUtcMinCalendarDate:
                    DRAREREX.Framework.Utility.TimeRange.FixedMinDateTime = DateTime.SpecifyKind(new GregorianCalendar().MinSupportedDateTime,
                        DateTimeKind.Utc);
                    break;
                case CalendarType.Persian:
                    DRAREREX.Framework.Utility.TimeRange.FixedMinDateTime = DateTime.SpecifyKind(new PersianCalendar().MinSupportedDateTime,
                        DateTimeKind.Utc);
                    break;
            }
        }

        /// <summary>
        ///     Returns application specific <see cref="CultureInfo">culture object</see> for string specified.
        /// </summary>
        /// <param name="cultureString">Culture name</param>
        /// <returns>CultureInfo object</returns>
        public static CultureInfo GetApplicationCulture(string cultureString)
        {
            try
            {
                // CreateSpecificCulture maps a neutral name to a specific culture. If it throws,
                // the constructor is tried instead, and its own failure propagates to the caller.
                return CultureInfo.CreateSpecificCulture(cultureString);
            }
            catch (Exception)
            {
                return new CultureInfo(cultureString);
            }
        }

        public static string GetOsSpecificString(string name)
        {
            // Under Unix the lookup ignores the selected culture and reads the invariant
            // resources.
            return StringResources.ResourceManager.GetString(name, PortabilityUtils.IsRunUnderUnix ? CultureInfo.InvariantCulture : StringResources.Culture);
        }

        private static void setThreadCulture(string cultureName, CalendarType calendarType)
        {
            CultureInfo applicationCulture = GetApplicationCulture(cultureName);
            // The previous thread culture's date/time format is captured before the thread culture
            // is replaced below. Reading it later would return the new culture's own format.
            var curCulture = Thread.CurrentThread.CurrentCulture.DateTimeFormat;

            // Defaults are set so threads started later also pick up the application culture.
            CultureInfo.DefaultThreadCurrentCulture = applicationCulture;
            CultureInfo.DefaultThreadCurrentUICulture = applicationCulture;

            // Only a specific culture becomes the formatting culture. A neutral one is still used
            // for the UI culture and for resource lookup.
            if (!applicationCulture.IsNeutralCulture)
            {
                Thread.CurrentThread.CurrentCulture = applicationCulture;
            }

            // If current culture is read-only, don't correct it.
            if (!applicationCulture.IsReadOnly)
            {
                // This keeps the prior date/time formatting while the language changes. For
                // example, if the thread culture was de-DE and "en-US" is chosen, dates keep the
                // German pattern. This only happens when the new CultureInfo is writable.
                applicationCulture.DateTimeFormat = curCulture;
            }
            Thread.CurrentThread.CurrentUICulture = applicationCulture;
            StringResources.Culture = applicationCulture;

            if (calendarType == CalendarType.Persian)
            {
                // Runs last so the Persian adjustment applies to the culture already in use by the
                // thread and resources.
                PersianCultureHelper.FixCultureForSupportPersianCalendar(applicationCulture);
            }
        }
    }
}
