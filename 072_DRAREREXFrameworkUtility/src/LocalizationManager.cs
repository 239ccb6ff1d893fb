/*
 * Picks the culture and calendar the application runs under, keeping the user's choices as values
 * under RegistryHelper.CurrentUserAsipKey. GetAvailableLocalizations offers the cultures named by
 * subfolders of the executable's folder. SetPersistentLocalization and SetPersistentCalendarType
 * store a choice, and the getters read it back, falling back to a default when reading fails.
 * InitThreadLocalization resolves the culture through GetApplicationCulture (registry first, then
 * the given name), puts it on the current thread, and applies the Persian calendar adjustments
 * when that calendar is stored.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using DRAREREX.Framework.Utility.Logging;
using Microsoft.Win32;

namespace DRAREREX.Framework.Utility
{
    public static class LocalizationManager
    {
        private const string CULTURE_VALUE_NAME = "CultureName";
        private const string CALENDAR_VALUE_NAME = "CalendarType";

        /// <summary>
        /// Sort comparison that puts null entries first and orders the rest by DisplayName,
        /// compared with the current culture's string rules.
        /// </summary>
        private static int cultureInfoComparer(CultureInfo x, CultureInfo y)
        {
            if (x == null)
            {
                if (y == null)
                {
                    // If x is null and y is null, they're
                    // equal.
                    return 0;
                }
                // If x is null and y is not null, y is greater.
                return -1;
            }
            // If x is not null...
            //
            if (y == null) // ...and y is null, x is greater.
                return 1;

            return x.DisplayName.CompareTo(y.DisplayName);
        }

        /// <summary>
        /// Возвращает список поддерживаемых в системе культур интерфейса
        /// </summary>
        public static IEnumerable<CultureInfo> GetAvailableLocalizations()
        {
            List<CultureInfo> cultureInfoList = new List<CultureInfo> { };
            try
            {
                var filePath = Application.ExecutablePath;
                var fileInfo = new FileInfo(filePath);

                var executableDirectory = new DirectoryInfo(fileInfo.DirectoryName);
                // Each subfolder whose name is a culture name (for example a satellite resource
                // folder such as "de" or "en-US") becomes one entry; other folders are skipped
                // silently.
                foreach (var subDirectory in executableDirectory.GetDirectories())
                {
                    try
                    {
                        // CreateSpecificCulture turns a neutral name into a specific culture, so a
                        // folder "de" yields de-DE rather than de.
                        CultureInfo cultureInfo = CultureInfo.CreateSpecificCulture(subDirectory.Name);
                        cultureInfoList.Add(cultureInfo);
                    }
                    catch
                    {
                        try
                        {
                            // Fallback for names CreateSpecificCulture rejects; if this also
                            // throws, the folder is ignored.
                            CultureInfo cultureInfo = new CultureInfo(subDirectory.Name);
                            cultureInfoList.Add(cultureInfo);

                        } catch
                        {
                            ;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "[LocalizationManager]: Error in getting current directory for application");
            }

            // With zero or one entry there is nothing to order; an error while reading the folder
            // still returns whatever was collected, possibly an empty list.
            if (cultureInfoList.Count > 1)
            {
                cultureInfoList.Sort(cultureInfoComparer);
            }

            return cultureInfoList;
        }

        /// <summary>
        /// Сохраняет в реестре выбор культуры пользователя. Это культура будет использоваться при старте утилиты
        /// </summary>
        public static void SetPersistentLocalization(CultureInfo cultureInfo)
        {
            try
            {
                // Only the culture name is stored, and getCultureInfoFromRegistry rebuilds the
                // culture from it; a null cultureInfo throws here and the exception goes to
                // Guard.RegisterException.
                RegistryHelper.CurrentUserAsipKey.SetValue(CULTURE_VALUE_NAME, cultureInfo.Name);
            }
            catch (Exception e)
            {
                Guard.RegisterException(e, "[LocalizationManager]: Error in saving localization choise.");
            }
        }

        /// <summary>
        /// Возвращает выбранную пользователем культуру из реестра
        /// </summary>
        public static CultureInfo GetCultureFromRegistry()
        {
            return getCultureInfoFromRegistry();
        }

        /// <summary>
        /// Сохраняет тип используемого календаря в реестре.
        /// </summary>
        public static void SetPersistentCalendarType(CalendarType calendarType)
        {
            try
            {
                // Stored as a DWORD so that GetCalendarTypeFromRegistry can unbox it as an
                // integer-based enum.
                RegistryHelper.CurrentUserAsipKey.SetValue(CALENDAR_VALUE_NAME, (Int32)calendarType, RegistryValueKind.DWord);
            }
            catch (Exception e)
            {
                Log.Error(e, "[LocalizationManager]: Error in saving calendar type.");

            }
        }

        /// <summary>
        /// Возвращает тип используемого календаря из реестра
        /// </summary>
        public static CalendarType GetCalendarTypeFromRegistry()
        {
            CalendarType calendarType = CalendarType.Gregorian;

            try
            {

                // A missing value yields the default 1, cast to CalendarType; a value of another
                // type makes the cast throw, and Gregorian is returned after logging.
                calendarType = (CalendarType)RegistryHelper.CurrentUserAsipKey.GetValue(CALENDAR_VALUE_NAME,1);
            }
            catch (Exception e)
            {
                Log.Error(e, "[LocalizationManager]: Error in getting localization choice.");
            }
            return calendarType;
        }

        /// <summary>
        /// Вычусляет и устанавливает культуру для текущего потока. При отсутствии соответствующей установки пользователя
        /// Используется культура, указанная в конфигурационном файле приложения, или, в крайнем случае, культура системы.
        /// </summary>
        public static CultureInfo InitThreadLocalization(string cultureString)
        {
            CultureInfo cultureInfo = setThreadCulture(cultureString);
            // The calendar choice is read from the registry independently of the culture, so the
            // Persian adjustments apply to whatever culture was set above.
            if (GetCalendarTypeFromRegistry() == CalendarType.Persian)
            {
                PersianCultureHelper.FixCultureForSupportPersianCalendar(cultureInfo);
                fixDateTimeMinValue();
            }
            return cultureInfo;
        }

        /// <summary>
        /// Replaces the public static DateTime.MinValue through reflection with a UTC date in the
        /// year 622, but only when the stored calendar is Persian and the current culture is not
        /// fa-IR; it re-reads the registry itself, so it can also be called outside
        /// InitThreadLocalization.
        /// </summary>
        public static void fixDateTimeMinValue()
        {
            if(GetCalendarTypeFromRegistry() == CalendarType.Persian && CultureInfo.CurrentCulture.Name != "fa-IR")
            {
                var fieldInfo = Guard.ArgumentNotNull(typeof(DateTime).GetField("MinValue", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public), "MinValue");
                fieldInfo.SetValue(typeof(DateTime), new DateTime(622, 3, 21, 0, 0, 0, DateTimeKind.Utc));
            }
        }

        /// <summary>
        /// Применяет форматы показа даты и времени для культуры CurrentCulture.
        /// </summary>
        public static void ApplyDateTimeCultureFormat(string shortDatePattern, string longTimePattern)
        {
            // Setting patterns on a read-only culture throws InvalidOperationException, so
            // read-only cultures keep their formats and the call does nothing.
            if (!Thread.CurrentThread.CurrentCulture.IsReadOnly)
            {
                Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern = shortDatePattern;
                Thread.CurrentThread.CurrentCulture.DateTimeFormat.LongTimePattern = longTimePattern;
                // CultureInfo does not overload ==, so this checks that both thread cultures are
                // the same object, as setThreadCulture makes them for a specific culture; only
                // then do the new patterns show in the UI culture too.
                Guard.LogAndAssert(Thread.CurrentThread.CurrentCulture == Thread.CurrentThread.CurrentUICulture, "[LocalizationManager]: CurrentCulture != CurrentUICulture");
            }
        }

        /// <summary>
        /// The registry choice wins; otherwise cultureString is used directly, and a null or
        /// unknown name throws to the caller, since nothing here catches it.
        /// </summary>
        public static CultureInfo GetApplicationCulture(string cultureString)
        {
            // читаем установку пользователя из реестра
            CultureInfo cultureInfo = getCultureInfoFromRegistry() ?? new CultureInfo(cultureString);
            return cultureInfo;
        }

        /// <summary>
        /// Возвращает выбранную пользователем культуру из реестра
        /// </summary>
        private static CultureInfo getCultureInfoFromRegistry()
        {
            CultureInfo cultureInfo = null;
            try
            {
                // An absent value gives an empty string, which leaves the result null so callers
                // fall back to their own default.
                string cultureString = (string)RegistryHelper.CurrentUserAsipKey.GetValue(CULTURE_VALUE_NAME, string.Empty);

                if (!string.IsNullOrEmpty(cultureString))
                {
                    try
                    {
                        cultureInfo = CultureInfo.CreateSpecificCulture(cultureString);
                    } catch (Exception)
                    {
                        // If this constructor also throws, the outer catch logs the error and null
                        // is returned.
                        cultureInfo = new CultureInfo(cultureString);
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error(e, "[LocalizationManager]: Error in getting localization choice.");
            }
            return cultureInfo;
        }

        private static CultureInfo setThreadCulture(String cultureName)
        {
            CultureInfo cultureInfo = GetApplicationCulture(cultureName);
            // A neutral culture such as "de" cannot be used for formatting, so it only becomes the
            // UI culture and the thread keeps its previous CurrentCulture.
            if (!cultureInfo.IsNeutralCulture)
            {
                Thread.CurrentThread.CurrentCulture = cultureInfo;
            }
            Thread.CurrentThread.CurrentUICulture = cultureInfo;
            return cultureInfo;
        }
        

        /// <summary>
        /// Evaluated once, when the class is first used, from the operating system's region (for
        /// example "US"); later changes of the system region are not picked up.
        /// </summary>
        public static string OsRegionName = RegionInfo.CurrentRegion.Name;
    }
}
