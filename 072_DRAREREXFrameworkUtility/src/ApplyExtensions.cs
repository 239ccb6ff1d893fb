using System;

namespace DRAREREX.Framework.Utility
{
    public static class ApplyExtensions
    {
        /// <summary>
        /// Runs the action on the value, unless the value is null (e.g. an editor's context without an instance).
        /// </summary>
        public static void Apply<T>(this T value, Action<T> action) where T : class
        {
            if (value != null)
            {
                action(value);
            }
        }
    }
}
