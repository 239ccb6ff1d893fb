namespace DRAREREX.Reporting.FacePlugin.Contract
{
    /// <summary>
    /// How far the faces of one request view (server, sort, filter) are cached: all of them (Completed) or the
    /// first FaceCount.
    /// </summary>
    public class RequestCacheStatus
    {
        public bool Completed { get; set; }
        public int FaceCount { get; set; }
    }

    /// <summary>
    /// How far one server's request history for a sort and filter is cached.
    /// </summary>
    public class HistoryCacheStatus
    {
        public bool Completed { get; set; }
        public int RequestCount { get; set; }
    }
}
