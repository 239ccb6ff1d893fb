/*
 * Drives one sensor ray's icon and tooltip in the equipment monitor. The icon combines two inputs,
 * whether the camera is armed and whether the ray's current state is set, which gives four display
 * states. Between Start and Stop it listens to the camera's ArmStateChanged and ComponentChanged,
 * the ray's StateChanged and the view's SkinApplied. When the camera's components change, it looks
 * up the ray again by name.
 */
using System;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.GraphicControls;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel.EquipmentMonitor;
using DRAREREX.Framework.UI.Contracts.GraphicControls.VideoChannel;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;

namespace DRAREREX.Framework.UI.GraphicControls.VideoChannel.EquipmentMonitor
{
    public class SensorRayController : IEquipmentController
    {
        /// <summary>
        /// Not readonly because camera_ComponentChanged can replace it with a ray of the same name
        /// from the camera.
        /// </summary>
        private IRay _sensor;
        private readonly ISensorView _view;
        private bool _isStarted;
        private readonly ICameraAdapter _camera;
        private readonly IObjectNamingService _namingService;

        public SensorRayController(ICameraAdapter camera, IRay sensor, ISensorView view)
        {
            _sensor = Guard.ArgumentNotNull(sensor, "sensor");
            _view = Guard.ArgumentNotNull(view, "view");
            _camera = Guard.ArgumentNotNull(camera, "camera");
            _namingService = Guard.ArgumentNotNull(ServiceLocator.GetInstance<IObjectNamingService>(), "ObjectNamingService");
        }

        public IMovableGraphicControl View => _view;

        public string Name => _sensor.Name;

        public void Start()
        {
            if (_isStarted)
            {
                return;
            }
            // Set before initializeView, which returns early until the controller is started.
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

        private void camera_ComponentChanged(object sender, EventArgs e)
        {
            // Detaching first keeps StateChanged off the old ray. The finally block resubscribes
            // to the current ray even if the lookup throws, and the old ray is kept when no name
            // matches.
            unsubscribeComponents();
            try
            {
                var sensorRay = _camera.Rays.FirstOrDefault(sR => sR.Name == _sensor.Name);

                if (sensorRay != null)
                {
                    _sensor = sensorRay;
                }
            }
            finally
            {
                subscribeComponents();
            }
        }

        private void cameraAdapter_ArmStateChanged(object sender, EventArgs e)
        {
            // An arm state change refreshes only the icon, through
            // CallHelper.AsyncMarshalToUiIfRequired, whereas a sensor state change goes through
            // CallHelper.AsyncInvoke.
            CallHelper.AsyncMarshalToUiIfRequired(setViewIcon);
        }

        private void subscribeComponents()
        {
            _camera.ArmStateChanged += cameraAdapter_ArmStateChanged;
            _camera.ComponentChanged += camera_ComponentChanged;
            _sensor.StateChanged += sensor_StateChanged;
        }

        private void unsubscribeComponents()
        {
            _camera.ArmStateChanged -= cameraAdapter_ArmStateChanged;
            _camera.ComponentChanged -= camera_ComponentChanged;
            _sensor.StateChanged -= sensor_StateChanged;
        }

        private void initializeView()
        {
            if (!_isStarted)
            {
                return;
            }

            setViewIcon();
            setViewToolTip();
        }

        private void view_SkinApplied(object sender, EventArgs e)
        {
            initializeView();
        }

        private void sensor_StateChanged(object sender, StateChangeEventArgs e)
        {
            // Only the icon depends on the ray's state, so the tooltip is not refreshed here.
            CallHelper.AsyncInvoke(setViewIcon);
        }

        private void setViewToolTip()
        {
            // The tooltip title comes from the naming service rather than from the ray's own Name.
            _view.ToolTipInfo.Title = _namingService.GetDisplayName(_sensor);
        }

        private void setViewIcon()
        {
            // Skipped while the view has no Style; a later SkinApplied runs initializeView, which
            // tries again.
            if (_view.Style == null)
            {
                return;
            }

            bool sensorState = _sensor.GetCurrentState();

            // Example: an armed camera with state true gives AlarmForArmed, and a disarmed camera
            // with state false gives NoAlarmForDisarmed.
            _view.SetSensorState(_camera.IsArmed
                ? getIconForArmedCamera(sensorState)
                : getIconForDisarmedCamera(sensorState));
        }

        private SensorDisplayState getIconForDisarmedCamera(bool sensorState)
        {
            if (sensorState)
            {
                return SensorDisplayState.AlarmForDisarmed;
            }

            return SensorDisplayState.NoAlarmForDisarmed;
        }

        private SensorDisplayState getIconForArmedCamera(bool sensorState)
        {
            if (sensorState)
            {
                return SensorDisplayState.AlarmForArmed;
            }

            return SensorDisplayState.NoAlarmForArmed;
        }
    }
}
