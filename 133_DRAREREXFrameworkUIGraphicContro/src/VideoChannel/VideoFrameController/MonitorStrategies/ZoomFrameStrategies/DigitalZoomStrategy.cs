/*
 * Implements IZoomFrameStrategy for plain digital zoom by forwarding to an
 * IVideoFrameDigitalZoomPresenter. Instant requests go straight to the presenter, while animated
 * ones are handed to the AnimationZoomStrategy. Its step events return to the handlers below and
 * reach the presenter only when this instance was the requester. Zoom parameters travel through
 * the animation in inverted form, zoom value 1/z, and are inverted back before the presenter
 * receives them. Start attaches these event handlers, so animated zooms only take effect after
 * Start; Stop detaches them and returns early if Start was not called.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Zoom;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.VideoFrameController.MonitorStrategies.ZoomFrameStrategies
{
	public class DigitalZoomStrategy : IZoomFrameStrategy
	{
		#region Внутренние элементы

		private const int AUTO_TRACKING_DELAY_MILLISECONDS = 200;

		private static readonly ILogger Log = Framework.BaseUtils.Logging.Log.WithContext<DigitalZoomStrategy>();

		private bool _isStarted;

		// Управляемые экземпляры
		private readonly IVideoFrameDigitalZoomPresenter _digitalZoomPresenter;
		private readonly AnimationZoomStrategy _animationStrategy;

		#endregion

		#region IZoomWindowStrategy members

		public float CurrentZoomValue
		{
			get { return _digitalZoomPresenter.CurrentZoomValue; }
		}
		
		public int AutoTrackingDelay
		{
			get { return AUTO_TRACKING_DELAY_MILLISECONDS; }
		}

		public float FinalZoomValue
		{
			// The animation stores inverted values, so its target is inverted back: animating to
			// zoom 4 stores 0.25 and this returns 4. A target of about 0 marks an area animation,
			// which has no zoom target, so the presenter's value is used, as it also is once the
			// animation has finished.
			get	{ return (!_animationStrategy.IsFinished && !_animationStrategy.FinalZoomValue.FloatEqual(0, 4)) ? animationDigitalZoomValue(_animationStrategy.FinalZoomValue) : _digitalZoomPresenter.FinalZoomValue; }
		}

		public DigitalZoomParameters CurrentZoomParameters
		{
			get { return _digitalZoomPresenter.CurrentZoomParameters; }
		}

		public RectangleF CurrentZoomBounds
		{
			get { return _digitalZoomPresenter.ClientRelativeWindow; }
		}

		#endregion

		#region Конструкторы

		public DigitalZoomStrategy(IVideoFrameDigitalZoomPresenter digitalZoomPresenter, AnimationZoomStrategy animationStrategy)
		{
			_digitalZoomPresenter = Guard.ArgumentNotNull(digitalZoomPresenter, "digitalZoomPresenter");
			_animationStrategy = Guard.ArgumentNotNull(animationStrategy, "animationStrategy");
		}

		#endregion

		#region Операции

		public bool IsZoomed()
		{
			// The first zoom step counts as unzoomed, and the comparison uses FloatEqual with
			// precision argument 2 rather than exact equality.
			return !CurrentZoomValue.FloatEqual(GetZoomSteps().First(), 2);
		}

		public Size ZoomedVideoSize
		{
			get { return _digitalZoomPresenter.ZoomedVideoSize; }
		}

		public Size RequiredVideoSize
		{
			get { return ZoomedVideoSize; }
		}

		public void ExecuteZoomParameters(DigitalZoomParameters zoomParameters, bool instant)
		{
			if (zoomParameters == null)
			{
				// A null request resets to the default parameters at the first zoom step.
				zoomParameters = DigitalZoomParameters.DefaultZoom(GetZoomSteps().First());
			}

			// A zero zoom is rejected and logged, including for instant requests, because the
			// animated path would invert it to 1/0.
			if (zoomParameters.ZoomValue.FloatEqual(0, 4))
			{
				Log.Error("Execute zoom parameters with zoom value = 0");
				return;
			}

			if (instant)
			{
				_digitalZoomPresenter.ExecuteZoomParameters(zoomParameters, false);
				return;
			}

			// Both ends are inverted before animating, so going from zoom 1 to 4 animates from 1
			// to 0.25. The presenter supplies the duration, which the animation raises to at least
			// its minimum.
			_animationStrategy.ExecuteZoomParameters(this, reverseDigitalZoomParameters(_digitalZoomPresenter.CurrentZoomParameters), reverseDigitalZoomParameters(zoomParameters), _digitalZoomPresenter.GetAnimationDurationForZooming(_digitalZoomPresenter.CurrentZoomParameters.ZoomValue, zoomParameters.ZoomValue));
		}

		public void ExecuteZoom(float zoomValue, PointF? zoomPoint = null)
		{
			if (zoomValue.FloatEqual(0, 4))
			{
				Log.Error("Execute zoom with zoom value = 0");
				return;
			}

			DigitalZoomParameters currentZoomParameters = _digitalZoomPresenter.CurrentZoomParameters;
			// Keeps the current zoom point unless a new one is given.
			DigitalZoomParameters finishZoomParameters = new DigitalZoomParameters(zoomPoint != null ? zoomPoint.Value : currentZoomParameters.ZoomPoint, zoomValue);
			// The start state uses the target point with the current zoom value, so only the zoom
			// value is interpolated and the point sits at the target from the first step.
			DigitalZoomParameters currentTempParameters = new DigitalZoomParameters(finishZoomParameters.ZoomPoint, currentZoomParameters.ZoomValue);

			// The trailing true is carried through the animation event and reaches the presenter
			// as the second argument of ExecuteZoomParameters in the handler below.
			_animationStrategy.ExecuteZoomParameters(this, reverseDigitalZoomParameters(currentTempParameters), reverseDigitalZoomParameters(finishZoomParameters), _digitalZoomPresenter.GetAnimationDurationForZooming(currentZoomParameters.ZoomValue, zoomValue), true);
		}

		public void ExecuteZoomInstant(float zoomValue)
		{
			_digitalZoomPresenter.ExecuteZoom(zoomValue);
		}

		public void ExecuteDrag(Point newLocation, Point oldLocation)
		{
			_digitalZoomPresenter.ExecuteMove(newLocation, oldLocation);
		}

		public bool ExecuteMoveToPoint(Point location, bool resetZoom = false)
		{
			// управление происходит выше, поэтому любой реюест на PTZ - фальшивый
			return false;
		}

		public bool ExecuteMoveToPoint(PointF location)
		{
			// управление происходит выше, поэтому любой реюест на PTZ - фальшивый
			return false;
		}

		public void ExecuteAreaZoom(RectangleF areaBounds, bool instant)
		{
			if (instant)
			{
				_digitalZoomPresenter.ExecuteAreaZoom(areaBounds);
				return;
			}
			
			// The area animation starts from the presenter's GetDisequilibriumClientRelativeWindow
			// value rather than CurrentZoomBounds. Each of its steps is applied through the
			// presenter's ExecuteAreaZoom in the handler below.
			_animationStrategy.ExecuteAreaZoom(this, _digitalZoomPresenter.GetDisequilibriumClientRelativeWindow, areaBounds);
		}

		public void ExecuteAreaZoomByInputVideo(RectangleF areaBounds, bool instant)
		{
			// Bounds given in input-video terms are handled exactly like client bounds here.
			ExecuteAreaZoom(areaBounds, instant);
		}

		public float GetEquilibratedZoomValue()
		{
			return _digitalZoomPresenter.GetEquilibratedZoomValue();
		}

		public RectangleF GetEquilibratedZoomBounds()
		{
			return _digitalZoomPresenter.GetEquilibratedZoomBounds();
		}

		public PointF? GetRelativeInputPointByOutput(Point? outputPoint)
		{
			return _digitalZoomPresenter.GetRelativeInputPointByOutput(outputPoint);
		}

		public void Start()
		{
			_digitalZoomPresenter.SizeAndPositionChanged += digitalZoomPresenter_SizeAndPositionChanged;
			_animationStrategy.AreaZoomAnimationExecuted += animationStrategy_AreaZoomAnimationExecuted;
			_animationStrategy.ZoomParametersAnimationExecuted += animationStrategy_ZoomParametersAnimationExecuted;
			_isStarted = true;
		}

		public void Stop()
		{
			if (!_isStarted)
			{
				return;
			}

			_digitalZoomPresenter.SizeAndPositionChanged -= digitalZoomPresenter_SizeAndPositionChanged;
			_animationStrategy.AreaZoomAnimationExecuted -= animationStrategy_AreaZoomAnimationExecuted;
			_animationStrategy.ZoomParametersAnimationExecuted -= animationStrategy_ZoomParametersAnimationExecuted;
			_isStarted = false;
		}

		public IEnumerable<float> GetZoomSteps()
		{
			return _digitalZoomPresenter.GetZoomSteps();
		}

		public void SetZoomPositionByBounds(IVideoDataMetadata metadata, int boundsMultiplier, int maxZoom)
		{
		}

		public void ChangeViewSize(Size aspectSize, Size clientSize, Size maxSize)
		{
			_digitalZoomPresenter.ChangeViewSize(aspectSize, clientSize, maxSize);
		}

		public event EventHandler VideoBoundsChanged;

		public event EventHandler ZoomStepsChanged;
		#endregion

		#region Private members

		private static float animationDigitalZoomValue(float zoomValue)
		{
			// Applying this twice restores the value, for example 2 to 0.5 and back to 2, which is
			// how values go into and out of the animation.
			return 1 / zoomValue;
		}

		private static DigitalZoomParameters reverseDigitalZoomParameters(DigitalZoomParameters zoomParameters)
		{
			return new DigitalZoomParameters(zoomParameters.ZoomPoint, animationDigitalZoomValue(zoomParameters.ZoomValue));
		}

		private void animationStrategy_AreaZoomAnimationExecuted(object sender, DataEventArgs<RectangleF> eventArgs)
		{
			// The sender is whichever requester started the animation, so steps this instance did
			// not request are ignored.
			if (sender != this)
			{
				return;
			}

			_digitalZoomPresenter.ExecuteAreaZoom(eventArgs.Data);
		}

		private void animationStrategy_ZoomParametersAnimationExecuted(object sender, DataEventArgs<Pair<DigitalZoomParameters, bool>> eventArgs)
		{
			if (sender != this)
			{
				return;
			}

			// Turns the animated value back into a real zoom and passes on the relative-mouse flag
			// that ExecuteZoom set.
			_digitalZoomPresenter.ExecuteZoomParameters(reverseDigitalZoomParameters(eventArgs.Data.First), eventArgs.Data.Second);
		}

		private void digitalZoomPresenter_SizeAndPositionChanged(object sender, KeyValueDataEventArgs<Size, Rectangle> e)
		{
			// Any presenter size or position change is reported as VideoBoundsChanged with this
			// strategy as sender; the event data itself is not used.
			onVideoBoundsChanged();
		}

		private void onVideoBoundsChanged()
		{
			CallHelper.Call(VideoBoundsChanged, this);
		}

		#endregion
	}
}
