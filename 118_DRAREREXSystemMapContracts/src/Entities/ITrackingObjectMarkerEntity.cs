namespace DRAREREX.System.Map.Contracts.Entities
{
    /// <summary>
    /// Sprite for objects with a fixed cemergy process
    /// </summary>
    public interface ITrackingObjectMarkerEntity : IMarkerEntity
    {
        /// <summary>
        /// Identifies the tracked object this marker follows.
        /// </summary>
        string ObjectId { get; }
    }
}
