using System.IO;
using System.Reflection;

namespace DRAREREX.Reporting.Railway
{
    public class LocalizationHelper
    {
        /// <summary>
        /// Reads a report template embedded in this assembly under "DRAREREX.Reporting.Railway." + its key.
        /// </summary>
        public static string GetTemplateContent(string templateKey)
        {
            var templateName = "DRAREREX.Reporting.Railway." + templateKey;

            var resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(templateName);

            return new StreamReader(resourceStream).ReadToEnd();
        }
    }
}
