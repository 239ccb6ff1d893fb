/*
 * Narrows a camera system-journal filter to one detector of that camera. For detector and
 * camera-rule events, the filter's display name is built from the detector's display name and the
 * camera's id-with-name text. A message is accepted only when the base camera filter accepts it
 * and its detector-engine and detector-index parameters resolve, on the filter's camera, to this
 * exact detector object.
 */
namespace DRAREREX.System.Video.Controllers.Monitor.BoardController.EventFilters 
{
    using global::System.Collections.Generic;
    using global::System.Linq;
    using DRAREREX.BusinessLayer.Contracts;
    using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
    using DRAREREX.BusinessLayer.Utility;
    using DRAREREX.Framework.UI.LocalizableResources;
    using DRAREREX.Framework.Utility.DependencyInjector;
    using garvito.ngp.BusinessLayer;

    /// <summary>
    /// Филтьр для событий которые происходят у детекторов камер
    /// </summary>
    public class DetectorCameraSystemJournalFilter : CameraSystemJournalFilter
    {
        /// <summary>
        /// The detector this filter is bound to; IsMessageValid compares it by reference with the
        /// detector found from the message.
        /// </summary>
        private readonly IDetector2 _detector;
        private readonly IObjectNamingService _objectNamingService;
        
        public DetectorCameraSystemJournalFilter(ICameraAdapter camera, IDetector2 detector, SystemEventType eventType) : base(camera, eventType)
        {
            _detector = detector;
            // Resolved once from the service locator, so IObjectNamingService must be registered
            // before any such filter is constructed.
            _objectNamingService = ServiceLocator.GetInstance<IObjectNamingService>();
        } 

        #region Implementation of EventFilter

        protected override string FillEventName()
        {
            // Without a detector there is nothing to name, so the name is empty whatever the event
            // type.
            if (_detector == null)
            {
                return string.Empty;;
            }
            switch (EventType)
            {
                case SystemEventType.DETECTOR_ACTIVATED:
                    return StringResources.FilterName_DetectorActivatedFormat(_objectNamingService.GetDisplayName(_detector), CameraAdapter.DisplayIdWithName);

                case SystemEventType.DETECTOR_DEACTIVATED:
                    return StringResources.FilterName_DetectorDeactivatedFormat(_objectNamingService.GetDisplayName(_detector), CameraAdapter.DisplayIdWithName);

                case SystemEventType.DETECTOR_WORKED:
                    return StringResources.FilterName_DetectorWorkedFormat(_objectNamingService.GetDisplayName(_detector), CameraAdapter.DisplayIdWithName);

                case SystemEventType.CAMERA_RULE_ACTIVATED:
                    return StringResources.FilterName_CameraRuleActivatedFormat(_objectNamingService.GetDisplayName(_detector), CameraAdapter.DisplayIdWithName);

                case SystemEventType.CAMERA_RULE_DEACTIVATED:
                    return StringResources.FilterName_CameraRuleDeactivatedFormat(_objectNamingService.GetDisplayName(_detector), CameraAdapter.DisplayIdWithName);

                // Event types other than the three detector events and the two camera-rule events
                // get an empty name.
                default:
                    return string.Empty;
            }
        }

        public override bool IsMessageValid(ISystemMessage message)
        {
            // The camera and event-type checks of the base filter run first; only messages that
            // pass them are matched against the detector.
            if (!base.IsMessageValid(message) )
            {
                return false;
            }

            // When the message has no DetectorEngine parameter, FirstOrDefault yields the default
            // pair, and its default Value is then looked up as an engine name.
            var detectorEngineId = message.EventParameters.FirstOrDefault(param => param.Key == SystemEventParameterType.DetectorEngine).Value;

            IDetectorEngine detectorEngine = CameraAdapter.Camera.DetectorEngines.FirstOrDefault(engine => engine.Name == detectorEngineId);
            if (detectorEngine != null)
            {
                string detectorIndex = message.EventParameters.FirstOrDefault(param => param.Key == SystemEventParameterType.DetectorIndex).Value;

                // Detector ids are compared as text with the DetectorIndex parameter; for example,
                // Id 3 matches the string "3". The found detector must then be the same object as
                // _detector, not just share its id.
                var detector = detectorEngine.Detectors.FirstOrDefault(det => det.Id.ToString() == detectorIndex);
                if (detector == _detector)
                {
                    return true;
                }
            }

            return false;
        }

        #endregion
    }
}
