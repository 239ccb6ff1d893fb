/*
 * Exposes movement, zoom, focus, iris, preset, tour and patrol control for one camera. It combines
 * an ITelemetry, which supplies capabilities, preset and tour lists and patrol state, with an
 * ITelemetryControlSession that carries out the commands. Lever and movement calls become command
 * objects queued on an AsyncCommandProcessor, while preset and tour recalls go through their own
 * SimpleAsyncCommandSender instances that call back into recallPresetSafely and recallTourSafety.
 * The session is shared state: once it is lost or disposed the field becomes null and control
 * methods return early or report false. Two flags decide whether automatic focus and iris commands
 * follow the next movement, and device events are re-raised on the UI thread.
 */
namespace DRAREREX.BusinessLayer.LogicalObjects.Telemetry
{
    using global::System;
    using global::System.Collections.Concurrent;
    using global::System.ComponentModel;
    using global::System.Drawing;
    using global::System.Linq;
    using global::System.Threading;
    using global::System.Threading.Tasks;
    using BusinessLayer.Contracts;
    using BusinessLayer.Contracts.Domain;
    using BusinessLayer.Contracts.Domain.Component;
    using BusinessLayer.Contracts.LogicalObjects;
    using BusinessLayer.LogicalObjects.TelemetryCommands;
    using Framework.BaseUtils;
    using Framework.BaseUtils.Logging;
    using Framework.UI.Utility;
    using Framework.Utility;
    using Framework.Utility.Contracts;
    using Framework.Utility.DependencyInjector;
    using Utility;

    public class TelemetryService : ITelemetryService
	{
        private static readonly ILogger Log = Framework.BaseUtils.Logging.Log.WithContext<TelemetryService>();
        /// <summary>
        /// Set at the end of Dispose so that a second Dispose call returns at once instead of
        /// disposing members again.
        /// </summary>
        private bool _isDisposed;

        /// <summary>
        /// Recalls are not queued with the lever commands; each sender later invokes
        /// recallPresetSafely or recallTourSafety with the registered value.
        /// </summary>
        private readonly SimpleAsyncCommandSender<int> _recallPresetCommandSender;
        private readonly SimpleAsyncCommandSender<string> _recallTourCommandSender;

        private readonly ITelemetry _telemetry;
        private readonly ICameraAdapter _camera;
        /// <summary>
        /// Local cache of presets keyed by preset number. It is concurrent because LoadPresetsAsync
        /// fills it after an await with ConfigureAwait(false), which can resume on a pool thread
        /// while other callers read Presets.
        /// </summary>
        private readonly ConcurrentDictionary<int, TelemetryPreset> _presets;
        /// <summary>
        /// Used as a set: each tour name is stored as both key and value.
        /// </summary>
        private readonly ConcurrentDictionary<string, string> _tours;

        /// <summary>
        /// When true, the next movement or zoom call also enqueues an automatic focus (or iris)
        /// command. AutoFocus and AutoIris clear the flag, so the automatic command is sent once
        /// until Focus, Iris or a recall sets it again.
        /// </summary>
        private bool _isAutoFocusSwitchedOn;
        private bool _isAutoIrisSwitchedOn;

        /// <summary>
        /// Null once the session is lost or disposed; every command method checks it before use.
        /// </summary>
        private ITelemetryControlSession _telemetrySession;

        public bool ReleaseSession()
        {
            // Without a live session there is nothing to release, so false is returned.
            if (_telemetrySession == null) return false;
            return _telemetrySession.ReleaseSession();
        }

        public event EventHandler SessionLost;

        private readonly AsyncCommandProcessor _asyncCommandProcessor;

        /// <summary>
        /// The session must not be null, because its SessionLost event is subscribed without a
        /// check. Both automatic flags start true, so the first movement is followed by automatic
        /// focus and iris commands.
        /// </summary>
        public TelemetryService(ICameraAdapter camera, ITelemetry telemetry, ITelemetryControlSession session)
        {
            _camera = Guard.ArgumentNotNull(camera, "camera");
            _telemetry = Guard.ArgumentNotNull(telemetry, "telemetry");
            _telemetry.PresetCollectionUpdated += telemetry_PresetCollectionUpdated;
            _presets = new ConcurrentDictionary<int, TelemetryPreset>();
            _tours = new ConcurrentDictionary<string, string>();
            _isAutoFocusSwitchedOn = true;
            _isAutoIrisSwitchedOn = true;

            _recallPresetCommandSender = new SimpleAsyncCommandSender<int>(recallPresetSafely);
            _recallTourCommandSender = new SimpleAsyncCommandSender<string>(recallTourSafety);
            _asyncCommandProcessor = new AsyncCommandProcessor("TelemetryService", 100);
            _telemetrySession = session;
            _telemetrySession.SessionLost += telemetry_SessionLost;

            // A missing patrol is only logged here. IsPatrolStateOn and SetPatrolStateAsync then
            // throw InvalidOperationException through getTelemetryPatrol.
            if (_telemetry.Patrol == null)
            {
                Log.Error("The Patrol property of telemetry for camera '" + camera.DisplayIdWithName + "' is null, subscription for patrol state change will be skipped.");
            }
            else
            {
                _telemetry.Patrol.StateChanged += patrol_StateChanged;
            }         
        }

        /// <summary>
        /// The handler is detached and the field is nulled before Dispose runs. Concurrent callers
        /// therefore see no session and return early, and a later SessionLost from the old session
        /// is not handled.
        /// </summary>
        private void disposeSession()
        {
            if (this._telemetrySession == null) return;
            var session = this._telemetrySession;
            this._telemetrySession.SessionLost -= telemetry_SessionLost;
            this._telemetrySession = null;

            // The captured local is disposed asynchronously, so this method does not wait for the
            // session to shut down.
            CallHelper.AsyncInvoke(() => session.Dispose(), false);
        }

        /// <summary>
        /// Teardown order is: command processor, session, both recall senders, and finally the
        /// telemetry event handlers.
        /// </summary>
        public void Dispose()
		{
            if (_isDisposed) return;
            _asyncCommandProcessor.Dispose();
            this.disposeSession();

            _recallPresetCommandSender.Dispose();
            _recallTourCommandSender.Dispose();

            if (_telemetry != null)
            {
                if (_telemetry.Patrol != null) _telemetry.Patrol.StateChanged -= patrol_StateChanged;
                _telemetry.PresetCollectionUpdated -= telemetry_PresetCollectionUpdated;
            }

            _isDisposed = true;
        }

        /// <summary>
        /// ORs one flag into the mode for each supported capability. For example, a camera
        /// supporting relative and continuous moves with 16 presets yields RelativeMoveMode |
        /// ContinuousJoystick | PresetMode.
        /// </summary>
        public AvailableTelemetryMode GetAvailableTelemetryMode()
        {
            var mode = AvailableTelemetryMode.None;
            if (_telemetry.TelemetryCapabilities.IsMoveSupported(TelemetryParamMode.Relative))
            {
                mode |= AvailableTelemetryMode.RelativeMoveMode;
            }

            if (_telemetry.TelemetryCapabilities.IsMoveSupported(TelemetryParamMode.Absolute))
            {
                mode |= AvailableTelemetryMode.AbsoluteMoveMode;
            }

            if (_telemetry.TelemetryCapabilities.IsMoveSupported(TelemetryParamMode.Continuous))
            {
                mode |= AvailableTelemetryMode.ContinuousJoystick;
            }

            if (_telemetry.TelemetryCapabilities.IsFocusSupported(TelemetryParamMode.Continuous))
            {
                mode |= AvailableTelemetryMode.ContinuousFocusLever;
            }

            if (_telemetry.TelemetryCapabilities.IsIrisSupported(TelemetryParamMode.Continuous))
            {
                mode |= AvailableTelemetryMode.ContinuousIrisLever;
            }

            if (_telemetry.TelemetryCapabilities.IsZoomSupported(TelemetryParamMode.Continuous))
            {
                mode |= AvailableTelemetryMode.ContinuousZoomLever;
            }

            if (_telemetry.TelemetryCapabilities.IsFocusSupported(TelemetryParamMode.Relative))
            {
                mode |= AvailableTelemetryMode.RelativeFocusMode;
            }

            if (_telemetry.TelemetryCapabilities.IsFocusSupported(TelemetryParamMode.Absolute))
            {
                mode |= AvailableTelemetryMode.AbsoluteFocusMode;
            }

            if (_telemetry.TelemetryCapabilities.IsFocusSupported(TelemetryParamMode.Automatic))
            {
                mode |= AvailableTelemetryMode.AutoFocusMode;
            }

            if (_telemetry.TelemetryCapabilities.IsIrisSupported(TelemetryParamMode.Absolute))
            {
                mode |= AvailableTelemetryMode.AbsoluteIrisMode;
            }

            if (_telemetry.TelemetryCapabilities.IsIrisSupported(TelemetryParamMode.Relative))
            {
                mode |= AvailableTelemetryMode.RelativeIrisMode;
            }

            if (_telemetry.TelemetryCapabilities.IsZoomSupported(TelemetryParamMode.Absolute))
            {
                mode |= AvailableTelemetryMode.AbsoluteZoomMode;
            }

            if (_telemetry.TelemetryCapabilities.IsZoomSupported(TelemetryParamMode.Relative))
            {
                mode |= AvailableTelemetryMode.RelativeZoomMode;
            }

            // Presets are offered only when the device reports a positive maximum count; zero adds
            // no flag.
            if (_telemetry.TelemetryCapabilities.MaximumPresetCount > 0)
            {
                mode |= AvailableTelemetryMode.PresetMode;
            }

            // SwitchableMode depends on IsDiscreteOverContinous, which is false when there is no
            // telemetry object.
            if (IsDiscreteOverContinous)
            {
                mode |= AvailableTelemetryMode.SwitchableMode;
            }
            if (_telemetry.TelemetryCapabilities.IsToursSupported)
            {
                mode |= AvailableTelemetryMode.Tours;
            }

            return mode;
        }

        public ICameraAdapter Camera
		{
            get { return _camera; }
		}

		public int MaxAllowedPresetNumber
		{
            get { return _telemetry.TelemetryCapabilities.MaximumPresetCount; }
		}

		public global::System.Collections.Generic.IEnumerable<TelemetryPreset> Presets
		{
            // Returns a new list on each call, so callers can enumerate it while loads or edits
            // change the dictionary.
            get { return _presets.Values.ToList(); }
		}

        public global::System.Collections.Generic.IEnumerable<string> Tours
        {
            get { return _tours.Keys.ToList(); }
        }

		public event EventHandler PresetCollectionLoaded;
	    public event EventHandler ToursCollectionLoaded;

		///<summary>
		///This event is occured after adding/deleting preset.
		///</summary>
		public event EventHandler PresetCollectionChanged;

        /// <summary>
        /// Failures are logged and swallowed, so the returned task never faults and
        /// PresetCollectionLoaded is not raised on error.
        /// </summary>
        public async Task LoadPresetsAsync()
        {
            try
            {
                // The cache is cleared before the await, so Presets may read empty while loading
                // is in progress.
                _presets.Clear();

                (await _telemetry.GetPresetsInfoAsync().ConfigureAwait(false))
                    .ForEach(preset => _presets.TryAdd(preset.Key, new TelemetryPreset(preset.Key, preset.Value)));

                this.Call(PresetCollectionLoaded);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

        public async Task LoadToursAsync()
        {
            try
            {
                this._tours.Clear();

                // On that branch the method returns after clearing: Tours stays empty and
                // ToursCollectionLoaded is not raised.
                if (NgpVersion.Is460Branch(_camera.Root)) return;

                (await _telemetry.GetToursAsync().ConfigureAwait(false))
                    .ForEach(tour => _tours.TryAdd(tour, tour));

                this.Call(ToursCollectionLoaded);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "");
            }
        }

		public void RecallPreset(int presetNumber)
		{
			// When the preset is recalled, its own focus and iris must be used, so they are switched on.
            _isAutoFocusSwitchedOn = true;
            _isAutoIrisSwitchedOn = true;
            // Returns immediately; the sender later calls recallPresetSafely, which does nothing
            // if the session has been lost by then.
            _recallPresetCommandSender.RegisterCommand(presetNumber);
		}

        /// <summary>
        /// Like RecallPreset: it re-arms both automatic flags and hands the tour name to its
        /// sender.
        /// </summary>
        public void RecallTour(string tourName)
        {
            _isAutoFocusSwitchedOn = true;
            _isAutoIrisSwitchedOn = true;
            _recallTourCommandSender.RegisterCommand(tourName);
        }

		///<summary>
		/// Create the new preset with the selected camera settings and entered name.
		///</summary>
        public bool SetupPreset(TelemetryPreset preset)
		{
            // The session check comes before the argument guard, so a null preset with no session
            // returns false rather than throwing.
            if (_telemetrySession == null) return false;

			Guard.ArgumentNotNull(preset, "preset");

            if (_telemetrySession.SetupPreset(preset.Number, preset.Name))
			{
                // Overwrites any cached preset with the same number.
                _presets[preset.Number] = preset;
			    return true;
			}

            Log.Error(string.Format("preset cannot be created: id - {0}, name - '{1}'", preset.Number, preset.Name));
			return false;
		}

        public bool IsPatrolStateOn()
        {
            // Throws InvalidOperationException when the telemetry has no patrol.
            return getTelemetryPatrol().CurrentState == StateControlSwitch.On;
        }

        public Task SetPatrolStateAsync(bool state, CancellationToken token)
        {
            return getTelemetryPatrol().SetStateAsync(state ? StateControlSwitch.On : StateControlSwitch.Off, token);
        }

        private IStateControl getTelemetryPatrol()
        {
            return _telemetry?.Patrol ?? throw new InvalidOperationException("Telemetry patrol is null.");
        }

	    ///<summary>
		/// Removes selected preset
		///</summary>
        public bool RemovePreset(int presetNumber)
		{
            if (_telemetrySession == null) return false;

            if (_telemetrySession.RemovePreset(presetNumber))
			{
                // The cache is updated only after the session confirms removal, so a failed device
                // call leaves the local list unchanged.
                TelemetryPreset tr; _presets.TryRemove(presetNumber, out tr);
			    return true;
			}

			return false;
		}

        public bool RemoveTour(string tourName)
        {
            Log.Info("RemoveTour " + tourName);
            // Short-circuits in order: no session, then a failed device removal. It also returns
            // false when the device removed the tour but the name was not cached.
            return _telemetrySession != null
                && _telemetrySession.RemoveTour(tourName)
                && _tours.TryRemove(tourName, out var tr);
        }

        public bool AddTour(string tourName, global::System.Collections.Generic.IList<string[]> body)
        {
            Log.Info("AddTour " + tourName);
            if (_telemetrySession == null) return false;

            Log.Info("StartFillTour " + tourName);
            if (!_telemetrySession.StartFillTour(tourName)) return false;

            Log.Info("SetTourPoint " + tourName);
            // Each row needs at least three elements: [0] is passed as is, while [1] and [2] must
            // parse as integers. For example, {"a","3","10"} calls SetTourPoint("a", 3, 10).
            foreach (var t in body)
            {
                if (!int.TryParse(t[1], out var number)
                    || !int.TryParse(t[2], out var dwell)
                    || !_telemetrySession.SetTourPoint(t[0], number, dwell))
                {
                    // Any bad row or device refusal ends the method without StopFillTour and
                    // without caching the tour.
                    return false;
                }
            }

            Log.Info("StopFillTour " + tourName);
            if (!_telemetrySession.StopFillTour(tourName)) return false;

            _tours.TryAdd(tourName, tourName);
            return true;
        }

        private void telemetry_SessionLost(object o, EventArgs e)
        {
            // Disposes the session and raises SessionLost on the UI thread when marshalling is
            // required. After this, command methods return early until a new service is created.
            CallHelper.AsyncMarshalToUiIfRequired(() =>
            {
                this.disposeSession();
                this.SessionLost.Call(this);
            });
        }

        public bool IsDiscreteOverContinous
        {
            // False when there is no telemetry object.
            get { var telemetry = _telemetry; return telemetry != null && telemetry.DiscreteOverContinous; }
        }

        public bool IsContinuesModeSelected
        {
            get { return _telemetry.IsContinuesModeSelected; }
            set { _telemetry.IsContinuesModeSelected = value; }
        }

        /// <summary>
		///  Focus control.
		/// </summary>
        public void Focus(TelemetryParamMode mode, double newLeverPosition)
        {
            if (_telemetrySession == null) return;
            enqueueCommand(TelemetryCommandFactory.CreateFocusCommand(_telemetrySession, mode, newLeverPosition));
			// Manual focus re-arms the flag, so the next movement or zoom is followed by an
			// automatic focus command.
			_isAutoFocusSwitchedOn = true;
		}

		public void AutoFocus()
		{
            if (_telemetrySession == null) return;
            _asyncCommandProcessor.Enqueue(TelemetryCommandFactory.CreateAutoFocusCommand(_telemetrySession));
			// Clearing the flag stops restoreAutoFocusAndAutoIris from sending automatic focus
			// again on later movements.
			_isAutoFocusSwitchedOn = false;
		}

        /// <summary>
        ///  Iris control.
        /// </summary>
        public void Iris(TelemetryParamMode mode, double newLeverPosition)
        {
            if (_telemetrySession == null) return;
            enqueueCommand(TelemetryCommandFactory.CreateIrisCommand(_telemetrySession, mode, newLeverPosition));
			_isAutoIrisSwitchedOn = true;
		}

		public void AutoIris()
		{
            if (_telemetrySession == null) return;
            _asyncCommandProcessor.Enqueue(TelemetryCommandFactory.CreateAutoIrisCommand(_telemetrySession));
			_isAutoIrisSwitchedOn = false;
		}

        /// <summary>
        ///  Zoom control.
        /// </summary>
        public void Zoom(TelemetryParamMode mode, double newLeverPosition)
        {
            if (_telemetrySession == null) return;

            enqueueCommand(TelemetryCommandFactory.CreateZoomCommand(_telemetrySession, mode, newLeverPosition));
            // The automatic commands are enqueued after the zoom command.
            restoreAutoFocusAndAutoIris();
        }

        public void ZoomToPoint(AbsolutePositionInformation absolutePosition)
        {
            if (_telemetrySession == null) return;

            enqueueCommand(TelemetryCommandFactory.CreateZoomToPointCommand(_telemetrySession, absolutePosition));
            restoreAutoFocusAndAutoIris();
        }

        public void TrackPoint(string vmdaName, PointF position)
        {
            if (_telemetrySession == null) return;

            // Unlike the other movement calls, tracking does not restore automatic focus or iris.
            enqueueCommand(TelemetryCommandFactory.CreateTrackPointCommand(_telemetrySession, _telemetry, vmdaName, position));
        }

        /// <summary>
        ///  Move control.
        /// </summary>
        public void Move(TelemetryParamMode mode, double horizontalValue, double verticalValue)
        {
            if (_telemetrySession == null) return;

            enqueueCommand(TelemetryCommandFactory.CreateMoveCommand(_telemetrySession, mode, (float) horizontalValue, (float) verticalValue));
            restoreAutoFocusAndAutoIris();
        }

        public void PointMove(PointF center)
        {
            if (_telemetrySession == null) return;
            enqueueCommand(TelemetryCommandFactory.CreatePointAutoCommand(_telemetrySession, center));
            restoreAutoFocusAndAutoIris();
        }

        public void AreaZoom(RectangleF area)
        {
            if (_telemetrySession == null) return;
            enqueueCommand(TelemetryCommandFactory.CreateAreaZoomCommand(_telemetrySession, area));
            restoreAutoFocusAndAutoIris();
        }

        public void Test()
        {
            // The local copy stays non-null for this call even if session loss clears the field
            // meanwhile.
            var session = this._telemetrySession;
            if (session == null) return;

            session.Test(this.GetAvailableTelemetryMode());
        }

        private void telemetry_PresetCollectionUpdated(object sender, EventArgs e)
        {
            // The device event may arrive on another thread, so it is re-raised through the UI
            // synchronizer.
            ServiceLocator.GetInstance<ISynchronizeInvoke>().AsyncMarshalToUIThreadIfRequired(() => this.Call(PresetCollectionChanged));
        }

        private void patrol_StateChanged(object sender, StateChangeEventArgs e)
        {
            // Turns the new patrol state into a bool: true only for StateControlSwitch.On.
            ServiceLocator.GetInstance<ISynchronizeInvoke>().AsyncMarshalToUIThreadIfRequired(() => this.Call(PatrolStateChanged, e.NewState == StateControlSwitch.On));
        }

        public event DataEventHandler<bool> PatrolStateChanged;

        /// <summary>
        /// Trace: after Focus the focus flag is true, so Move enqueues the move and then AutoFocus,
        /// which clears the flag. A second Move then sends no automatic focus.
        /// </summary>
        private void restoreAutoFocusAndAutoIris()
        {
            if (_isAutoFocusSwitchedOn) AutoFocus();
            if (_isAutoIrisSwitchedOn) AutoIris();
        }

        /// <summary>
        /// Runs from the preset sender. Exceptions are logged here, so they do not propagate into
        /// the sender.
        /// </summary>
        private void recallPresetSafely(int presetNumber)
        {
            if (_telemetrySession == null) return;
            try
            {
                _telemetrySession.RecallPreset(presetNumber, 1);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Exception occurred trying call RecallPreset");
            }
        }

        /// <summary>
        /// Tour counterpart of recallPresetSafely: it skips the call without a session and logs
        /// exceptions.
        /// </summary>
        private void recallTourSafety(string tourName)
        {
            if (_telemetrySession == null) return;
            try
            {
                _telemetrySession.PlayTour(tourName);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Exception occurred trying call PlayTour");
            }
        }

        /// <summary>
        /// Single path by which the lever and movement commands reach the processor.
        /// </summary>
        private void enqueueCommand(ICommand command)
        {
            _asyncCommandProcessor.Enqueue(command);
        }
    }
}
