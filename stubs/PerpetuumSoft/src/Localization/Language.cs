// Stand-in for PerpetuumSoft.Framework.Localization (reporting library, not served by any registry):
// a language made of localization files; a string is looked up in the files in the order added.
using System.Collections.Generic;
using System.Globalization;

namespace PerpetuumSoft.Framework.Localization
{
    public class Language : ILanguage
    {
        private readonly List<LocalizationFile> _files = new List<LocalizationFile>();

        public void AddLocalizationFile(LocalizationFile file)
        {
            _files.Add(file);
        }

        public string GetString(string sectionName, string stringName, string defaultValue, params object[] prms)
        {
            foreach (var file in _files)
            {
                var value = file.GetString(sectionName, stringName, null);
                if (value != null)
                {
                    return prms == null || prms.Length == 0 ? value : string.Format(CultureInfo.CurrentCulture, value, prms);
                }
            }
            return defaultValue;
        }

        public string GetString(string sectionName, string stringName, string defaultValue)
        {
            return GetString(sectionName, stringName, defaultValue, new object[0]);
        }
    }
}
