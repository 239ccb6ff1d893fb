/*
 * Drives timed zoom animations for a graphic control and advances them one step each time the
 * control raises PrepareSceneExecuted. It keeps two animations, one over a relative area rectangle
 * and one over DigitalZoomParameters, and starting either one stops the other. After each step
 * that ProcessNextStep reports as true, the current value is published through
 * AreaZoomAnimationExecuted or ZoomParametersAnimationExecuted. The sender of that event is the
 * requester that started the animation, so subscribers can ignore animations they did not start.
 * Dispose detaches the handler from the control.
 */
using System;
using System.Drawing;

using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Zoom;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.ValueChangeAnimation;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.VideoFrameController.MonitorStrategies.ZoomFrameStrategies
{
	public class AnimationZoomStrategy : IDisposable
	{
		private readonly IGraphicControl _control;

		/// <summary>
		/// Duration passed unchanged to every area animation, so an area zoom takes this fixed time
		/// however far apart the two rectangles are.
		/// </summary>
		public const int ANIMATION_TIME_FOR_FULL_MOVING_INTERVAL = 1000;
		/// <summary>
		/// Lower bound for the duration in the first ExecuteZoomParameters overload: a requested
		/// 200 becomes 500, and 800 stays 800. The overload that takes a derivative array does not
		/// apply this bound.
		/// </summary>
		private const int ANIMATION_TIME_FOR_FULL_ZOOMING_INTERVAL = 500;

		/// <summary>
		/// Target zoom of the running parameter animation, read through FinalZoomValue. A value of
		/// 0 means there is no target; area animations and StopAnimation set it to 0.
		/// </summary>
		private float _finishZoomValue;
		private bool _useRelativeMouseZoom;

		private readonly ValueChangeAnimationRectangleF _areaZoomAnimation;
		private readonly ValueChangeAnimationDigitalZoomParameters _zoomParametersAnimation;

		/// <summary>
		/// Object passed as the sender of both events. Each Execute method sets it and
		/// StopAnimation clears it.
		/// </summary>
		private IZoomFrameStrategyCommands _currentAnimationRequester;

		public event DataEventHandler<RectangleF> AreaZoomAnimationExecuted;
		public event DataEventHandler<Pair<DigitalZoomParameters, bool>> ZoomParametersAnimationExecuted;

		public AnimationZoomStrategy(IGraphicControl control)
		{
			_control = Guard.ArgumentNotNull(control, "control");
			_control.PrepareSceneExecuted += control_PrepareSceneExecuted;

			_areaZoomAnimation = new ValueChangeAnimationRectangleF();
			_zoomParametersAnimation = new ValueChangeAnimationDigitalZoomParameters();

			_finishZoomValue = 0;
			_useRelativeMouseZoom = false;
			_currentAnimationRequester = null;
		}

		public void Dispose()
		{
			_control.PrepareSceneExecuted -= control_PrepareSceneExecuted;
		}

		public bool IsFinished
		{
			get { return _areaZoomAnimation.IsFinished && _zoomParametersAnimation.IsFinished; }
		}

		public bool IsZoomParametersAnimationFinished
		{
			get { return _zoomParametersAnimation.IsFinished; }
		}

		public float FinalZoomValue
		{
			get { return _finishZoomValue; }
		}

		public void StopAnimation()
		{
			// Clears the control's animation flag and halts both animations. It then resets the
			// target zoom, the relative-mouse flag and the requester, so FinalZoomValue reads 0
			// again.
			_control.IsAnimationActive = false;
			_areaZoomAnimation.Stop(false);
			_zoomParametersAnimation.Stop(false);
			_finishZoomValue = 0;
			_useRelativeMouseZoom = false;
			_currentAnimationRequester = null;
		}

		public void ExecuteAreaZoom(IZoomFrameStrategyCommands requester, RectangleF currentArea, RectangleF finishArea)
		{
			// Stopping the parameter animation here keeps a pending zoom step from resuming once
			// the area animation ends.
			_zoomParametersAnimation.Stop(false);

			_control.IsAnimationActive = true;
			_currentAnimationRequester = requester;
			_areaZoomAnimation.Start(currentArea, finishArea, ANIMATION_TIME_FOR_FULL_MOVING_INTERVAL, null, true);
			_finishZoomValue = 0;
			_useRelativeMouseZoom = false;
		}

		public void ExecuteZoomParameters(IZoomFrameStrategyCommands requester, DigitalZoomParameters currentZoomParameters, DigitalZoomParameters finishZoomParameters, float duration, bool useRelativeMouseZoom = false)
		{
			_areaZoomAnimation.Stop(false);

			_control.IsAnimationActive = true;
			_currentAnimationRequester = requester;

			duration = Math.Max(ANIMATION_TIME_FOR_FULL_ZOOMING_INTERVAL, duration);
			_zoomParametersAnimation.Start(currentZoomParameters, finishZoomParameters, duration, null, true);

			_finishZoomValue = finishZoomParameters.ZoomValue;
			_useRelativeMouseZoom = useRelativeMouseZoom;
		}

		public void ExecuteZoomParameters(IZoomFrameStrategyCommands requester, DigitalZoomParameters currentZoomParameters, DigitalZoomParameters finishZoomParameters, float duration, float[] deriv, bool useRelativeMouseZoom = false)
		{
			_areaZoomAnimation.Stop(false);

			_control.IsAnimationActive = true;
			_currentAnimationRequester = requester;
			// Unlike the overload above, this one does not clamp the duration, and it hands the
			// derivative array to the animation as is.
			_zoomParametersAnimation.Start(currentZoomParameters, finishZoomParameters, duration, deriv, false);
			_finishZoomValue = finishZoomParameters.ZoomValue;
			_useRelativeMouseZoom = useRelativeMouseZoom;
		}

		private void control_PrepareSceneExecuted(object sender, EventArgs e)
		{
			// Returning after the area step means a parameter animation is not advanced until the
			// area animation has finished.
			if (!_areaZoomAnimation.IsFinished)
			{
				checkAreaZoomAnimation();
				return;
			}

			if (!_zoomParametersAnimation.IsFinished)
			{
				checkZoomParametersAnimation();
			}
		}

		private void checkAreaZoomAnimation()
		{
			// An event is raised only when ProcessNextStep returns true; a false result publishes
			// nothing for that scene.
			if (_areaZoomAnimation.ProcessNextStep())
			{
				onAreaZoomAnimationExecuted();
			}
		}

		private void checkZoomParametersAnimation()
		{
			if (_zoomParametersAnimation.ProcessNextStep())
			{
				onZoomParametersAnimationExecuted();
			}
		}

		private void onAreaZoomAnimationExecuted()
		{
			CallHelper.Call(AreaZoomAnimationExecuted, _currentAnimationRequester, _areaZoomAnimation.CurrentValue);
		}

		private void onZoomParametersAnimationExecuted()
		{
			CallHelper.Call(ZoomParametersAnimationExecuted, _currentAnimationRequester, new Pair<DigitalZoomParameters, bool>(_zoomParametersAnimation.CurrentValue, _useRelativeMouseZoom));
		}

		public void GetZoomParametersAnimationData(out DigitalZoomParameters currentDzp, out DigitalZoomParameters finishDzp, out float remainingDuration, out float[] currentDerivative)
		{
			// Advances the parameter animation one step before reading it but raises no
			// ZoomParametersAnimationExecuted. The returned values are therefore those after a
			// step that subscribers never receive.
			_zoomParametersAnimation.ProcessNextStep();
			currentDzp = _zoomParametersAnimation.CurrentValue;
			finishDzp = _zoomParametersAnimation.FinishValue;
			remainingDuration = _zoomParametersAnimation.RemainingDuration;
			currentDerivative = _zoomParametersAnimation.CurrentDerivative;
		}
	}
}
