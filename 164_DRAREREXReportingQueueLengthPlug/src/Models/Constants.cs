/*
 * Declares two string constants for a protocol action and a source type; the class is marked
 * obsolete.
 */
using System;

namespace DRAREREX.Reporting.QueueLengthPlugin.Models
{
    [Obsolete]
    public static class Constants
    {
        public const string SourceProtocolAction = "OCCUPANCY";
        public const string SourceProtocolSourceType = "OCCUPANCY_COUNTER";
    }
}
