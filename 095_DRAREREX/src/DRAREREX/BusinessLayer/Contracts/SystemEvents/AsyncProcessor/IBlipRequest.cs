namespace DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor
{
    /// <summary>
    /// Request for objects similar to a text prompt on one camera over one time range.
    /// </summary>
    public interface IBlipRequest : ITrackRequest
    {
        /// <summary>
        /// The prompt and the least similarity, in percent, of the objects sought.
        /// </summary>
        BlipQueryParams Query { get; }
    }
}
