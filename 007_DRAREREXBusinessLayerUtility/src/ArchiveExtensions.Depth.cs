using System;

namespace DRAREREX.BusinessLayer.Utility
{
    public static partial class ArchiveExtensions
    {
        /// <summary>
        /// The depth of a camera's record in an archive, in seconds (the recorded size over the record rate in bytes
        /// per second; 0 when the rate is not known), and its text form in days, months or years.
        /// </summary>
        public static string GetDepthTextPresentation(long recBytesRate, long recSizeBytes, out long archiveDepth)
        {
            archiveDepth = recBytesRate > 0 ? recSizeBytes / recBytesRate : 0;
            return TimeSpan.FromSeconds(archiveDepth).FormatAsDaysOrMinutesWithPostfix();
        }
    }
}
