/*
 * Holds a navigation link's display name, URL and description as settable strings.
 */
namespace DRAREREX.Reporting.Plugin
{
    public class NavigationLink
    {
        public string DisplayName { get; set; }

        public string Url { get; set; }

        public string Description { get; set; }
    }
}
