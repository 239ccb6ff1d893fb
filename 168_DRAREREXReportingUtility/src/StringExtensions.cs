using System;

namespace DRAREREX.Reporting.Utility
{
    public static class StringExtensions
    {
        /// <summary>
        /// Whether the text reads as a Guid in any of the forms Guid.TryParse accepts; null gives false.
        /// </summary>
        public static bool IsValidGuid(this string value)
        {
            Guid guid;
            return Guid.TryParse(value, out guid);
        }
    }
}
