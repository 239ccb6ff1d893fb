namespace DRAREREX.BusinessLayer.Contracts.Connection
{
    /// <summary>
    /// What a gRPC channel of the connection pool is kept for.
    /// </summary>
    public enum GrpcChannelType
    {
        /// <summary>
        /// Any request; the pool holds several of these.
        /// </summary>
        Any,
        General,
        System,
        PingCommon,
        Event,
        Server,
        Archive,
        Export
    }
}
