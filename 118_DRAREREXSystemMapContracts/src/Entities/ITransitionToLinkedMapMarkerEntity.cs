namespace DRAREREX.System.Map.Contracts.Entities
{
    /// <summary>
    /// Sprite for interactive navigation throw map levels
    /// </summary>
    public interface ITransitionToLinkedMapMarkerEntity : IMarkerEntity
    {
        /// <summary>
        /// Rebuilds the marker after its linked map or style changes.
        /// </summary>
        void UpdateMarker();
    }

}
