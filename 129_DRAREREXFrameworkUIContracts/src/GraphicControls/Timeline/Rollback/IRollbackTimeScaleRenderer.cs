namespace DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Rollback
{
    /// <summary>
    /// Represents a rollback time line renderer interface.
    /// </summary>
    public interface IRollbackTimeScaleRenderer : IGraphicControlRenderer
    {
        /// <summary>
        /// Draws the specified time line.
        /// </summary>
        /// <param name="scale">The time line.</param>
        void Draw(IRollbackTimeScale scale);
    }
}
