/*
 * Looks up localized text by section and name from a shared multilanguage instance, falling back
 * to the given name.
 */
using System.Resources;

using DRAREREX.Localization;

namespace DRAREREX.Reporting.WebUI.ReportViewerResources
{
    public class LocalizationHelper1
    {
        public static string GetLocalizedName(string section, string name)
        {
            string str = SharpShooterMultiLanguage.GetInstance(null).GetString(section, name);
            // An empty translation counts as missing, so the caller gets the name instead of blank
            // text.
            if (!string.IsNullOrEmpty(str))
                return str;
            return name;
        }
    }
}
