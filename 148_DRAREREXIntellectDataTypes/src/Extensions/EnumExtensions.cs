/*
 * Turns enum values into localized display text by looking them up per section in the localization
 * singleton.
 */
using System;
using DRAREREX.Localization;

namespace DRAREREX.Intellect.DataTypes.Extensions
{
    public static class EnumExtensions
    {        
        /// <summary>
        /// Looks up the string keyed by the member name. Enum.GetName returns null for a value with
        /// no named member. Value types never fail the null check.
        /// </summary>
        public static string DisplayName<T>(this T soure, string section)
        {
            if (soure != null)
            {
                return SharpShooterMultiLanguage.GetInstance(null).GetString(section, Enum.GetName(typeof(T), soure));
            }
            return string.Empty;
        }

        /// <summary>
        /// The value only gates the lookup. The text comes from the explicit key.
        /// </summary>
        public static string DisplayName<T>(this T soure, string section, string key)
		{
			if (soure != null)
			{
				return SharpShooterMultiLanguage.GetInstance(null).GetString(section, key);
			}
			return string.Empty;
		}
    }
}
