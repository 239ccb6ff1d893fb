using System;

namespace DRAREREX.Framework.UI.Utility
{
    /// <summary>
    /// Tests of flags enums.
    /// </summary>
    public static class FlagsExtensions
    {
        /// <summary>
        /// True when every bit of flag is set in value.
        /// </summary>
        public static bool IsSet<T>(this T value, T flag) where T : struct, Enum
        {
            var bits = Convert.ToUInt64(flag);
            return (Convert.ToUInt64(value) & bits) == bits;
        }
    }
}
