/*
 * Zooms and pans a dewarped panomorph view through an IDewarpController, either applying
 * parameters at once or handing from/to parameters to an AnimationZoomStrategy. The animation
 * strategy reports its frames back through events tagged with a sender, and this class applies
 * only frames whose sender is itself. Start must therefore run before animated zooms reach the
 * view, and Stop detaches again; the _isStarted flag makes repeated calls harmless. Zoom and drag
 * requests made while an animation runs are built from that animation's from/to parameters, which
 * retargets the motion instead of jumping.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Zoom;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.Panomorph;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;

#endregion

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.VideoFrameController.MonitorStrategies.ZoomFrameStrategies.PanomorphZoomStrategies
{
    public class PanomorphPTZZoomStrategy : IPanomorphZoomFrameStrategyCommand
    {
        #region Fields

        /// <summary>
        /// Receives from/to parameters with a duration, and calls back through
        /// AreaZoomAnimationExecuted and ZoomParametersAnimationExecuted.
        /// </summary>
        protected readonly AnimationZoomStrategy AnimationStrategy;

        private bool _isStarted;

        /// <summary>
        /// Added to the remaining duration when a drag retargets a running animation.
        /// </summary>
        private const float REMAINING_DURATION_BONUS_MS = 3.0f;

        /// <summary>
        /// Every dewarp query, move and parameter change goes through this controller.
        /// </summary>
        public IDewarpController PanomorphWrapper;

        #endregion

        #region Constructors

        public PanomorphPTZZoomStrategy(IDewarpController panomorphWrapper, AnimationZoomStrategy animationStrategy)
        {
            // Animation is on by default. Subclasses can clear it through the protected setter,
            // after which every zoom path applies parameters instantly.
            IsAnimationAllowed = true;
            PanomorphWrapper = Guard.ArgumentNotNull(panomorphWrapper, nameof(panomorphWrapper));
            AnimationStrategy = Guard.ArgumentNotNull(animationStrategy, nameof(animationStrategy));
        }

        #endregion

        #region IZoomStrategyCommands implementation

        public IEnumerable<float> GetZoomSteps()
        {
            return PanomorphWrapper.ZoomSteps;
        }

        public event EventHandler ZoomStepsChanged;

        public virtual DigitalZoomParameters CurrentZoomParameters => PanomorphWrapper.CurrentZoomParameters;

        public virtual Size ZoomedVideoSize
        {
            get
            {
                return PanomorphWrapper.Dewarp.GetZoomedVideoSize();
            }
        }

        public virtual Size RequiredVideoSize
        {
            get
            {
                return PanomorphWrapper.Dewarp.GetRequiredVideoSize();
            }
        }

        #endregion

        #region Overrides of IVideoFrameStrategy

        public void Start()
        {
            if (_isStarted)
                return;

            AnimationStrategy.AreaZoomAnimationExecuted += AnimationStrategy_AreaZoomAnimationExecuted;
            AnimationStrategy.ZoomParametersAnimationExecuted += AnimationStrategy_ZoomParametersAnimationExecuted;
            _isStarted = true;
        }

        public void Stop()
        {
            if (!_isStarted)
                return;

            AnimationStrategy.AreaZoomAnimationExecuted -= AnimationStrategy_AreaZoomAnimationExecuted;
            AnimationStrategy.ZoomParametersAnimationExecuted -= AnimationStrategy_ZoomParametersAnimationExecuted;
            _isStarted = false;
        }

        /// <summary>
        /// Uses the first zoom step, so ZoomSteps must not be empty, or First throws.
        /// </summary>
        public virtual float GetEquilibratedZoomValue()
        {
            return GetZoomSteps().First();
        }

        /// <summary>
        /// Null parameters mean the default view at the first zoom step.
        /// </summary>
        public void ExecuteZoomParameters(DigitalZoomParameters zoomParameters, bool instant)
        {
            if (zoomParameters == null)
                zoomParameters = PanomorphWrapper.GetDefaultZoomParameters(GetZoomSteps().First());

            if (instant || !IsAnimationAllowed)
                ExecuteZoomParametersInstantly(zoomParameters);
            else
                AnimationStrategy.ExecuteZoomParameters(this,
                    PanomorphWrapper.CurrentZoomParameters, zoomParameters,
                    PanomorphWrapper.GetAnimationDurationForZooming(PanomorphWrapper.CurrentZoomParameters, zoomParameters));
        }

        /// <summary>
        /// With no animation running, both current and target come from the live parameters. During
        /// an animation, its from/to pair is used, so the new zoom keeps the animation's starting
        /// point and target point, and only the zoom value, or the point when zoomPoint is given,
        /// is replaced.
        /// </summary>
        public void ExecuteZoom(float zoomValue, PointF? zoomPoint = null)
        {
            if (!PanomorphWrapper.IsInitialized)
                return;

            DigitalZoomParameters current;
            DigitalZoomParameters newZoom;

            if (AnimationStrategy.IsZoomParametersAnimationFinished)
            {
                current = PanomorphWrapper.CurrentZoomParameters;
                newZoom = PanomorphWrapper.CurrentZoomParameters;
            }
            else
            {
                AnimationStrategy.GetZoomParametersAnimationData(out current, out newZoom, out _, out _);
            }

            newZoom = new DigitalZoomParameters(zoomPoint ?? newZoom.ZoomPoint, zoomValue);
            executeZoom(current, newZoom, !IsAnimationAllowed);
        }

        private void executeZoom(DigitalZoomParameters currentZoom, DigitalZoomParameters newZoom, bool instant)
        {
            if (instant)
            {
                ExecuteZoomParametersInstantly(newZoom);
                return;
            }

            // The X coordinate is treated as an angle in radians, and a jump over π is shifted by
            // 2π so the animation takes the shorter way around. Example: current 0.2, target 6.0
            // gives a difference of 5.8 > π, so the target becomes 6.0 − 6.283 = −0.283.
            var horizontalOrientation = newZoom.ZoomPoint.X - currentZoom.ZoomPoint.X;
            if (Math.Abs(horizontalOrientation) > Math.PI)
            {
                var adjustedZoomPoint = newZoom.ZoomPoint;

                adjustedZoomPoint.X -= (float)(2 * Math.PI * Math.Sign(horizontalOrientation));
                newZoom = new DigitalZoomParameters(adjustedZoomPoint, newZoom.ZoomValue);
            }

            var animationDuration = PanomorphWrapper.GetAnimationDurationForZooming(currentZoom, newZoom);
            AnimationStrategy.ExecuteZoomParameters(this, currentZoom, newZoom, animationDuration);
        }

        /// <summary>
        /// Input-area bounds and output-area bounds use different conversions. If the resulting
        /// parameters do not allow navigation, the default view at the first zoom step is used
        /// instead.
        /// </summary>
        private void executeZoomByArea(RectangleF areaBounds, bool instant, bool isInputArea)
        {
            if (PanomorphWrapper.IsInitialized)
            {
                var newZoomParameters = isInputArea
                    ? PanomorphWrapper.GetZoomParametersByInputAreaZoom(areaBounds)
                    : PanomorphWrapper.GetZoomParametersByAreaZoom(areaBounds);

                if (!PanomorphWrapper.IsNavigationAllowedForZoom(newZoomParameters))
                    newZoomParameters = PanomorphWrapper.GetDefaultZoomParameters(GetZoomSteps().First());

                executeZoom(PanomorphWrapper.CurrentZoomParameters, newZoomParameters, instant || !IsAnimationAllowed);
            }
        }

        /// <summary>
        /// The delta is old minus new, so dragging the pointer 10 pixels right gives X = −10. With
        /// no animation running, the view moves at once. Otherwise the running animation restarts,
        /// with its start re-normalized, its target shifted by the drag, its remaining time plus
        /// the bonus, and its animation data.
        /// </summary>
        public virtual void ExecuteDrag(Point newLocation, Point oldLocation)
        {
            var dragPoint = Point.Empty;

            dragPoint.X = oldLocation.X - newLocation.X;
            dragPoint.Y = oldLocation.Y - newLocation.Y;

            if (AnimationStrategy.IsZoomParametersAnimationFinished)
            {
                // act as Instant PTZ move
                PanomorphWrapper.ExecuteMove(dragPoint);
            }
            else
            {
                AnimationStrategy.GetZoomParametersAnimationData(out var fromParameters, out var toParameters, out var durationMs, out var animationData);
                fromParameters = PanomorphWrapper.GetDigitalZoomParametersForMove(fromParameters, Point.Empty);
                toParameters = PanomorphWrapper.GetDigitalZoomParametersForMove(toParameters, dragPoint);
                AnimationStrategy.ExecuteZoomParameters(this, fromParameters, toParameters, durationMs + REMAINING_DURATION_BONUS_MS, animationData);
            }
        }

        /// <summary>
        /// Converts an output pixel into a relative input point. A reset view, when requested,
        /// happens before the move starts from it.
        /// </summary>
        public virtual bool ExecuteMoveToPoint(Point location, bool resetZoom = false)
        {
            if (!PanomorphWrapper.IsInitialized)
                return false;

            if (resetZoom)
            {
                PanomorphWrapper.ResetView();
            }

            return ExecuteMoveToPoint(PanomorphWrapper.GetRelativeInputPointByOutput(location));
        }

        /// <summary>
        /// Returns true once the move is applied or handed to the animation, and false only when
        /// the controller is not initialized.
        /// </summary>
        public virtual bool ExecuteMoveToPoint(PointF location)
        {
            if (!PanomorphWrapper.IsInitialized)
                return false;

            var current = PanomorphWrapper.CurrentZoomParameters;
            var newZoom = new DigitalZoomParameters(location, PanomorphWrapper.GetZoomValueForPointToClick());

            if (!IsAnimationAllowed)
                ExecuteZoomParametersInstantly(newZoom);
            else
                AnimationStrategy.ExecuteZoomParameters(this, current, newZoom,
                    PanomorphWrapper.GetAnimationDurationForZooming(current, newZoom));

            return true;
        }

        public virtual void ExecuteAreaZoom(RectangleF areaBounds, bool instant)
        {
            executeZoomByArea(areaBounds, instant, false);
        }

        public void ExecuteAreaZoomByInputVideo(RectangleF areaBounds, bool instant)
        {
            executeZoomByArea(areaBounds, instant, true);
        }

        protected bool IsAnimationAllowed { get; set; }

        #endregion // Overrides of IVideoFrameStrategy

        #region Protected methods

        /// <summary>
        /// Applies only frames from animations this instance started, because the animation
        /// strategy can serve several senders.
        /// </summary>
        protected virtual void AnimationStrategy_AreaZoomAnimationExecuted(object sender, DataEventArgs<RectangleF> e)
        {
            if (sender == this)
                ExecuteAreaZoomInstantly(e.Data);
        }

        /// <summary>
        /// Only the parameters in First are applied, and the bool in Second is not read here.
        /// </summary>
        protected virtual void AnimationStrategy_ZoomParametersAnimationExecuted(object sender, DataEventArgs<Pair<DigitalZoomParameters, bool>> e)
        {
            if (sender == this)
                ExecuteZoomParametersInstantly(e.Data.First);
        }

        protected virtual void ExecuteZoomParametersInstantly(DigitalZoomParameters zoomParameters)
        {
            PanomorphWrapper.ExecuteZoomParameters(zoomParameters);
        }

        /// <summary>
        /// Unlike ExecuteZoomParametersInstantly, this path checks initialization first.
        /// </summary>
        protected virtual void ExecuteAreaZoomInstantly(RectangleF area)
        {
            if (PanomorphWrapper.IsInitialized)
                PanomorphWrapper.ExecuteAreaZoom(area);
        }

        #endregion
    }
}
