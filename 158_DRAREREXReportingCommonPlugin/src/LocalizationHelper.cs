/*
 * Returns an embedded template's text, with the resource key prefixed by the namespace; an unknown
 * key yields a null stream, which StreamReader rejects.
 */
using System.IO;
using System.Reflection;

namespace DRAREREX.Reporting.CommonPlugin
{
    internal class LocalizationHelper
    {
        internal static string GetTemplateContent(string templateKey)
        {
            string templateName = "DRAREREX.Reporting.CommonPlugin." + templateKey;
            var myStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(templateName);
            return new StreamReader(myStream).ReadToEnd();
        }
    }
}
