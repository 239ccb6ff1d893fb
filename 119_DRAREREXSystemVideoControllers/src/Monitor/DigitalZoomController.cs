/*
 * Keeps one digital zoom control attached to whichever video channel view of a monitor is
 * selected, and decides when that control is shown. The constructor hides the zoom and subscribes
 * to the monitor's mode, idle and substrate visibility events, and Dispose removes those three
 * handlers. SetSelectableControl detaches the previous view and channel before attaching the new
 * ones, so only one channel listens for toggle requests at a time. Visibility is recomputed on
 * these events. The zoom shows in layout editing or when the view is zoomed away from its default,
 * and each change is followed by asking the channel to refresh zoom availability.
 */
using DRAREREX.Framework.BaseUtils;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.DigitalZoom;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controls.Monitor;

using System;

namespace DRAREREX.System.Video.Controllers.Monitor
{
	/// <summary>
	/// Контроллер цифрового зума.
	/// </summary>
	public class DigitalZoomController : IDisposable
	{
		/// <summary>
		/// _activeView and _channel are set together in SetSelectableControl, and both stay null
		/// when no channel view is selected.
		/// </summary>
		private DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.IVideoChannelView _activeView;
		private DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.IVideoChannel _channel;
		private IDigitalZoom _digitalZoom;
		private IVideoMonitorView _view;

		public DigitalZoomController(IVideoMonitorView view, IDigitalZoom digitalZoom)
		{
			_digitalZoom = Guard.ArgumentNotNull(digitalZoom, "digitalZoom");
			_view = Guard.ArgumentNotNull(view, "view");
			_digitalZoom.IsVisible = false;
			_view.MonitoringModeChanged += view_MonitoringModeChanged;
			_view.BeforeSetIdleMode += view_MouseIdleChanged;
			_view.Substrate.VisibleChanged += substrate_VisibleChanged;

			setFitButtonVisible();
		}

		public void Dispose()
		{
			_view.Substrate.VisibleChanged -= substrate_VisibleChanged;
			_view.MonitoringModeChanged -= view_MonitoringModeChanged;
			_view.BeforeSetIdleMode -= view_MouseIdleChanged;
		}

		/// <summary>
		/// Устанавливает элемент, для которого осуществляется контроль за видимостью зума.
		/// </summary>
		/// <param name="control">Элемент, на котором производится контроль за видимостью зума.</param>
		public void SetSelectableControl(ISelectableControl control)
		{
			// Selecting the same view again returns early, which avoids subscribing the toggle
			// handler twice.
			if (_activeView == control)
			{
				return;
			}
			if (_activeView != null)
			{
				if (_channel != null)
				{
					_channel.StateController.ChangeDigitalZoomVisibilityRequested -= channel_ChangeDigitalZoomVisibilityRequested;
					_channel = null;
				}
				_activeView.ZoomController.DigitalZoomControl = null;
				_activeView = null;
			}
			DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.IVideoChannelView activeView = control as DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.IVideoChannelView;
			if (activeView != null)
			{
				// A view with no matching channel leaves both fields null, and
				// setDigitalZoomVisibility then hides the zoom.
				_channel = _view.ChannelCollection.GetChannelBy(activeView);

				if (_channel != null)
				{
					_activeView = activeView;
					_channel.StateController.ChangeDigitalZoomVisibilityRequested += channel_ChangeDigitalZoomVisibilityRequested;
					_activeView.ZoomController.DigitalZoomControl = _digitalZoom;
				}
			}
			setDigitalZoomVisibility();
		}

		private void substrate_VisibleChanged(object sender, EventArgs e)
		{
			setDigitalZoomVisibility();
		}

		private void channel_ChangeDigitalZoomVisibilityRequested(object sender, EventArgs e)
		{
			// This handler toggles the zoom instead of recomputing it, so the next idle or
			// substrate visibility event can override the toggle through setDigitalZoomVisibility.
			_digitalZoom.IsVisible = !_digitalZoom.IsVisible;
			updateDigitalZoomController();
		}

		private void view_MouseIdleChanged(object sender, EventArgs e)
		{
			setDigitalZoomVisibility();
		}

		private void setDigitalZoomVisibility()
		{
			if (_channel == null)
			{
				_digitalZoom.IsVisible = false;
				return;
			}

			// Example: a zoomed-in view outside layout editing keeps the zoom visible, while a
			// view at default zoom outside layout editing hides it.
			_digitalZoom.IsVisible =
				_view.MonitoringMode == DRAREREX.Framework.UI.Contracts.LayoutManager.MonitorViewMode.LayoutEditing
				|| (_activeView.ZoomController.IsDefaultZoom() == false);
			updateDigitalZoomController();
		}

		private void updateDigitalZoomController()
		{
			if (_channel != null)
			{
				_channel.VideoZoomController.UpdateDigitalZoomAvailability();
			}
		}

		private void view_MonitoringModeChanged(object sender, EventArgs e)
		{
			setFitButtonVisible();
		}

		private void setFitButtonVisible()
		{
			// The fit button is used only in layout editing, and this is re-evaluated on each
			// monitoring mode change.
			_digitalZoom.IsFitButtonUsing = _view.MonitoringMode == DRAREREX.Framework.UI.Contracts.LayoutManager.MonitorViewMode.LayoutEditing;
		}
	}
}
