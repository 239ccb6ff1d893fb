using DRAREREX.Logging;
using DRAREREX.Reporting.Plugin.Resources;
using System.Configuration;
using System.Resources;

namespace DRAREREX.Reporting.Plugin
{
    public static class ResourcesExtension
    {
        private const string MISSING_RESOURCE_FORMAT = "<{0}>";

        /// <summary>Gets resource string, default: "missing resource" if resource String can not be found.</summary>
        /// <param name="resourceManager">Resource manager for resources.</param>
        /// <param name="resourceName">Target property for resource.</param>
        /// <returns>Resource string, default: "missing resource"</returns>
        public static string GetStringOrDefault(this ResourceManager resourceManager, string resourceName)
        {
            // With the setting on, a key with an "_Alt" suffix is tried first, then the plain key.
            if (useAlternativeResources())
            {
                // Lookups always go through PluginResources; the resource manager the method is
                // called on is not used.
                var result = PluginResources.ResourceManager.GetString(resourceName + "_Alt");
                if (!string.IsNullOrEmpty(result))
                {
                    return result;
                }
            }

            var retResult = PluginResources.ResourceManager.GetString(resourceName);
            if (string.IsNullOrEmpty(retResult))
            {
                // A missing key is shown in angle brackets, for example "<Title>", so it stands
                // out in the page.
                retResult = string.Format(MISSING_RESOURCE_FORMAT, resourceName);
            }

            return retResult;
        }

        // ReSharper disable once InconsistentNaming
        private static bool useAlternativeResources()
        {
            try
            {
                // A missing or unparsable setting counts as false.
                return bool.Parse(ConfigurationManager.AppSettings["UseAlternativeResources"] ?? "false");
            }
            catch
            {
                return false;
            }
        }
    }
}
