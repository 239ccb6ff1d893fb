/*
 * Static helpers over the process-wide default MemoryCache: add with absolute expiry, typed get,
 * and remove by key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Caching;


namespace DRAREREX.Reporting.Plugin.Cache
{
    public static class Cache
    {

        public static void addCashe(string key, object data, int minutes = 60)
        {
            MemoryCache memoryCache = MemoryCache.Default;
            // The entry expires at now plus the given minutes, 60 by default. Add leaves an
            // existing entry under the same key unchanged.
            memoryCache.Add(key, data, DateTime.Now.AddMinutes(minutes));
        }

        public static T getCashe<T>(string key)
        {
            MemoryCache memoryCache = MemoryCache.Default;
            object data = memoryCache.Get(key);
            // A missing or expired key gives default(T). A stored value of another type makes the
            // cast throw.
            if (data == null)
                return default(T);
            return (T)data;
        }

        public static void deleteCashe(string id)
        {
            MemoryCache memoryCache = MemoryCache.Default;
            if (memoryCache.Contains(id))
                memoryCache.Remove(id);
        }


    }
}
