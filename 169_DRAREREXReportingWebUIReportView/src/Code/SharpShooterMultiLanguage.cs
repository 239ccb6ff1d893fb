/*
 * Supplies localized strings for the current thread's UI culture. For each two-letter language
 * code it loads the first XML localization file in the configured folder whose declared culture
 * matches, and caches the result. Every GetString call resolves the language under a lock, then
 * asks the cached language for the string. It returns the caller's default value when no file
 * matched. Misses are cached as null, so the folder scan and error log happen once per language.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using PerpetuumSoft.Framework.Localization;
using DRAREREX.Utility.Logging;

namespace DRAREREX.Reporting.WebUI.ReportViewer.Code
{
    /// <summary>
    /// Класс для работы с локализацией для продукта SharpShooter в веб-продуктах.
    /// </summary>
    class SharpShooterMultiLanguage : ILanguage
    {
        /// <summary>
        /// Keyed by two-letter code, so "de-DE" and "de-AT" share the "de" entry; values are null
        /// for languages with no matching file.
        /// </summary>
        private readonly Dictionary<string, ILanguage> _languageCash = new Dictionary<string, ILanguage>();
        private object _criticalSection = new object();
        private string _folder;

        internal SharpShooterMultiLanguage(string folder)
        {
            _folder = folder;
        }

        private ILanguage getLanguage(System.Globalization.CultureInfo culture)
        {
            ILanguage result;

            // Keeps lookup and insert atomic, so two threads missing the same code cannot both
            // load a file and make Add throw on a duplicate key.
            lock (_criticalSection)
            {
                if (!_languageCash.TryGetValue(culture.TwoLetterISOLanguageName, out result))
                {
                    var localizationFile = findlocalizationFile(_folder, culture.TwoLetterISOLanguageName);

                    if (!(localizationFile is null))
                    {
                        var language = new Language();
                        language.AddLocalizationFile(localizationFile);
                        result = language;
                    }
                    else
                    {
                        Log.Error("SharpShooter localization file for language \"{0}\" not found in \"{1}\".", culture.Name, _folder);
                        result = null;
                    }

                    // Null is stored too, so later calls for an unmatched language return the
                    // default without rescanning the folder.
                    _languageCash.Add(culture.TwoLetterISOLanguageName, result);
                }
            }

            return result;
        }

        /// <summary>
        /// Поиск файла локализации по имени языка (двухбуквенное обозначение)
        /// </summary>
        private LocalizationFile findlocalizationFile(string folder, string culture)
        {
            var directory = new DirectoryInfo(folder);

            // The query is lazy, so files are opened and parsed one by one only until the first
            // whose Culture equals the code, ignoring case.
            return directory.GetFiles("*.xml").ToList()
                            .Select(f => new { fi = f, lf = getLocalizationFile(f) })
                            .Where(c => string.Compare(c.lf.Culture, culture, true) == 0)
                            .Select(c => c.lf)
                            .FirstOrDefault();
        }

        /// <summary>
        /// Получить файл локализации
        /// </summary>
        private LocalizationFile getLocalizationFile(FileInfo fileinfo)
        {
            var locFile = new LocalizationFile();
            // The file stream is disposed once Read finishes, so files are not held open.
            using (var stream = fileinfo.OpenRead())
            {
                locFile.Read(stream);
            }

            return locFile;
        }

        #region ILanguage Members

        /// <summary>
        /// Получение строки с локализацией по заданному ключу
        /// </summary>
        public string GetString(string sectionName, string stringName, string defaultValue, params object[] prms)
        {
            // The culture is read on every call, so a thread switching its UI culture gets the
            // matching language immediately.
            var language = getLanguage(Thread.CurrentThread.CurrentUICulture);

            if (!(language is null))
                return language.GetString(sectionName, stringName, defaultValue, prms);

            return defaultValue;
        }

        /// <summary>
        /// Получение строки с локализацией по заданному ключу
        /// </summary>
        public string GetString(string sectionName, string stringName, string defaultValue)
        {
            // Delegates with an empty argument array.
            return GetString(sectionName, stringName, defaultValue, new object[] { });
        }

        #endregion
    }
}
