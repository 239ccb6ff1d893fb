namespace DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel
{
    using GraphicControls.VideoFrame;

    using System.Drawing;

    /// <summary>
    /// Represents strategy handling interface in context of moving.
    /// </summary>
    public interface IMovingStrategyCorrector
    {
        /// <summary>
        /// Checks stop request by passed movind direction and frame.
        /// </summary>
        /// <param name="direction">The direction.</param>
        /// <param name="videoFrame">The video frame.</param>
        /// <returns>True if stop request , else false.</returns>
        bool CheckMovingStop(MovingDirection direction, IMonitorVideoFrame videoFrame);

        /// <summary>
        /// Checks stop request by passed movind direction, frame and center rectangle.
        /// </summary>
        /// <param name="direction">The direction.</param>
        /// <param name="videoFrame">The video frame.</param>
        /// <param name="centerRectangle">The center rectangle.</param>
        /// <returns>True if stop request, else false.</returns>
        bool CheckMovingStop(MovingDirection direction, IMonitorVideoFrame videoFrame, Rectangle centerRectangle);

        /// <summary>
        /// Corrects the final movind position by passed movind direction and frame.
        /// </summary>
        /// <param name="direction">The direction.</param>
        /// <param name="videoFrame">The video frame.</param>
        /// <returns>Rectangle.</returns>
        Rectangle CorrectFinalPosition(MovingDirection direction, IMonitorVideoFrame videoFrame);
    }
}
