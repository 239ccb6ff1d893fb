// Stand-in for helpers of the GMap.NET map library (not served by any registry): the library singleton (with its tile
// cache, empty here) and the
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

        /// <summary>
        /// Stops the tile caching; there is no cache here.
        /// </summary>
        public void CancelTileCaching()
        {
        }

        /// <summary>
        /// Set once no map control is left.
        /// </summary>
        public bool NoMapInstances { get; set; }

        /// <summary>
        /// Signalled to let the cache writer end; nothing waits on it here.
        /// </summary>
        public readonly global::System.Threading.AutoResetEvent WaitForCache = new global::System.Threading.AutoResetEvent(false);

        /// <summary>
        /// The tiles kept in memory; tiles are read from a local folder here, so it holds none.
        /// </summary>
        public readonly CacheProviders.MemoryCache MemoryCache = new CacheProviders.MemoryCache();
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

namespace GMap.NET.CacheProviders
{
    /// <summary>
    /// The library's memory cache of tiles; empty here.
    /// </summary>
    public class MemoryCache
    {
        public void Clear()
        {
        }
    }
}
