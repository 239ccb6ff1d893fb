using System;
using System.ComponentModel;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.EquipmentMonitor;
using DRAREREX.Framework.Utility.DependencyInjector;
using garvito.ngp.BusinessLayer;
using DRAREREX.Framework.UI.Utility;
using System.Threading;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoFrame;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Button.ToggleButton;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.EquipmentMonitor
{
    /// <summary>
    /// Specifies the controller for representing a sensor visually within a visual channel selector component.
    /// </summary>
    public class SensorController : IEquipmentController
    {
        #region Fields
        private readonly IDetector2 _detector;
        private readonly IRay _sensor;
        private readonly ISensorView _view;
        private bool _isStarted;
        private readonly ISynchronizeInvoke _syncInvoke;
        private readonly IBusinessLayerProvider _businessLayerProvider;
        private readonly ISecuredZoneProxy _zone;
        private readonly IObjectNamingService _namingService;
        private readonly IVideoData _videoData;
        private Timer _timer;
        #endregion
        #region constructor
        /// <summary>
        /// Creates and initializes a new instance of the <see cref="SensorController"/> class.
        /// </summary>
        /// <param name="businessLayerProvider">The business layer provider instance used to handle the 
        /// <see cref="IBusinessLayerProvider.ComponentPropertiesChangedObserver"/> events. This parameter cannot be 
        /// <c>null</c>.
        /// </param>
        /// <param name="zone">The zone. This parameter cannot be <c>null</c>.</param>
        /// <param name="sensor">The sensor instance. This parameter cannot be <c>null</c>.</param>
        /// <param name="view">The view instance. This parameter cannot be <c>null</c>.</param>
        /// <exception cref="ArgumentNullException">The <paramref name="businessLayerProvider"/> parameter is <c>null</c>.
        /// -or-The <paramref name="zone"/> parameter is <c>null</c>.
        /// -or-The <paramref name="sensor"/> parameter is <c>null</c>.
        /// -or-The <paramref name="view"/> parameter is <c>null</c>.</exception>
        public SensorController(IBusinessLayerProvider businessLayerProvider, ISecuredZoneProxy zone, 
            IRay sensor, ISensorView view)
        {
            // This constructor drives the sensor path: _detector and _videoData stay null, and
            // every branch keys on _detector being null.
            _sensor = sensor.ArgumentNotNull("sensor");
            _view = view.ArgumentNotNull("view");
            _zone = zone.ArgumentNotNull("zone");
            _businessLayerProvider = businessLayerProvider.ArgumentNotNull("businessLayerProvider");
            _syncInvoke = ServiceLocator.GetInstance<ISynchronizeInvoke>();
            _namingService = ServiceLocator.GetInstance<IObjectNamingService>().ArgumentNotNull("ObjectNamingService");
        }
        
        /// <summary>
        /// Creates and initializes a new instance of the <see cref="SensorController"/> class.
        /// </summary>
        /// <param name="businessLayerProvider">The business layer provider instance used to handle the 
        /// <see cref="IBusinessLayerProvider.ComponentPropertiesChangedObserver"/> events. This parameter cannot be 
        /// <c>null</c>.
        /// </param>
        /// <param name="detector">The detector. This parameter cannot be <c>null</c>.</param>
        /// <param name="videoData">The video data. This parameter cannot be <c>null</c>.</param>
        /// <param name="view">The view instance. This parameter cannot be <c>null</c>.</param>
        /// <exception cref="ArgumentNullException">The <paramref name="businessLayerProvider"/> parameter is <c>null</c>.
        /// -or-The <paramref name="detector"/> parameter is <c>null</c>.
        /// -or-The <paramref name="videoData"/> parameter is <c>null</c>.
        /// -or-The <paramref name="view"/> parameter is <c>null</c>.</exception>
        public SensorController(IBusinessLayerProvider businessLayerProvider, IDetector2 detector,IVideoData videoData,
            ISensorView view)
        {
            // This constructor drives the detector path: _sensor and _zone stay null, so code
            // reached when _detector is set must not touch them.
            _detector = detector.ArgumentNotNull("detector");
            _videoData = videoData.ArgumentNotNull("videoData");
 
            _view = view.ArgumentNotNull("view");
            _businessLayerProvider = businessLayerProvider.ArgumentNotNull("businessLayerProvider");
            _syncInvoke = ServiceLocator.GetInstance<ISynchronizeInvoke>();
            _namingService = ServiceLocator.GetInstance<IObjectNamingService>().ArgumentNotNull("ObjectNamingService");
        }
        
        #endregion

        #region Public properties

        /// <summary>
        /// Gets the <see cref="IMovableGraphicControl"/> instance used to represent the sensor visually. This property never returns 
        /// <c>null</c>.
        /// </summary>
        public IMovableGraphicControl View { get { return _view; } }

        /// <summary>
        /// Gets the name of the component. This property never returns <c>null</c>.
        /// </summary>
        public string Name
        {
            get
            {
                // A detector, when present, takes precedence, matching the branch order used
                // everywhere else in this class.
                if (_detector != null) return _detector.Name;
                return _sensor.Name;
            }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Starts the control. If the control is already started, this method will have no effect.
        /// </summary>
        public void Start()
        {
            if (_isStarted)
                return;

            // Set before initializeView, because initializeView does nothing unless the controller
            // is started.
            _isStarted = true;
            _view.SkinApplied += view_SkinApplied;

            _businessLayerProvider.ComponentPropertiesChangedObserver.DisplayNameChanged +=
                businessLayerProvider_DisplayNameChanged;

            if (_detector != null)
            {
                // Polls tracking results every 500 ms on a thread-pool thread, so every view
                // update in timer_Tick is marshalled to the UI thread.
                _timer = new Timer(timer_Tick, null, 500, 500);
                _detector.MaskedEvent += detector_MaskedEvent;
                _detector.EnableMaskEvents(true);
            }
            else
            {
                _sensor.StateChanged += sensor_StateChanged;
                _zone.ArmedStateChanged += zone_ArmedStateChanged;
            }

            initializeView();
        }
        private void timer_Tick(object o)
        {
            // Each water-level or object-count result overwrites the same view, so with several
            // results the last one in the list sets the final level and icon.
            _videoData.DetectorTrackingResults.ForEach(tr =>
            {
                if (tr.IsWaterLevelMask)
                {
                    // Values are read here, off the UI thread, and captured by the lambda so the
                    // UI update uses this tick's snapshot.
                    var level = tr.WaterLevelParams.CurrentLevel;
                    var alert = (long)tr.WaterLevelParams.AlertThresholdLevel;
                    var warning = (long)tr.WaterLevelParams.WarningThresholdLevel;
                    _syncInvoke.AsyncMarshalToUIThreadIfRequired(() =>
                    {
                        _view.Level = level;
                        // Three bands: below warning shows the normal icon, at or above alert the
                        // triggered icon, and in between the armed icon; with warning 10 and alert
                        // 20, a level of 15 is armed and 20 is triggered.
                        _view.SetIcon(level < warning ? _view.Style.DisarmedNormalStateImage : level >= alert ? _view.Style.ArmedSensorTriggeredImage : _view.Style.ArmedNormalStateImage);    
                    });
                    
                }
                else if (tr.IsObjectCountMask)
                {
                    _syncInvoke.AsyncMarshalToUIThreadIfRequired(() =>
                    {
                        _view.Level = (double)tr.ObjectCounterParams.Count;
                        _view.SetIcon(_view.Style.DisarmedNormalStateImage);
                        
                    });
                }

            });
            
        }

        private void detector_MaskedEvent(object sender, MaskedEventArgs e)
        {
            if (e.Type == EMaskedEventType.WaterLevel)
            {
                double level = 0;
                try
                {
                    // CurrentLevel may arrive boxed as a double or as a long; unboxing requires
                    // the exact type, so the long cast is tried when the double cast fails.
                    level = (double)e.Params["CurrentLevel"];
                }
                catch (Exception)
                {
                    level = (long)e.Params["CurrentLevel"];
                }
                // The threshold values must be boxed longs, otherwise the unboxing throws.
                long warningLevel = (long)e.Params["WarningThresholdLevel"];
                long alertLevel = (long)e.Params["AlertThresholdLevel"];
                _syncInvoke.AsyncMarshalToUIThreadIfRequired(() =>
                {
                    _view.Level = level;
                    // Uses the same three-band rule as timer_Tick, so both sources of water-level
                    // data give the same icon.
                    _view.SetIcon(level < warningLevel ? _view.Style.DisarmedNormalStateImage : level >= alertLevel ? _view.Style.ArmedSensorTriggeredImage : _view.Style.ArmedNormalStateImage);
                });
            }
        }

        /// <summary>
        /// Stops the control. If the control is not started, this method will have no effect.
        /// </summary>
        public void Stop()
        {
            if (!_isStarted)
                return;

            _isStarted = false;

            if (_detector != null)
            {
                // The timer is disposed, not set to null, so a later Start creates a new one.
                _timer?.Dispose();
                _detector.MaskedEvent -= detector_MaskedEvent;
                _detector.EnableMaskEvents(false);
            }
            else
            {
                _sensor.StateChanged -= sensor_StateChanged;
                _zone.ArmedStateChanged -= zone_ArmedStateChanged;
            }

            _businessLayerProvider.ComponentPropertiesChangedObserver.DisplayNameChanged -=
                businessLayerProvider_DisplayNameChanged;

            _view.SkinApplied -= view_SkinApplied;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Initializes the visual control fields of the design to default values
        /// </summary>
        private void initializeView()
        {
            if (_isStarted)
            {
                setViewIcon();
                setViewToolTip();
            }
        }

        private void view_SkinApplied(object sender, EventArgs e)
        {
            initializeView();
        }

        private void businessLayerProvider_DisplayNameChanged(object sender, DataEventArgs<IFriendlyNamedComponent> e)
        {
            // Matching is by Name, so another component with the same name also refreshes this
            // tooltip.
            if (e.Data.Name == Name)
                setViewToolTip();
        }

        private void sensor_StateChanged(object sender, StateChangeEventArgs e)
        {
            // Runs the icon update asynchronously, not inline on the thread that raised the event.
            CallHelper.AsyncInvoke(setViewIcon);
        }

        private void zone_ArmedStateChanged(object sender, EventArgs e)
        {
            CallHelper.AsyncInvoke(setViewIcon);
        }
        private void setViewToolTip()
        {
            _view.ToolTipInfo.Title = _detector != null ? _namingService.GetDisplayName(_detector) : _namingService.GetDisplayName(_sensor);
        }

        #region settings for renderer

        private void setViewIcon()
        {
            // A view without an applied style has no images yet; view_SkinApplied calls this again
            // once a skin arrives.
            if (_view.Style == null)
                return;

            if (_detector != null)
            {
                // Detector views get a fixed triggered icon here; later masked events and timer
                // ticks replace it with a level-based one.
                _view.SetIcon(_view.Style.DisarmedSensorTriggeredImage);
                return;
            }

            // Icons form a two-by-two grid: the zone's armed state picks the set and the sensor's
            // current state picks the triggered or normal image.
            if (_zone.Armed)
                _view.SetIcon(getIconForArmedCamera(getSensorState()));
            else
                _view.SetIcon(getIconForDisarmedCamera(getSensorState()));
        }

        private bool getSensorState()
        {
            return _sensor.GetCurrentState();
        }

        private string getIconForDisarmedCamera(bool sensorState)
        {
            return sensorState ?
                   _view.Style.DisarmedSensorTriggeredImage : _view.Style.DisarmedNormalStateImage;
        }

        private string getIconForArmedCamera(bool sensorState)
        {
            return sensorState ?
                   _view.Style.ArmedSensorTriggeredImage : _view.Style.ArmedNormalStateImage;
        }

        #endregion

        #endregion
    }
}
