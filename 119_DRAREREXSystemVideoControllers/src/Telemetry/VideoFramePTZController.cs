/*
 * Binds mouse input on a video frame to pan, tilt, zoom and point-move commands for one camera,
 * and decides whether this client should hold the camera's telemetry session. Start runs a first
 * session check on the thread pool, then, on the main scheduler, subscribes the mouse handlers and
 * creates the zoom and availability timers; Stop undoes this in a set order. The availability
 * timer, the switcher toggle, the unlock event and the telemetry side panel each call back into
 * one shared check-and-update path. That path is steered by the suspended flag, the current
 * session owner, and a shared cancellation source that Stop cancels and clears.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton;
using DRAREREX.Framework.UI.Contracts.GraphicControls.SideToolbar;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame.PTZ;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.System.Video.Contracts;
using DRAREREX.System.Video.Contracts.Controllers.Telemetry;
using Grpc.Core;
using DRAREREX.BusinessLayer.Contracts.Security;
using Timer = System.Windows.Forms.Timer;

namespace DRAREREX.System.Video.Controllers.Telemetry
{
    /// <summary>
    /// Callers must call Start before the mouse handlers or timers exist, and Stop or Dispose to
    /// release the telemetry service and event subscriptions.
    /// </summary>
    public class VideoFramePTZController : IVideoFramePTZController, IDisposable
    {
        private const float MAX_SPEED_DISTANCE = 0.5f;

        /// <summary>
        /// Length of one zoom pulse: a wheel notch starts zooming and the zoom timer stops it after
        /// this many milliseconds.
        /// </summary>
        private const int ZOOM_INTERVAL_MS = 250;
        /// <summary>
        /// Period of the availability poll, which also suspends an idle active session.
        /// </summary>
        private const int CHECK_AVAILABILITY_INTERVAL_MS = 3000;

        private static readonly ILogger Log = DRAREREX.Framework.BaseUtils.Logging.Log.WithContext<VideoFramePTZController>();

        private readonly IBusinessLayerProvider _businessLayerProvider;

        private ICameraAdapter _cameraAdapter;
        private IVideoFrame _videoFrame;
        private IToggleButton _videoFramePTZControlsSwitcher;
        private IVideoFramePTZPosition _ptzPositionControl;

        private readonly ITelemetryController _telemetryController;
        private readonly ISideToolbarManager _sideToolbarManager;
        private readonly IGlobalEvents _globalEvents;

        /// <summary>
        /// Set by updatePointMoveAvailable; when false, a click without dragging only sends a stop
        /// move instead of a point move.
        /// </summary>
        private bool _pointMoveAvailable;
        /// <summary>
        /// Press location of the current left-button drag; pan speed is measured from this point,
        /// not from the previous mouse event.
        /// </summary>
        private Point _lastMousePosition;

        /// <summary>
        /// Backing field for IsAvailable; it is written from thread-pool continuations too, so the
        /// switcher update goes through the UI marshal.
        /// </summary>
        private bool _isAvailable;
        private bool _isStarted;
        /// <summary>
        /// While set, updateTelemetrySessionAsync does not capture a session unless forced, and
        /// drops an active one.
        /// </summary>
        private bool _isSuspended;
        /// <summary>
        /// Set by any button press on the frame and cleared by the global mouse-up handler, so
        /// mouse-up is ignored unless the press started on the frame.
        /// </summary>
        private bool _mouseDown;
        /// <summary>
        /// Turned on by any captured mouse move, so a press followed by movement ends as a stop
        /// move rather than a point move.
        /// </summary>
        private bool _moveInProgress;

        private Timer _zoomTimer;
        private Timer _checkAvailabilityTimer;

        private bool _isPtzEnabled;
        /// <summary>
        /// Throttles drag commands; it is created on the first drag move and never reset between
        /// drags.
        /// </summary>
        private Stopwatch _moveStopwatch;

        /// <summary>
        /// Last availability answer from the business layer; updateControls reads its host name and
        /// owner, and Stop clears it.
        /// </summary>
        private TelemetrySessionAvailableResult _telemetrySessionAvailableResult;
        /// <summary>
        /// Shared by every async session step: Stop cancels and clears it, and each step returns
        /// once it is null or cancelled.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;

        /// <summary>
        /// The toolbar manager is optional; without it the telemetry panel is never shown or hidden
        /// and panel visibility never affects suspension.
        /// </summary>
        public VideoFramePTZController(ITelemetryController telemetryController, ISideToolbarManager sideToolbarManager = null)
        {
            _telemetryController = Guard.ArgumentNotNull(telemetryController, nameof(telemetryController));
            _sideToolbarManager = sideToolbarManager;

            _businessLayerProvider = ServiceLocator.GetInstance<IBusinessLayerProvider>();
            _globalEvents = ServiceLocator.GetInstance<IGlobalEvents>();

            _telemetryController.SessionLost += telemetryController_SessionLost;
            _telemetryController.UnlockPressed += telemetryController_UnlockPressed;

            if (_sideToolbarManager != null)
            {
                _sideToolbarManager.SidePanelVisibilityChanged += sideToolbarManager_SidePanelVisibilityChanged;
            }
        }

        public event EventHandler SessionLost;

        public event EventHandler SessionRestored;

        /// <summary>
        /// Stop runs first so the telemetry service is disconnected and the mouse handlers removed
        /// while the frame reference still exists.
        /// </summary>
        public void Dispose()
        {
            Stop();

            _telemetryController.SessionLost -= telemetryController_SessionLost;
            _telemetryController.UnlockPressed -= telemetryController_UnlockPressed;

            if (_sideToolbarManager != null)
            {
                _sideToolbarManager.SidePanelVisibilityChanged -= sideToolbarManager_SidePanelVisibilityChanged;
            }
        }

        public bool IsAvailable
        {
            get
            {
                return _isAvailable;
            }
            set
            {
                _isAvailable = value;

                // Copies go into locals so the queued UI action applies this call's switcher and
                // value even if the fields change before it runs.
                var switcher = _videoFramePTZControlsSwitcher;
                if (switcher != null)
                {
                    var isAvailable = value;
                    CallHelper.AsyncMarshalToUiIfRequired(
                        () =>
                        {
                            switcher.IsEnabled = isAvailable;
                        });
                }
            }
        }

        public bool IsPTZEnabled
        {
            get
            {
                return _isPtzEnabled;
            }
            set
            {
                // Only a real change reaches updateSubscription, so setting the same value twice
                // adds no second set of mouse handlers.
                if (_isPtzEnabled != value)
                {
                    _isPtzEnabled = value;

                    updateSubscription();
                }
            }
        }

        /// <summary>
        /// True only when the frame has a search mask and that mask is empty; with no mask at all
        /// it is false. Every mouse handler returns early in this mode.
        /// </summary>
        bool isFastSearchMode => _videoFrame.SearchMask?.IsEmpty ?? false;

        /// <summary>
        /// Calling Start again first tears down the earlier run through stop(false), which leaves
        /// the telemetry panel as it is.
        /// </summary>
        public void Start(ICameraAdapter cameraAdapter, IVideoFrame videoFrame, IVideoFramePTZPosition ptzPositionControl, IToggleButton videoFramePTZControlsSwitcher = null)
        {
            stop(false);

            _isStarted = true;
            _isSuspended = false;

            _cameraAdapter = Guard.ArgumentNotNull(cameraAdapter, nameof(cameraAdapter));
            _videoFrame = Guard.ArgumentNotNull(videoFrame, nameof(videoFrame));
            _ptzPositionControl = Guard.ArgumentNotNull(ptzPositionControl, nameof(ptzPositionControl));

            _videoFramePTZControlsSwitcher = videoFramePTZControlsSwitcher;

            // The switcher stays disabled until the first session check reports the camera
            // available.
            IsAvailable = false;

            _cancellationTokenSource = new CancellationTokenSource();
            var session = updateTelemetrySession(_cancellationTokenSource.Token);
            // Runs on the main scheduler only when the first check completes; cancellations it
            // swallows still count as completion, while a rethrown error routes to the Stop
            // continuation below.
            session.ContinueWith(async (t) =>
            {
                updatePointMoveAvailable();

                // Subscribes the mouse handlers, as this is a change from false after the
                // preceding stop.
                IsPTZEnabled = true;

                // Clears any timers a previous run could still have, so ticks never reach handlers
                // twice.
                disposeTimers();

                _zoomTimer = new Timer
                {
                    Interval = ZOOM_INTERVAL_MS,
                    Enabled = false
                };
                _zoomTimer.Tick += zoomTimer_Tick;

                _checkAvailabilityTimer = new Timer
                {
                    Interval = CHECK_AVAILABILITY_INTERVAL_MS
                };
                _checkAvailabilityTimer.Tick += checkAvailabilityTimer_Tick;
                _checkAvailabilityTimer.Start();

            }, _cancellationTokenSource.Token, TaskContinuationOptions.OnlyOnRanToCompletion, CallHelper.MainTaskScheduler);

            // A faulted first check tears the whole controller down, including hiding the
            // telemetry panel.
            session.ContinueWith((_) => Stop(), _cancellationTokenSource.Token, TaskContinuationOptions.OnlyOnFaulted, CallHelper.MainTaskScheduler);

            if (_videoFramePTZControlsSwitcher != null)
            {
                _videoFramePTZControlsSwitcher.CheckedChanged += videoFramePTZControlsSwitcher_CheckedChanged;
            }
        }

        public void Stop()
        {
            stop(true);
        }

        /// <summary>
        /// Order matters: the cancellation source is cleared before the session is dropped so
        /// pending async steps stop at their next check, and IsPTZEnabled is reset before the frame
        /// is cleared because unsubscribeFromControlEvents needs the frame to remove its MouseDown
        /// and MouseWheel handlers.
        /// </summary>
        void stop(bool checkTelemetryPanel)
        {
            // The panel is hidden even when the controller was never started.
            if (checkTelemetryPanel)
            {
                hideTelemetryPanel();
            }

            if (!_isStarted)
            {
                return;
            }

            disposeTimers();

            if (_cancellationTokenSource != null)
            {
                _cancellationTokenSource.Cancel();
                _cancellationTokenSource = null;
            }

            _telemetrySessionAvailableResult = null;

            IsAvailable = false;

            IsPTZEnabled = false;

            _telemetryController.DisconnectTelemetryService();

            _videoFrame = null;
            _ptzPositionControl = null;

            _isStarted = false;

            if (_videoFramePTZControlsSwitcher != null)
            {
                _videoFramePTZControlsSwitcher.CheckedChanged -= videoFramePTZControlsSwitcher_CheckedChanged;
            }
        }

        void disposeTimers()
        {
            // Tick handlers are detached before disposal so a queued tick cannot reach a handler
            // of a disposed timer.
            if (_zoomTimer != null)
            {
                _zoomTimer.Tick -= zoomTimer_Tick;
                _zoomTimer.Dispose();
                _zoomTimer = null;
            }
            if (_checkAvailabilityTimer != null)
            {
                _checkAvailabilityTimer.Tick -= checkAvailabilityTimer_Tick;
                _checkAvailabilityTimer.Dispose();
                _checkAvailabilityTimer = null;
            }
        }

        void resume()
        {
            _isSuspended = false;
        }

        void suspend()
        {
            _isSuspended = true;
        }

        #region Event handlers

        /// <summary>
        /// Every 3 seconds: an active session whose controller reports idle gets its panel hidden
        /// and is suspended. A fresh check starts only when the camera is unavailable or no session
        /// is active; the call is not awaited and logs its own errors.
        /// </summary>
        void checkAvailabilityTimer_Tick(object sender, EventArgs e)
        {
            if (!_isStarted)
            {
                return;
            }

            if (_telemetryController.IsSessionActive && _telemetryController.IsIdle)
            {
                hideTelemetryPanel();
                suspend();
            }

            var checkConditions = !IsAvailable || !_telemetryController.IsSessionActive;
            if (checkConditions)
            {
                checkTelemetryAvailabilityAndUpdateSessionAsync();
            }
        }

        void hideTelemetryPanel()
        {
            if (_sideToolbarManager != null && _sideToolbarManager.IsRightPanelVisible(SidePanelsType.Telemetry))
            {
                _sideToolbarManager.HideRight();
            }
        }

        /// <summary>
        /// The mouse subscription follows the switcher first. Unchecking suspends only if the
        /// telemetry panel is closed, so an open panel keeps the session. The forced check then
        /// releases and disconnects the current session and tries to connect again.
        /// </summary>
        void videoFramePTZControlsSwitcher_CheckedChanged(object o, EventArgs e)
        {
            updateSubscription();

            if (_videoFramePTZControlsSwitcher.IsChecked)
            {
                resume();
            }
            else if (_sideToolbarManager == null || !_sideToolbarManager.IsRightPanelVisible(SidePanelsType.Telemetry))
            {
                suspend();
            }

            checkTelemetryAvailabilityAndUpdateSessionAsync(true);
        }

        /// <summary>
        /// The unlock action lifts suspension and forces a reconnect through the same path as the
        /// switcher.
        /// </summary>
        void telemetryController_UnlockPressed(object o, EventArgs e)
        {
            resume();

            checkTelemetryAvailabilityAndUpdateSessionAsync(true);
        }

        /// <summary>
        /// Only telemetry panel changes on a started controller count. Opening the panel resumes;
        /// closing it suspends unless the switcher is checked. The unforced check then captures or
        /// drops the session to match.
        /// </summary>
        async void sideToolbarManager_SidePanelVisibilityChanged(object o, DataEventArgs<SidePanelsType> e)
        {
            try
            {
                if (!_isStarted || e.Data != SidePanelsType.Telemetry)
                {
                    return;
                }

                if (_sideToolbarManager.IsRightPanelVisible(SidePanelsType.Telemetry))
                {
                    resume();
                }
                else if (!_sideToolbarManager.IsRightPanelVisible(SidePanelsType.Telemetry))
                {
                    if (_videoFramePTZControlsSwitcher == null || !_videoFramePTZControlsSwitcher.IsChecked)
                    {
                        suspend();
                    }
                }

                await checkTelemetryAvailabilityAndUpdateSessionAsync();
            }
            catch (Exception ex)
            {
                Log.Error(ex, nameof(sideToolbarManager_SidePanelVisibilityChanged));
            }
        }

        #endregion Event handlers

        /// <summary>
        /// If the token is already cancelled when this is called, the returned task is cancelled,
        /// and neither continuation in Start runs.
        /// </summary>
        Task updateTelemetrySession(CancellationToken token)
        {
            // The inner task is unwrapped, so the continuations in Start observe the whole
            // updateTelemetrySessionAsync run, including a fault it rethrows.
            return Task.Factory.StartNew(
                        () => updateTelemetrySessionAsync(),
                        token,
                        TaskCreationOptions.None,
                        TaskScheduler.Default).Unwrap();
        }

        /// <summary>
        /// Queries availability once and, unless cancelled meanwhile, hands off to
        /// updateTelemetrySessionAsync, which queries again and acts on the answer. Unlike that
        /// method it only logs unexpected errors, so callers in timer and event handlers never see
        /// them.
        /// </summary>
        async Task checkTelemetryAvailabilityAndUpdateSessionAsync(bool force = false)
        {
            try
            {
                //создаем новый токен, некоторые вызовы нельзя прерать досрочно
                if (_cancellationTokenSource == null)
                {
                    _cancellationTokenSource = new CancellationTokenSource();
                }

                _telemetrySessionAvailableResult = await _businessLayerProvider
                                                    .IsTelemetryServiceAvailableAsync(_cameraAdapter, _cancellationTokenSource.Token)
                                                    .ConfigureAwait(false);

                // A null source counts as cancelled, because Stop clears the source after
                // cancelling it.
                if (_cancellationTokenSource?.IsCancellationRequested ?? true)
                {
                    return;
                }

                // Forcing drops the current session before the update, so the update starts from
                // no active session and tries to connect.
                if (force)
                {
                    _telemetryController.ReleaseSession();
                    _telemetryController.DisconnectTelemetryService();
                }

                await updateTelemetrySessionAsync(force).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                //заглушает ошибку, которая генерируется если callback посылается в отменённый токен
            }
            catch (RpcException rpcException) when (rpcException.StatusCode == StatusCode.Cancelled)
            {
                //заглушает ошибку, которая возникает т.к. processResponsesAsync вызовет станет посылать запросы в отменённый токен
            }
            catch (Exception exception)
            {
                Log.Error(exception, nameof(checkTelemetryAvailabilityAndUpdateSessionAsync));
            }
        }

        /// <summary>
        /// The switcher is disabled and the panel state refreshed before the SessionLost event is
        /// raised, so listeners see the controller already unavailable.
        /// </summary>
        void telemetryController_SessionLost(object o, EventArgs e)
        {
            IsAvailable = false;

            _telemetryController.DisconnectTelemetryService();

            updateControls();

            CallHelper.Call(SessionLost, this);
        }

        /// <summary>
        /// Uses the newest availability answer to decide whether to hold the session. For example,
        /// no owner and an available camera give IsAvailable true and capture unless suspended,
        /// while an owner who is another user blocks capture unless force is set. Expected
        /// cancellations are swallowed; other errors are logged and rethrown, which makes Start's
        /// first run fault.
        /// </summary>
        async Task updateTelemetrySessionAsync(bool force = false)
        {
            try
            {
                if (_cancellationTokenSource == null || _cancellationTokenSource.IsCancellationRequested)
                {
                    return;
                }

                _telemetrySessionAvailableResult = await _businessLayerProvider.IsTelemetryServiceAvailableAsync(_cameraAdapter, _cancellationTokenSource.Token).ConfigureAwait(false);

                var ownedByAnotherUser = false;
                // A null result short-circuits here, so the owner is never read from it.
                if (_telemetrySessionAvailableResult == null || _telemetrySessionAvailableResult.CurrentSessionOwner.UserName != _businessLayerProvider.MainSecurityManager.CurrentUser.Name)
                {
                    IsAvailable = (_telemetrySessionAvailableResult != null && _telemetrySessionAvailableResult.IsAvailable);
                    ownedByAnotherUser = _telemetrySessionAvailableResult != null && !_telemetrySessionAvailableResult.CurrentSessionOwner.UserName.IsNullOrEmpty() &&
                                    _telemetrySessionAvailableResult.CurrentSessionOwner.UserName != _businessLayerProvider.MainSecurityManager.CurrentUser.Name;
                }
                else
                {
                    // The session already belongs to the current user, so the camera counts as
                    // available whatever the service's flag says.
                    IsAvailable = true;
                }

                var capturePtzSession = !ownedByAnotherUser && !_isSuspended && IsAvailable;

                // With force, a connect is tried even while suspended or owned by another user.
                if ((capturePtzSession || force))
                {
                    if (!_telemetryController.IsSessionActive)
                    {
                        await _telemetryController.ConnectTelemetryServiceAsync(_cameraAdapter).ConfigureAwait(false);
                        // Stop may have run during the connect, so nothing further is done for a
                        // controller that is shutting down.
                        if (_cancellationTokenSource == null || _cancellationTokenSource.IsCancellationRequested)
                        {
                            return;
                        }
                        updatePointMoveAvailable();

                        //Генерим событие только в том случае, когда вызов _telemetryController.ConnectAsync завершился успешно и активен сессионный арбитраж
                        if (_telemetryController.IsSessionActive)
                        {
                            CallHelper.Call(SessionRestored, this);
                        }
                    }
                }
                else
                {
                    if (_telemetryController.IsSessionActive)
                    {
                        _telemetryController.DisconnectTelemetryService();
	                    // The session is released only when there is no playback control;
	                    // otherwise it is only disconnected.
	                    if (_telemetryController.PlaybackControl == null)
	                    {
		                    _telemetryController.ReleaseSession();
	                    }
                    }
                }

                updateControls();
            }
            catch (OperationCanceledException)
            {
                //заглушает ошибку, которая генерируется если callback посылается в отменённый токен
            }
            catch (RpcException rpcException) when (rpcException.StatusCode == StatusCode.Cancelled)
            {
                //заглушает ошибку, которая возникает т.к. processResponsesAsync вызовет станет посылать запросы в отменённый токен
            }
            catch (Exception exception)
            {
                Log.Error(exception, nameof(updateTelemetrySessionAsync));
                throw;
            }
        }

        /// <summary>
        /// The blocking text is host name, then, when the configuration allows it, user name and
        /// that user's comma-joined role names, one per line. For example, host, user and roles A
        /// and B give three lines ending in "A, B". With no result, or no toolbar, nothing changes.
        /// </summary>
        void updateControls()
        {
            if (_sideToolbarManager == null || _telemetrySessionAvailableResult == null)
            {
                return;
            }

            var blockingInfo = new StringBuilder();

            blockingInfo.Append(_telemetrySessionAvailableResult.CurrentSessionOwner.HostName);

            if (_businessLayerProvider.MainConfigurationManager.PTZTimeoutSettings.IsShowControllingUserInfo)
            {
                string userName = _telemetrySessionAvailableResult.CurrentSessionOwner.UserName;
                if (!userName.IsNullOrEmpty())
                {
                    blockingInfo.AppendLine().Append(userName);

                    IUser user = _businessLayerProvider.MainSecurityManager.Users.Lookup(userName);
                    if (user != null)
                    {
                        blockingInfo.AppendLine().Append(user.Roles.Select(role => role.Name).JoinToString(", ", false));
                    }
                }
            }

            // UI work is marshalled because this runs after ConfigureAwait(false) awaits. The
            // result is checked again inside because Stop can clear it before the action runs.
            CallHelper.AsyncMarshalToUiIfRequired(
                () =>
                {
                    _sideToolbarManager.EnablePanel(SidePanelsType.Telemetry, IsAvailable);

                    if (_telemetrySessionAvailableResult != null)
                    {
                        _sideToolbarManager.ShowPTZBlockingInfo(_telemetryController.IsSessionActive, blockingInfo.ToString());
                    }
                });
        }

        /// <summary>
        /// Move and up come from global mouse events, so a drag keeps working after the pointer
        /// leaves the frame. Press and wheel come only from the frame.
        /// </summary>
        void subscribeToControlEvents()
        {
            _globalEvents.GlobalMouseMove += globalEvents_MouseMove;
            _globalEvents.GlobalMouseUp += globalEvents_MouseUp;

            if (_videoFrame != null)
            {
                _videoFrame.MouseDown += videoFrame_MouseDown;
                _videoFrame.MouseWheel += videoFrame_MouseWheel;
            }
        }

        void unsubscribeFromControlEvents()
        {
            _globalEvents.GlobalMouseMove -= globalEvents_MouseMove;
            _globalEvents.GlobalMouseUp -= globalEvents_MouseUp;

            if (_videoFrame != null)
            {
                _videoFrame.MouseDown -= videoFrame_MouseDown;
                _videoFrame.MouseWheel -= videoFrame_MouseWheel;
            }
        }

        #region Mouse events

        /// <summary>
        /// Wheel events are dropped while a zoom pulse runs. Math.Sign turns any delta into one
        /// step: positive gives 1 and negative gives -1. The timer restarts only after ZoomAsync
        /// returns, so the pulse length counts from the command.
        /// </summary>
        async void videoFrame_MouseWheel(object sender, ChainedMouseEventArgs e)
        {
            if (_zoomTimer.Enabled || isFastSearchMode)
            {
                return;
            }

            try
            {
                await _telemetryController.ZoomAsync(Math.Sign(e.Delta));

                _zoomTimer.Stop();
                _zoomTimer.Start();
            }
            catch (Exception exception)
            {
                Log.Error(exception, nameof(videoFrame_MouseWheel));
            }
        }

        /// <summary>
        /// The timer is stopped before the zero zoom is sent, so it fires once per pulse and the
        /// next wheel event is accepted.
        /// </summary>
        async void zoomTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                _zoomTimer.Stop();

                await _telemetryController.ZoomAsync(0);
            }
            catch (Exception exception)
            {
                Log.Error(exception, nameof(zoomTimer_Tick));
            }
        }

        /// <summary>
        /// Only the left button starts a drag: it captures the mouse, which the move handler needs,
        /// and shows the position control centered on the press point with no direction.
        /// </summary>
        void videoFrame_MouseDown(object sender, ChainedMouseEventArgs e)
        {
            if (isFastSearchMode)
            {
                return;
            }

            _mouseDown = true;
            _moveInProgress = false;

            if (e.Button == MouseButtons.Left)
            {
                _lastMousePosition = e.Location;

                _videoFrame.Capture = true;

                _ptzPositionControl.SetCenterPoint(e.Location);
                _ptzPositionControl.ShowDirection(PointF.Empty);
                _ptzPositionControl.IsVisible = true;
            }
        }

        /// <summary>
        /// A press with no movement and point-move support becomes a point move to the release
        /// location, converted into the frame's relative coordinates. Otherwise a zero move stops
        /// panning. The two state flags are updated only after the command returns.
        /// </summary>
        async void globalEvents_MouseUp(object sender, GlobalMouseEventArgs e)
        {
            if (!_mouseDown || isFastSearchMode)
            {
                return;
            }

            try
            {
                _ptzPositionControl.IsVisible = false;
                _videoFrame.Capture = false;

                if (_pointMoveAvailable && !_moveInProgress)
                {
                    // The global event gives a root-relative location, so it is converted into
                    // frame client coordinates first.
                    var clientLocation = _videoFrame.RootPointToClient(e.Location);

                    var relativeLocation = MathHelper.AbsolutePointToRelative(_videoFrame.ClientSize, clientLocation, true);

                    await _telemetryController.PointMoveAsync(relativeLocation);
                }
                else
                {
                    _ptzPositionControl.ShowDirection(PointF.Empty);
                    await _telemetryController.MoveAsync(0, 0);
                }

                _moveInProgress = true;
                _mouseDown = false;
            }
            catch (Exception exception)
            {
                Log.Error(exception, nameof(globalEvents_MouseUp));
            }
        }

        /// <summary>
        /// Works only while the frame holds capture, that is during a left-button drag. It sends at
        /// most one move per 100 ms, but it marks the drag as moved on every event, even a
        /// throttled one.
        /// </summary>
        async void globalEvents_MouseMove(object sender, GlobalMouseEventArgs e)
        {
            if (_videoFrame == null || !_videoFrame.Capture || isFastSearchMode)
            {
                return;
            }

            try
            {
                if (_moveStopwatch == null)
                {
                    _moveStopwatch = Stopwatch.StartNew();
                }

                if (_moveStopwatch.ElapsedMilliseconds > 100)
                {
                    var location = _videoFrame.RootPointToClient(e.Location);

                    int moveParamX = location.X - _lastMousePosition.X;
                    // The Y difference is reversed so that dragging upward gives a positive value.
                    int moveParamY = _lastMousePosition.Y - location.Y;

                    // A dead zone: distances inside the tolerance become zero, and larger ones
                    // shrink by it but keep their sign. For example, with a tolerance of 10, 25
                    // becomes 15, -25 becomes -15, and 7 becomes 0.
                    if (Math.Abs(moveParamX) < _ptzPositionControl.MaxAllowedMousePositioningError.X)
                    {
                        moveParamX = 0;
                    }
                    else
                    {
                        moveParamX = (Math.Abs(moveParamX) - _ptzPositionControl.MaxAllowedMousePositioningError.X) * Math.Sign(moveParamX);
                    }
                    if (Math.Abs(moveParamY) < _ptzPositionControl.MaxAllowedMousePositioningError.Y)
                    {
                        moveParamY = 0;
                    }
                    else
                    {
                        moveParamY = (Math.Abs(moveParamY) - _ptzPositionControl.MaxAllowedMousePositioningError.Y) * Math.Sign(moveParamY);
                    }

                    // The stopwatch restarts only after the command is sent, so a slow call also
                    // delays the next move.
                    await sendMoveParamsAsync(calcMoveSpeed(moveParamX, moveParamY));

                    _moveStopwatch.Restart();
                }

                _moveInProgress = true;
            }
            catch (Exception exception)
            {
                Log.Error(exception, nameof(globalEvents_MouseMove));
            }
        }

        /// <summary>
        /// Maps a pixel distance to a speed in [-1, 1], reaching full speed at half the frame's
        /// width or height. For example, with a width of 640, 160 px gives 0.5, and 400 px gives
        /// 1.25, which is clamped to 1.
        /// </summary>
        PointF calcMoveSpeed(int xDistance, int yDistance)
        {
            float x = MathHelper.FitToInterval(xDistance / (_videoFrame.ClientSize.Width * 0.5f), -1f, 1f);
            float y = MathHelper.FitToInterval(yDistance / (_videoFrame.ClientSize.Height * 0.5f), -1f, 1f);

            return new PointF( x, y );
        }

        /// <summary>
        /// The arrows show the speed only after the controller accepts the move; if the call
        /// throws, they keep the last speed.
        /// </summary>
        async Task sendMoveParamsAsync(PointF move)
        {
            await _telemetryController.MoveAsync(move.X, move.Y);
            _ptzPositionControl.ShowArrows(move, true);
        }

        #endregion Mouse events

        /// <summary>
        /// Reads the camera adapter from the frame's video data, not the one passed to Start. Point
        /// moves need a telemetry mode other than None, that adapter, and its point-move
        /// capability.
        /// </summary>
        void updatePointMoveAvailable()
        {
            var telemetryMode = _telemetryController.GetAvailableTelemetryMode();

            _pointMoveAvailable = telemetryMode != AvailableTelemetryMode.None && _videoFrame?.VideoData?.CameraAdapter != null &&
                                  _videoFrame.VideoData.CameraAdapter.CheckTelemetryCapabilities(telemetryCapabilities =>
                                                                                                     telemetryCapabilities.IsPointMoveSupported);
        }

        /// <summary>
        /// Mouse handlers are active only while PTZ is enabled and, when a switcher exists, it is
        /// checked; otherwise they are removed.
        /// </summary>
        void updateSubscription()
        {
            if (_isPtzEnabled && (_videoFramePTZControlsSwitcher == null || _videoFramePTZControlsSwitcher.IsChecked))
            {
                subscribeToControlEvents();
            }
            else
            {
                unsubscribeFromControlEvents();
            }
        }
    }
}
