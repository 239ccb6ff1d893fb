/*
 * Turns presses, drags and clicks on the next and previous fragment buttons into requests to
 * switch to a neighbouring video fragment. During a drag it slides the frame's left, center and
 * right rectangles under the pointer. Start and Stop attach and detach the button handlers. A
 * mouse-down records the active button and its X in root coordinates, moves update the rectangles,
 * and mouse-up or click decides whether NextFragmentRequest, PreviousFragmentRequest or Canceled
 * is raised. _activeButton and _isButtonDragInProgress are shared gesture state; mouse-up and
 * enable changes clear both, and a click clears the button and any drag flag.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.VideoFrameController.TouchedStrategy
{
    public class PreviewFragmentStrategy
    {
        /// <summary>
        /// Fraction of the frame width the center rectangle must have moved for a drag to complete
        /// without help from velocity; at width 1000 that is 200 pixels.
        /// </summary>
        private const float PREVIEW_PERCENT = 0.2f;
        private readonly IMonitorVideoFrame _frame;
        /// <summary>
        /// Root-space X of the pointer at mouse-down. Drag deltas are this value minus the current
        /// X, so moving the pointer left gives a positive delta.
        /// </summary>
        private int _mouseLocation;
        private readonly IScrollingFragmentsElements _scrollingElements;
        private  ISimpleButton _activeButton;
        /// <summary>
        /// Set once a left-button move passes the direction check; it tells click and mouse-up
        /// handling that the gesture was a drag and not a plain click.
        /// </summary>
        private bool _isButtonDragInProgress;
        /// <summary>
        /// Null when the two-argument constructor is used, in which case a drag shorter than the
        /// threshold always ends as Stop.
        /// </summary>
        private readonly VelocityStrategy _velocityStrategy;

        public PreviewFragmentStrategy(IMonitorVideoFrame frame, IScrollingFragmentsElements scrollingElements)
        {
            _frame = Guard.ArgumentNotNull(frame, "frame");
            _scrollingElements = Guard.ArgumentNotNull(scrollingElements, "scrollingElements");
        }

        public PreviewFragmentStrategy(IMonitorVideoFrame frame, IScrollingFragmentsElements scrollingElements, VelocityStrategy velocityStrategy)
            : this(frame, scrollingElements)
        {
            _velocityStrategy = velocityStrategy;
        }

        public event EventHandler NextFragmentRequest;
        public event EventHandler PreviousFragmentRequest;
        public event EventHandler Canceled;
        public event EventHandler ActiveButtonPressed;

        public void Start()
        {
            // The IsStarted guard keeps the handlers from being attached twice, which would raise
            // every request twice.
            if (IsStarted)
            {
                return;
            }

            IsStarted = true;
            subscribeToTopControl();
        }

        public void Stop()
        {
            if (!IsStarted)
            {
                return;
            }

            unsubscribeFromTopControl();
            IsStarted = false;
        }

        public bool IsStarted { get; private set; }

        public bool CanChangeFragment(MovingDirection direction)
        {
            switch (direction)
            {
                case MovingDirection.Right:
                    // Switching is allowed only when the neighbour exists and has rendered a
                    // frame, judged by LastRenderedFrameTime differing from DateTime.MinValue.
                    // Right means the next fragment and Left the previous one; Stop gives false.
                    return _frame.VideoData != null && _frame.VideoData.NextFragmentVideoData.Value != null && _frame.VideoData.NextFragmentVideoData.Value.LastRenderedFrameTime.Value != DateTime.MinValue;
                case MovingDirection.Left:
                    return _frame.VideoData != null && _frame.VideoData.PreviousFragmentVideoData.Value != null && _frame.VideoData.PreviousFragmentVideoData.Value.LastRenderedFrameTime.Value != DateTime.MinValue;
                default: return false;
            }
        }
        
        private void unsubscribeFromTopControl()
        {
            _scrollingElements.NextFragmentButton.MouseUp -= button_MouseUp;
            _scrollingElements.NextFragmentButton.MouseMove -= button_MouseMove;
            _scrollingElements.NextFragmentButton.MouseDown -= nextButton_MouseDown;
            _scrollingElements.NextFragmentButton.Click -= nextButton_Click;

            _scrollingElements.PreviousFragmentButton.MouseUp -= button_MouseUp;
            _scrollingElements.PreviousFragmentButton.MouseMove -= button_MouseMove;
            _scrollingElements.PreviousFragmentButton.MouseDown -= previousButton_MouseDown;
            _scrollingElements.PreviousFragmentButton.Click -= previousButton_Click;

            _scrollingElements.PreviousFragmentButton.EnabledChanged -= fragmentButton_EnabledChanged;
            _scrollingElements.NextFragmentButton.EnabledChanged -= fragmentButton_EnabledChanged;
        }

        private void subscribeToTopControl()
        {
            _scrollingElements.NextFragmentButton.MouseUp += button_MouseUp;
            _scrollingElements.NextFragmentButton.MouseMove += button_MouseMove;
            _scrollingElements.NextFragmentButton.MouseDown += nextButton_MouseDown;
            _scrollingElements.NextFragmentButton.Click += nextButton_Click;

            _scrollingElements.PreviousFragmentButton.MouseUp += button_MouseUp;
            _scrollingElements.PreviousFragmentButton.MouseMove += button_MouseMove;
            _scrollingElements.PreviousFragmentButton.MouseDown += previousButton_MouseDown;
            _scrollingElements.PreviousFragmentButton.Click += previousButton_Click;

            _scrollingElements.PreviousFragmentButton.EnabledChanged += fragmentButton_EnabledChanged;
            _scrollingElements.NextFragmentButton.EnabledChanged += fragmentButton_EnabledChanged;
        }

        private void fragmentButton_EnabledChanged(object sender, EventArgs e)
        {
            // If the held button becomes disabled, the gesture is reported as Canceled. Any enable
            // change on either button drops the active button and the drag flag.
            if (_activeButton!=null && sender == _activeButton && !_activeButton.IsEnabled)
            {
                onCanceled();
            }

            _activeButton = null;
            _isButtonDragInProgress = false;
            
        }

        private void previousButton_Click(object sender, EventArgs e)
        {
            if (processButtonMouseClick(MovingDirection.Left))
            {
                onPreviousFragmentRequest();
            }
        }

        private void nextButton_Click(object sender, global::System.EventArgs e)
        {
            if (processButtonMouseClick(MovingDirection.Right))
            {
                onNextFragmentRequest();
            }
        }

        private void button_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            // Moves are ignored unless they come from the button that got the mouse-down and point
            // toward a neighbour that can be shown. A zero delta maps to Stop and is rejected too.
            if (_activeButton == null || sender != _activeButton || !canChangeFragment(_mouseLocation - _activeButton.ClientPointToRoot(e.Location).X))
            {
                return;
            }

            _isButtonDragInProgress = true;
            // Example: pressed at X 500 and now at 420 gives delta 80, which means Right, the next
            // fragment, and draws the center rectangle 80 pixels to the left.
            var currentMouseDelta = _mouseLocation - _activeButton.ClientPointToRoot(e.Location).X;

            setRectangles(currentMouseDelta, canChangeFragment(currentMouseDelta));
        }
    

        private void button_MouseUp(object sender, global::System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button != global::System.Windows.Forms.MouseButtons.Left)
            {
                return;
            }

            if (_activeButton != null && sender == _activeButton)
            {
                // An event is sent only when the final offset still points at an available
                // neighbour; either way the gesture state is cleared below.
                var currentMouseDelta = _mouseLocation - _activeButton.ClientPointToRoot(e.Location).X;
                if (canChangeFragment(currentMouseDelta))
                {
                    sendEvent();
                }
            }

            _activeButton = null;
            _isButtonDragInProgress = false;
        }

        private void previousButton_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            processButtonMouseDown(_scrollingElements.PreviousFragmentButton, e);
        }

        private void nextButton_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            processButtonMouseDown(_scrollingElements.NextFragmentButton, e);
        }

        private void processButtonMouseDown(ISimpleButton activeButton, MouseEventArgs e)
        {
            _activeButton = activeButton;
            // Kept in root coordinates so later positions, converted the same way, give a valid
            // drag delta.
            _mouseLocation = _activeButton.ClientPointToRoot(e.Location).X;
            onActiveButtonPressed();
        }

        private bool processButtonMouseClick(MovingDirection direction)
        {
            var retValue = false;
            // A click that ends a drag is reported as Canceled and returns false, so no fragment
            // request follows from it.
            if (_isButtonDragInProgress)
            {
                _isButtonDragInProgress = false;
                onCanceled();
            }
            else
                if (CanChangeFragment(direction))
                {
                    retValue = true;
                    // ActiveButtonPressed is raised both on press and on a click that will switch
                    // fragments.
                    onActiveButtonPressed();
                }

            _activeButton = null;
            return retValue;
        }

        private bool canChangeFragment(int mouseLocationDelta)
        {
            var delta = getDirection(mouseLocationDelta);
            return CanChangeFragment(delta);
        }
        
        private static MovingDirection getDirection(int mouseLocationDelta)
        {
            if (mouseLocationDelta == 0)
            {
                return MovingDirection.Stop;
            }

            // A positive delta, from the pointer moving left, selects Right, the next fragment.
            if (mouseLocationDelta > 0)
            {
                return MovingDirection.Right;
            }

            return MovingDirection.Left;
        }

        private void sendEvent()
        {
            var direction = getFinalFrameSlideDirection();
            switch (direction)
            {
                case MovingDirection.Right:
                    onNextFragmentRequest();
                    break;
                case MovingDirection.Left:
                    onPreviousFragmentRequest();
                    break;
                case MovingDirection.Stop:
                    onCanceled();
                    break;
            }
        }

        private int getFrameMovePoints()
        {
            var rect = _frame.TouchedPresenter.LeftFrameRectangle;
            // Equals the center rectangle's X minus the client X, because the left rectangle ends
            // where the center begins. The value is 0 at rest, positive when the previous fragment
            // slides into view, and negative when the next one does.
            return rect.Right - _frame.ClientRectangle.X;
        }

        private MovingDirection getRealMovingDirection()
        {
            // Zero or less means the center has moved left or not at all, which is treated as
            // revealing the next fragment.
            if (getFrameMovePoints() <= 0)
            {
                return MovingDirection.Right;
            }

            return MovingDirection.Left;
        }

        private  MovingDirection getFinalFrameSlideDirection()
        {
            if (!_isButtonDragInProgress)
            {
                return getMoveDirectionByClickedButton();
            }

            var videoMoveDirection = getRealMovingDirection();
            // Past the threshold the slide always completes. With width 1000 and the center moved
            // 250 px left, |-250| > 200, so the result is Right.
            if (Math.Abs(getFrameMovePoints()) > PREVIEW_PERCENT * _frame.Width)
            {
                   return videoMoveDirection;
            }

            // A shorter drag completes only when a velocity strategy exists and reports that the
            // last moves were not stopped.
            if (_velocityStrategy == null || _velocityStrategy.IsLastMovesStop)
            {
                    return MovingDirection.Stop;
            }
            return videoMoveDirection;
        }

        private MovingDirection getMoveDirectionByClickedButton()
        {
            var retValue = MovingDirection.Stop;
            if (_activeButton != null)
            {
                // Without a drag, the held button decides the direction; no active button gives
                // Stop, which raises Canceled.
                retValue = (_activeButton == _scrollingElements.PreviousFragmentButton) ? MovingDirection.Left : MovingDirection.Right;
            }
            
            return retValue;
        }
        

        private void setRectangles(int delta, bool canChangeFragment)
        {
            // The center is laid out first because the left and right rectangles are derived from
            // it: left ends where center starts and right starts where center ends. The delta is
            // negated so the content follows the pointer.
            _frame.TouchedPresenter.CenterFrameRectangle = getRectangle(getCenterLocationX(-delta,canChangeFragment));
            _frame.TouchedPresenter.LeftFrameRectangle = getRectangle(getPreviousLocationX());
            _frame.TouchedPresenter.RightFrameRectangle = getRectangle(getNextLocationX());
            
            _frame.InvalidateLayout();
        }


        /// <summary>
        /// Черная рамка горизонтального перемещения, если запрещено переключать фрагменты
        /// </summary>
        private int correctCenterFrameRectangle(int x)
        {
            // Limits the center to within 5% of the client width on either side. At X 0 and width
            // 800 the range is -40..40, so a 300 px drag stops at ±40.
            if (x < _frame.ClientRectangle.X - 0.05 * _frame.ClientRectangle.Width)
            {
                x = (int)(_frame.ClientRectangle.X - 0.05 * _frame.ClientRectangle.Width);
            }
            else if (x > _frame.ClientRectangle.X + 0.05 * _frame.ClientRectangle.Width)
            {
                x = (int)(_frame.ClientRectangle.X + 0.05 * _frame.ClientRectangle.Width);
            }

            return x;
        }

        private int getNextLocationX()
        {
            return _frame.TouchedPresenter.CenterFrameRectangle.Right;
        }

        private int getPreviousLocationX()
        {
            var xPoint = _frame.TouchedPresenter.CenterFrameRectangle.X;
            return xPoint - _frame.ClientRectangle.Width;
        }

        private int getCenterLocationX(int delta, bool canChangeFragment)
        {
            var location = _frame.ClientRectangle.X + delta;
            if (!canChangeFragment)
            {
                return correctCenterFrameRectangle(location);
            }

            // When switching is allowed, the center may slide one full width to the left, down to
            // -Width, or as far right as the client's right edge.
            if (location < -_frame.ClientRectangle.Width)
            {
                location = -_frame.ClientRectangle.Width;
            }

            if (location > _frame.ClientRectangle.Right)
            {
                location = _frame.ClientRectangle.Right;
            }

            return location;
        }

        private Rectangle getRectangle(int x)
        {
            // All three rectangles share the client rectangle's Y, width and height; only X
            // differs.
            return new Rectangle(x, _frame.ClientRectangle.Y, _frame.ClientRectangle.Width, _frame.ClientRectangle.Height);
        }

        private void onPreviousFragmentRequest()
        {
            // Copying the delegate before the null check keeps a handler removed on another thread
            // from causing a null call.
            var requestEvent = PreviousFragmentRequest;
            if (requestEvent != null)
            {
                requestEvent(this, EventArgs.Empty);
            }
        }

        private void onCanceled()
        {
            var canceledEvent = Canceled;
            if (canceledEvent != null)
            {
                canceledEvent(this, EventArgs.Empty);
            }
        }

        private void onNextFragmentRequest()
        {
            var requestEvent = NextFragmentRequest;
            if (requestEvent != null)
            {
                requestEvent(this, EventArgs.Empty);
            }
        }

        private void onActiveButtonPressed()
        {
            var requestEvent = ActiveButtonPressed;
            if (requestEvent!=null)
            {
                requestEvent(this,EventArgs.Empty);
            }
        }
    }
}
