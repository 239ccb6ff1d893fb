// Stand-in for helpers of the GMap.NET map library (not served by any registry): the library singleton and the
// enum lookup by a value's description.
using System;
using System.ComponentModel;
using System.Reflection;

namespace GMap.NET
{
    public sealed class GMaps
    {
        public static readonly GMaps Instance = new GMaps();

        /// <summary>
        /// Wakes the tile cache; there is none here, tiles being read from a local folder.
        /// </summary>
        public void SQLitePing()
        {
        }
    }

    public static class Stuff
    {
        /// <summary>
        /// The enum value whose Description is the text, case ignored.
        /// </summary>
        public static bool TryParseStringToEnum<T>(string text, out T result) where T : struct
        {
            foreach (var field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                if (string.Equals(field.GetCustomAttribute<DescriptionAttribute>()?.Description, text, StringComparison.OrdinalIgnoreCase))
                {
                    result = (T)field.GetValue(null);
                    return true;
                }
            }
            result = default;
            return false;
        }
    }
}
