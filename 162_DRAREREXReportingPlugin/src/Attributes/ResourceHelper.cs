/*
 * Resolves a resource name to the value of a public static string property with that name on a
 * type. In every other case it returns the name unchanged.
 */
using System;
namespace DRAREREX.Reporting.Plugin.Attributes
{
    internal class ResourceHelper
    {
        public static string GetResourceLookup(Type resourceType, string resourceName)
        {
            if (resourceType != null)
            {
                if (resourceName != null)
                {
                    var res = resourceType.GetProperty(resourceName, System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public);

                    if (res != null && res.PropertyType == typeof(string))
                    {
                        return (string)res.GetValue(null, null);
                    }
                }
            }
            // A null type, a null name, a missing property or a non-string property all end here.
            // A null name yields null.
            return resourceName;
        }
    }
}
