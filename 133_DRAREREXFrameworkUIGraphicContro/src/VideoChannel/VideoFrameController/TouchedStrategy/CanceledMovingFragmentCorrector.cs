using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.VideoFrameController.TouchedStrategy
{
  /// <summary>
  /// Correct the situation, when user over scrolled video 
  /// and after this decided to cancel action and go 
  /// back over init position. 
  /// In this situation frame must return at media progenitor start position.
  /// </summary>
  public class CanceledMovingFragmentCorrector : IMovingStrategyCorrector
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
      // The stop is reached when the center rectangle's X crosses the frame's X, that is, once the
      // frame has come back past its start. Every direction other than Left, including none, uses
      // the Right test.
      if (direction == MovingDirection.Left && centerRectangle.X <= videoFrame.ClientRectangle.X ||
          direction != MovingDirection.Left && centerRectangle.X >= videoFrame.ClientRectangle.X)
      {
        return true;
      }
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
      // The frame always snaps to the center rectangle's X, whatever the direction.
      return MovingFragmentStrategyHelper.GetControlClientRectangleWithNewXCoordinate(videoFrame, ((ITouchedVideoFrame)videoFrame).TouchedPresenter.CenterFrameRectangle.X);
    }
  }
}
