/*
 * Wraps a camera's ITelemetry so callers can move the camera, zoom, focus, set the iris, manage
 * presets and switch patrol. Lens and movement requests become command objects from
 * TelemetryCommandFactory and go onto one AsyncCommandProcessor queue, while preset recalls go
 * through a SimpleAsyncCommandSender that calls recallPresetSafely. Preset lists are fetched on a
 * delegate's asynchronous call, and the result is passed to the located ISynchronizeInvoke before
 * the local cache is rebuilt and PresetCollectionLoaded is raised. Two flags decide whether auto
 * focus and auto iris are re-sent after zoom or movement commands. Dispose releases both senders
 * and unsubscribes from telemetry events.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.Utility;
using DRAREREX.BusinessLayer.LogicalObjects.TelemetryCommands;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Config;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.Utility.Logging;
using garvito.ngp.BusinessLayer;
using System;
using TelemetryParamMode = garvito.ngp.BusinessLayer.TelemetryParamMode;
using garvito.ngp.BusinessLayer.Configuration;

namespace DRAREREX.BusinessLayer.LogicalObjects
{
    public class TelemetryService : ITelemetryService, IDisposable
    {
        #region Command's names

        private const string MOVE_COMMAND_NAME = "Move";
        private const string POINT_MOVE_COMMAND_NAME = "PointMove";

        #endregion

        private bool _isDisposed;
        private readonly ISynchronizeInvoke _syncInvoke;
        /// <summary>
        /// Each BeginLoadingPresetCollection call increments this, and loadPresetsCallback drops
        /// any result whose state differs, so only the newest load updates the cache.
        /// </summary>
        public volatile int _loadingPresetsCommandId;
        /// <summary>
        /// Carries preset numbers from RecallPreset to recallPresetSafely.
        /// </summary>
        private readonly SimpleAsyncCommandSender<int> _recallPresetCommandSender;

        private readonly ICamera _camera;
        private readonly ITelemetry _telemetry;
        /// <summary>
        /// Local cache of presets keyed by preset number, filled by reloadPresetCollection and kept
        /// in step by SetupPreset and RemovePreset.
        /// </summary>
        private readonly IDictionary<int, TelemetryPreset> _presetCollection;
        /// <summary>
        /// When true, the next zoom or movement command also enqueues AutoFocus, which sets this
        /// back to false; Focus and RecallPreset set it to true again.
        /// </summary>
        private bool _isAutoFocusSwitchedOn;
        private bool _isAutoIrisSwitchedOn;
        private readonly AsyncCommandProcessor _asyncCommandProcessor;

        public TelemetryService(ICamera camera)
        {
            _camera = Guard.ArgumentNotNull(camera, "camera");
            _telemetry = _camera.Telemetry;

            // When the camera has no telemetry the case is handed to Guard.ThrowValueNotSupported;
            // Dispose checks _telemetry for null, so it tolerates this state.
            if (_telemetry == null)
            {
                Guard.ThrowValueNotSupported(camera, "Camera doesn't supported telemetry.");
            }
            else
            {
                _telemetry.PresetCollectionUpdated += telemetry_PresetCollectionUpdated;

                // Without a Patrol object no patrol subscription is made, and IsPatrolActive then
                // catches the resulting exception and reports false.
                if (_telemetry.Patrol != null)
                {
                    _telemetry.Patrol.StateChanged += patrol_StateChanged;
                }
                else
                {
                    Guard.LogAndFail(
                        "[TelemetryService]: the Patrol property of telemetry for camera '{0}' is null, subscription for patrol state change will be skipped.",
                        camera.Name);
                }
            }

            _presetCollection = new Dictionary<int, TelemetryPreset>();
            _isAutoFocusSwitchedOn = true;
            _isAutoIrisSwitchedOn = true;

            // Used to move async results and device events onto its thread; the event handlers
            // return early when it is null.
            _syncInvoke = ServiceLocator.GetInstance<ISynchronizeInvoke>();
            _recallPresetCommandSender = new SimpleAsyncCommandSender<int>(recallPresetSafely);
            _asyncCommandProcessor = new AsyncCommandProcessor();
        }

        /// <summary>
        /// The _isDisposed flag makes repeated calls do nothing after the first.
        /// </summary>
        public void Dispose()
        {
            if (!_isDisposed)
            {
                _recallPresetCommandSender.Dispose();
                _asyncCommandProcessor.Dispose();

                if (_telemetry != null)
                {
                    _telemetry.PresetCollectionUpdated -= telemetry_PresetCollectionUpdated;

                    if (_telemetry.Patrol != null)
                    {
                        _telemetry.Patrol.StateChanged -= patrol_StateChanged;
                    }
                }

                _isDisposed = true;
            }
        }

        #region ITelemetryService Members

        public string Name
        {
            get { return _telemetry.Name; }
        }

        /// <summary>
        /// Returns the dictionary's live Values view, so callers see later reloads, setups and
        /// removals without asking again.
        /// </summary>
        public IEnumerable<TelemetryPreset> PresetCollection
        {
            get { return _presetCollection.Values; }
        }

        public event EventHandler PresetCollectionLoaded;
        public event EventHandler PresetCollectionChanged;
        public event EventHandler PatrolStateChanged;

        /// <summary>
        /// Clearing first leaves PresetCollection empty until the callback arrives; the incremented
        /// id marks earlier in-flight loads as stale, e.g. two quick calls give ids 1 and 2, and
        /// the callback carrying 1 returns without touching the cache.
        /// </summary>
        public void BeginLoadingPresetCollection()
        {
            _presetCollection.Clear();
            _loadingPresetsCommandId++;

            AsyncGetPresetsCaller caller = getPresetsSafely;
            // The current id travels as the async state so the callback can compare it.
            caller.BeginInvoke(loadPresetsCallback, _loadingPresetsCommandId);
        }

        /// <summary>
        /// Setting both flags makes the next zoom or movement re-send auto focus and auto iris.
        /// </summary>
        public void RecallPreset(int presetNumber)
        {
            _isAutoFocusSwitchedOn = true;
            _isAutoIrisSwitchedOn = true;
            _recallPresetCommandSender.RegisterCommand(presetNumber);
        }

        public bool SetupPreset(TelemetryPreset preset)
        {
            Guard.ArgumentNotNull(preset, "preset");

            // The cache changes only when the device accepts the preset, and an existing entry
            // with the same number is replaced.
            if(_telemetry.SetupPreset(preset.Number, preset.Name))
            {
                _presetCollection[preset.Number] = preset;
                return true;
            }

            Log.Error(
                "[TelemetryService]: preset cannot be created: id - {0}, name - '{1}'",
                preset.Number, preset.Name);

            return false;
        }

        public bool IsPatrolActive
        {
            get
            {
                try
                {
                    // A null Patrol or a failing device call lands in the catch, is logged, and
                    // yields false.
                    return _telemetry.Patrol.CurrentState;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "[TelemetryService]: Exception try get ITelemetry.Patrol.CurrentState");
                }

                return false;
            }
            set
            {
                try
                {
                    _telemetry.Patrol.CurrentSwitch = value ? StateControlSwitch.On : StateControlSwitch.Off;
                }
                catch (Exception ex)
                {
                    Log.Error(ex, "[TelemetryService]: Exception try set ITelemetry.Patrol.CurrentState");
                }
            }
        }

        public bool RemovePreset(int presetNumber)
        {
            // The cache entry is dropped only after the device confirms removal; removing a number
            // the cache lacks is harmless.
            if(_telemetry.RemovePreset(presetNumber))
            {
                _presetCollection.Remove(presetNumber);
                return true;
            }

            return false;
        }

        public void Focus(TelemetryParamMode mode, double newLeverPosition)
        {
            _asyncCommandProcessor.Enqueue(TelemetryCommandFactory.CreateFocusCommand(_telemetry, mode, newLeverPosition));
            // Recording manual focus here means the next zoom or movement restores auto focus.
            _isAutoFocusSwitchedOn = true;
        }

        public void AutoFocus()
        {
            _asyncCommandProcessor.Enqueue(TelemetryCommandFactory.CreateAutoFocusCommand(_telemetry));
            _isAutoFocusSwitchedOn = false;
        }

        public void Iris(TelemetryParamMode mode, double newLeverPosition)
        {

            _asyncCommandProcessor.Enqueue(TelemetryCommandFactory.CreateIrisCommand(_telemetry, mode, newLeverPosition));
            _isAutoIrisSwitchedOn = true;
        }

        public void AutoIris()
        {
            _asyncCommandProcessor.Enqueue(TelemetryCommandFactory.CreateAutoIrisCommand(_telemetry));
            _isAutoIrisSwitchedOn = false;
        }

        public void Zoom(TelemetryParamMode mode, double newLeverPosition)
        {
            _asyncCommandProcessor.Enqueue(TelemetryCommandFactory.CreateZoomCommand(_telemetry, mode, newLeverPosition));
            // The zoom command is queued before any auto focus or auto iris command that
            // restoreAutoFocusAndAutoIris adds.
            restoreAutoFocusAndAutoIris();
        }

        public void Move(TelemetryParamMode mode, double horizontalValue, double verticalValue)
        {
            const double MIN_VALUE = -1;
            const double MAX_VALUE = 1;

            // Both axes must lie in the inclusive range -1 to 1, e.g. 0.5 and -1 pass while 1.2 is
            // rejected by Guard; accepted values are narrowed to float.
            Guard.ArgumentInRangeInclusive(horizontalValue, string.Format("New horizontalValue position for the '{0}' command in '{1}' mode.", MOVE_COMMAND_NAME, mode), MIN_VALUE, MAX_VALUE);
            Guard.ArgumentInRangeInclusive(verticalValue, string.Format("New verticalValue position for the '{0}' command in '{1}' mode.", MOVE_COMMAND_NAME, mode), MIN_VALUE, MAX_VALUE);

            _asyncCommandProcessor.Enqueue(TelemetryCommandFactory.CreateMoveCommand(_telemetry, mode, (float)horizontalValue, (float)verticalValue));
            restoreAutoFocusAndAutoIris();
        }

        public void PointMove(PointF center)
        {
            const double MIN_VALUE = 0;
            const double MAX_VALUE = 1;
            
            // Coordinates are fractions from 0 to 1 inclusive, so (0.5, 0.5) names the frame's
            // middle.
            Guard.ArgumentInRangeInclusive((double)center.X, string.Format("New X coordinate for the '{0}' command.", POINT_MOVE_COMMAND_NAME), MIN_VALUE, MAX_VALUE);
            Guard.ArgumentInRangeInclusive((double)center.Y, string.Format("New Y coordinate for the '{0}' command.", POINT_MOVE_COMMAND_NAME), MIN_VALUE, MAX_VALUE);

            _asyncCommandProcessor.Enqueue(TelemetryCommandFactory.CreatePointAutoCommand(_telemetry, center));
            restoreAutoFocusAndAutoIris();
        }

        public void AreaZoom(RectangleF area)
        {
            // Unlike Move and PointMove, the area is passed on without a range check.
            _asyncCommandProcessor.Enqueue(TelemetryCommandFactory.CreateAreaZoomCommand(_telemetry, area));
            restoreAutoFocusAndAutoIris();
        }
        #endregion

        #region private methods

        private delegate IDictionary<int, string> AsyncGetPresetsCaller();

        /// <summary>
        /// Runs on the ISynchronizeInvoke thread; the source is a dictionary, so Add never meets a
        /// duplicate key.
        /// </summary>
        private void reloadPresetCollection(IDictionary<int, string> ngpPresetCollection)
        {
            _presetCollection.Clear();

            TelemetryPreset preset;
            foreach (var kvp in ngpPresetCollection)
            {
                preset = new TelemetryPreset(kvp.Key, kvp.Value);
                _presetCollection.Add(preset.Number, preset);
            }

            onPresetCollectionLoaded();
        }

        private void loadPresetsCallback(IAsyncResult result)
        {
            // AsyncState holds a boxed int, and Equals compares its value with the current id.
            if(!result.AsyncState.Equals(_loadingPresetsCommandId))
            {
                return;
            }

            // The remoting AsyncResult exposes the delegate that was started, which is needed to
            // call EndInvoke; getPresetsSafely catches its own exceptions, so EndInvoke returns a
            // dictionary.
            AsyncGetPresetsCaller taskCaller = (AsyncGetPresetsCaller)((System.Runtime.Remoting.Messaging.AsyncResult)result).AsyncDelegate;
            IDictionary<int, string> presets = taskCaller.EndInvoke(result);
            Action<IDictionary<int, string>> callback = reloadPresetCollection;

            // BeginInvoke does not wait, so this worker thread returns while the cache rebuild and
            // Loaded event happen on the sync thread.
            _syncInvoke.BeginInvoke(callback, new object[] { presets });
        }

        /// <summary>
        /// Only raises PresetCollectionChanged; the cache is not reloaded here, so a subscriber has
        /// to call BeginLoadingPresetCollection to refresh it.
        /// </summary>
        private void telemetry_PresetCollectionUpdated(object sender, EventArgs e)
        {
            if (_syncInvoke == null)
            {
                return;
            }
            
            if (_syncInvoke.InvokeRequired)
            {
                // Invoke blocks until the handler runs again on the sync thread, where
                // InvokeRequired is false and the event is raised.
                _syncInvoke.Invoke(new EventHandler(telemetry_PresetCollectionUpdated), new[] { sender, e });
            }
            else
            {
                onPresetCollectionChanged();
            }
        }

        /// <summary>
        /// Same marshalling pattern as telemetry_PresetCollectionUpdated, ending in
        /// PatrolStateChanged on the sync thread.
        /// </summary>
        private void patrol_StateChanged(object sender, StateChangeEventArgs e)
        {
            if (_syncInvoke == null)
            {
                return;
            }
            
            if (_syncInvoke.InvokeRequired)
            {
                var args = new object[] {sender, e};
                _syncInvoke.Invoke(new EventHandler<StateChangeEventArgs>(patrol_StateChanged), args);
            }
            else
            {
                onPatrolStateChanged();
            }
        }

        /// <summary>
        /// Example: after Focus and Iris both flags are true, so a Zoom queues Zoom, AutoFocus,
        /// AutoIris and clears both flags; a second Zoom then queues only Zoom.
        /// </summary>
        private void restoreAutoFocusAndAutoIris()
        {
            if (_isAutoFocusSwitchedOn)
            {
                AutoFocus();
            }

            if (_isAutoIrisSwitchedOn)
            {
                AutoIris();
            }
        }

        /// <summary>
        /// Exceptions are registered with Guard and not rethrown, so the command sender never sees
        /// a failed recall.
        /// </summary>
        private void recallPresetSafely(int presetNumber)
        {
            try
            {
                _telemetry.RecallPreset(presetNumber);
            }
            catch (Exception ex)
            {
                Guard.RegisterException(ex, "[telemetryService]: Exception occurred trying call RecallPreset");
            }
        }

        /// <summary>
        /// On failure an empty dictionary is returned, so the reload clears the cache and still
        /// raises PresetCollectionLoaded.
        /// </summary>
        private IDictionary<int, string> getPresetsSafely()
        {
            try
            {
                return _telemetry.GetPresets();
            }
            catch (Exception ex)
            {
                Guard.RegisterException(ex, "[telemetryService]: Exception trying call GetPresets method");
                return new Dictionary<int, string>();
            }
        }

        #endregion

        #region Event-raise methods

        private void onPresetCollectionLoaded()
        {
            // Copying the delegate to a local keeps the null check and the call on the same
            // handler list even if a subscriber leaves in between.
            var handler = PresetCollectionLoaded;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void onPresetCollectionChanged()
        {
            var handler = PresetCollectionChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void onPatrolStateChanged()
        {
            var handler = PatrolStateChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
        
        #endregion
    }
}
