/*
 * Holds four yes/no choices about which optional diagnostic data a log-collection run may gather.
 * StateFactory reads them when it builds the operation list: two flags decide whether an operation
 * is added at all, and two are passed into operations.
 */
namespace DRAREREX.LanriNix.Support.Factory
{
    public class CollectionLogsStateSettings
    {
        public CollectionLogsStateSettings(
            bool allowObvetixProcessDumpCollection,
            bool allowObvetixSystemEventLogCollection,
            bool allowSecurityLogCollection,
            bool allowSelfAnalyzeDataCollection)
        {
            AllowObvetixProcessDumpCollection = allowObvetixProcessDumpCollection;
            AllowObvetixSystemEventLogCollection = allowObvetixSystemEventLogCollection;
            AllowSecurityLogCollection = allowSecurityLogCollection;
            AllowSelfAnalyzeDataCollection = allowSelfAnalyzeDataCollection;
        }
        /// <summary>
        /// All four properties have public setters, so a flag can still change after construction,
        /// up until CreateCollectingLogsState reads it.
        /// </summary>
        public bool AllowObvetixProcessDumpCollection { get; set; }

        public bool AllowObvetixSystemEventLogCollection { get; set; }

        public bool AllowSecurityLogCollection { get; set; }

        public bool AllowSelfAnalyzeDataCollection { get; set; }
    }
}
