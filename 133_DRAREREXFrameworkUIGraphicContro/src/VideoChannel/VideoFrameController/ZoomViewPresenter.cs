/*
 * Turns mouse, wheel and hotkey input on a video channel view into zoom, pan and move-to-point
 * requests, which it raises as events and leaves to subscribers to carry out. Start wires handlers
 * to the elements view, the frame, the channel view and the hotkey manager, and Stop detaches
 * them; the availability checks read the channel that Start stores. A left-drag on an unzoomed
 * frame draws a rectangle in the area zoom view, which becomes a fractional zoom area on release.
 * While zoomed, drags and hotkey moves become drag requests instead. The zoomed flag comes from
 * outside through SetZoomedState, and the active flag decides whether single clicks move to a
 * point or scene preparations are forwarded.
 */
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;
using System;
using System.Windows.Forms;
using DRAREREX.Framework.Joystick.HotKeyComands.LiveVideoCommands.Telemetry;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.AreaZoomView;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.Joystick;
using DRAREREX.Framework.UI.Contracts.LayoutManager;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using PointF = System.Drawing.PointF;
using Timer = System.Threading.Timer;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.VideoFrameController
{
    public class ZoomViewPresenter
    {
        /// <summary>
        /// Discrete hotkey moves truncate the telemetry value and then multiply by this step, so X
        /// = 0.5 gives 2 * (int)-0.5 = 0 and produces no move.
        /// </summary>
        private const int DISCRETE_MOVE_STEP = 2;
        /// <summary>
        /// Continuous moves multiply by this step and then round, so X = 0.5 gives -round(6) = -6.
        /// </summary>
        private const int CONTINUOUS_MOVE_STEP = 12;

        private readonly IVideoChannelElementsView _elementsView;
        private readonly IVideoChannelView _channelView;
        private readonly IVideoFrame _frame;

        private IVideoChannel _channel;
        /// <summary>
        /// Set on mouse down and cleared on every mouse up, even when zoom operations are
        /// unavailable.
        /// </summary>
        private bool _isLeftButtonPressed;
        private bool _isZoomDragButtonPressed;
        /// <summary>
        /// Reference point for drag deltas; each move that emits a drag updates it so the next
        /// delta is relative.
        /// </summary>
        private global::System.Drawing.Point _lastMouseLocation;
        private readonly MouseSingleClickObserver _mouseSingleClickObserver;

        /// <summary>
        /// Chooses between rectangle selection when false and dragging when true, and gates hotkey
        /// moves; only SetZoomedState changes it.
        /// </summary>
        private bool _isZoomed;

        /// <summary>
        /// Repeats a drag request while a continuous move hotkey is active; it is replaced on every
        /// move command and disposed in Stop.
        /// </summary>
        private Timer _timer;

        public ZoomViewPresenter(IVideoChannelView view)
        {
            _channelView = view;
            _elementsView = view.Elements.View;
            _frame = view.VideoFrame;
            _isZoomed = false;
            _mouseSingleClickObserver = new MouseSingleClickObserver();
        }

        /// <summary>
        /// Carries plus or minus the sensitivity and the mouse location, which is null for hotkey
        /// zooms.
        /// </summary>
        public event KeyValueDataEventHandler<double, global::System.Drawing.Point?> ZoomToNextOrPreviousStepRequested;

        /// <summary>
        /// Carries the selected area as fractions of the area zoom view's client size.
        /// </summary>
        public event DataEventHandler<global::System.Drawing.RectangleF> AreaZoomRequested;

        /// <summary>
        /// Carries the new location first and the old one second; hotkey moves pass the origin as
        /// the old one.
        /// </summary>
        public event KeyValueDataEventHandler<global::System.Drawing.Point, global::System.Drawing.Point> MouseDragRequested;

        public event DataEventHandler<global::System.Drawing.Point> MoveToPointRequested;

        public event EventHandler FramePrepareSceneExecuted;

        public bool IsChannelActive { get; private set; }

        /// <summary>
        /// Every condition must hold. The last one requires the form that hosts the root pane to be
        /// the active form, so input is ignored while another window has focus.
        /// </summary>
        public bool IsZoomOperationsAvailable
        {
            get
            {
                return
                    _frame.IsContentReceived &&
                    isZoomAvailable() &&
                    _channel.MonitoringModeType != MonitoringModeType.Stream &&
                    !_elementsView.IsShowZoomedAreaEnabled &&
                    !_channelView.IsAnyAround &&
                    !_channel.IsFastSearchMode &&
                    _channelView.GetRootPane()?.PeerContainer.FindForm() == Form.ActiveForm;
            }
        }

        /// <summary>
        /// The single-click observer starts here only if the channel is already active; otherwise
        /// UpdateChannelSelectingAndIdleState starts it later.
        /// </summary>
        public void Start(IVideoChannel channel)
        {
            _channel = channel;

            _elementsView.MouseMove += elementsView_MouseMove;
            _elementsView.MouseUp += elementsView_MouseUp;
            _elementsView.MouseDown += elementsView_MouseDown;
            _elementsView.MouseWheel += elementsView_MouseWheel;
            _elementsView.VisibleChanged += elementsView_VisibleChanged;

            if (IsChannelActive)
            {
                startMouseSingleClickObserver();
            }

            _frame.VideoSourceSizeChanged += viewOrFramePanomorphSettingsChanged;
            _frame.PrepareSceneExecuted += frame_PrepareSceneExecuted;
            _frame.Panomorph.PanomorphSettingsChanged += viewOrFramePanomorphSettingsChanged;

            _channelView.LocationChanged += viewOrFramePanomorphSettingsChanged;
            _channelView.SizeChanged += viewOrFramePanomorphSettingsChanged;
            _channelView.ClientSizeChanged += viewOrFramePanomorphSettingsChanged;

            subscribeToGlobalEvents();
        }

        /// <summary>
        /// Disposes any running move timer first, so no drag is posted after the channel is
        /// cleared.
        /// </summary>
        public void Stop()
        {
            if (_timer != null)
            {
                _timer.Dispose();
                _timer = null;
            }

            _elementsView.AreaZoomView.ResetArea();

            _elementsView.MouseMove -= elementsView_MouseMove;
            _elementsView.MouseUp -= elementsView_MouseUp;
            _elementsView.MouseDown -= elementsView_MouseDown;
            _elementsView.MouseWheel -= elementsView_MouseWheel;
            _elementsView.VisibleChanged -= elementsView_VisibleChanged;

            if (IsChannelActive)
            {
                stopMouseSingleClickObserver();
            }

            _frame.VideoSourceSizeChanged -= viewOrFramePanomorphSettingsChanged;

            _frame.PrepareSceneExecuted -= frame_PrepareSceneExecuted;
            _frame.Panomorph.PanomorphSettingsChanged -= viewOrFramePanomorphSettingsChanged;

            _channelView.LocationChanged -= viewOrFramePanomorphSettingsChanged;
            _channelView.SizeChanged -= viewOrFramePanomorphSettingsChanged;
            _channelView.ClientSizeChanged -= viewOrFramePanomorphSettingsChanged;

            // These frame handlers are the ones elementsView_VisibleChanged attaches while the
            // elements view is hidden.
            _channelView.VideoFrame.MouseWheel -= channelView_MouseWheel;
            _channelView.VideoFrame.MouseMove -= elementsView_MouseMove;
            _channelView.VideoFrame.MouseUp -= elementsView_MouseUp;
            _channelView.VideoFrame.MouseDown -= elementsView_MouseDown;

            _channel = null;
            unsubscribeFromGlobalEvents();
        }

        /// <summary>
        /// Acts only when the state changes. An active channel turns single clicks into
        /// move-to-point requests and stops forwarding scene preparations; an inactive one does the
        /// reverse.
        /// </summary>
        public void UpdateChannelSelectingAndIdleState(bool isActive)
        {
            if (IsChannelActive != isActive)
            {
                IsChannelActive = isActive;

                if (IsChannelActive)
                {
                    _frame.PrepareSceneExecuted -= frame_PrepareSceneExecuted;
                    startMouseSingleClickObserver();
                }
                else
                {
                    stopMouseSingleClickObserver();
                    _frame.PrepareSceneExecuted += frame_PrepareSceneExecuted;
                }
            }
        }

        public void SetZoomedState(bool isZoomed)
        {
            _isZoomed = isZoomed;
        }

        private void startMouseSingleClickObserver()
        {
            _mouseSingleClickObserver.Start(_elementsView, _frame, false);
            _mouseSingleClickObserver.MouseSingleClick += mouseSingleClickObserver_MouseSingleClick;
        }

        private void stopMouseSingleClickObserver()
        {
            _mouseSingleClickObserver.MouseSingleClick -= mouseSingleClickObserver_MouseSingleClick;
            _mouseSingleClickObserver.Stop();
        }

        private void mouseSingleClickObserver_MouseSingleClick(object sender, DataEventArgs<global::System.Drawing.Point> e)
        {
            // A click moves the view only while the export mask toggle is off.
            if (IsZoomOperationsAvailable && !_elementsView.ExportMask.IsToggleOn)
            {
                onMoveToPointRequested(e.Data);
            }
        }

        /// <summary>
        /// While the elements overlay is hidden, the same mouse handlers are attached to the video
        /// frame so input still arrives; when it is visible they are removed again and the elements
        /// view's own handlers are the source.
        /// </summary>
        private void elementsView_VisibleChanged(object sender, EventArgs e)
        {
            if (_elementsView.IsVisible)
            {
                _channelView.VideoFrame.MouseWheel -= channelView_MouseWheel;
                _channelView.VideoFrame.MouseMove -= elementsView_MouseMove;
                _channelView.VideoFrame.MouseUp -= elementsView_MouseUp;
                _channelView.VideoFrame.MouseDown -= elementsView_MouseDown;
            }
            else
            {
                _channelView.VideoFrame.MouseWheel += channelView_MouseWheel;
                _channelView.VideoFrame.MouseMove += elementsView_MouseMove;
                _channelView.VideoFrame.MouseUp += elementsView_MouseUp;
                _channelView.VideoFrame.MouseDown += elementsView_MouseDown;
            }
        }

        private void channelView_MouseWheel(object sender, ChainedMouseEventArgs e)
        {
            // Wheel input from the frame is ignored while the overlay is visible, because the
            // overlay's own wheel handler covers that case.
            if (_elementsView.IsVisible)
            {
                return;
            }

            viewMouseWheelProcess(e);
        }

        private void elementsView_MouseWheel(object sender, MouseEventArgs e)
        {
            viewMouseWheelProcess(e);
        }

        private void viewMouseWheelProcess(MouseEventArgs e)
        {
            if (IsZoomOperationsAvailable)
            {
                // A positive delta asks for the next zoom step with sensitivity 1, sending +1 or
                // -1 together with the pointer location.
                onZoomToNextOrPreviousStepRequested(e.Delta > 0, e.Location);
            }
        }

        private void elementsView_MouseMove(object sender, MouseEventArgs e)
        {
            if (!IsZoomOperationsAvailable)
            {
                return;
            }

            // A zoom-drag button drags only while zoomed; with the left button, zoomed means drag
            // and unzoomed means stretching the selection rectangle.
            if (_isZoomDragButtonPressed && _isZoomed)
            {
                onMouseDragRequested(e.Location, _lastMouseLocation);
                _lastMouseLocation = e.Location;
            }
            else if (_isLeftButtonPressed)
            {
                if (_isZoomed)
                {
                    onMouseDragRequested(e.Location, _lastMouseLocation);
                }
                else if (isZoomAvailable())
                {
                    // The sender may be the elements view or the video frame, so the location is
                    // converted into area zoom view coordinates.
                    _elementsView.AreaZoomView.SetCornerPointToView(
                        getAreaZoomViewPoint((IMouseSupport)sender, e.Location));
                }

                _lastMouseLocation = e.Location;
            }
        }

        private void elementsView_MouseUp(object sender, MouseEventArgs e)
        {
            if (IsZoomOperationsAvailable && !_isZoomed)
            {
                if (_isLeftButtonPressed)
                {
                    if (isZoomAvailable())
                    {
                        _elementsView.AreaZoomView.SetCornerPointToView(
                            getAreaZoomViewPoint((IMouseSupport)sender, e.Location));

                        // Identical corners mean a plain click, and no area zoom is requested for
                        // it.
                        if (_elementsView.AreaZoomView.FirstCornerPoint !=
                            _elementsView.AreaZoomView.SecondCornerPoint
                            && !_elementsView.AreaZoomView.IsZoomValueIncorrect)
                        {
                            zoomSelectedArea();
                        }
                    }
                }
                // The selection is cleared after every release while zoom operations are available
                // and the view is unzoomed, whether or not a zoom was requested.
                _elementsView.AreaZoomView.ResetArea();
            }

            _isLeftButtonPressed = false;
            _isZoomDragButtonPressed = false;
        }

        /// <summary>
        /// Both branches require focus and no drag-drop in progress. A Ctrl-left press while
        /// unzoomed fails the first branch and falls through to start a rectangle selection.
        /// </summary>
        private void elementsView_MouseDown(object sender, MouseEventArgs e)
        {
            if (isZoomDragButtonMatch(e) && _channelView.ContainsFocus && !_channelView.IsDragDrop && _isZoomed)
            {
                _isZoomDragButtonPressed = true;
                _lastMouseLocation = e.Location;
            }
            else if (_channelView.ContainsFocus && !_channelView.IsDragDrop && e.Button == MouseButtons.Left &&
                     isZoomAvailable())
            {
                _isLeftButtonPressed = true;
                if (IsZoomOperationsAvailable && !_isZoomed)
                {
                    // The first corner is recorded only when zoom operations are available,
                    // although the left-button flag is set either way.
                    _elementsView.AreaZoomView.FirstCornerPoint = getAreaZoomViewPoint((IMouseSupport)sender, e.Location);
                }
                _lastMouseLocation = e.Location;
            }
        }

        private global::System.Drawing.Point getAreaZoomViewPoint(IMouseSupport mouseEventSender, global::System.Drawing.Point location)
        {
            // Converts a point from the sender's client coordinates into the area zoom view's
            // client coordinates.
            return mouseEventSender.ClientPointToClient(_elementsView.AreaZoomView, location);
        }

        private static bool isZoomDragButtonMatch(MouseEventArgs e)
        {
            // && binds tighter than ||, so the Control key matters only for the left button;
            // middle and right always match.
            return (e.Button == MouseButtons.Middle ||
                    e.Button == MouseButtons.Right ||
                    e.Button == MouseButtons.Left && KeyboardHelper.IsControlKeyPressed);
        }

        private void zoomSelectedArea()
        {
            if (_elementsView.AreaZoomView.IsZoomValueIncorrect)
            {
                return;
            }

            // Example: an area of (50, 25, 100, 50) in a 200 x 100 view gives the fractions (0.25,
            // 0.25, 0.5, 0.5).
            var zoomedArea = _elementsView.AreaZoomView.GetZoomedArea();
            if (zoomedArea.IsEmpty)
            {
                return;
            }

            float x = (float)zoomedArea.Left / _elementsView.AreaZoomView.ClientSize.Width;
            float y = (float)zoomedArea.Top / _elementsView.AreaZoomView.ClientSize.Height;
            float width = (float)zoomedArea.Width / _elementsView.AreaZoomView.ClientSize.Width;
            float height = (float)zoomedArea.Height / _elementsView.AreaZoomView.ClientSize.Height;

            onAreaZoomRequested(new global::System.Drawing.RectangleF(x, y, width, height));
        }

        private void resetAreaZoomView()
        {
            _elementsView.AreaZoomView.ResetArea();
        }

        private void frame_PrepareSceneExecuted(object sender, EventArgs e)
        {
            // Scene preparations are forwarded only for an inactive channel that has received
            // content.
            if (!IsChannelActive && _frame.IsContentReceived)
            {
                onFramePrepareSceneExecuted();
            }
        }

        private void viewOrFramePanomorphSettingsChanged(object sender, EventArgs e)
        {
            // Layout, source-size and panomorph changes clear the selection unless a left-button
            // selection is in progress.
            if (_isLeftButtonPressed)
            {
                return;
            }

            resetAreaZoomView();
        }

        private void onZoomToNextOrPreviousStepRequested(
            bool toNextStep, global::System.Drawing.Point? mousePoint, double sensitivity = 1)
        {
            resetAreaZoomView();
            // Zooming out with sensitivity 0.5 sends -0.5. Any pending selection rectangle is
            // cleared first.
            CallHelper.Call(this, ZoomToNextOrPreviousStepRequested, sensitivity * (toNextStep ? 1 : -1), mousePoint);
        }

        private void onAreaZoomRequested(global::System.Drawing.RectangleF areaBounds)
        {
            resetAreaZoomView();
            CallHelper.Call(this, AreaZoomRequested, areaBounds);
        }

        private void onMouseDragRequested(global::System.Drawing.Point newLocation, global::System.Drawing.Point oldLocation)
        {
            CallHelper.Call(this, MouseDragRequested, newLocation, oldLocation);
        }

        private void onMoveToPointRequested(global::System.Drawing.Point point)
        {
            resetAreaZoomView();
            CallHelper.Call(this, MoveToPointRequested, point);
        }

        private void onFramePrepareSceneExecuted()
        {
            CallHelper.Call(this, FramePrepareSceneExecuted);
        }

        #region global UI events

        private void subscribeToGlobalEvents()
        {
            // The hotkey manager is resolved from the service locator on each call; only the
            // unsubscribe path checks it for null.
            var hotKeysInputManager = DependencyInjector.ServiceLocator.GetInstance<IHotKeysInputManager>();
            hotKeysInputManager.CommandExecuteRequest += hotKeys_CommandExecuteRequest;
        }

        private void unsubscribeFromGlobalEvents()
        {
            var hotKeysInputManager = DependencyInjector.ServiceLocator.GetInstance<IHotKeysInputManager>();
            if (hotKeysInputManager != null)
            {
                hotKeysInputManager.CommandExecuteRequest -= hotKeys_CommandExecuteRequest;
            }
        }

        private void hotKeys_CommandExecuteRequest(object sender, HotKeyCommandEventArgs dataEventArgs)
        {
            // Hotkeys are ignored when the channel lacks focus, zoom operations are unavailable,
            // or the PTZ controls switcher is enabled.
            if (!_channelView.ContainsFocus || !IsZoomOperationsAvailable ||
                _elementsView.VideoFramePtzControlsSwitcher.IsEnabled)
            {
                return;
            }

            var discreteZoomInCommand = dataEventArgs.Command as DiscreteZoomIn;
            if (discreteZoomInCommand != null)
            {
                onZoomToNextOrPreviousStepRequested(true, null, discreteZoomInCommand.Sensitivity);
            }
            else
            {
                var discreteZoomOutCommand = dataEventArgs.Command as DiscreteZoomOut;
                if (discreteZoomOutCommand != null)
                {
                    onZoomToNextOrPreviousStepRequested(false, null, discreteZoomOutCommand.Sensitivity);
                }
                else if (dataEventArgs.Command is DiscreteMoveXAxisLeft ||
                         dataEventArgs.Command is DiscreteMoveXAxisRight ||
                         dataEventArgs.Command is DiscreteMoveYAxisDown ||
                         dataEventArgs.Command is DiscreteMoveYAxisUp)
                {
                    var dragData = dataEventArgs.Data as TelemetryCommandData<PointF>;
                    if (dragData == null)
                    {
                        return;
                    }

                    // X is negated and Y kept as is. Continuous X = 0.25 and Y = -0.5 give (-3,
                    // -6); discrete X = 1.7 gives 2 * (int)-1.7 = -2.
                    var point = dragData.IsDiscreteMode
                        ? new global::System.Drawing.Point(DISCRETE_MOVE_STEP * (int)-dragData.Value.X,
                            DISCRETE_MOVE_STEP * (int)dragData.Value.Y)
                        : new global::System.Drawing.Point(-(int)Math.Round(CONTINUOUS_MOVE_STEP * dragData.Value.X),
                            (int)Math.Round(CONTINUOUS_MOVE_STEP * dragData.Value.Y));

                    // An empty point always gets through so it can stop a running timer; non-empty
                    // moves are applied only while zoomed.
                    if (_isZoomed || point.IsEmpty)
                    {
                        continuousMove(point);
                    }
                }
            }
        }

        /// <summary>
        /// Any previous timer is disposed first. A non-empty point starts a timer that fires at
        /// once and then every 10 ms, each tick posting a drag from the origin to the point. The
        /// point therefore acts as a fixed delta per tick until an empty point or Stop ends it.
        /// </summary>
        private void continuousMove(global::System.Drawing.Point point)
        {
            _timer?.Dispose();
            _timer = null;
            if (!point.IsEmpty)
            {
                _timer = new Timer(o =>
                {
                    CallHelper.AsyncInvoke(() => onMouseDragRequested(point, new global::System.Drawing.Point()));
                }, null, 0, 10);
            }
        }

        #endregion

        private bool isZoomAvailable()
        {
            // Manual zoom is unavailable when the telemetry area zoom command is available, or
            // when the PTZ controls switcher is both visible and checked.
            return
                !_channel.VideoZoomController.IsTelemetryAreaZoomCommandAvailable() &&
                (!_elementsView.VideoFramePtzControlsSwitcher.IsVisible ||
                 !_elementsView.VideoFramePtzControlsSwitcher.IsChecked);
        }
    }
}
