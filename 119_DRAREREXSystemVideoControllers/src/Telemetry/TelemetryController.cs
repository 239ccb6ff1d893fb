/*
 * Connects a telemetry panel, joystick hot keys and one camera's telemetry service, so that pan,
 * tilt, zoom, focus, iris, presets, tours and patrol can be driven for one session at a time.
 * ConnectTelemetryServiceAsync gets a service from the business-layer provider, subscribes to its
 * events, builds four UI timers and starts loading presets and tours. DisconnectTelemetryService
 * undoes this, and Dispose also detaches from the panel and the root collection. Panel events, hot
 * keys and public proxy calls all lead into the same Focus, Iris, Zoom and Move methods. In
 * discrete mode each command also restarts a 550 ms timer whose tick sends a zero value, so a
 * single step ends by itself.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using DRAREREX.BusinessLayer;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts.GraphicControls.TelemetryPanel;
using DRAREREX.Framework.UI.Contracts.Joystick;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.Joystick.HotKeyComands.LiveVideoCommands.Telemetry;

namespace DRAREREX.System.Video.Controllers.Telemetry
{
    /// <summary>
    /// Serves both the controller contract and the proxy interface through which other code issues
    /// telemetry commands. Both act on the single _activeTelemetryService.
    /// </summary>
    public class TelemetryController : Contracts.Controllers.Telemetry.ITelemetryController, ITelemetryServiceProxy, IDisposable
    {
        private static readonly ILogger Log = Framework.BaseUtils.Logging.Log.WithContext<TelemetryController>();

        #region Fields

        /// <summary>
        /// Fixed for the controller's lifetime. Its events are subscribed in the constructor and
        /// released only in Dispose.
        /// </summary>
        private readonly ITelemetryPanel _telemetryPanel;
        /// <summary>
        /// Cleared by Dispose. IsIdle and onSecurityConfigurationChanged read it, so they are only
        /// usable before disposal.
        /// </summary>
        private IBusinessLayerProvider _businessLayerProvider;
        /// <summary>
        /// Null whenever no session is open. Nearly every command checks it first and returns
        /// quietly when it is null; IsSessionActive is just this null test.
        /// </summary>
        private ITelemetryService _activeTelemetryService;
        /// <summary>
        /// Bit flags copied from the service by updateAvailableModes and tested with bitwise AND in
        /// getTelemetryParamMode. Disconnecting does not reset them.
        /// </summary>
        private AvailableTelemetryMode _availableMode;
        private bool _isDisposed;
        /// <summary>
        /// Kept across reconnects. Reconnecting to an adapter with the same Name keeps the
        /// remembered preset selection; a different Name clears it.
        /// </summary>
        private string _lastCameraAdapterName;
        /// <summary>
        /// Preset number to highlight when the preset view reloads; null means no selection.
        /// </summary>
        private int? _lastSelectedPresetNumber;

        #region Timers 
        
        /// <summary>
        /// The tick of each timer sends a zero value 550 ms after the latest discrete command of
        /// its kind.
        /// </summary>
        private const int ZOOM_INTERVAL_MS = 550;
        private const int MOVE_INTERVAL_MS = 550;
        private const int IRIS_INTERVAL_MS = 550;
        private const int FOCUS_INTERVAL_MS = 550;

        /// <summary>
        /// WinForms timers raise Tick on the thread that runs the message loop, so the tick
        /// handlers run on the UI thread. The timers exist only from onTelemetryServiceConnected
        /// until DisconnectTelemetryService.
        /// </summary>
        global::System.Windows.Forms.Timer _zoomTimer; 
        global::System.Windows.Forms.Timer _moveTimer;
        global::System.Windows.Forms.Timer _irisTimer;
        global::System.Windows.Forms.Timer _focusTimer;

        /// <summary>
        /// Null means the state is unknown because no session is open. True or false mirrors the
        /// state read at connect or last reported by the service. stopPatrolAsync and
        /// processPatrolActivateAsync do nothing while it is null.
        /// </summary>
        private bool? _isPatrolActive;
        /// <summary>
        /// A new source is created for each session and cancelled on disconnect, which signals a
        /// pending SetPatrolStateAsync call to stop.
        /// </summary>
        private CancellationTokenSource _patrolStateTokenSource;
        /// <summary>
        /// Time of the last operator command, refreshed by most commands; IsIdle measures from it.
        /// </summary>
        DateTime _lastTime;

        #endregion
        #endregion

        #region Constructors

        /// <summary>
        /// Subscribes to root changes and to the panel at once, but no session exists until
        /// ConnectTelemetryServiceAsync. The onSecurityConfigurationChanged call here returns early
        /// because there is no active service yet.
        /// </summary>
        public TelemetryController(IBusinessLayerProvider businessLayerProvider, ITelemetryPanel telemetryPanel)
        {
            _telemetryPanel = Guard.ArgumentNotNull(telemetryPanel, "TelemetryPanel");
            _businessLayerProvider = Guard.ArgumentNotNull(businessLayerProvider, nameof(businessLayerProvider));
            _businessLayerProvider.RootCollection.MainRootChanged += rootCollection_MainRootChanged;
            onSecurityConfigurationChanged();
            subscribeToTelemetryPanel();
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised from activeTelemetryService_SessionLost, after the controller has already
        /// disconnected from the service.
        /// </summary>
        public event EventHandler SessionLost;

        /// <summary>
        /// Forwards add and remove straight to the panel's event, so the panel holds the handlers,
        /// not this controller.
        /// </summary>
        public event EventHandler UnlockPressed
        {
            add{ _telemetryPanel.UnlockPressed += value; }
            remove { _telemetryPanel.UnlockPressed -= value; }
        }

        /// <summary>
        /// True only when a positive limit is configured and more seconds than that have passed
        /// since _lastTime. Example: limit 60 s and last command 75 s ago gives 60 &gt; 0 and 60
        /// &lt; 75, so the controller is idle. A limit of 0 turns idling off. _lastTime starts at
        /// DateTime.MinValue, so before the first connect any positive limit reads as idle.
        /// </summary>
        public bool IsIdle =>  _businessLayerProvider.MainConfigurationManager.PTZTimeoutSettings.PTZMaxIdleTimeInSeconds > 0
                               && _businessLayerProvider.MainConfigurationManager.PTZTimeoutSettings.PTZMaxIdleTimeInSeconds < (DateTime.Now - _lastTime).TotalSeconds;
        #endregion

        #region ITelemetryController

        /// <summary>
        /// Returns false when there is no session, otherwise the service's result. The controller
        /// stays connected either way.
        /// </summary>
        public bool ReleaseSession()
        {
            return _activeTelemetryService?.ReleaseSession() ?? false;
        }

        public bool IsSessionActive => _activeTelemetryService != null;

        // Declared for VideoFramePTZController, which reads it; nothing attaches a playback control, so it stays null.
        public object PlaybackControl { get; }

        /// <summary>
        /// Tears down any existing session first, then asks the provider for a service for this
        /// adapter. If that returns null, the method logs and returns false, and the controller is
        /// left with no session because the old one is already gone. Setup then runs through
        /// CallHelper.AsyncInvoke. _lastTime is reset so that a new session does not start out
        /// idle.
        /// </summary>
        public async Task<bool> ConnectTelemetryServiceAsync(ICameraAdapter cameraAdapter)
        {
            Guard.ArgumentNotNull(cameraAdapter, nameof(cameraAdapter));
            // Throws ObjectDisposedException once Dispose has run.
            checkDisposed();
            if (_activeTelemetryService != null)
            {                
                await DRAREREX.Framework.Utility.CallHelper.AsyncInvoke(DisconnectTelemetryService).ConfigureAwait(false);
            }

            _activeTelemetryService = await _businessLayerProvider.GetTelemetryServiceAsync(cameraAdapter).ConfigureAwait(false);
            if (_activeTelemetryService == null)
            {
                Log.Error($"ConnectTelemetryService: There is no camera with telemetry service of the camera adapter name {cameraAdapter.DisplayName}");
                return false;
            }
            await DRAREREX.Framework.Utility.CallHelper.AsyncInvoke(() => onTelemetryServiceConnected(cameraAdapter)).ConfigureAwait(false);
            _lastTime = DateTime.Now;
            return true;
        }

        /// <summary>
        /// Checks the service again because it may have been cleared before this step runs.
        /// </summary>
        private void onTelemetryServiceConnected(ICameraAdapter cameraAdapter)
        {
            if (_activeTelemetryService == null)
            {
                return;
            }            

            // switchPatrolStateToAsync reads Token from this source, so it must exist before any
            // patrol switch in this session.
            _patrolStateTokenSource = new CancellationTokenSource();
            // Reads the current patrol state from the service, so _isPatrolActive is no longer
            // null.
            updatePatrolState();
            // Switching to another adapter forgets the old preset selection. Reconnecting to the
            // same adapter keeps it for the reload below.
            if (cameraAdapter.Name != _lastCameraAdapterName)
            {
                _lastCameraAdapterName = cameraAdapter.Name;
                _lastSelectedPresetNumber = null;
            }

            // The preset panel stays disabled unless a security manager exists and grants the
            // PresetPanel feature.
            bool presetPanelFeatureAccess = false;
            if (_businessLayerProvider?.MainSecurityManager != null)
            {
                presetPanelFeatureAccess = SecurityPermissionChecker.CheckFeatureAccess(Norvivio.Bl.Security.EFeatureAccess.PresetPanel, _businessLayerProvider.MainSecurityManager);
            }
            _telemetryPanel.PresetPanelEnabled = presetPanelFeatureAccess;
          
            // The handlers are attached before the loads start, so the Loaded events raised by
            // reloadPresetsAndToursAsync reach the panel.
            _activeTelemetryService.ToursCollectionLoaded += telemetryCollectionService_ToursLoaded;
            _activeTelemetryService.PresetCollectionLoaded += telemetryService_PresetCollectionLoaded;
            _activeTelemetryService.PresetCollectionChanged += telemetryService_PresetCollectionChanged;
            _activeTelemetryService.PatrolStateChanged += activeTelemetryService_PatrolStateChanged;
            _activeTelemetryService.SessionLost += activeTelemetryService_SessionLost;

            setupTimers();
            // Started without awaiting. The panel is filled later by the Loaded event handlers.
            reloadPresetsAndToursAsync();
            subscribeToGlobalEvents();
            // Sets _availableMode and pushes the enabled controls and the maximum preset number to
            // the panel.
            updateAvailableModes();
        }

        /// <summary>
        /// Creates the four timers disabled. Each is started only by its processDiscrete method and
        /// stops itself on its first tick, so it acts as a one-shot delay.
        /// </summary>
        private void setupTimers()
        {
            _zoomTimer = new global::System.Windows.Forms.Timer() { Interval = ZOOM_INTERVAL_MS, Enabled = false };
            _zoomTimer.Tick += zoomTimer_Tick;

            _moveTimer = new global::System.Windows.Forms.Timer() { Interval = MOVE_INTERVAL_MS, Enabled = false };
            _moveTimer.Tick += moveTimer_Tick;

            _irisTimer = new global::System.Windows.Forms.Timer() { Interval = IRIS_INTERVAL_MS, Enabled = false };
            _irisTimer.Tick += irisTimer_Tick;

            _focusTimer = new global::System.Windows.Forms.Timer() { Interval = FOCUS_INTERVAL_MS, Enabled = false };
            _focusTimer.Tick += focusTimer_Tick;
        }

        /// <summary>
        /// Detaches every service handler before disposing the service, so later events from it
        /// cannot reach this controller. It then sets the patrol state to unknown, cancels pending
        /// patrol switches, disposes the timers and drops the hot-key subscription. With no session
        /// it returns right after the disposed check.
        /// </summary>
        public void DisconnectTelemetryService()
        {
            checkDisposed();
            if (_activeTelemetryService == null) 
            {
                return;
            }

            _activeTelemetryService.ToursCollectionLoaded -= telemetryCollectionService_ToursLoaded;
            _activeTelemetryService.PresetCollectionLoaded -= telemetryService_PresetCollectionLoaded;
            _activeTelemetryService.PresetCollectionChanged -= telemetryService_PresetCollectionChanged;
            _activeTelemetryService.PatrolStateChanged -= activeTelemetryService_PatrolStateChanged;
            _activeTelemetryService.SessionLost -= activeTelemetryService_SessionLost;
            _activeTelemetryService.Dispose();
            _activeTelemetryService = null;
            // With the state unknown, IsPatrolActive reads false and stopPatrolAsync does nothing.
            _isPatrolActive = null;
            
            if (_patrolStateTokenSource != null)
            {
                // Cancel runs before Dispose because a disposed source can no longer be cancelled.
                _patrolStateTokenSource.Cancel();
                _patrolStateTokenSource.Dispose();
                _patrolStateTokenSource = null;
            }
            
            if (_zoomTimer != null)
            {
                _zoomTimer.Tick -= zoomTimer_Tick;
                _zoomTimer.Dispose();
                _zoomTimer = null;
            }

            if (_moveTimer != null)
            {
                _moveTimer.Tick -= moveTimer_Tick;
                _moveTimer.Dispose();
                _moveTimer = null;
            }

            if (_irisTimer != null)
            {
                _irisTimer.Tick -= irisTimer_Tick;
                _irisTimer.Dispose();
                _irisTimer = null;
            }

            if (_focusTimer != null)
            {
                _focusTimer.Tick -= focusTimer_Tick;
                _focusTimer.Dispose();
                _focusTimer = null;
            }

            unsubscribeFromGlobalEvents();
        }

        /// <summary>
        /// Disconnects while _isDisposed is still false, because DisconnectTelemetryService calls
        /// checkDisposed and would throw once the flag is set. A second call returns at once.
        /// </summary>
        public void Dispose()
        {
            if (_isDisposed)
            {
                return;
            }
            DisconnectTelemetryService();
            _isDisposed = true;
            _businessLayerProvider.RootCollection.MainRootChanged -= rootCollection_MainRootChanged;
            _businessLayerProvider = null;
            // Runs only here, so panel events keep reaching the controller between sessions.
            unsubscribeFromTelemetryPanel();
        }

        #endregion

        #region ITelemetryServiceProxy

        /// <summary>
        /// Returns the flags cached by updateAvailableModes; it does not ask the service again.
        /// </summary>
        public AvailableTelemetryMode GetAvailableTelemetryMode()
        {
            return _availableMode;
        }

        /// <summary>
        /// Shared path for every focus command. It stops an active patrol, moves the panel lever to
        /// match, chooses continuous or discrete mode, sends the value and records the command
        /// time. Example: a discrete step of 0.3 sends 0.3 here, and 550 ms later focusTimer_Tick
        /// calls this again with 0.
        /// </summary>
        public async Task FocusAsync(double newLeverPosition)
        {
            if (_activeTelemetryService == default)
            {
                return;
            }

            // Awaited without ConfigureAwait(false), so when called on the UI thread the panel
            // update below resumes there.
            await stopPatrolAsync();
            _telemetryPanel.SetFocusLeverPosition(newLeverPosition);
            var mode = getTelemetryParamMode(AvailableTelemetryMode.FocusContinuous, AvailableTelemetryMode.FocusDiscrete);
            _activeTelemetryService.Focus(mode, newLeverPosition);

            _lastTime = DateTime.Now;
        }

        /// <summary>
        /// Unlike the lever commands, this does not stop a patrol. It only forwards the call and
        /// refreshes the idle clock.
        /// </summary>
        public void AutoFocus()
        {
            if (_activeTelemetryService == default)
            {
                return;
            }
            _activeTelemetryService.AutoFocus();

            _lastTime = DateTime.Now;
        }

        /// <summary>
        /// Same sequence as FocusAsync, using the iris flags and lever.
        /// </summary>
        public async Task IrisAsync(double newLeverPosition)
        {
            if (_activeTelemetryService == default)
            {
                return;
            }
            await stopPatrolAsync();
            _telemetryPanel.SetIrisLeverPosition(newLeverPosition);
            var mode = getTelemetryParamMode(AvailableTelemetryMode.IrisContinuous, AvailableTelemetryMode.IrisDiscrete);
            _activeTelemetryService.Iris(mode, newLeverPosition);

            _lastTime = DateTime.Now;
        }

        public void AutoIris()
        {
            if (_activeTelemetryService == default)
            {
                return;
            }
            _activeTelemetryService.AutoIris();

            _lastTime = DateTime.Now;
        }

        /// <summary>
        /// Same sequence as FocusAsync. zoomTimer_Tick sends a value of 0 through here to end a
        /// discrete step.
        /// </summary>
        public async Task ZoomAsync(double newLeverPosition)
        {
            if (_activeTelemetryService == default)
            {
                return;
            }
            await stopPatrolAsync();
            _telemetryPanel.SetZoomLeverPosition(newLeverPosition);
            var mode = getTelemetryParamMode(AvailableTelemetryMode.ZoomContinuous, AvailableTelemetryMode.ZoomDiscrete);
            _activeTelemetryService.Zoom(mode, newLeverPosition);

            _lastTime = DateTime.Now;
        }

        /// <summary>
        /// The panel joystick gets the values as floats, while the service gets the original
        /// doubles. moveTimer_Tick calls this with (0, 0).
        /// </summary>
        public async Task MoveAsync(double horizontalValue, double verticalValue)
        {
            if (_activeTelemetryService == default)
            {
                return;
            }
            await stopPatrolAsync();
            _telemetryPanel.SetJoystickPosition(new PointF((float)horizontalValue, (float)verticalValue));
            var mode = getTelemetryParamMode(AvailableTelemetryMode.MoveContinuous, AvailableTelemetryMode.MoveDiscrete);
            _activeTelemetryService.Move(mode, horizontalValue, verticalValue);
            _lastTime = DateTime.Now;
        }

        /// <summary>
        /// Stops patrol before positioning. Point and area commands update no panel lever.
        /// </summary>
        public async Task ZoomToPointAsync(AbsolutePositionInformation position)
        {
            if (_activeTelemetryService == default)
            {
                return;
            }
            await stopPatrolAsync();
            _activeTelemetryService.ZoomToPoint(position);
            _lastTime = DateTime.Now;
        }

        /// <summary>
        /// Neither TrackPointAsync nor TestAsync updates _lastTime, so these calls do not hold off
        /// IsIdle.
        /// </summary>
        public async Task TrackPointAsync(string vmdaName, PointF position)
        {
            if (_activeTelemetryService == default)
            {
                return;
            }
            await stopPatrolAsync();
            _activeTelemetryService.TrackPoint(vmdaName, position);
        }

        public async Task ZoomToAreaAsync(RectangleF zoomedArea)
        {
            if (_activeTelemetryService == default)
            {
                return;
            }

            await stopPatrolAsync();
            _activeTelemetryService.AreaZoom(zoomedArea);
            _lastTime = DateTime.Now;
        }

        public async Task PointMoveAsync(PointF center)
        {
            if (_activeTelemetryService == default)
            {
                return;
            }

            await stopPatrolAsync();
            _activeTelemetryService.PointMove(center);
            _lastTime = DateTime.Now;
        }

        public async Task TestAsync()
        {
            if (_activeTelemetryService == default)
            {
                return;
            }
            await stopPatrolAsync();
            _activeTelemetryService.Test();
        }

        #endregion

        /// <summary>
        /// Continuous mode requires the continuous flag in _availableMode, plus one of three
        /// things: the panel set to continuous, no discrete flag, or the service's
        /// IsDiscreteOverContinous. Anything else gives discrete. Example: with only ZoomContinuous
        /// available and the panel in discrete mode, the discrete test gives 0, so the result is
        /// ContinuousMove. With neither flag available, the result is DiscreteMove.
        /// </summary>
        private TelemetryParamMode getTelemetryParamMode(AvailableTelemetryMode continuousModeFlag, AvailableTelemetryMode discreteModeFlag)
        {
            if ((_availableMode & continuousModeFlag) > 0 &&
                (_telemetryPanel.IsContinuousMode || (_availableMode & discreteModeFlag) == 0 || _activeTelemetryService.IsDiscreteOverContinous))
            {
                return TelemetryParamMode.ContinuousMove;
            }
            return TelemetryParamMode.DiscreteMove;
        }

        /// <summary>
        /// Also passes the service's own continuous-mode choice to the panel, so the panel's toggle
        /// starts from the service's setting.
        /// </summary>
        private void updateAvailableModes()
        {
            if (_activeTelemetryService == default)
            {
                return;
            }

            _availableMode = _activeTelemetryService.GetAvailableTelemetryMode();
            _telemetryPanel.SetControlsAvailability(_availableMode, _activeTelemetryService.IsContinuesModeSelected);
            _telemetryPanel.SetMaxAllowedPresetNumber(_activeTelemetryService.MaxAllowedPresetNumber);
        }

        private void checkDisposed()
        {
            if (_isDisposed)
            {
                throw new ObjectDisposedException("telemetryController");
            }
        }

        /// <summary>
        /// Subscribed once, in the constructor. The panel can raise these events with no session
        /// open, so each handler checks for a service itself.
        /// </summary>
        private void subscribeToTelemetryPanel()
        {
            _telemetryPanel.PatrolStateChangeRequested += telemetryPanel_PatrolStateChangeRequested;
            _telemetryPanel.PresetRecalled += telemetryPanel_PresetRecalled;
            _telemetryPanel.PresetRemoved += telemetryPanel_PresetRemoved;
            _telemetryPanel.PresetEdited += telemetryPanel_PresetEdited;
            _telemetryPanel.PresetAdded += telemetryPanel_PresetAdded;
            _telemetryPanel.TourRemoved += telemetryPanel_TourRemoved;
            _telemetryPanel.TourAdded += telemetryPanel_TourAdded;
            _telemetryPanel.TourRecalled += presetPanel_TourRecalled;
            _telemetryPanel.AutoFocusPressed += telemetryPanel_AutoFocusPressed;
            _telemetryPanel.FocusLeverPositionChanged += telemetryPanel_FocusLeverPositionChanged;
            _telemetryPanel.IrisLeverPositionChanged += telemetryPanel_IrisLeverPositionChanged;
            _telemetryPanel.ZoomLeverPositionChanged += telemetryPanel_ZoomLeverPositionChanged;
            _telemetryPanel.JoystickPositionChanged += telemetryPanel_JoystickPositionChanged;
            _telemetryPanel.ContinuesModeSelectionChanged += telemetryPanel_ContinuesModeSelectionChanged;
        }

        /// <summary>
        /// Runs only from Dispose.
        /// </summary>
        private void unsubscribeFromTelemetryPanel()
        {
            _telemetryPanel.PatrolStateChangeRequested -= telemetryPanel_PatrolStateChangeRequested;
            _telemetryPanel.PresetRecalled -= telemetryPanel_PresetRecalled;
            _telemetryPanel.PresetRemoved -= telemetryPanel_PresetRemoved;
            _telemetryPanel.PresetEdited -= telemetryPanel_PresetEdited;
            _telemetryPanel.PresetAdded -= telemetryPanel_PresetAdded;
            _telemetryPanel.TourRemoved -= telemetryPanel_TourRemoved;
            _telemetryPanel.TourAdded -= telemetryPanel_TourAdded;
            _telemetryPanel.AutoFocusPressed -= telemetryPanel_AutoFocusPressed;
            _telemetryPanel.FocusLeverPositionChanged -= telemetryPanel_FocusLeverPositionChanged;
            _telemetryPanel.IrisLeverPositionChanged -= telemetryPanel_IrisLeverPositionChanged;
            _telemetryPanel.ZoomLeverPositionChanged -= telemetryPanel_ZoomLeverPositionChanged;
            _telemetryPanel.JoystickPositionChanged -= telemetryPanel_JoystickPositionChanged;
            _telemetryPanel.ContinuesModeSelectionChanged -= telemetryPanel_ContinuesModeSelectionChanged;
        }

        /// <summary>
        /// Runs through CallHelper.AsyncMarshalToUiIfRequired and checks the service again inside
        /// the callback, since the session can end before the callback runs.
        /// </summary>
        private void reloadTelemetryPanelPresetView(int? selectedPresetNumber)
        {
            DRAREREX.Framework.Utility.CallHelper.AsyncMarshalToUiIfRequired(() =>
            {
                if (_activeTelemetryService != null)
                {
                    _telemetryPanel.InitPresetView(_activeTelemetryService.Presets, selectedPresetNumber);
                }
            });
        }

        private void reloadTelemetryPanelToursView()
        {
            DRAREREX.Framework.Utility.CallHelper.AsyncMarshalToUiIfRequired(() =>
            {
                if (_activeTelemetryService != null)
                {
                    _telemetryPanel.InitToursView(_activeTelemetryService.Tours);
                }
            });
        }

        /// <summary>
        /// Loads presets and then tours. The results reach the panel through the Loaded events, not
        /// through this method. Callers start it without awaiting.
        /// </summary>
        private async Task reloadPresetsAndToursAsync()
        {
            if (_activeTelemetryService == default)
            {
                return;
            }

            await _activeTelemetryService.LoadPresetsAsync().ConfigureAwait(false);
            await _activeTelemetryService.LoadToursAsync().ConfigureAwait(false);
        }

        /// <summary>
        /// Ignores events from a service that is no longer the active one. Reloads with the
        /// remembered preset selected.
        /// </summary>
        private void telemetryService_PresetCollectionLoaded(object sender, EventArgs e)
        {
            if (_activeTelemetryService == sender)
            {
                reloadTelemetryPanelPresetView(_lastSelectedPresetNumber);
            }
        }

        private void telemetryCollectionService_ToursLoaded(object sender, EventArgs e)
        {
            if (_activeTelemetryService != sender)
            {
                return;
            }

            reloadTelemetryPanelToursView();
        }

        /// <summary>
        /// The panel shows its waiting state until the Loaded events triggered by the reload fill
        /// it again.
        /// </summary>
        private void telemetryService_PresetCollectionChanged(object sender, EventArgs e)
        {
            _telemetryPanel.InitPresetViewToWaitingState();
            reloadPresetsAndToursAsync();
        }

        /// <summary>
        /// Remembers the recalled number so later reloads keep it selected, and counts as operator
        /// activity for IsIdle. Patrol is not stopped here.
        /// </summary>
        private void telemetryPanel_PresetRecalled(object sender, DataEventArgs<int> e)
        {
            if (_activeTelemetryService == default)
            {
                return;
            }
            _activeTelemetryService.RecallPreset(e.Data);
            _lastSelectedPresetNumber = e.Data;
            _lastTime = DateTime.Now;
        }

        /// <summary>
        /// Neither stops patrol nor refreshes _lastTime.
        /// </summary>
        private void presetPanel_TourRecalled(object sender, DataEventArgs<string> e)
        {
            if (_activeTelemetryService == default)
            {
                return;
            }
            
            _activeTelemetryService.RecallTour(e.Data);
        }

        /// <summary>
        /// The tour and preset edits follow one pattern. Disable the panel and show the waiting
        /// logo, then run the service call in a separate task. On CallHelper.MainTaskScheduler, log
        /// any failure or reload the view, and re-enable the panel in both cases. The ?. inside the
        /// task covers a disconnect between the check and the call.
        /// </summary>
        private void telemetryPanel_TourRemoved(object sender, DataEventArgs<string> e)
        {
            if (_activeTelemetryService == default)
            {
                return;
            }
            
            _telemetryPanel.PresetPanelEnabled = false;
            _telemetryPanel.IsWaitingLogoVisible = true;
            Task.Factory.StartNew(() => { _activeTelemetryService?.RemoveTour(e.Data); })
                .ContinueWith(task =>
                {
                    if (task.Exception != null)
                    {
                        Log.Error(task.Exception, "Telemetry preset removing is faulted.");
                    }
                    else
                    {
                        reloadTelemetryPanelToursView();
                    }
                    _telemetryPanel.PresetPanelEnabled = true;
                    _telemetryPanel.IsWaitingLogoVisible = false;
                }, CancellationToken.None, TaskContinuationOptions.None, CallHelper.MainTaskScheduler);
        }

        /// <summary>
        /// Same pattern as telemetryPanel_TourRemoved. On success only the tours view reloads, and
        /// the preset selection is left as it is.
        /// </summary>
        private void telemetryPanel_TourAdded(object sender, DataEventArgs<Pair<string, IList<string[]>>> e)
        {
            if (_activeTelemetryService == default)
            {
                return;
            }

            _telemetryPanel.PresetPanelEnabled = false;
            _telemetryPanel.IsWaitingLogoVisible = true;
            Task.Factory.StartNew(() => { _activeTelemetryService?.AddTour(e.Data.First, e.Data.Second); })
                .ContinueWith(task =>
                {
                    if (task.Exception != null)
                    {
                        Log.Error(task.Exception, "Telemetry preset removing is faulted.");
                    }
                    else
                    {
                        reloadTelemetryPanelToursView();
                    }
                    _telemetryPanel.PresetPanelEnabled = true;
                    _telemetryPanel.IsWaitingLogoVisible = false;
                }, CancellationToken.None, TaskContinuationOptions.None, CallHelper.MainTaskScheduler);
        }

        /// <summary>
        /// On success the selection is cleared both in the reloaded view and in
        /// _lastSelectedPresetNumber, since the removed preset may have been the selected one.
        /// </summary>
        private void telemetryPanel_PresetRemoved(object sender, DataEventArgs<int> e)
        {
            if (_activeTelemetryService == default)
            {
                return;
            }

            _telemetryPanel.PresetPanelEnabled = false;
            _telemetryPanel.IsWaitingLogoVisible = true;
            Task.Factory.StartNew(() => {_activeTelemetryService?.RemovePreset(e.Data);})
                .ContinueWith(task => 
                {
                    if (task.Exception != null)
                    {
                        Log.Error(task.Exception, "Telemetry preset removing is faulted.");
                    }
                    else
                    {
                        reloadTelemetryPanelPresetView(null);
                        _lastSelectedPresetNumber = null;
                    }
                    _telemetryPanel.PresetPanelEnabled = true;
                    _telemetryPanel.IsWaitingLogoVisible = false;
                }, CancellationToken.None, TaskContinuationOptions.None, CallHelper.MainTaskScheduler);
        }

        /// <summary>
        /// Also reached through SetupPreset. On success the new preset becomes the selection for
        /// this reload and later ones.
        /// </summary>
        private void telemetryPanel_PresetAdded(object sender, DataEventArgs<TelemetryPreset> e)
        {
            if (_activeTelemetryService == default)
            {
                return;
            }

            _telemetryPanel.PresetPanelEnabled = false;
            _telemetryPanel.IsWaitingLogoVisible = true;
            Task.Factory.StartNew(() => { _activeTelemetryService?.SetupPreset(e.Data); })
                .ContinueWith(task =>
                {
                    if (task.Exception != null)
                    {
                        Log.Error(task.Exception, "Telemetry preset adding is faulted.");
                    }
                    else
                    {
                        reloadTelemetryPanelPresetView(e.Data.Number);
                        _lastSelectedPresetNumber = e.Data.Number;
                    }
                    _telemetryPanel.PresetPanelEnabled = true;
                    _telemetryPanel.IsWaitingLogoVisible = false;
                }, CancellationToken.None, TaskContinuationOptions.None, CallHelper.MainTaskScheduler);
        }

        /// <summary>
        /// An edit is saved as SetupPreset with the new data, followed by removal of the old number
        /// when the number changed. Example: changing preset 3 to number 5 writes 5 and then
        /// removes 3. The old preset is read from the panel's selection before the task starts.
        /// </summary>
        private void telemetryPanel_PresetEdited(object sender, DataEventArgs<TelemetryPreset> e)
        {
            if (_activeTelemetryService == default)
            {
                return;
            }

            TelemetryPreset newPreset = e.Data;
            TelemetryPreset oldPreset = _telemetryPanel.SelectedPreset;
            _telemetryPanel.PresetPanelEnabled = false;
            _telemetryPanel.IsWaitingLogoVisible = true;

            Task.Factory.StartNew(() =>
            {
                // Copied to a local so that both service calls below use the same instance.
                var activeTelemetryService = _activeTelemetryService;
                if (activeTelemetryService != default)
                {
                    activeTelemetryService.SetupPreset(newPreset);
                    if (oldPreset != default && (oldPreset.Number != newPreset.Number))
                    {
                        activeTelemetryService.RemovePreset(oldPreset.Number);
                    }
                }
            })
            .ContinueWith(task =>
                {
                    if (task.Exception != default)
                    {
                        Log.Error(task.Exception, "Telemetry preset editing is faulted.");
                    }
                    else
                    {
                        reloadTelemetryPanelPresetView(newPreset.Number);
                        _lastSelectedPresetNumber = newPreset.Number;
                    }
                    _telemetryPanel.PresetPanelEnabled = true;
                    _telemetryPanel.IsWaitingLogoVisible = false;
                }, CancellationToken.None, TaskContinuationOptions.None, CallHelper.MainTaskScheduler);
        }

        private void telemetryPanel_AutoFocusPressed(object sender, EventArgs e)
        {
            AutoFocus();
        }

        /// <summary>
        /// An exception that escapes an async void method is rethrown on the synchronization
        /// context, so the awaited calls are wrapped and logged. When the service reports
        /// IsDiscreteOverContinous, a lever move becomes a step that the focus timer ends.
        /// </summary>
        private async void telemetryPanel_FocusLeverPositionChanged(object sender, DataEventArgs<double> e)
        {
            if (_activeTelemetryService == default)
            {
                return;
            }

            try
            {
                if (_activeTelemetryService.IsDiscreteOverContinous)
                {
                    await processDiscreteFocusAsync(e.Data);
                }
                else
                {
                    await FocusAsync(e.Data);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "FocusLeverPositionChanged");
            }
        }

        /// <summary>
        /// Same dispatch as the focus lever handler, for iris.
        /// </summary>
        private async void telemetryPanel_IrisLeverPositionChanged(object sender, DataEventArgs<double> e)
        {
            if (_activeTelemetryService == default)
            {
                return;
            }

            try
            {
                if (_activeTelemetryService.IsDiscreteOverContinous)
                {
                    await processDiscreteIrisAsync(e.Data);
                }
                else
                {
                    await IrisAsync(e.Data);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "IrisLeverPositionChanged");
            }
        }

        /// <summary>
        /// Same dispatch as the focus lever handler, for zoom.
        /// </summary>
        private async void telemetryPanel_ZoomLeverPositionChanged(object sender, DataEventArgs<double> e)
        {
            if (_activeTelemetryService == default)
            {
                return;
            }

            try
            {
                if (_activeTelemetryService.IsDiscreteOverContinous)
                {
                    await processDiscreteZoomAsync(e.Data);
                }
                else
                {
                    await ZoomAsync(e.Data);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "ZoomLeverPositionChanged");
            }
        }

        /// <summary>
        /// Same dispatch as the focus lever handler. The joystick point is split into its X and Y
        /// values for MoveAsync.
        /// </summary>
        private async void telemetryPanel_JoystickPositionChanged(object sender, DataEventArgs<PointF> e)
        {
            if (_activeTelemetryService == default)
            {
                return;
            }

            try
            {
                if (_activeTelemetryService.IsDiscreteOverContinous)
                {
                    await processDiscreteMoveAsync(e.Data);
                }
                else
                {
                    await MoveAsync(e.Data.X, e.Data.Y);
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "JoystickPositionChanged");
            }
        }

        /// <summary>
        /// Copies the panel's mode choice to the service. getTelemetryParamMode reads the panel's
        /// flag directly.
        /// </summary>
        private void telemetryPanel_ContinuesModeSelectionChanged(object sender, EventArgs e)
        {
            if (_activeTelemetryService != default)
            {
                _activeTelemetryService.IsContinuesModeSelected = _telemetryPanel.IsContinuousMode;
            }
        }

        private async void telemetryPanel_PatrolStateChangeRequested(object sender, DataEventArgs<bool> e)
        {
            try
            {
                await switchPatrolStateToAsync(e.Data);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "PatrolStateChangeRequested");
            }
        }

        /// <summary>
        /// Patrol changes reported by the service update both the cached flag and the panel's
        /// patrol display.
        /// </summary>
        private void activeTelemetryService_PatrolStateChanged(object sender, DataEventArgs<bool> e)
        {
            updatePatrolState(e.Data);
        }

        /// <summary>
        /// Disconnect runs first, which also removes this handler. The controller's own SessionLost
        /// is then raised through CallHelper.Call.
        /// </summary>
        private void activeTelemetryService_SessionLost(object sender, EventArgs e)
        {
            DisconnectTelemetryService();
            CallHelper.Call(SessionLost, this);
        }

        private void rootCollection_MainRootChanged(object sender, EventArgs e)
        {
            onSecurityConfigurationChanged();
        }

        /// <summary>
        /// Checks PresetPanel access again, but only while a session with a camera is open.
        /// Otherwise onTelemetryServiceConnected sets the flag at the next connect.
        /// </summary>
        private void onSecurityConfigurationChanged()
        {
            if (_activeTelemetryService?.Camera == default)
            {
                return;
            }

            var presetPanelFeatureAccess = SecurityPermissionChecker.CheckFeatureAccess(Norvivio.Bl.Security.EFeatureAccess.PresetPanel, _businessLayerProvider.MainSecurityManager);
            _telemetryPanel.PresetPanelEnabled = presetPanelFeatureAccess;
        }

        /// <summary>
        /// The hot-key subscription exists only while a session is connected.
        /// </summary>
        private void subscribeToGlobalEvents()
        {
            ServiceLocator.GetInstance<IHotKeysInputManager>().CommandExecuteRequest += hotKeys_CommandExecuteRequest;
        }

        private void unsubscribeFromGlobalEvents()
        {
            var hotKeysInputManager = ServiceLocator.GetInstance<IHotKeysInputManager>();
            if (hotKeysInputManager != null)
            {
                hotKeysInputManager.CommandExecuteRequest -= hotKeys_CommandExecuteRequest;
            }
        }

        /// <summary>
        /// Checks the command types in order. Data of the wrong type makes the command do nothing.
        /// IsDiscreteMode in the command data chooses between the timer-ended step and a plain
        /// call, regardless of the service's IsDiscreteOverContinous.
        /// </summary>
        private async void executeHotKeyCommand(HotKeyCommandEventArgs dataEventArgs)
        {           
            try
            {
                if (dataEventArgs.Command is DiscreteFocusFar ||
                    dataEventArgs.Command is DiscreteFocusNear)
                {
                    if (!(dataEventArgs.Data is TelemetryCommandData<float> command))
                        return;
                    if (command.IsDiscreteMode)
                        await processDiscreteFocusAsync(command.Value);
                    else
                        await FocusAsync(command.Value);
                    return;
                }
                if (dataEventArgs.Command is DiscreteIrisClose ||
                    dataEventArgs.Command is DiscreteIrisOpen)
                {
                    if (!(dataEventArgs.Data is TelemetryCommandData<float> command))
                        return;
                    if (command.IsDiscreteMode)
                        await processDiscreteIrisAsync(command.Value);
                    else
                        await IrisAsync(command.Value);
                    return;
                }
                if (dataEventArgs.Command is DiscreteMoveXAxisLeft ||
                    dataEventArgs.Command is DiscreteMoveXAxisRight ||
                    dataEventArgs.Command is DiscreteMoveYAxisDown ||
                    dataEventArgs.Command is DiscreteMoveYAxisUp)
                {                    
                    if (!(dataEventArgs.Data is TelemetryCommandData<PointF> command))
                        return;
                    if (command.IsDiscreteMode)
                        await processDiscreteMoveAsync(command.Value);
                    else
                        await MoveAsync(command.Value.X, command.Value.Y);
                    return;
                }
                if (dataEventArgs.Command is DiscreteZoomIn ||
                    dataEventArgs.Command is DiscreteZoomOut)
                {
                    if (!(dataEventArgs.Data is TelemetryCommandData<float> command))
                        return;
                    if (command.IsDiscreteMode)
                        await processDiscreteZoomAsync(command.Value);
                    else
                        await ZoomAsync(command.Value);
                    return;
                }
                // Toggles patrol. Ignored while the patrol state is unknown.
                if (dataEventArgs.Command is PatrolActivate)
                {
                    await processPatrolActivateAsync();
                    return;
                }
                if (dataEventArgs.Command is global::DRAREREX.Framework.Joystick.HotKeyComands.LiveVideoCommands.Telemetry.AutoFocus)
                {
                    AutoFocus();
                    return;
                }
                if (dataEventArgs.Command is global::DRAREREX.Framework.Joystick.HotKeyComands.LiveVideoCommands.Telemetry.AutoIris)
                {
                    AutoIris();
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex, "HotKeys commandExecuteRequest ");
            }

        }

        /// <summary>
        /// Acts only when the panel's form is the active form, so hot keys reach the controller
        /// whose window has focus. A panel without a root pane ignores them.
        /// </summary>
        private async void hotKeys_CommandExecuteRequest(object sender, HotKeyCommandEventArgs dataEventArgs)
        {
            var rootPane = _telemetryPanel.GetRootPane();
            if (rootPane == null || rootPane.PeerContainer.FindForm() != global::System.Windows.Forms.Form.ActiveForm) return;
            // The command is queued on the UI thread, so the hotkey handler returns at once. Failures
            // are logged inside executeHotKeyCommand.
            Task.Factory.StartNew(() => executeHotKeyCommand(dataEventArgs), CancellationToken.None, TaskCreationOptions.None, CallHelper.MainTaskScheduler);
        }

        public void RecallPreset(int number)
        {
            // Goes through the panel rather than calling the service directly.
            _telemetryPanel.SelectAndRecallPreset(number);
        }

        /// <summary>
        /// Reads false while the patrol state is unknown (no session), and setting it then does nothing, as for the
        /// PatrolActivate hot key.
        /// </summary>
        public bool IsPatrolActive
        {
            get => _isPatrolActive ?? false;
            set
            {
                if (_isPatrolActive.HasValue)
                    switchPatrolStateToAsync(value);
            }
        }

        /// <summary>
        /// Reuses the panel handler, so an add from code gets the same waiting state, reload and
        /// selection as one from the panel.
        /// </summary>
        public void SetupPreset(TelemetryPreset preset)
        {
            telemetryPanel_PresetAdded(this, new DataEventArgs<TelemetryPreset>(preset));
        }

        /// <summary>
        /// Reuses the panel handler, so the selection is cleared after removal just as for the
        /// panel.
        /// </summary>
        public void RemovePreset(int number)
        {
            telemetryPanel_PresetRemoved(this, new DataEventArgs<int>(number));
        }

        /// <summary>
        /// Scales the joystick value by the panel's discrete step over 10. Example: step 5 and
        /// input (1, 0) send (0.5, 0). Stop followed by Start restarts the timer, so each new step
        /// moves the stop to 550 ms after the latest one.
        /// </summary>
        private async Task processDiscreteMoveAsync(PointF value)
        {
            await MoveAsync(value.X * _telemetryPanel.DiscreteJoystickStep / 10, value.Y * _telemetryPanel.DiscreteJoystickStep / 10);
            _moveTimer.Stop();
            _moveTimer.Start();
        }

        private async Task processDiscreteZoomAsync(double zoomValue)
        {
            // Unlike the move, the zoom value is passed on unscaled.
            await ZoomAsync(zoomValue);
            _zoomTimer.Stop();
            _zoomTimer.Start();
        }

        private async Task processDiscreteIrisAsync(double irisValue)
        {
            await IrisAsync(irisValue);
            _irisTimer.Stop();
            _irisTimer.Start();
        }

        private async Task processDiscreteFocusAsync(double focusValue)
        {
            await FocusAsync(focusValue);
            _focusTimer.Stop();
            _focusTimer.Start();
        }

        private async Task processPatrolActivateAsync()
        {
            if (!_isPatrolActive.HasValue)
            {
                return;
            }
            await switchPatrolStateToAsync(!_isPatrolActive.Value);
        }

        /// <summary>
        /// Called only at connect, after the active service has been checked for null.
        /// </summary>
        private void updatePatrolState()
        {
            updatePatrolState(_activeTelemetryService.IsPatrolStateOn());
        }

        /// <summary>
        /// Disables the patrol button during the call and re-enables it in finally, so the button
        /// comes back after errors or cancellation. Errors from the service call are logged, not
        /// thrown. _isPatrolActive is not set here; it changes when PatrolStateChanged arrives.
        /// </summary>
        private async Task switchPatrolStateToAsync(bool state)
        {
            _telemetryPanel.PatrolButtonEnabled = false;
            try
            {
                await _activeTelemetryService.SetPatrolStateAsync(state, _patrolStateTokenSource.Token);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Switch patrol state task is failed.");
            }
            finally
            {
                _telemetryPanel.PatrolButtonEnabled = true;
            }
        }

        private void updatePatrolState(bool isStateOn)
        {
            _isPatrolActive = isStateOn;
            _telemetryPanel.IsPatrolActive = isStateOn;
        }

        /// <summary>
        /// Sends a stop only when patrol is known to be running.
        /// </summary>
        private async Task stopPatrolAsync()
        {
            if (!_isPatrolActive.HasValue || !_isPatrolActive.Value)
            {
                return;
            }

            await switchPatrolStateToAsync(false).ConfigureAwait(false);
        }

        /// <summary>
        /// Stops itself first so it fires once per discrete step, then sends 0 through ZoomAsync,
        /// which also stops any running patrol and refreshes _lastTime.
        /// </summary>
        private async void zoomTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                _zoomTimer.Stop();
                await ZoomAsync(0);
            }
            catch (Exception ex)
            {
                Log.Error(ex, nameof(zoomTimer_Tick));
            }
        }

        /// <summary>
        /// Ends a discrete move step by sending (0, 0) once.
        /// </summary>
        private async void moveTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                _moveTimer.Stop();
                await MoveAsync(0, 0);
            }
            catch (Exception ex)
            {
                Log.Error(ex, nameof(moveTimer_Tick));
            }
        }

        /// <summary>
        /// Ends a discrete iris step by sending 0 once.
        /// </summary>
        private async void irisTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                _irisTimer.Stop();
                await IrisAsync(0);
            }
            catch (Exception ex)
            {
                Log.Error(ex, nameof(irisTimer_Tick));
            }
        }

        /// <summary>
        /// Ends a discrete focus step by sending 0 once.
        /// </summary>
        private async void focusTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                _focusTimer.Stop();
                await FocusAsync(0);
            }
            catch (Exception ex)
            {
                Log.Error(ex, nameof(focusTimer_Tick));
            }
        }
    }
}
