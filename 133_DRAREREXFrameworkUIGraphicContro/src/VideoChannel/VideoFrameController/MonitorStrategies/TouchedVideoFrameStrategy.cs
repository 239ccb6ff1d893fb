/*
 * Drives touch-swipe navigation between neighbouring video fragments. Start creates a moving
 * strategy and a preview strategy, subscribes to frame events and to the previous and next
 * fragment data, and shows the top control's previous and next buttons. When the preview strategy
 * asks for a fragment change, the frame is animated in that direction. When the animation stops,
 * NextFragmentRequested or PreviousFragmentRequested is raised, and the presenter's rectangles are
 * reset once new content arrives. Button enabled state follows neighbour availability, connection
 * state and whether an animation is running. Stop reverses Start and does nothing when not
 * started.
 */
using System;
using System.Drawing;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel.VideoFrameController.TouchedStrategy;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.VideoFrameController.MonitorStrategies
{
    public class TouchedVideoFrameStrategy : ITouchedVideoFrameStrategy
    {
        #region Private fields

        /// <summary>
        /// Gates the VideoData subscribe and unsubscribe methods, which return early while this is
        /// false.
        /// </summary>
        private bool _isStarted;
        private PreviewFragmentStrategy _previewStrategy;
        private MovingFramesStrategy _movingStrategy;
        /// <summary>
        /// Set when a fragment change animation starts and read in movingStrategy_MovingStopped to
        /// choose which event to raise. None there means only snapping back to the initial
        /// position.
        /// </summary>
        private MovingDirection _direction;
        private readonly IScrollingFragmentsElements _topControl;
        /// <summary>
        /// Set just before a fragment request is raised and cleared by setInitialPosition. While it
        /// is true, the next ContentUpdated resets the shifted frames, so they stay in place until
        /// the new fragment's content arrives.
        /// </summary>
        private bool _waitContentAfterChangingFragment;
        private readonly IVideoChannelView _view;
        private readonly IMonitorVideoFrame _frame;
        private readonly ITouchedPresenter _touchedPresenter;

        #endregion
        
        #region Constructors

        public TouchedVideoFrameStrategy(IVideoChannelView view)
        {
            // The top control, frame and presenter references are read from the view once here and
            // used for the lifetime of this object.
            _view = view;
            _topControl = view.Elements.View;
            _frame = view.VideoFrame;
            _touchedPresenter = _frame.TouchedPresenter;
        }

        #endregion
        
        #region ITouchedVideoFrame Members

        public event EventHandler NextFragmentRequested;
        public event EventHandler PreviousFragmentRequested;

        public void Start()
        {
            // The flag must be set first, because subscribeToFrameVideoData returns early without
            // it. Strategies are created before subscribing, because the button update it ends
            // with reads _previewStrategy.
            _isStarted = true;
            createStrategies();
            subscribeToFrame();
            subscribeToFrameVideoData();
            SetTopControlButtonVisibility(true);
        }

        public void Stop()
        {
            // Returns early when not started, so Stop can be called repeatedly or before Start.
            if (!_isStarted)
            {
                return;
            }
            disposeStrategies();
            SetTopControlButtonVisibility(false);
            unsibscribeFromFrame();
            // Runs before the flag is cleared, because it returns early once _isStarted is false.
            // It also resets the presenter rectangles.
            unsubscribeFromFrameVideoData();
            _isStarted = false;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// ValueChanging handlers detach from an outgoing neighbour's LastRenderedFrameTime before
        /// the value is replaced, and ValueChanged handlers attach to the incoming one. The
        /// neighbour's LastRenderedFrameTime changes then refresh the buttons.
        /// </summary>
        private void subscribeToFrameVideoData()
        {
            if (!_isStarted)
            {
                return;
            }
            if (_frame.VideoData != null)
            {
                _frame.VideoData.PreviousFragmentVideoData.ValueChanging += previousFragmentVideoData_ValueChanging;
                // A neighbour that appears later is attached to its frame time then; the
                // ValueChanged handler attaches only once the value is non-null.
                _frame.VideoData.PreviousFragmentVideoData.ValueChanged += previousFragmentVideoData_ValueChanged;
                // Attaches to a neighbour that already exists at subscription time, since no
                // ValueChanged event will come for it.
                if (_frame.VideoData.PreviousFragmentVideoData.Value != null)
                {
                    _frame.VideoData.PreviousFragmentVideoData.Value.LastRenderedFrameTime.ValueChanged += frame_PreviousNextFragmentChanged;
                }

                _frame.VideoData.NextFragmentVideoData.ValueChanging += nextFragmentVideoData_ValueChanging;
                _frame.VideoData.NextFragmentVideoData.ValueChanged += nextFragmentVideoData_ValueChanged;
                if (_frame.VideoData.NextFragmentVideoData.Value != null)
                {
                    _frame.VideoData.NextFragmentVideoData.Value.LastRenderedFrameTime.ValueChanged += frame_PreviousNextFragmentChanged;
                }
            }
            // Runs even when VideoData is null, so the buttons still reflect connection state and
            // the preview strategy.
            updateTopControlButtonsEnabled();
        }

        private void unsubscribeFromFrameVideoData()
        {
            if (!_isStarted)
            {
                return;
            }
            if (_frame.VideoData != null)
            {
                _frame.VideoData.PreviousFragmentVideoData.ValueChanging -= previousFragmentVideoData_ValueChanging;
                _frame.VideoData.PreviousFragmentVideoData.ValueChanged -= previousFragmentVideoData_ValueChanged;
                _frame.VideoData.NextFragmentVideoData.ValueChanging -= nextFragmentVideoData_ValueChanging;
                _frame.VideoData.NextFragmentVideoData.ValueChanged -= nextFragmentVideoData_ValueChanged;
                if (_frame.VideoData.PreviousFragmentVideoData.Value != null)
                {
                    _frame.VideoData.PreviousFragmentVideoData.Value.LastRenderedFrameTime.ValueChanged -= frame_PreviousNextFragmentChanged;
                }
                if (_frame.VideoData.NextFragmentVideoData.Value != null)
                {
                    _frame.VideoData.NextFragmentVideoData.Value.LastRenderedFrameTime.ValueChanged -= frame_PreviousNextFragmentChanged;
                }
            }
            // Puts the centre frame back over the client area, so the next VideoData starts
            // unshifted.
            setInitialPosition();
        }

        /// <summary>
        /// Runs while the old neighbour is still the value, so its LastRenderedFrameTime stops
        /// driving button updates after it is replaced.
        /// </summary>
        void previousFragmentVideoData_ValueChanging(object sender, EventArgs e)
        {
            if (_frame.VideoData.PreviousFragmentVideoData.Value != null)
            {
                _frame.VideoData.PreviousFragmentVideoData.Value.LastRenderedFrameTime.ValueChanged -= frame_PreviousNextFragmentChanged;
            }
        }

        void nextFragmentVideoData_ValueChanging(object sender, EventArgs e)
        {
            if (_frame.VideoData.NextFragmentVideoData.Value != null)
            {
                _frame.VideoData.NextFragmentVideoData.Value.LastRenderedFrameTime.ValueChanged -= frame_PreviousNextFragmentChanged;
            }
        }

        /// <summary>
        /// Shows or hides both fragment buttons together; Start passes true and Stop passes false.
        /// </summary>
        public void SetTopControlButtonVisibility(bool isVisible)
        {
            _topControl.PreviousFragmentButton.IsVisible = isVisible;
            _topControl.NextFragmentButton.IsVisible = isVisible;
        }

        /// <summary>
        /// A broken connection or an unlinked video source disables both buttons whatever the
        /// caller passes. Otherwise the caller's flag decides, and the fragment request handlers
        /// pass true for the length of an animation.
        /// </summary>
        private void updateTopControlButtonsEnabled(bool forceDisabled = false)
        {
            if (_frame.IsConnectionBroken || !_frame.IsVideoSourceLinked)
            {
                forceDisabled = true;
            }
            updatePreviousButtonEnabled(forceDisabled);
            updateNextButtonEnabled(forceDisabled);
        }

        private void updatePreviousButtonEnabled(bool forceDisabled = false)
        {
            // Previous corresponds to MovingDirection.Right, matching
            // previewStrategy_PreviousFragmentRequest and the Right case in
            // movingStrategy_MovingStopped.
            _topControl.PreviousFragmentButton.IsEnabled = !forceDisabled && _previewStrategy.CanChangeFragment(MovingDirection.Right);
        }

        private void updateNextButtonEnabled(bool forceDisabled = false)
        {
            // Next corresponds to MovingDirection.Left, matching
            // previewStrategy_NextFragmentRequest.
            _topControl.NextFragmentButton.IsEnabled = !forceDisabled && _previewStrategy.CanChangeFragment(MovingDirection.Left);
        }

        private void subscribeToFrame()
        {
            _frame.ClientSizeChanged += videoFrame_ClientSizeChanged;
            _frame.ContentUpdated += frame_ContentUpdated;
            _frame.VideoDataChanging += frame_VideoDataChanging;
            _frame.VideoDataChanged += frame_VideoDataChanged;
        }

        private void unsibscribeFromFrame()
        {
            _frame.ClientSizeChanged -= videoFrame_ClientSizeChanged;
            _frame.ContentUpdated -= frame_ContentUpdated;
            _frame.VideoDataChanging -= frame_VideoDataChanging;
            _frame.VideoDataChanged -= frame_VideoDataChanged;
        }

        /// <summary>
        /// Detaches from the current VideoData before the frame swaps it, pairing with
        /// frame_VideoDataChanged, which attaches to the new one.
        /// </summary>
        private void frame_VideoDataChanging(object sender, EventArgs e)
        {
            unsubscribeFromFrameVideoData();
        }

        private void frame_VideoDataChanged(object sender, EventArgs e)
        {
            subscribeToFrameVideoData();
        }

        /// <summary>
        /// When the new neighbour is null nothing happens here; the buttons change only on the next
        /// update triggered elsewhere.
        /// </summary>
        private void previousFragmentVideoData_ValueChanged(object sender, EventArgs e)
        {
            if (_frame.VideoData.PreviousFragmentVideoData.Value != null)
            {
                updateTopControlButtonsEnabled();
                _frame.VideoData.PreviousFragmentVideoData.Value.LastRenderedFrameTime.ValueChanged += frame_PreviousNextFragmentChanged;
            }
        }

        private void nextFragmentVideoData_ValueChanged(object sender, EventArgs e)
        {
            if (_frame.VideoData.NextFragmentVideoData.Value != null)
            {
                updateTopControlButtonsEnabled();
                _frame.VideoData.NextFragmentVideoData.Value.LastRenderedFrameTime.ValueChanged += frame_PreviousNextFragmentChanged;
            }
        }

        private void frame_PreviousNextFragmentChanged(object sender, EventArgs e)
        {
            updateTopControlButtonsEnabled();
        }

        private void frame_ContentUpdated(object sender, EventArgs e)
        {
            // Ignores content updates unless a fragment change is pending, so ordinary frame
            // content does not snap the presenter back.
            if (_waitContentAfterChangingFragment)
            {
                setInitialPosition();
            }
        }

        private void disposeStrategies()
        {
            // The moving strategy is detached and disposed, and the preview strategy is stopped
            // and detached. The fields keep their references afterwards.
            if (_movingStrategy != null)
            {
                _movingStrategy.MovingStopped -= movingStrategy_MovingStopped;
                _movingStrategy.Dispose();
            }
            if (_previewStrategy != null)
            {
                _previewStrategy.Stop();
                _previewStrategy.NextFragmentRequest -= previewStrategy_NextFragmentRequest;
                _previewStrategy.PreviousFragmentRequest -= previewStrategy_PreviousFragmentRequest;
                _previewStrategy.Canceled -= previewStrategy_Canceled;
                _previewStrategy.ActiveButtonPressed -= previewStrategy_ActiveButtonPressed;
            }
        }

        private void createStrategies()
        {
            // Created first, because the preview strategy below takes this strategy's
            // VelocityStrategy.
            _movingStrategy = new MovingFramesStrategy(_frame, _topControl);
            _movingStrategy.MovingStopped += movingStrategy_MovingStopped;

            _previewStrategy = new PreviewFragmentStrategy(_frame, _topControl, _movingStrategy.VelocityStrategy);
            _previewStrategy.NextFragmentRequest += previewStrategy_NextFragmentRequest;
            _previewStrategy.PreviousFragmentRequest += previewStrategy_PreviousFragmentRequest;
            _previewStrategy.Canceled += previewStrategy_Canceled;
            _previewStrategy.ActiveButtonPressed += previewStrategy_ActiveButtonPressed;
            _previewStrategy.Start();
        }

        private void previewStrategy_Canceled(object sender, EventArgs e)
        {
            // Clearing the direction makes movingStrategy_MovingStopped take the None path and
            // reset the position. A centre frame already at the client X gets no animation at all.
            _direction = MovingDirection.None;
            MovingDirection direction = getDirection();
            if (direction != MovingDirection.None)
            {
                _movingStrategy.StartMoving(direction, new CanceledMovingFragmentCorrector());
            }
        }

        private void previewStrategy_ActiveButtonPressed(object sender, EventArgs e)
        {
            // Marks touch moving active on the top control; movingStrategy_MovingStopped turns it
            // off again.
            _view.Elements.View.TouchMovingFragmentActive(true);
        }

        private MovingDirection getDirection()
        {
            // A centre frame shifted left of the client area needs to move right to settle, and
            // left when shifted right; 0 offset means nothing to animate.
            if (_touchedPresenter.CenterFrameRectangle.X < _frame.ClientRectangle.X)
            {
                // For example, a centre frame at X −120 over a client area at X 0 returns Right.
                return MovingDirection.Right;
            }
            if (_touchedPresenter.CenterFrameRectangle.X > _frame.ClientRectangle.X)
            {
                return MovingDirection.Left;
            }
            return MovingDirection.None;
        }

        private void previewStrategy_PreviousFragmentRequest(object sender, EventArgs e)
        {
            // Both buttons stay disabled while the frame animates, and
            // movingStrategy_MovingStopped re-enables them.
            bool forceDisabled = true;
            updateTopControlButtonsEnabled(forceDisabled);
            // Right is read back in movingStrategy_MovingStopped, which then raises
            // PreviousFragmentRequested.
            _direction = MovingDirection.Right;
            _movingStrategy.StartMoving(_direction,
                new MovingToOtherFragmentCorrector());
        }

        private void previewStrategy_NextFragmentRequest(object sender, EventArgs e)
        {
            bool forceDisabled = true;
            updateTopControlButtonsEnabled(forceDisabled);
            // Left is read back in movingStrategy_MovingStopped, which then raises
            // NextFragmentRequested.
            _direction = MovingDirection.Left;
            _movingStrategy.StartMoving(_direction,
                new MovingToOtherFragmentCorrector());
        }

        private void movingStrategy_MovingStopped(object sender, EventArgs e)
        {
            switch (_direction)
            {
                case MovingDirection.Left:
                    // The waiting flag is set before the event is raised, so a ContentUpdated that
                    // arrives during the handler still resets the presenter.
                    setWaitingFragmentRequested();
                    onNextFragmentRequested();
                    break;
                case MovingDirection.Right:
                    setWaitingFragmentRequested();
                    onPreviousFragmentRequested();
                    break;
                case MovingDirection.None:
                    setInitialPosition();
                    break;
            }
            // Reset after the switch, so a later stop without a new request takes the None path;
            // the final call refreshes the buttons without forcing them off.
            _direction = MovingDirection.None;
            _view.Elements.View.TouchMovingFragmentActive(false);
            updateTopControlButtonsEnabled();
        }


        private void setWaitingFragmentRequested()
        {
            _waitContentAfterChangingFragment = true;
        }

        private void videoFrame_ClientSizeChanged(object sender, EventArgs e)
        {
            // Ignores resizes during an animation, so the moving strategy's rectangles are not
            // overwritten mid-move.
            if (_movingStrategy != null && _movingStrategy.IsWorking)
            {
                return;
            }

            setInitialPosition();
        }

        private void setInitialPosition()
        {
            // The centre frame takes the whole client rectangle and both side frames are emptied,
            // which ends any pending wait for content.
            _touchedPresenter.CenterFrameRectangle = _frame.ClientRectangle;
            _touchedPresenter.LeftFrameRectangle = Rectangle.Empty;
            _touchedPresenter.RightFrameRectangle = Rectangle.Empty;
            _waitContentAfterChangingFragment = false;
        }

        private void onPreviousFragmentRequested()
        {
            // The handler is copied to a local so an unsubscription between the null check and the
            // call cannot leave it null.
            EventHandler handler = PreviousFragmentRequested;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        private void onNextFragmentRequested()
        {
            EventHandler handler = NextFragmentRequested;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        #endregion
    }
}
