namespace DRAREREX.BusinessLayer.Contracts.Connection
{
    /// <summary>
    /// State of a gRPC channel or of the connection made of them.
    /// </summary>
    public enum GrpcChannelState
    {
        Idle,
        Connected,
        Disconnected,
        Ready,
        Failure,
        Closed,
        Shutdown
    }
}
