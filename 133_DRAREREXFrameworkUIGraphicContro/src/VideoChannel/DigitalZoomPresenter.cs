/*
 * Holds the digital zoom state (default-zoom flag, auto-fit request, zoom steps) apart from the
 * attached IDigitalZoom control and pushes all of it onto each control assigned to DigitalZoom, so
 * values set earlier are not lost. Showing the control at default zoom starts a 3000 ms deadline.
 * The deadline is checked on each PrepareSceneExecuted event rather than by a timer, and the
 * control is hidden once it has passed. GetPreviousZoomStep and GetNextZoomStep move one entry
 * from the step nearest to a zoom value.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using DRAREREX.Framework.UI.Contracts.GraphicControls.DigitalZoom;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Zoom;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel
{
public class DigitalZoomPresenter : IDigitalZoomPresenter
{
	private const int DIGITAL_ZOOM_SHOW_TIME = 3000;
	/// <summary>
	/// DateTime.MinValue means no hide deadline is pending.
	/// </summary>
	private DateTime _digitalZoomDisappearanceTime;
	private bool _isDefaultZoomNow;
	private bool _isAutoFitEnableRequested;

	private IDigitalZoom _digitalZoom;
	
	private IList<float> _steps;
	
	public DigitalZoomPresenter()
	{
		_isDefaultZoomNow = true;
	}
	
	public IDigitalZoom DigitalZoom
	{ 
		get
		{
			return _digitalZoom;
		}
		set
		{
			// Before detaching, the old control gets its deadline cleared and its animation turned
			// off, and its handlers are removed so it no longer drives this presenter.
			if (_digitalZoom != null)
			{
				setDigitalZoomDisappearanceCounter(false);
				_digitalZoom.PrepareSceneExecuted -= digitalZoom_PrepareSceneExecuted;
				_digitalZoom.VisibleChanged -= digitalZoom_VisibleChanged;
			}

			_digitalZoom = value;
			if (_digitalZoom != null)
			{
				_digitalZoom.InitZoomSteps(Steps);

				_digitalZoom.SetDefaultZoomState(_isDefaultZoomNow);
				_digitalZoom.SetFitButtonState(_isAutoFitEnableRequested);
				
				_digitalZoom.PrepareSceneExecuted += digitalZoom_PrepareSceneExecuted;
				_digitalZoom.VisibleChanged += digitalZoom_VisibleChanged;
			}
		}
	}

	public void UpdateZoomValue(float newZoomValue, bool isDefaultNow, bool showZoomControl = true)
	{
		// The flag is stored even with no control attached, so the DigitalZoom setter can apply it
		// later.
		this._isDefaultZoomNow = isDefaultNow;
		if (this._digitalZoom == null)
		{
			return;
		}

		this._digitalZoom.SetDefaultZoomState(isDefaultNow);
		
		// The values are compared before assigning so the result reflects old against new; an
		// unchanged value only restarts the hide countdown instead of setting visibility.
		bool zoomValueChanged = !MathHelper.FloatEqual(this._digitalZoom.CurrentZoomValue, newZoomValue, 4);
		this._digitalZoom.CurrentZoomValue = newZoomValue;
		if (showZoomControl)
		{
			this.updateVisibilityByCurrentZoom(true, zoomValueChanged);
			return;
		}

		this.updateVisibilityByCurrentZoom(false);
	}

	public void UpdateAutoFitState(bool autoFitEnabled)
	{
		this._isAutoFitEnableRequested = autoFitEnabled;
		if (this._digitalZoom != null)
		{
			this._digitalZoom.SetFitButtonState(this._isAutoFitEnableRequested);
		}
	}

	public bool IsAutoFitMutable
	{
		get { return _digitalZoom != null && this._digitalZoom.IsFitButtonUsing; }
	}
	
	public IList<float> Steps
	{
		get
		{
			return _steps;
		}
	}
	
	public bool IsDigitalZoomVisible
	{
		get 
		{
			return _digitalZoom != null && _digitalZoom.IsVisible;
		}
		set
		{
			if (_digitalZoom == null)
			{
				return;
			}

			// The countdown is restarted here only when the assignment left visibility unchanged;
			// the subscribed VisibleChanged handler also restarts it.
			var wasVisible = _digitalZoom.IsVisible;
			_digitalZoom.IsVisible = value;
			if (wasVisible == _digitalZoom.IsVisible)
			{
				this.setDigitalZoomDisappearanceCounter(true);
			}
		}
	}
	
	public void InitZoomSteps(IEnumerable<float> steps)
	{
		// A copy of the steps is kept for step navigation and for controls attached later.
		this._steps = steps.ToList();
		if (this._digitalZoom == null)
		{
			return;
		}

		this._digitalZoom.InitZoomSteps(steps);
	}
	
	public float GetPreviousZoomStep(float currentZoom)
	{
		// Steps must not be empty, since index 0 is read. With steps {1,2,4} and zoom 2.9, the
		// nearest step is 2 at index 1, so the previous step is 1 and the next step is 4. At
		// either end the end step itself is returned.
		int neareastStepIndex = this.getNearestStep(currentZoom);
		if (neareastStepIndex > 0)
		{
			return this.Steps[neareastStepIndex - 1];
		}
		
		return this.Steps[0];
	}
	
	public float GetNextZoomStep(float currentZoom)
	{
		int neareastStepIndex = this.getNearestStep(currentZoom);
		if (neareastStepIndex < this.Steps.Count - 1)
		{
			return this.Steps[neareastStepIndex + 1];
		}
		
		return this.Steps[this.Steps.Count - 1];
	}
	
	private int getNearestStep(float zoomValue)
	{
		int nearestStepIndex = 0;
		float minDifferenceFromStepToZoom = int.MaxValue;
		for (int stepIdx = 0; stepIdx < this.Steps.Count; stepIdx++)
		{
			float step = this.Steps[stepIdx];
			float differenceFromStepToZoom = Math.Abs(step - zoomValue);

			// A strict comparison means that on a tie the earlier step wins.
			if (differenceFromStepToZoom < minDifferenceFromStepToZoom)
			{
				minDifferenceFromStepToZoom = differenceFromStepToZoom;
				nearestStepIndex = stepIdx;
			}
		}
	
		return nearestStepIndex;
	}

	private void setDigitalZoomDisappearanceCounter(bool startCounting)
	{
		// Counting starts only when it is requested, the control is visible and the zoom is at
		// default; otherwise the deadline is reset to MinValue and the animation is stopped.
		startCounting = startCounting && _digitalZoom.IsVisible && this._isDefaultZoomNow;
		_digitalZoomDisappearanceTime = startCounting ? DateTime.Now.AddMilliseconds(DIGITAL_ZOOM_SHOW_TIME) : DateTime.MinValue;
		if (_digitalZoom != null)
		{
			_digitalZoom.IsAnimationActive = startCounting;
		}
	}

	private void digitalZoom_VisibleChanged(object sender, EventArgs e)
	{
		setDigitalZoomDisappearanceCounter(true);
	}

	private void updateVisibilityByCurrentZoom(bool showZoomControl, bool wasZoomChange = true)
	{
		if (showZoomControl)
		{
			if (wasZoomChange)
			{
				this.IsDigitalZoomVisible = true;
			}
			else
			{
				this.setDigitalZoomDisappearanceCounter(true);
			}

			return;
		}

		this.IsDigitalZoomVisible = false;
	}

	private void digitalZoom_PrepareSceneExecuted(object sender, EventArgs e)
	{
		// Once the deadline passes the control is hidden; if there is no deadline or the control
		// is not visible, the counter is cleared.
		if (_digitalZoomDisappearanceTime != DateTime.MinValue && _digitalZoom != null && _digitalZoom.IsVisible)
		{
			if (DateTime.Now > _digitalZoomDisappearanceTime)
			{
				this.IsDigitalZoomVisible = false;	
			}

			return;
		}

		setDigitalZoomDisappearanceCounter(false);
	}
}
}
