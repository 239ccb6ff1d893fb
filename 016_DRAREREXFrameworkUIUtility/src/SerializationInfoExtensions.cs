/*
 * Typed wrappers over SerializationInfo. GetValue and AddValue check their arguments with Guard
 * and pass typeof(T) as the entry type. The TryGetValue overloads swallow any exception from the
 * lookup or the cast and fall back to a supplied value, a lazily built default, or default(T).
 */
using System;
using System.Runtime.Serialization;

using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Utility
{
    public static class SerializationInfoExtensions
    {
        public static T GetValue<T>(this SerializationInfo info, string entryName)
        {
            Guard.ArgumentNotNull(info, "info");
            Guard.ArgumentNotNullOrEmpty(entryName, "entryName");
            return (T) info.GetValue(entryName, typeof (T));
        }

        /// <summary>
        /// The value is taken as object but stored under type T, so the entry reads back as T.
        /// </summary>
        public static void AddValue<T>(this SerializationInfo info, string entryName, object value)
        {
            Guard.ArgumentNotNull(info, "info");
            Guard.ArgumentNotNull(value, "value");
            Guard.ArgumentNotNullOrEmpty(entryName, "entryName");
            info.AddValue(entryName, value, typeof (T));
        }

        public static T TryGetValue<T>(this SerializationInfo info, string name, Func<T> defaultValueProvider)
        {
            try
            {
                return (T) info.GetValue(name, typeof (T));
            }
            catch (Exception)
            {
            }
            // The provider runs only when reading fails, for example when the name is missing.
            return defaultValueProvider();
        }

        public static T TryGetValue<T>(this SerializationInfo info, string name, T defaultValue)
        {
            try
            {
                return (T) info.GetValue(name, typeof (T));
            }
            catch (Exception)
            {
            }
            return defaultValue;
        }

        public static T TryGetValue<T>(this SerializationInfo info, string name)
        {
            // Example: a missing int entry yields 0, and a missing reference-type entry yields
            // null.
            return TryGetValue(info, name, default(T));
        }
    }
}
