/*
 * Wires the zoom and immersion buttons of the selected control, and the zoom buttons of the
 * monitor's substrate parts, to zoom requests, and sets their enabled and visible state. Clicks
 * are checked against the owning monitor zoom controller before being passed on through the base
 * class's request methods. When a zoom-out is not possible, or a zoom-in leaves the monitor at the
 * main step, the map is toggled. A control that reports too small a size is zoomed in when it asks
 * for it or when the monitor enters a mode other than normal or layout editing.
 */
using System;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Container;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.Substrate;
using DRAREREX.Framework.UI.Contracts.Zoom;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Contracts.Controls.Monitor.Board;

namespace DRAREREX.System.Video.Controls.Monitor.Zoom.Controllers
{
	/// <summary>
	/// Created, subscribed to and disposed by MonitorZoomController.
	/// </summary>
	public class SelectedControlZoomController : AbstractControlZoomController
	{
		private readonly IVideoMonitorView _videoMonitorView;
		/// <summary>
		/// The control whose buttons and events are currently subscribed, or null when nothing is
		/// selected.
		/// </summary>
		private ISelectableControl _selectedControl;
        /// <summary>
        /// Set after construction through SetMonitorZoomController; the click handlers and
        /// tryZoomInIfCellSmall use it without a null check, so it must be set before any click
        /// arrives.
        /// </summary>
        private IMonitorZoomController _monitorZoomController;
        /// <summary>
        /// When true, the next finished zoom triggers one small-cell zoom-in attempt.
        /// </summary>
        private bool _isZoomInIfCellSmallRequested;

        public SelectedControlZoomController(IVideoMonitorView view)
		{
			_videoMonitorView = Framework.BaseUtils.Guard.ArgumentNotNull(view, nameof(view));

			_videoMonitorView.MonitoringModeChanged += videoMonitorView_MonitoringModeChanged;
        }

        public void SetMonitorZoomController(IMonitorZoomController monitorZoomController)
        {
            // Unsubscribing first keeps a repeated call from leaving the previous controller's
            // handler attached.
            unsubscribeMonitorZoomController();
            _monitorZoomController = monitorZoomController;
            subscribeMonitorZoomController();
        }

        public override void Dispose()
		{
            unsubscribeMonitorZoomController();
            _videoMonitorView.MonitoringModeChanged -= videoMonitorView_MonitoringModeChanged;
          
			// Clearing the selection also removes the control and substrate handlers and hides the
			// channel's buttons.
			SetSelectedControl(null);
		}

		public void SetSelectedControl(ISelectableControl control)
		{
			// The previous control is always unsubscribed before a new one is attached, so click
			// handlers on the shared substrate parts never stack up. In layout editing,
			// deselecting also requests a zoom-out.
			if (_selectedControl != null)
			{
				unsubscribeFromControl();
				_selectedControl = null;
				if (_videoMonitorView.MonitoringMode.IsLayoutEditing) OnZoomOutRequest();
			}
			if (control != null)
			{
				_selectedControl = control;
				subscribeToControl();
			}
		}

        private void monitorZoomController_ZoomProcessFinished(object sender, EventArgs e)
        {
            if (!_isZoomInIfCellSmallRequested) return;
            // The flag is cleared before the retry, so one request yields one attempt.
            _isZoomInIfCellSmallRequested = false;
            tryZoomInIfCellSmall();
        }

		/// <summary>
		/// Установка доступности кнопок изменения размеров окна выбранного контрола
		/// </summary>
		public override void ZoomButtonAvailability(bool isZoomInAvailable, bool isZoomOutAvailable)
		{
			// Without a selected control the buttons keep their current state.
			if (_selectedControl == null) return;

			// A control that is not zoomable disables both directions, whatever the monitor
			// allows.
			bool selectedControlZoomable = _selectedControl.IsZoomable;

			setZoomButtonAvailability(selectedControlZoomable && isZoomInAvailable, selectedControlZoomable && isZoomOutAvailable);
		}

		private void selectedControl_ZoomInIfCellSmallRequested(object sender, EventArgs e)
		{
			tryZoomInIfCellSmall();
		}
        
        private void subscribeSubstrate()
        {
            // A video channel exposes zoom and immersion buttons under Elements, while a board
            // container has only zoom buttons; each button is wired only if present.
            IVideoChannelView videoChannelView = _selectedControl as IVideoChannelView;
            if (videoChannelView != null)
            {
                if (videoChannelView.Elements.ZoomInButton != null)
                {
                    videoChannelView.Elements.ZoomInButton.Click += view_ZoomInRequest;
                }
                if (videoChannelView.Elements.ZoomOutButton != null)
                {
                    videoChannelView.Elements.ZoomOutButton.Click += view_ZoomOutRequest;
                }

                if (videoChannelView.Elements.ImmersionButton != null)
                {
                    videoChannelView.Elements.ImmersionButton.Click += view_ImmersionRequest;
                }
            }
            else
            {
                IBoardContainer boardContainer = _selectedControl as IBoardContainer;
                if (boardContainer != null)
                {
                    if (boardContainer.ZoomInButton != null)
                    {
                        boardContainer.ZoomInButton.Click += view_ZoomInRequest;
                    }
                    if (boardContainer.ZoomOutButton != null)
                    {
                        boardContainer.ZoomOutButton.Click += view_ZoomOutRequest;
                    }
                }
            }

            // Substrate parts belong to the monitor rather than to the control, so they are wired
            // on every selection and unwired on every deselection.
            foreach (IBaseCustomSubstrate part in _videoMonitorView.Substrate.Parts)
            {
                if (part.ZoomInButton != null)
                {
                    part.ZoomInButton.Click += view_ZoomInRequest;
                }
                if (part.ZoomOutButton != null)
                {
                    part.ZoomOutButton.Click += view_ZoomOutRequest;
                }
            }
        }

        /// <summary>
        /// Mirrors subscribeSubstrate and also hides the channel's buttons, so a deselected channel
        /// shows none of them; board buttons are only detached.
        /// </summary>
        private void unsubscribeSubstrate()
        {
            IVideoChannelView videoChannelView = _selectedControl as IVideoChannelView;
            if (videoChannelView != null)
            {
                if (videoChannelView.Elements.ZoomInButton != null)
                {
                    videoChannelView.Elements.ZoomInButton.Click -= view_ZoomInRequest;
                    videoChannelView.Elements.ZoomInButton.IsVisible = false;
                }
                if (videoChannelView.Elements.ZoomOutButton != null)
                {
                    videoChannelView.Elements.ZoomOutButton.Click -= view_ZoomOutRequest;
                    videoChannelView.Elements.ZoomOutButton.IsVisible = false;
                }

                if (videoChannelView.Elements.ImmersionButton != null)
                {
                    videoChannelView.Elements.ImmersionButton.Click -= view_ImmersionRequest;
                    videoChannelView.Elements.ImmersionButton.IsVisible = false;
                }
            }
            else
            {
                IBoardContainer boardContainer = _selectedControl as IBoardContainer;
                if (boardContainer != null)
                {
                    if (boardContainer.ZoomInButton != null)
                    {
                        boardContainer.ZoomInButton.Click -= view_ZoomInRequest;
                    }
                    if (boardContainer.ZoomOutButton != null)
                    {
                        boardContainer.ZoomOutButton.Click -= view_ZoomOutRequest;
                    }
                }
            }

            foreach (IBaseCustomSubstrate part in _videoMonitorView.Substrate.Parts)
            {
                if (part.ZoomInButton != null)
                {
                    part.ZoomInButton.Click -= view_ZoomInRequest;
                }
                if (part.ZoomOutButton != null)
                {
                    part.ZoomOutButton.Click -= view_ZoomOutRequest;
                }
            }
        }
        /// <summary>
        /// In layout editing a double click does nothing here.
        /// </summary>
        private void selectedControl_MouseDoubleClick(object sender, MouseEventArgs e)
		{
			// Пробрасывает запросы о раскрытии/втягивании подложки из контрола в монитор
			if (!_videoMonitorView.MonitoringMode.IsLayoutEditing) OnExpandOrCollapseRequest();
		}

        private void view_ZoomOutRequest(object sender, EventArgs e)
        {
            // Uses the container's own selected index. When no zoom-out step is left and the
            // monitor shows the channel view, the click opens the map instead, which is why
            // setZoomButtonAvailability keeps zoom-out enabled while the map button is visible.
            if (_monitorZoomController.IsZoomPossibleForChannel(Framework.UI.Contracts.Zoom.ZoomType.ZoomOut, _videoMonitorView.ChannelContainer.GetSelectedControlIndex()))
            {
                OnZoomOutRequest();
            }
            else if (_videoMonitorView.ViewMode.MapViewMode == MapViewMode.ChannelView)
            {
                _videoMonitorView.ToggleMap();
            }
        }

        private void view_ZoomInRequest(object sender, EventArgs e)
        {
            // Uses the container's own selected index; the map check below runs whether or not the
            // zoom-in was passed on.
            if (_monitorZoomController.IsZoomPossibleForChannel(Framework.UI.Contracts.Zoom.ZoomType.ZoomIn, _videoMonitorView.ChannelContainer.GetSelectedControlIndex()))
            {
                OnZoomInRequest();
            }

            //Если карта видна и другие фреймы не активны -
            //возвращаемся к обычному режиму (скрываем карту)
            if (_videoMonitorView.ViewMode.MapViewMode == MapViewMode.MapView && _monitorZoomController.Step == ZoomStep.Main)
            {
                _videoMonitorView.ToggleMap();
            }
        }

        private void view_ImmersionRequest(object sender, EventArgs e)
        {
            // Immersion cannot be requested from the all-cameras map view.
            if (_videoMonitorView.ViewMode.MapViewMode == MapViewMode.AllCamerasMapView)
            {
                return;
            }
            
            _videoMonitorView.Substrate.RequestImmersionMode();
        }

        private void subscribeToControl()
		{
		    subscribeSubstrate();
            _selectedControl.MouseDoubleClick += selectedControl_MouseDoubleClick;
            _selectedControl.ZoomInIfCellSmallRequested += selectedControl_ZoomInIfCellSmallRequested;
		}

		private void unsubscribeFromControl()
		{
		    unsubscribeSubstrate();
		    _selectedControl.MouseDoubleClick -= selectedControl_MouseDoubleClick;
			_selectedControl.ZoomInIfCellSmallRequested -= selectedControl_ZoomInIfCellSmallRequested;
		}

        private void tryZoomInIfCellSmall()
        {
            // The field is read once into a local, so every check refers to the same control.
            ISelectableControl selectableControl = _selectedControl;
            // Zooms in only when the control reports too small a size and the monitor is still at
            // the first step, so each call adds at most one step.
            if (selectableControl != null && !selectableControl.IsSizeEnough && _monitorZoomController.Step == ZoomStep.FirstStep)
            {
                OnZoomInRequest();
            }
        }

        private void setZoomButtonAvailability(bool isZoomInAvailable, bool isZoomOutAvailable)
		{
			//Доступность панели иммерсии
			IVideoChannel selectedChannel = _videoMonitorView.ChannelCollection.SelectedChannel;
            // The immersion state comes from the channel collection's selected channel, not from
            // _selectedControl.
            bool selectedControlHasCamera = selectedChannel != null && selectedChannel.Camera != null;
		    bool isCameraOnMap = selectedControlHasCamera && selectedChannel.IsCameraOnMap;
            // After the immersion panel is updated, zoom-out is forced on when search is off, the
            // view shows channels and the map button is visible. Example: a false zoom-out flag
            // then becomes true, so the click can open the map.
            _videoMonitorView.Substrate.UpdateImmersionInButtonAvailability(selectedControlHasCamera, isCameraOnMap);

            //Доступность кнопки выхода из карты
            isZoomOutAvailable = isZoomOutAvailable
                                 || !_videoMonitorView.IsSearchingOn
                                    && (_videoMonitorView.ViewMode.MapViewMode == MapViewMode.ChannelView
                                            && _videoMonitorView.MapButton?.IsVisible == true
                                    );

            if (selectedChannel != null)
			{
				bool isImmersionAvailable = _videoMonitorView.Substrate.IsImmersionAvailable;
				// Channel buttons are shown only with the VisibleForChannel or VisibleAll dock
				// style.
				bool areChannelButtonsDocked = selectedChannel.View.Elements.View.ButtonDockStyle.In(VideoFrameButtonDockStyle.VisibleForChannel, VideoFrameButtonDockStyle.VisibleAll);
				
				//Доступность кнопки иммерсии
                selectedChannel.View.Elements.ImmersionButton.IsEnabled = isCameraOnMap;
				// The immersion button is enabled only for a camera on the map. It is shown for
				// any camera when immersion is available, layout editing is off and the buttons
				// are docked.
				selectedChannel.View.Elements.ImmersionButton.IsVisible = selectedControlHasCamera && isImmersionAvailable
                                                                          && !_videoMonitorView.MonitoringMode.IsLayoutEditing
                                                                          && areChannelButtonsDocked;

                //Доступность кнопки зума
                selectedChannel.View.Elements.ZoomInButton.IsEnabled = isZoomInAvailable;
				// Enabled state follows the computed availability, and visibility follows only the
				// dock style.
				selectedChannel.View.Elements.ZoomOutButton.IsEnabled = isZoomOutAvailable;
				selectedChannel.View.Elements.ZoomInButton.IsVisible = areChannelButtonsDocked;
				selectedChannel.View.Elements.ZoomOutButton.IsVisible = areChannelButtonsDocked;
			}

			//Доступность кнопок зума окна
			_videoMonitorView.Substrate.UpdateZoomButtonsAvailability(isZoomInAvailable, isZoomOutAvailable);
		}

		private void videoMonitorView_MonitoringModeChanged(object sender, EventArgs e)
		{
			// Entering normal mode or layout editing does nothing; entering any other mode
			// triggers a small-cell zoom-in attempt.
			if (_videoMonitorView.MonitoringMode.IsLayoutEditing || _videoMonitorView.MonitoringMode.IsNormal) return;

			// пытаемся увеличить мелкую ячейку при переходе из layout edit или normal в другой режим
			tryZoomInIfCellSmall();
		}

        private void subscribeMonitorZoomController()
        {
            if (_monitorZoomController != null)
            {
                // Lets a deferred small-cell zoom-in wait until the running zoom has finished.
                _monitorZoomController.ZoomProcessFinished += monitorZoomController_ZoomProcessFinished;
            }
        }

        private void unsubscribeMonitorZoomController()
        {
            if (_monitorZoomController != null)
            {
                _monitorZoomController.ZoomProcessFinished -= monitorZoomController_ZoomProcessFinished;
            }
        }
	}
}
