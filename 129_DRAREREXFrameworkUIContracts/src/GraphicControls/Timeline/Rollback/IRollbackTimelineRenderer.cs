namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Rollback
{
    /// <summary>
    /// Represents a rollback time line renderer interface.
    /// </summary>
    public interface IRollbackTimelineRenderer : IBaseTimelineRenderer
    {
        /// <summary>
        /// Draws the specified rollback timeline.
        /// </summary>
        /// <param name="timeline">The rollback timeline.</param>
        void Draw(IRollbackTimeline timeline);

        /// <summary>
        /// Draws the rollback timeline background.
        /// </summary>
        /// <param name="timeline">The rollback timeline.</param>
        void DrawBackground(IRollbackTimeline timeline);
    }
}
