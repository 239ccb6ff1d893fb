/*
 * Reads localized strings from StringResources' ResourceManager using the culture set on
 * StringResources, and fills named "{key}" placeholders in a pattern string.
 */
using System.Collections.Generic;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.LocalizableResources;

namespace DRAREREX.Framework.UI.Utility
{
    public class StringResourcesExtentions
    {
        public static bool IsStringExist(string resourceName)
        {
            // ResourceManager.GetString yields null for a missing name, so any found string, even
            // an empty one, counts as existing.
            return GetString(resourceName) != null;
        }

        public static string GetString(string resourceName)
        {
            return StringResources.ResourceManager.GetString(resourceName, StringResources.Culture);
        }


        /// <summary>
        /// Gets the parameterized string.
        /// </summary>
        /// <param name="patternString">Should be in name like '{value}' or 'xyz{value}abc'</param>
        /// <param name="parameters">The parameters.</param>
        /// <returns></returns>
        public static string GetParameterizedString(string patternString, IEnumerable<KeyValuePair<string, string>> parameters)
        {
            Guard.ArgumentNotNull(parameters, "parameters");

            // Callers typically pass the result of GetString, so a missing resource reaches this
            // branch and is reported as a missing key; the empty string returned lets display code
            // continue.
            if (string.IsNullOrEmpty(patternString))
            {
                Guard.LogAndFail("[StringResources] String with key " + patternString + " not found.");
                return string.Empty;
            }

            // Pairs apply in enumeration order. Example: pattern "Track {id} of {count}" with
            // (id,"3") and (count,"7") gives "Track 3 of 7". A value holding a later placeholder,
            // such as "{count}", is replaced again by a later pair. Placeholders with no pair are
            // left as written.
            foreach (KeyValuePair<string, string> p in parameters)
            {
                string key = "{" + p.Key + "}";
                string value = p.Value;

                if (patternString.Contains(key))
                {
                    patternString = patternString.Replace(key, value);
                }
            }

            return patternString;
        }
    }
}
