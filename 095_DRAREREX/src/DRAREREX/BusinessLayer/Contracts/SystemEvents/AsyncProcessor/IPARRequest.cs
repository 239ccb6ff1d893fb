namespace DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor
{
    /// <summary>
    /// Request for the person-attribute detector events of one track, camera and time range.
    /// </summary>
    public interface IPARRequest : ITrackRequest
    {
        /// <summary>
        /// The person-attribute search criteria.
        /// </summary>
        PARQueryParams Query { get; }
    }
}
