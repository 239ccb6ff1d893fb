/*
 * Drives a sensor view for one video detector. Once started, it listens for tracking-data changes
 * and camera component changes, and turns the tracking objects that belong to this detector into a
 * level and a display state on the view. Raw notifications are pushed into a subject that is
 * sampled every 250 ms and handled via ObserveOnMain, so a burst of changes yields at most one
 * view update per interval. Start and Stop are guarded by a flag, and they attach and detach the
 * event handlers as one CompositeDisposable. A camera component change rebuilds that set after
 * re-finding the detector by name, and a skin change resets the view to inactive and refreshes its
 * tooltip.
 */
using DependencyInjector = DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.EquipmentMonitor;
using DRAREREX.Framework.UI.Utility;
using System;
using System.Reactive;
using System.Reactive.Subjects;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Linq;
using static DRAREREX.Framework.BaseUtils.Guard;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.EquipmentMonitor
{
    public partial class SensorDetectorController : IEquipmentController
    {
        private static readonly ILogger Log = Framework.BaseUtils.Logging.Log.WithContext<SensorDetectorController>();

        /// <summary>
        /// Sampling period for tracking notifications: at 250 ms, at most four updates per second
        /// reach the view, however often the data changes.
        /// </summary>
        private const int WAIT_MILLISECONDS = 250;

        /// <summary>
        /// Not readonly because camera_ComponentChanged swaps in the detector with the same name
        /// found in the camera's detector tree.
        /// </summary>
        private IDetector _detector;

        private readonly ISensorView _view;

        private bool _isStarted;
        private readonly ICameraAdapter _camera;
        private readonly IObjectNamingService _namingService;
        private readonly IVideoData _videoData;
        /// <summary>
        /// Bridges the plain event into Rx so it can be sampled. It is created once here and reused
        /// across Start/Stop cycles, since subscribeComponents only subscribes to it.
        /// </summary>
        private readonly Subject<Unit> _onTrackingResultsChanged;
        /// <summary>
        /// Replaced on each subscribeComponents call; once disposed, it also tells
        /// onTrackingResultsChanged to ignore late ticks.
        /// </summary>
        private CompositeDisposable _cleanup;

        public SensorDetectorController(ICameraAdapter camera, IDetector detector, IVideoData videoData, ISensorView view)
        {
            _camera = camera.ArgumentNotNull(nameof(camera));
            _detector = detector.ArgumentNotNull(nameof(detector));
            _videoData = videoData.ArgumentNotNull(nameof(videoData));
            _view = view.ArgumentNotNull(nameof(view));

            // Taken from the service locator rather than the constructor; the guard throws if no
            // instance is returned.
            _namingService = DependencyInjector.ServiceLocator.GetInstance<IObjectNamingService>()
                .ArgumentNotNull("ObjectNamingService");

            _onTrackingResultsChanged = new Subject<Unit>();
        }

        public IMovableGraphicControl View => _view;

        public string Name => _detector.Name;

        public void Start()
        {
            // Repeated Start calls do nothing, so the skin handler and event subscriptions are
            // never attached twice.
            if (_isStarted)
            {
                return;
            }

            _isStarted = true;
            _view.SkinApplied += view_SkinApplied;

            subscribeComponents();

            initializeView();

        }

        public void Stop()
        {
            if (!_isStarted)
            {
                return;
            }

            _isStarted = false;
            unsubscribeComponents();
            _view.SkinApplied -= view_SkinApplied;
        }

        /// <summary>
        /// May run on any thread that raises the event; it only pushes a tick, and the real work
        /// happens after sampling.
        /// </summary>
        private void videoData_VmdaTrackingDataChanged(object sender, EventArgs e)
        {
            _onTrackingResultsChanged.OnNext(Unit.Default);
        }

        private void camera_ComponentChanged(object sender, EventArgs e)
        {
            // Old subscriptions are dropped first, and the finally block re-subscribes even if
            // traversing the detectors throws, so the controller never stays detached while
            // started.
            unsubscribeComponents();

            try
            {
                var newDetector = _camera.Camera.Detectors
                    .Traverse()
                    .FirstOrDefault(detector => detector.Name == _detector.Name);

                // If no detector with the current name exists any more, the old instance is kept.
                if (newDetector != null)
                {
                    _detector = newDetector;
                }
            }
            finally
            {
                subscribeComponents();
            }
        }

        private void onTrackingResultsChanged()
        {
            // A sampled tick can still arrive after Stop; a null or disposed _cleanup means not
            // subscribed, so the tick is dropped.
            if (_cleanup?.IsDisposed ?? true)
            {
                return;
            }

            var data = _videoData?.GetTrackingObjects();
            if (data == null)
            {
                return;
            }
            try
            {
                // Only objects whose detector name equals Name and that are one of the three mask
                // kinds are used; if several match, each calls setLevel in turn and the last one
                // wins.
                data
                    .Where(obj => obj.Detector?.Name == Name
                                  && (obj.IsWaterLevelMask
                                      || obj.IsObjectCountMask
                                      || obj.IsPeopleCounterMask))
                    .ForEach(tr =>
                    {
                        if (tr.IsWaterLevelMask)
                        {
                            var level = tr.WaterLevelParams.CurrentLevel;
                            var alertLevel = tr.WaterLevelParams.AlertThresholdLevel;
                            var warningLevel = tr.WaterLevelParams.WarningThresholdLevel;
                            SensorDisplayState displayState;
                            // With warning 5 and alert 8, level 4 is Normal, 6 is Warning, and 8
                            // or more is Alert; if alert is not above warning, every level from
                            // warning up is Alert.
                            if (level < warningLevel)
                                displayState = SensorDisplayState.Normal;
                            else if (level >= alertLevel)
                                displayState = SensorDisplayState.Alert;
                            else
                                displayState = SensorDisplayState.Warning;

                            setLevel(level, displayState);
                        }
                        else if (tr.IsObjectCountMask)
                        {
                            setLevel(tr.ObjectCounterParams.Count, SensorDisplayState.Normal);
                        }
                        else if (tr.IsPeopleCounterMask)
                        {
                            // Zero means indoor counting is off, so the view shows 0 as Inactive;
                            // the return ends only this object's lambda call, and the remaining
                            // objects are still processed.
                            if (tr.PeopleCounterParams.EnablePeopleIndoorCount == 0)
                            {
                                setLevel(0, SensorDisplayState.Inactive);
                                return;
                            }
                            var currentLevel = tr.PeopleCounterParams.PeopleNumIndoor;
                            var threshold = tr.PeopleCounterParams.ThresholdPeopleIndoor;
                            // With threshold 10, 9 people is Normal and 10 is Alert.
                            var displayState = currentLevel >= threshold
                                ? SensorDisplayState.Alert
                                : SensorDisplayState.Normal;
                            setLevel(currentLevel, displayState);
                        }
                    });
            }
            catch (Exception exc)
            {
                // An exception stops processing of the remaining objects for this tick; it is
                // logged and not rethrown, so the Rx subscription stays alive.
                Log.Error(exc, "processing DetectorTrackingResults");
            }
        }

        private void setLevel(double level, SensorDisplayState displayState)
        {
            _view.SetLevel(level);
            _view.SetSensorState(displayState);
        }

        private void subscribeComponents()
        {
            // Tracking notifications are sampled every WAIT_MILLISECONDS and handled on the UI thread;
            // unsubscribeComponents drops all of it at once.
            _cleanup = new CompositeDisposable(
                _onTrackingResultsChanged.Sample(TimeSpan.FromMilliseconds(WAIT_MILLISECONDS)).ObserveOnMain().Subscribe(_ => onTrackingResultsChanged()),
                Disposable.Create(() => _videoData.VmdaTrackingDataChanged -= videoData_VmdaTrackingDataChanged),
                Disposable.Create(() => _camera.ComponentChanged -= camera_ComponentChanged));
            // Handlers are attached after the composite already holds their removal, so disposing
            // it detaches both.
            _videoData.VmdaTrackingDataChanged += videoData_VmdaTrackingDataChanged;
            _camera.ComponentChanged += camera_ComponentChanged;
        }

        private void unsubscribeComponents()
        {
            _cleanup?.Dispose();
        }

        private void initializeView()
        {
            // Only a started controller touches the view.
            if (!_isStarted)
            {
                return;
            }

            // Shows Inactive until the next tracking update sets a real state.
            _view.SetSensorState(SensorDisplayState.Inactive);
            setViewToolTip();
        }

        private void view_SkinApplied(object sender, EventArgs e)
        {
            initializeView();
        }

        private void setViewToolTip()
        {
            _view.ToolTipInfo.Title = _namingService.GetDisplayName(_detector);
        }
    }
}
