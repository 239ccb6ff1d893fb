namespace DRAREREX.Reporting.FacePlugin
{
    /// <summary>
    /// Параметры получения истории запросов
    /// </summary>
    public enum GetRequestOptions
    {
        /// <summary>
        /// Use the cached request history as is.
        /// </summary>
        Nothing,

        /// <summary>
        /// Drop the cached history before reading.
        /// </summary>
        Clear,

        /// <summary>
        /// Reload the history from the servers.
        /// </summary>
        Refresh
    }
}
