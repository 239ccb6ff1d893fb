using System;

namespace DRAREREX.Reporting.FacePlugin.Models.Helpers
{
    static class EnumParseExtensions
    {
        /// <summary>
        /// The member of TEnum that value names (case-sensitive), else defaultValue, e.g. for an empty or unknown
        /// sort criterion sent by the page.
        /// </summary>
        public static TEnum EnumParseOrDefault<TEnum>(this string value, TEnum defaultValue) where TEnum : struct
        {
            TEnum result;
            return !string.IsNullOrEmpty(value) && Enum.TryParse(value, out result) && Enum.IsDefined(typeof(TEnum), result)
                ? result
                : defaultValue;
        }
    }
}
