/*
 * Controls the alert panel container on a video monitor through container state objects (hidden,
 * opened, full screen), with exactly one active at a time. The constructor picks the starting
 * state from the container's own opening state, then wires button, hotkey, layout and
 * alert-selection events. Each handler forwards to the active state, which raises
 * NextStateRequested when it wants to be replaced and supplies its successor through GetNextState.
 * Selecting an alert may open a one-camera layout, asks the monitor controller to review the alert
 * on a channel, and then may switch layout. Dispose tears all of this down in separate guarded
 * steps.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.Controllers;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.AlertView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Widget;
using DRAREREX.Framework.UI.Contracts.Joystick;
using DRAREREX.Framework.UI.Contracts.TopPanel;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Contracts.Controllers.Monitor;
using DRAREREX.System.Video.Contracts.Controls.AlertPanel;
using DRAREREX.System.Video.Contracts.Controls.Monitor;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Controllers.AlertPanel.AlertContainerStates;
using GlobalHotkeyCommands = DRAREREX.Framework.Joystick.HotKeyComands.GlobalCommands.Common;

namespace DRAREREX.System.Video.Controllers.AlertPanel
{
    public class AlertPanelContainerController : IDisposable
    {
        private static readonly ILogger Log = Framework.BaseUtils.Logging.Log.WithContext<AlertPanelContainerController>();

        #region Fields

        private readonly IVideoMonitorView _videoMonitor;
        private readonly ControllerManager _controllerManager;
        private readonly IVideoMonitorModelProxy _model;

        private readonly IAlertPanelContainer _panelContainer;

        /// <summary>
        /// Active container state; every button, mouse and hotkey event is delegated to it. It is
        /// null only after Dispose has run setState(null).
        /// </summary>
        private AbstractContainerState _state;
        /// <summary>
        /// State that was active when the center button was last pressed. It is compared with
        /// _state so that moves and releases from a gesture begun under one state never reach a
        /// different state.
        /// </summary>
        private AbstractContainerState _mouseDownState;
        private SizeThumbnailController _sizeThumbnailController;

        #endregion

        private readonly IMonitorController _monitorController;
        private readonly IAlertPanelController _panelController;
        private readonly ITopPanel _topPanel;
        private readonly IBusinessLayerProvider _businessLayerProvider;
        private readonly IWidget _rootPane;
        private readonly ISimpleButton _centerButton;
        private readonly ISimpleButton _minButton;
        private readonly ISimpleButton _maxButton;

        public AlertPanelContainerController(IAlertPanel alertPanel, IAlertPanelContainer alertPanelContainer,
            ISimpleButton center, ISimpleButton min, ISimpleButton max,
            ControllerManager controllerManager, IVideoMonitorView videoMonitor, IVideoMonitorModelProxy model,
            IMonitorController monitorController, IAlertPanelController panelController, ITopPanel topPanel, IWidget rootPane,
            IBusinessLayerProvider businessLayerProvider)
        {
            _centerButton = center;
            _minButton = min;
            _maxButton = max;
            _panelController = Guard.ArgumentNotNull(panelController, "panelController");
            _videoMonitor = Guard.ArgumentNotNull(videoMonitor, "videoMonitor");
            _monitorController = Guard.ArgumentNotNull(monitorController, "monitorController");
            _panelContainer = Guard.ArgumentNotNull(alertPanelContainer, "alertPanelContainer");
            _rootPane = Guard.ArgumentNotNull(rootPane, "rootPane");
            _businessLayerProvider = Guard.ArgumentNotNull(businessLayerProvider, "businessLayerProvider");

            _controllerManager = Guard.ArgumentNotNull(controllerManager, "controllerManager");

            _model = Guard.ArgumentNotNull(model, "model");
            _topPanel = topPanel;
            // Ties the panel's thumbnails-per-line count to the container's size control for this
            // controller's lifetime; it is disposed in Dispose.
            _sizeThumbnailController = new SizeThumbnailController(_panelContainer, alertPanel);

            // Starts in the state that matches the container's current opening state, so a
            // container that is already open or full screen is resumed rather than reset to
            // hidden.
            setState(createContainerState());
            subscribeToView();
            _monitorController.LayoutApplied += monitorController_LayoutApplied;

            _panelController.AlertSelected += this.panelController_AlertSelected;

            _centerButton.VisibleChanged += this.centerButton_VisibleChanged;
            _panelContainer.AddPanel(alertPanel);

            this.subscribeToGlobalEvents();
        }

        /// <summary>
        /// When the monitor applies a layout, the layout's alert panel view parameters are pushed
        /// into the container. An opened panel is then hidden and opened again under those
        /// parameters. _state is read again before OpenPanel, so if HidePanel caused a state
        /// switch, the reopen goes to the new state.
        /// </summary>
        private void monitorController_LayoutApplied(object sender, EventArgs e)
        {
            _panelContainer.SetViewStateParameters(_monitorController.CurrentLayout.AlertPanelViewState);
            if (_state.OpeningState == AlertPanelOpeningState.Opened)
            {
                _state.HidePanel();
                _state.OpenPanel();
            }
        }

        /// <summary>
        /// Maps the container's opening state to a new state object; any value other than Opened or
        /// Fullscreen starts hidden.
        /// </summary>
        private AbstractContainerState createContainerState()
        {
            switch (_panelContainer.OpeningState)
            {
                case AlertPanelOpeningState.Opened:
                    return new OpenedContainerState(_videoMonitor, _panelContainer, _centerButton, _minButton, _maxButton);
                case AlertPanelOpeningState.Fullscreen:
                    return new FullScreenContainerState(_videoMonitor, _panelContainer, _centerButton, _minButton, _maxButton);
                default:
                    return new HiddenContainerState(_videoMonitor, _panelContainer, _centerButton, _minButton, _maxButton);
            }
        }

        /// <summary>
        /// The old state is unhooked and deactivated before the new one is hooked and activated on
        /// the root pane, so at most one state reacts to events. The container's OpeningState is
        /// overwritten with the new state's value to keep the two in step. Passing null only
        /// retires the current state.
        /// </summary>
        private void setState(AbstractContainerState state)
        {
            if (_state != null)
            {
                _state.NextStateRequested -= state_NextStateRequested;
                _state.Deactivate();
            }
            _state = state;
            if (_state != null)
            {
                _panelContainer.OpeningState = _state.OpeningState;
                _state.NextStateRequested += state_NextStateRequested;
                _state.Activate(_rootPane);
                // Entering full screen hides both the left and the right side toolbar.
                if (_state is FullScreenContainerState)
                {
                    _controllerManager.SideToolbarManager.HideLeft();
                    _controllerManager.SideToolbarManager.HideRight();
                }
            }
        }

        /// <summary>
        /// States drive their own transitions: a state raises this event and the controller asks
        /// that same state for its successor.
        /// </summary>
        private void state_NextStateRequested(object sender, EventArgs e)
        {
            this.setState(_state.GetNextState());
        }

        #region IDisposable Members
        /// <summary>
        /// Each teardown step has its own try block, so a failure is logged and the remaining steps
        /// still run. setState(null) runs first, so the active state is deactivated before any
        /// event is unhooked.
        /// </summary>
        public void Dispose()
        {
            try
            {
                setState(null);
            }
            catch (Exception exc)
            {
                Log.Error(exc, "Dispose. Error in setState!");
            }

            try
            {
                _monitorController.LayoutApplied -= monitorController_LayoutApplied;
                _panelController.AlertSelected -= this.panelController_AlertSelected;
                _centerButton.VisibleChanged -= this.centerButton_VisibleChanged;
            }
            catch (Exception exc)
            {
                Log.Error(exc, "Dispose. Error while unsubscribe from events!");
            }

            try
            {
                _sizeThumbnailController.Dispose();
                _sizeThumbnailController = null;
            }
            catch (Exception exc)
            {
                Log.Error(exc, "Dispose. Error while disposing _sizeThumbnailController!");
            }

            try
            {
                unsubscribeFromView();
                unsubscribeFromGlobalEvents();
            }
            catch (Exception exc)
            {
                Log.Error(exc, "Dispose. Error while unsubscribe calls!");
            }
        }
        #endregion

        private void centerButton_MouseMove(object sender, ChainedMouseEventArgs e)
        {
            // Example: if the state changes from hidden to opened between the press and this move,
            // the move is dropped until the next press records the new state.
            if (_mouseDownState == _state)
            {
                _state.ProcessMouseMove(e);
            }
        }

        private void centerButton_MouseUp(object sender, ChainedMouseEventArgs e)
        {
            if (_mouseDownState == _state)
            {
                _state.ProcessMouseUp(e);
            }
        }

        private void centerButton_MouseDown(object sender, ChainedMouseEventArgs e)
        {
            // Recorded before forwarding, because ProcessMouseDown may itself switch _state.
            _mouseDownState = _state;
            _state.ProcessMouseDown(e);
        }

        private void maxButton_MouseClick(object sender, EventArgs e)
        {
            _state.OpenToFullscreen();
        }

        private void minButton_MouseClick(object sender, EventArgs e)
        {
            _state.HidePanel();
        }

        /// <summary>
        /// Hiding the center button also hides an opened or full-screen panel; a hidden panel is
        /// left as it is.
        /// </summary>
        private void centerButton_VisibleChanged(object sender, EventArgs e)
        {
            if (!_centerButton.IsVisible &&
                !(_state is HiddenContainerState))
            {
                _state.HidePanel();
            }
        }

        private void subscribeToView()
        {
            _panelContainer.AlertZoomChanged += this.alertPanelContainer_AlertZoomChanged;
            _maxButton.MouseClick += this.maxButton_MouseClick;
            _minButton.MouseClick += this.minButton_MouseClick;

            _centerButton.MouseDown += this.centerButton_MouseDown;
            _centerButton.MouseUp += this.centerButton_MouseUp;
            _centerButton.MouseMove += this.centerButton_MouseMove;
        }

        /// <summary>
        /// Removes exactly the handlers added in subscribeToView.
        /// </summary>
        private void unsubscribeFromView()
        {
            _panelContainer.AlertZoomChanged -= this.alertPanelContainer_AlertZoomChanged;
            _maxButton.MouseClick -= this.maxButton_MouseClick;
            _minButton.MouseClick -= this.minButton_MouseClick;

            _centerButton.MouseDown -= this.centerButton_MouseDown;
            _centerButton.MouseUp -= this.centerButton_MouseUp;
            _centerButton.MouseMove -= this.centerButton_MouseMove;
        }

        private void alertPanelContainer_AlertZoomChanged(object sender, EventArgs e)
        {
            // Passes the container's zoom flag on to the panel controller.
            _panelController.ZoomAlerts(_panelContainer.IsAlertZoomed);
        }

        /// <summary>
        /// This is an async void event handler, so the outer try catches everything; an exception
        /// escaping here would not reach the code that raised the event.
        /// </summary>
        private async void panelController_AlertSelected(object sender, DataEventArgs<Contracts.Controls.AlertSelector.IAlertInfo> e)
        {
            try
            {
                var currentAlertProcessed = _businessLayerProvider.AlertWorkflowProcessor.ProcessedAlert;

                // Selecting the alert that the workflow is already processing does nothing.
                if (currentAlertProcessed != null && currentAlertProcessed.Id == e.Data.AlertId)
                {
                    return;
                }

                // A full-screen container is dropped straight to the opened state, without going
                // through GetNextState.
                if (_panelContainer.OpeningState == AlertPanelOpeningState.Fullscreen)
                {
                    setState(new OpenedContainerState(_videoMonitor, _panelContainer, _centerButton, _minButton, _maxButton));
                }

                bool processAlertToSelect = false;
                var alertCamera = e.Data.Camera;
                var manager = _businessLayerProvider.LayoutManager;
                var currentLayout = _monitorController.CurrentLayout;

                // The condition is false only when the current layout is the temporary one-camera
                // layout in a map view mode other than OnlyMap. In that case the alert is shown in
                // that layout as it stands and no layout switch follows. In every other case the
                // flag is set, so the layout is switched after review.
                if (currentLayout.LayoutGuid != StandardLayoutId.XKRATOR_ONE_GUID ||
                    !currentLayout.IsTemporary ||
                    (currentLayout.IsTemporary && currentLayout.MapViewMode == MapViewMode.OnlyMap))
                {
                    if (_panelContainer.IsFullScreen)
                    {
                        // The one-camera layout opens on the display of the additional form that
                        // hosts this monitor controller; if no form matches, the display id is
                        // null.
                        var layoutSwitcher = ServiceLocator.GetInstanceOrDefault<ILayoutSwitcher>();
                        var sourceWindow = ServiceLocator.GetInstance<IAdditionalFormCreator>().FormControllers.FirstOrDefault(c => c.MonitorController == _monitorController);
                        var layout = manager.CreateOneKratorLayoutForCamera(alertCamera);

                        await layoutSwitcher.OpenLayoutAsync(layout: layout, displayId: sourceWindow?.Screen.DeviceName);
                    }
                    processAlertToSelect = true;
                }

                // In the temporary one-camera layout the alert goes to its first channel;
                // otherwise the channel already bound to the alert camera is used.
                var channel = currentLayout.LayoutGuid == StandardLayoutId.XKRATOR_ONE_GUID && currentLayout.IsTemporary
                                ? _videoMonitor.ChannelCollection.Channels.FirstOrDefault()
                                : _videoMonitor.ChannelCollection.GetChannelBy(alertCamera);

                // With no channel the method returns before review, so the finally block below is
                // never reached and no layout switch happens.
                if (channel == null)
                {
                    return;
                }
                try
                {
                    await _monitorController.ReviewAlertAsync(channel, alertCamera, e.Data.AlertId);
                }
                catch (Exception ex)
                {
                    Log.Error(ex, $"Process alert failed. AlertId = {e.Data.AlertId}");
                }
                finally
                {
                    // Runs even when the review throws, so the layout still follows the alert
                    // camera, passing the container's current opening state.
                    if (processAlertToSelect)
                    {
                        await _controllerManager.SwitchLayoutForAsync(alertCamera,
                            _panelContainer.OpeningState).ConfigureAwait(false);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Can`t process alert selection");
            }
        }

        #region Global events
        private void subscribeToGlobalEvents()
        {
            ServiceLocator.GetInstance<IHotKeysInputManager>().CommandExecuteRequest +=
                this.hotKeys_CommandExecuteRequest;
        }

        private void unsubscribeFromGlobalEvents()
        {
            var hotKeysInputManager = ServiceLocator.GetInstance<IHotKeysInputManager>();
            if (hotKeysInputManager != null)
            {
                hotKeysInputManager.CommandExecuteRequest -= this.hotKeys_CommandExecuteRequest;
            }
        }

        /// <summary>
        /// The OpenAlertPanel hotkey acts like a center button click on the active state; other
        /// commands are ignored.
        /// </summary>
        private void hotKeys_CommandExecuteRequest(object sender, HotKeyCommandEventArgs dataEventArgs)
        {
            if (dataEventArgs.Command is GlobalHotkeyCommands.OpenAlertPanel)
            {
                _state.ProcessCenterButtonClick();
            }
        }

        #endregion
    }
}
