namespace DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor
{
    /// <summary>
    /// Request for the tampering detector events of one track, camera and time range.
    /// </summary>
    public interface ITamperingRequest : ITrackRequest
    {
        /// <summary>
        /// The tampering search criteria.
        /// </summary>
        TamperingQueryParams Query { get; }
    }
}
