using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.LayoutManager;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.VideoFrameController.TouchedStrategy
{
  /// <summary>
  /// Corrector which represent moving from one fragment to second one.
  /// </summary>
  public class MovingToOtherFragmentCorrector : IMovingStrategyCorrector
  {
    /// <summary>
    /// Checks if we need to stop movings.
    /// Stop moving when going out of limits of resident rect or after passing init position.
    /// </summary>
    /// <param name="direction">Direction of moving.</param>
    /// <param name="videoFrame">Video frame.</param>
    /// <param name="centerRectangle">Center rectangle in client coordinates.</param>
    /// <returns>If we need to stop movings.</returns>
    public bool CheckMovingStop(MovingDirection direction, IMonitorVideoFrame videoFrame, Rectangle centerRectangle)
    {
      // Left ends once the center rectangle's right edge reaches the frame's left edge; Right ends
      // once its left edge reaches the frame's right edge. In both cases the center rectangle has
      // moved fully past the frame edge.
      if (direction == MovingDirection.Left && centerRectangle.Right <= ((ILayoutableControl)videoFrame).ClientRectangle.X ||
          direction == MovingDirection.Right && centerRectangle.X >= ((ILayoutableControl)videoFrame).ClientRectangle.Right)
      {
        return true;
      }

      // Any other direction never stops here.
      return false;
    }

    /// <summary>
    /// Checks if we need to stop movings.
    /// Stop moving when going out of limits of resident rect or after passing init position.
    /// </summary>
    /// <param name="direction">Direction of moving.</param>
    /// <param name="videoFrame">Video frame.</param>
    /// <returns>If we need to stop movings.</returns>
    public bool CheckMovingStop(MovingDirection direction, IMonitorVideoFrame videoFrame)
    {
      return CheckMovingStop(direction, videoFrame, ((ITouchedVideoFrame)videoFrame).TouchedPresenter.CenterFrameRectangle);
    }

    /// <summary>
    /// Corrects moving behavior when video frame pass 
    /// start position like scrolled to end of the video 
    /// and going over.
    /// </summary>
    /// <param name="direction">Direction of moving.</param>
    /// <param name="videoFrame">Video frame.</param>
    /// <returns>correct new client rectangle</returns>
    public Rectangle CorrectFinalPosition(MovingDirection direction, IMonitorVideoFrame videoFrame)
    {
      // Left places the frame one full width further left; for X 0 and width 640 the new X is
      // -640.
      if (direction == MovingDirection.Left)
        return MovingFragmentStrategyHelper.GetControlClientRectangleWithNewXCoordinate(videoFrame, videoFrame.ClientRectangle.X - videoFrame.ClientRectangle.Width);
      
      // Right places the frame so its left edge is at the old right edge, one width to the right.
      if (direction == MovingDirection.Right)
        return MovingFragmentStrategyHelper.GetControlClientRectangleWithNewXCoordinate(videoFrame, videoFrame.ClientRectangle.Right);
      
      // With any other direction the center rectangle is returned unchanged, not passed through
      // the helper.
      return ((ITouchedVideoFrame)videoFrame).TouchedPresenter.CenterFrameRectangle;
    }
  }
}
