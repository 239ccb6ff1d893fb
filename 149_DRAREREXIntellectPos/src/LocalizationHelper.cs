/*
 * Looks up a resource string for a name in Resources.Culture, falling back to the name itself.
 */
namespace DRAREREX.Intellect.Pos
{
    public class LocalizationHelper
    {
        public static string GetLocalizedName(string name)
        {
                var localizedName = Resources.ResourceManager.GetString(name, Resources.Culture);
            // GetString returns null for a missing key, and null or empty both fall back, so an
            // unknown name comes back unchanged.
            if (!string.IsNullOrEmpty(localizedName))
            {
                return localizedName;
        }
            return name;
        }
    }
}
