/*
 * Implements IZoomFrameStrategy for panomorph video through an IDewarpController. Zoom, drag, move
 * and area commands, zoom steps, video sizes and zoom parameters are forwarded to one command
 * strategy. That strategy is a PanomorphPTZZoomStrategy built in the constructor over the same
 * dewarp controller and animation strategy. The current zoom value and bounds are read from the
 * dewarp controller directly. Start attaches to its PTZChanged and ZoomStepsChanged events,
 * re-raises them as VideoBoundsChanged and ZoomStepsChanged, and starts the command strategy; Stop
 * undoes both.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Zoom;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Panomorph;
using DRAREREX.Framework.UI.GraphicControls.VideoChannel.VideoFrameController.MonitorStrategies.ZoomFrameStrategies.PanomorphZoomStrategies;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.VideoFrameController.MonitorStrategies.ZoomFrameStrategies
{
    public class PanomorphZoomStrategy : IZoomFrameStrategy
    {
        private const int AUTO_TRACKING_DELAY_MILLISECONDS = 1000;

        private bool _isStarted;

        private readonly IDewarpController _panomorphWrapper;
        private readonly AnimationZoomStrategy _animationStrategy;
        /// <summary>
        /// Used only to pass view-size changes on in ChangeViewSize.
        /// </summary>
        private readonly DigitalZoomStrategy _digitalZoomStrategy;

        /// <summary>
        /// Receives most of the forwarded calls. It is assigned only in the constructor, so it is
        /// set for the whole lifetime of this object.
        /// </summary>
        private IPanomorphZoomFrameStrategyCommand _currentPanomorphCommandsStrategy;

        public float CurrentZoomValue
        {
            get { return _panomorphWrapper.Dewarp.ZoomValue; }
        }

        public int AutoTrackingDelay
        {
            get { return AUTO_TRACKING_DELAY_MILLISECONDS; }
        }

        public float FinalZoomValue
        {
            // Unlike DigitalZoomStrategy, this returns the animation's target as is, without
            // inversion. A target of about 0, such as after an area animation, falls back to the
            // dewarp controller's current zoom.
            get { return (!_animationStrategy.IsFinished && !_animationStrategy.FinalZoomValue.FloatEqual(0, 2)) ? _animationStrategy.FinalZoomValue : _panomorphWrapper.Dewarp.ZoomValue; }
        }

        public RectangleF CurrentZoomBounds
        {
            get { return _panomorphWrapper.GetCurrentRelativeWindow(); }
        }

        public bool IsZoomed()
        {
            // Unzoomed means the current value matches the first of the command strategy's zoom
            // steps within FloatEqual precision 2. An empty step list makes First throw.
            return !CurrentZoomValue.FloatEqual(GetZoomSteps().First(), 2);
        }

        public Size ZoomedVideoSize
        {
            // These sizes and CurrentZoomParameters come from the command strategy, not from the
            // dewarp controller.
            get { return _currentPanomorphCommandsStrategy.ZoomedVideoSize; }
        }

        public Size RequiredVideoSize
        {
            get { return _currentPanomorphCommandsStrategy.RequiredVideoSize; }
        }

        public DigitalZoomParameters CurrentZoomParameters
        {
            get { return _currentPanomorphCommandsStrategy.CurrentZoomParameters; }
        }

        public PanomorphZoomStrategy(IDewarpController panomorphWrapper, AnimationZoomStrategy animationStrategy, DigitalZoomStrategy digitalZoomStrategy)
        {
            _panomorphWrapper = Guard.ArgumentNotNull(panomorphWrapper, "panomorphWrapper");
            _animationStrategy = Guard.ArgumentNotNull(animationStrategy, "animationStrategy");
            _digitalZoomStrategy = Guard.ArgumentNotNull(digitalZoomStrategy, "digitalZoomStrategy");

            _currentPanomorphCommandsStrategy = new PanomorphPTZZoomStrategy(_panomorphWrapper, _animationStrategy);
        }

        public void ExecuteZoomParameters(DigitalZoomParameters zoomParameters, bool instant)
        {
            _currentPanomorphCommandsStrategy.ExecuteZoomParameters(zoomParameters, instant);
        }

        public void ExecuteZoom(float zoomValue, PointF? zoomPoint = null)
        {
            _currentPanomorphCommandsStrategy.ExecuteZoom(zoomValue, zoomPoint);
        }

        public void ExecuteDrag(Point newLocation, Point oldLocation)
        {
            _currentPanomorphCommandsStrategy.ExecuteDrag(newLocation, oldLocation);
        }

        public bool ExecuteMoveToPoint(Point location, bool resetZoom = false)
        {
            return _currentPanomorphCommandsStrategy.ExecuteMoveToPoint(location, resetZoom);
        }

        public bool ExecuteMoveToPoint(PointF location)
        {
            return _currentPanomorphCommandsStrategy.ExecuteMoveToPoint(location);
        }

        public void ExecuteAreaZoom(RectangleF areaBounds, bool instant)
        {
            _currentPanomorphCommandsStrategy.ExecuteAreaZoom(areaBounds, instant);
        }

        public void ExecuteAreaZoomByInputVideo(RectangleF areaBounds, bool instant)
        {
            _currentPanomorphCommandsStrategy.ExecuteAreaZoomByInputVideo(areaBounds, instant);
        }

        public float GetEquilibratedZoomValue()
        {
            return _currentPanomorphCommandsStrategy.GetEquilibratedZoomValue();
        }

        public RectangleF GetEquilibratedZoomBounds()
        {
            // Always the whole frame in relative coordinates, whatever the current zoom.
            return new RectangleF(0, 0, 1, 1);
        }

        public PointF? GetRelativeInputPointByOutput(Point? outputPoint)
        {
            // Returns PointF.Empty rather than null when the dewarp controller is not initialized
            // or no point is given, so callers get (0, 0) in those cases.
            return (_panomorphWrapper.IsInitialized && outputPoint != null ? _panomorphWrapper.GetRelativeInputPointByOutput(outputPoint.Value) : PointF.Empty);
        }

        public void Start()
        {
            _panomorphWrapper.PTZChanged += panomorphWrapper_PTZChanged;
            _panomorphWrapper.ZoomStepsChanged += panomorphWrapper_ZoomStepsChanged;
            // The command strategy is started after the handlers are attached, and Stop stops it
            // after they are removed, keeping it in step with these subscriptions.
            _currentPanomorphCommandsStrategy.Start();
            _isStarted = true;
        }

        public void Stop()
        {
            if (!_isStarted)
            {
                return;
            }

            _panomorphWrapper.PTZChanged -= panomorphWrapper_PTZChanged;
            _panomorphWrapper.ZoomStepsChanged -= panomorphWrapper_ZoomStepsChanged;
            _currentPanomorphCommandsStrategy.Stop();
            _isStarted = false;
        }

        public IEnumerable<float> GetZoomSteps()
        {
            return _currentPanomorphCommandsStrategy.GetZoomSteps();
        }

        public void SetZoomPositionByBounds(IVideoDataMetadata metadata, int boundsMultiplier, int maxZoom)
        {
        }

        public void ExecuteZoomInstant(float zoom)
        {
        }

        public void ChangeViewSize(Size aspectSize, Size clientSize, Size maxSize)
        {
            // The digital strategy is kept at the same view size as the dewarp controller.
            _panomorphWrapper.ChangeViewSize(aspectSize, clientSize, maxSize);
            _digitalZoomStrategy.ChangeViewSize(aspectSize, clientSize, maxSize);
        }

        private void panomorphWrapper_PTZChanged(object sender, EventArgs e)
        {
            // Re-raised with this strategy as sender, not the dewarp controller.
            CallHelper.Call(this, VideoBoundsChanged);
        }

        private void panomorphWrapper_ZoomStepsChanged(object sender, EventArgs e)
        {
            CallHelper.Call(this, ZoomStepsChanged);
        }

        public event EventHandler VideoBoundsChanged;

        public event EventHandler ZoomStepsChanged;
    }
}
