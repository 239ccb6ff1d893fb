using System.IO;
using System.Reflection;

namespace DRAREREX.Reporting.Utility
{
    public static class ResourcesHelper
    {
        /// <summary>
        /// Reads an embedded text resource of the assembly, e.g. an SQL script, by its full name.
        /// </summary>
        public static string GetFromResources(Assembly assembly, string resourceName)
        {
            using (var stream = assembly.GetManifestResourceStream(resourceName))
            using (var reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
