/*
 * Camera journal filter narrowed to one ray sensor. It builds sensor-specific titles from the
 * sensor's display name and the adapter, and accepts a message only when the camera-level check
 * and the sensor check both pass. The alert state is left at null by the base constructor call.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.LogicalObjects;
using DRAREREX.Framework.UI.LocalizableResources;
using garvito.ngp.BusinessLayer;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Controllers.Monitor.BoardController.EventFilters
{
    public class SensorCameraSystemJournalFilter : CameraSystemJournalFilter
    {
        private readonly IRay _sensor;
        private readonly IObjectNamingService _objectNamingService;

        public SensorCameraSystemJournalFilter(ICameraAdapter camera, IRay sensor, SystemEventType eventType)
            : base(camera, eventType)
        {
            _sensor = sensor;
            // The naming service is resolved once per filter with GetInstance and is used only to
            // build titles.
            _objectNamingService = ServiceLocator.GetInstance<IObjectNamingService>();
        }

        protected override string FillEventName()
        {
            // Without a sensor there is no title for any event type, and event types not listed
            // also give the empty string.
            if (_sensor == null)
                return string.Empty;

            switch (EventType)
            {
                case SystemEventType.CameraSensorActivated:
                    return StringResources.FilterName_CameraSensorActivatedFormat(_objectNamingService.GetDisplayName(_sensor), CameraAdapter.DisplayIdWithName);

                case SystemEventType.CameraSensorDeactivated:
                    return StringResources.FilterName_CameraSensorDeactivatedFormat(_objectNamingService.GetDisplayName(_sensor), CameraAdapter.DisplayIdWithName);

                case SystemEventType.CameraSensorRuleActivated:
                    return StringResources.FilterName_CameraSensorRuleActivatedFormat(_objectNamingService.GetDisplayName(_sensor), CameraAdapter.DisplayIdWithName);

                case SystemEventType.CameraSensorRuleDeactivated:
                    return StringResources.FilterName_CameraSensorRuleDeactivatedFormat(_objectNamingService.GetDisplayName(_sensor), CameraAdapter.DisplayIdWithName);
            }
            return string.Empty;
        }

        public override bool IsMessageValid(ISystemMessage message)
        {
            // The camera-level check runs first, so the sensor check is reached only for messages
            // that already match the camera.
            if (!base.IsMessageValid(message))
                return false;

            // The sensor test receives the equipment of the adapter's camera, not the _sensor
            // field.
            return IsSensorMessageValid(message, CameraAdapter.Camera.Equipment);
        }
    }
}
