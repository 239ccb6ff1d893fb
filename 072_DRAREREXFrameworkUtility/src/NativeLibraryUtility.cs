using System;
using System.IO;
using System.Linq;

namespace DRAREREX.Framework.Utility
{
    /// <summary>
    /// Where the process looks for the native libraries it loads.
    /// </summary>
    public static class NativeLibraryUtility
    {
        /// <summary>
        /// Adds the folder under the application's folder to the process's library search path (its PATH).
        /// </summary>
        public static void ExtendLibrarySearchPath(string folder)
        {
            var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, folder);
            var current = Environment.GetEnvironmentVariable("PATH") ?? string.Empty;
            if (!current.Split(Path.PathSeparator).Contains(path))
                Environment.SetEnvironmentVariable("PATH", path + Path.PathSeparator + current);
        }
    }
}
