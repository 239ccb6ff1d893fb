/*
 * Turns a status filter's name into display text: brace-marked names are looked up as resource
 * keys, and any other name is shown as stored.
 */
using System;
using System.Text;
using DRAREREX.Intellect.Pos.Contracts;

namespace DRAREREX.Reporting.Pos.Models
{
    static class PosEventStatusFilterExtension
    {
        const string NAME_PREFIX = "{";
        const string NAME_POSTFIX = "}";

        /// <summary>
        /// Возвращает локализованный вариант названия фильтра по состояниям
        /// </summary>
        public static string GetLocalizedName(this IPosEventStatusFilter s)
        {
            // Only a name with neither a leading "{" nor a trailing "}" skips the lookup, so "{X"
            // is looked up too; a null Name throws here.
            if (!s.Name.StartsWith(NAME_PREFIX) && !s.Name.EndsWith(NAME_POSTFIX))
            {
                return s.Name;
            }

            var result = Resources.ResourceManager.GetString(s.Name);
            if (!string.IsNullOrEmpty(result))
            {
                return result;
            }

            return s.Name;
        }
    }
}
