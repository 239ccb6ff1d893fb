/*
 * Supplies translated strings to the PerpetuumSoft SharpShooter localization framework through its
 * ILanguage interface, choosing the language from the current thread's UI culture on each call.
 * GetString asks getLanguage for a Language. getLanguage builds that Language once per two-letter
 * culture by scanning the folder's XML files with findlocalizationFile and getLocalizationFile,
 * then caches it in a static dictionary. On each load, readLocalizationFile also turns the file's
 * sections and strings into JSON stored per culture. getLanguage then publishes the current
 * culture's JSON through the static JsonLocalizationFile field. One shared instance holds the
 * folder given when it was first created.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using PerpetuumSoft.Framework.Localization;
using DRAREREX.Logging;

namespace DRAREREX.Localization
{
    public delegate string Func(string section, string key);

    public class SharpShooterMultiLanguage : PerpetuumSoft.Framework.Localization.ILanguage
    {
        private static string _folder = null;
        private static SharpShooterMultiLanguage _instance = null;
        public Dictionary<string, string> containerJsonLocalizeFile;
        public static string JsonLocalizationFile;

        /// <summary>
        /// A culture with no file is stored with a null value, so its folder scan is not repeated
        /// and GetString falls back to the default.
        /// </summary>
        private static readonly Dictionary<string, PerpetuumSoft.Framework.Localization.ILanguage> _languageCash = new Dictionary<string, PerpetuumSoft.Framework.Localization.ILanguage>();

        public static SharpShooterMultiLanguage GetInstance(string folder = null)
        {
            if (_instance == null)
            {
                _instance = new SharpShooterMultiLanguage(folder);
            }
            return _instance;
        }
        private object _criticalSection = new object();
        private SharpShooterMultiLanguage(string folder)
        {
            _folder = folder;
            containerJsonLocalizeFile = new Dictionary<string, string>();
        }

        private PerpetuumSoft.Framework.Localization.ILanguage getLanguage(CultureInfo culture)
        {
            lock (_criticalSection)
            {
                PerpetuumSoft.Framework.Localization.ILanguage language;
                if (!_languageCash.TryGetValue(culture.TwoLetterISOLanguageName, out language))
                {

                    var localizationFile = findlocalizationFile(_folder, culture.TwoLetterISOLanguageName);
                    if (localizationFile != null)
                    {
                        var lang = new PerpetuumSoft.Framework.Localization.Language();
                        lang.AddLocalizationFile(localizationFile);
                        readLocalizationFile(localizationFile);
                        language = lang;
                    }
                    else
                    {
                        Log.Error("SharpShooter localization file for language \"{0}\" not found in \"{1}\".", culture.Name, _folder);
                        language = null;
                    }

                    // The key is the found file's own culture, lowercased, or else the requested
                    // two-letter name, while the lookup above always uses the two-letter name.
                    _languageCash.Add(localizationFile != null ? localizationFile.Culture.ToLower() : culture.TwoLetterISOLanguageName, language);
                }
                string json;
                // This runs on every call, cached or not, so JsonLocalizationFile tracks the
                // latest culture asked for and becomes null when that culture has no JSON.
                containerJsonLocalizeFile.TryGetValue(culture.TwoLetterISOLanguageName, out json);
                JsonLocalizationFile = json;
                return language;
            }
        }

        private LocalizationFile findlocalizationFile(string folder, string culture)
        {

            // Files are opened lazily, one at a time, and the first whose Culture matches without
            // regard to case wins; for "de", a file declaring "DE" matches and later files are not
            // read.
            return (new DirectoryInfo(folder).GetFiles("*.xml", SearchOption.TopDirectoryOnly)
                .ToList()
                .Select(f => new { f, lf = getLocalizationFile(f, culture) })
                .Where(f => String.Compare(f.lf.Culture, culture, true) == 0)
                .Select(f => f.lf))
                .FirstOrDefault();
        }

        private LocalizationFile getLocalizationFile(FileInfo fileinfo, string culture)
        {
            var localizationFile = new LocalizationFile();
            using (var localizationFileStream = fileinfo.OpenRead())
            {
                // A file that fails to parse is logged, and its partly read object is still
                // returned for the culture check.
                try
                {
                    localizationFile.Read(localizationFileStream);
                }
                catch (Exception e)
                {
                    Log.Error("", e);
                }
            }

            return localizationFile;
        }

        private void readLocalizationFile(LocalizationFile localizationFile)
        {
            // For a file with section Main holding key Title, the stored JSON is
            // {"Main":{"Title":"..."}}, keyed by the file's lowercased culture.
            Dictionary<string, object> container = new Dictionary<string, object>();
            var listSection = localizationFile.GetSectionIdentifiers();
            for (int i = 0; i < listSection.Count; i++)
            {
                var listKey = localizationFile.GetStringIdentifiers(listSection[i]);
                Dictionary<string, string> item = new Dictionary<string, string>();
                for (int j = 0; j < listKey.Count; j++)
                {
                    item.Add(listKey[j], localizationFile.GetString(listSection[i], listKey[j], ""));
                }
                container.Add(listSection[i], item);
            }

            containerJsonLocalizeFile.Add(localizationFile.Culture.ToLower(), JsonConvert.SerializeObject(container));

        }

        /// <summary>
        /// Gets the string stored in language.
        /// </summary>
        /// <param name="sectionName">Section name.</param>
        /// <param name="stringName">String name.</param>
        /// <param name="prms">Parameters.</param>
        /// <returns>String.</returns>
        public string GetString(string sectionName, string stringName, string defaultValue, params object[] prms)
        {
            // The culture is read per call, so one instance serves threads with different UI
            // cultures.
            var language = getLanguage(System.Threading.Thread.CurrentThread.CurrentUICulture);
            if (language != null)
            {
                string str = language.GetString(sectionName, stringName, defaultValue, prms);
                return str;
            }
            return defaultValue;
        }

        public string GetString(string sectionName, string stringName, string defaultValue)
        {
            return GetString(sectionName, stringName, defaultValue, new object[] { });
        }

        public string GetString(string sectionName, string stringName)
        {
            // With no default given, the string name itself is returned when no language is
            // available.
            return GetString(sectionName, stringName, stringName, new object[] { });
        }
    }
}
