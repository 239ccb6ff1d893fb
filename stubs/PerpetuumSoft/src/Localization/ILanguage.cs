// Stand-in for PerpetuumSoft.Framework.Localization (reporting library, not served by any registry):
// a source of localized strings keyed by section and name.
namespace PerpetuumSoft.Framework.Localization
{
    public interface ILanguage
    {
        /// <summary>
        /// The string, formatted with prms when any are given; defaultValue when the language has none.
        /// </summary>
        string GetString(string sectionName, string stringName, string defaultValue, params object[] prms);

        string GetString(string sectionName, string stringName, string defaultValue);
    }
}
