/*
 * Slides a video frame's three tiled rectangles left or right, one step per PrepareSceneExecuted
 * of the frame, until a corrector reports that the target is reached. StartMoving sets the
 * direction, the corrector and a starting speed from the velocity tracker; each step moves the
 * centre rectangle by MOVING_STEP times the speed, multiplies the speed by the tracker's
 * acceleration and realigns the side rectangles. The stop is delayed by one scene: the check that
 * detects it only sets a flag, and the next scene moves once more before stopping and raising
 * MovingStopped. The velocity tracker runs from construction until Dispose.
 */
using System;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.VideoFrameController.TouchedStrategy
{
    public class MovingFramesStrategy : IDisposable
    {
        /// <summary>
        /// Base shift in pixels per scene, scaled by _animationSpeed.
        /// </summary>
        private const int MOVING_STEP = 5;

        #region public methods & properties

        public VelocityStrategy VelocityStrategy { get { return _velocityStrategy; } }

        #endregion public methods & properties

        private MovingDirection _direction;


        private float _animationSpeed = 1f;

        private readonly ITouchedPresenter _framePresenter;

        private IMovingStrategyCorrector _corrector;
        private VelocityStrategy _velocityStrategy;
        private readonly IMonitorVideoFrame _frame;

        /// <summary>
        /// Set when the corrector reports the stop; the actual stop happens on the following scene.
        /// </summary>
        private bool _isDelayedStopRequired;

        #region let's rock

        public MovingFramesStrategy(IMonitorVideoFrame frame, IScrollingFragmentsElements scrollingElements)
        {
            _frame = Guard.ArgumentNotNull(frame, "frame");
            _framePresenter = frame.TouchedPresenter;
            _velocityStrategy = new VelocityStrategy(scrollingElements);

            // Started here and stopped only in Dispose.
            _velocityStrategy.Start();

            _frame.PrepareSceneExecuted += new EventHandler(frame_PrepareSceneExecuted);
        }

        public event EventHandler MovingStopped;

        public void Dispose()
        {
            _velocityStrategy.Stop();

            // A new delegate over the same method equals the one added, so this detaches the
            // handler.
            _frame.PrepareSceneExecuted -= new EventHandler(frame_PrepareSceneExecuted);
        }

        #endregion let's rock

        #region public methods & properties

        /// <summary>
        /// The corrector stored here is consulted on every moving scene, so it must not be null.
        /// </summary>
        public void StartMoving(MovingDirection direction, IMovingStrategyCorrector corrector)
        {
            setAnimationSpeed();

            _direction = direction;
            _corrector = corrector;
        }

        public bool IsWorking
        {
            get
            {
                return _direction != MovingDirection.Stop;
            }
        }

        #endregion public methods

        #region private methods

        private void frame_PrepareSceneExecuted(object sender, EventArgs e)
        {
            // Stop, or any other direction, does nothing on this scene.
            switch (_direction)
            {
                case MovingDirection.ToLeft:
                    moveToLeft();
                    stopMovingIfNeeded();
                    break;
                case MovingDirection.ToRight:
                    moveToRight();
                    stopMovingIfNeeded();
                    break;
            }
        }

        private void stopMovingIfNeeded()
        {
            // The scene after detection: stop for real and clear the flag for the next run.
            if (_isDelayedStopRequired)
            {
                stopMoving();
                _isDelayedStopRequired = false;
            }
            else
            {
                _isDelayedStopRequired = _corrector.CheckMovingStop(_direction, _frame);
            }
        }

        private void stopMoving()
        {
            _direction = MovingDirection.Stop;
            onMovingStopped();

            // The speed is reset after the event is raised; StartMoving sets it again from the
            // velocity.
            _animationSpeed = 1f;
        }

        private void moveToLeft()
        {
            // Example: X 100, speed 3: 100 - 15 = 85; with acceleration 1.1 the next step is 16.5
            // pixels, and the new X is rounded by Math.Round, midpoints to even.
            _framePresenter.CenterFrameRectangle = correctCenterRectangle(
                    MovingFragmentStrategyHelper.GetControlClientRectangleWithNewXCoordinate(
                        _frame, (int)Math.Round(_framePresenter.CenterFrameRectangle.X - MOVING_STEP * _animationSpeed)));

            increaseAnimationSpeed();

            setSideRectangles();

            _frame.InvalidateLayout();
        }

        private void setAnimationSpeed()
        {
            // Rounded to a whole number; a velocity that rounds to 0 keeps the default speed of 1,
            // since acceleration only multiplies it.
            float speed = (float)Math.Round(_velocityStrategy.Velocity);
            _animationSpeed = speed != 0f ? speed : 1f;
        }

        private void increaseAnimationSpeed()
        {
            _animationSpeed *= _velocityStrategy.Acceleration;
        }

        private void moveToRight()
        {
            _framePresenter.CenterFrameRectangle = correctCenterRectangle(
                    MovingFragmentStrategyHelper.GetControlClientRectangleWithNewXCoordinate(
                        _frame, (int)Math.Round(_framePresenter.CenterFrameRectangle.X + MOVING_STEP * _animationSpeed)));

            increaseAnimationSpeed();

            setSideRectangles();

            _frame.InvalidateLayout();
        }

        /// <summary>
        /// If the proposed rectangle passes the stop, the corrector's final position replaces it,
        /// so the step lands there instead.
        /// </summary>
        private Rectangle correctCenterRectangle(Rectangle rectangle)
        {
            if (_corrector.CheckMovingStop(_direction, _frame, rectangle))
                rectangle = _corrector.CorrectFinalPosition(_direction, _frame);
            return rectangle;
        }

        private void setSideRectangles()
        {
            // The side frames tile the centre: the left one ends where the centre starts, the
            // right one starts at the centre's right edge. Example: client width 400, centre X
            // -100 and centre width 400: left at -500, right at 300.
            _framePresenter.LeftFrameRectangle =
                    MovingFragmentStrategyHelper.GetControlClientRectangleWithNewXCoordinate(
                        _frame, _framePresenter.CenterFrameRectangle.X - _frame.ClientRectangle.Width);

            _framePresenter.RightFrameRectangle =
                    MovingFragmentStrategyHelper.GetControlClientRectangleWithNewXCoordinate(
                        _frame, _framePresenter.CenterFrameRectangle.Right);
        }

        private void onMovingStopped()
        {
            if (MovingStopped != null)
            {
                MovingStopped(this, EventArgs.Empty);
            }
        }

        #endregion private methods
    }
}
