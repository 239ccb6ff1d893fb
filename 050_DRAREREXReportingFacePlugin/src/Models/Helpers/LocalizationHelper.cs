/*
 * Looks up localized strings and reads report templates embedded in the assembly.
 */
using System.IO;
using System.Runtime.Remoting;
using System.Text;
using System.Reflection;

namespace DRAREREX.Reporting.FacePlugin.Models.Helpers
{
    class LocalizationHelper
    {
        public static string GetLocalizedName(string name)
        {
            // Returns the key itself when the resource is missing or empty.
            var localizedName = Resources.ResourceManager.GetString(name, Resources.Culture);
            if (!string.IsNullOrEmpty(localizedName))
                return localizedName;

            return name;
        }

        public static string GetTemplateContent(string templateKey)
        {
            // Embedded resource names are the plugin namespace followed by the key, so the key "x"
            // reads "DRAREREX.Reporting.FacePlugin.x".
            string assemblyResourcePath = "DRAREREX.Reporting.FacePlugin." + templateKey;
            var assembly = Assembly.GetExecutingAssembly();
            var stream = assembly.GetManifestResourceStream(assemblyResourcePath);
            var reportContent = (new StreamReader(stream)).ReadToEnd();
            return reportContent;
        }
    }
}
