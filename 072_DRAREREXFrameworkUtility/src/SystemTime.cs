using System;

namespace DRAREREX.Framework.Utility
{
    /// <summary>
    /// The current local time, as the archive panel, timeline and track-data code read it.
    /// </summary>
    public static class SystemTime
    {
        public static DateTime Now => DateTime.Now;
    }
}
