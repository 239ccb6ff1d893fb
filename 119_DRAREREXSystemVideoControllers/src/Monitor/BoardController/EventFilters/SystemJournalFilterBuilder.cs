/*
 * Builds the complete list of system journal filters from the current configuration, with one
 * filter per object and event type that can appear in the journal. Build takes camera adapters
 * that have a camera, and IP devices without cameras, from the business layer provider. It passes
 * them to two helpers that add filters only for activated objects, and camera filters come first
 * in the result. EventFilterBuilder calls Build on every query, so the list reflects the
 * configuration at that moment and the filters are new instances each time.
 */
namespace DRAREREX.System.Video.Controllers.Monitor.BoardController.EventFilters
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Linq;
    using global::System.Text;
    using BusinessLayer.Contracts;
    using BusinessLayer.Contracts.LogicalObjects;
    using Factories.Contracts;
    using Framework.Utility.DependencyInjector;
    using Drarerex.Ngp.BusinessLayer.Configuration;
    using garvito.ngp.BusinessLayer;
    using Framework.UI.Contracts.GraphicControls.BoardEventFilter;

    /// <summary>
    /// A class that allows to build all system journal filters
    /// </summary>
    public static class SystemJournalFilterBuilder
    {
        /// <returns>A list of all system journal filters in a collection</returns>
        public static IList<IEventFilter> Build()
        {
            var filters = new List<IEventFilter>();

            var businessLayerProvider = ServiceLocator.GetInstance<IBusinessLayerProvider>();
            
            //Fill all filters for cameras
            filters.AddRange(fillCameraFilters(businessLayerProvider.GetAvailableCameraAdapters().Where(adapter => adapter.Camera != null)));

            //Fill all filters for remote detectors
            filters.AddRange(fillIpDevicesWithoutCameraFilters(businessLayerProvider.AvailableIpDeviceWithoutCameraCollection));
            // Order is kept: with an empty query, EventFilterBuilder returns this list as is.
            return filters;
        }

        // заполнить фильтры для камер
        private static IEnumerable<IEventFilter> fillCameraFilters(IEnumerable<ICameraAdapter> cameras)
        {
            // Worked example: take an activated camera with an archive, telemetry, one activated
            // detector of a type not named in the switch with automation actions, one activated
            // ray without actions and one activated relay. It yields 5 archive, 4 base, 2
            // telemetry, 4 detector, 1 archive-visit, 2 ray and 2 relay filters, 20 in all.
            var cameraFilters = new List<IEventFilter>();
            foreach (var camera in cameras)
            {
                bool vmdaIsUsed = false; 
                bool cameraHasDetectors1 = false; 
                // A camera that is not activated contributes no filters at all, including none for
                // its detectors, rays and relays.
                if (camera.Camera.IsActivated)
                {
                    #region Сообщения об архиве
                    // Archive events are listed only for cameras with an archive; this block adds
                    // five filters.
                    if (camera.HasArchive)
                    {
                        //Показывать сообщения об архиве только если он есть
                        cameraFilters.Add(new CameraSystemJournalFilter(camera, SystemEventType.CameraRetrieveArchiveStart));
                        cameraFilters.Add(new CameraSystemJournalFilter(camera, SystemEventType.CameraRetrieveArchiveStop));
                        cameraFilters.Add(new CameraSystemJournalFilter(camera, SystemEventType.CameraArchiveCreate));
                        // The slow-connection event gets two filters, one for the alert turning on
                        // and one for it turning off.
                        // The older On/Off states of a slow connection: the filter neither names nor compares a slow connection by its state.
                        cameraFilters.Add(new CameraSystemJournalFilter(camera, SystemEventType.CameraArchiveRetrieveSlowConnection, null));
                        cameraFilters.Add(new CameraSystemJournalFilter(camera, SystemEventType.CameraArchiveRetrieveSlowConnection, null));
                        // Marks that the camera has an archive; the archive-visit filter below
                        // needs this together with at least one activated detector.
                        vmdaIsUsed = true;
                    }
                    #endregion

                    #region Базовые сообщения камеры
                    // These four are added for every activated camera, regardless of archive,
                    // telemetry or equipment.
                    cameraFilters.Add(new CameraSystemJournalFilter(camera, SystemEventType.CameraConnectionFault));
                    cameraFilters.Add(new CameraSystemJournalFilter(camera, SystemEventType.CameraConnectionEstablished));
                    cameraFilters.Add(new CameraSystemJournalFilter(camera, SystemEventType.CameraServiceMalfunction));
                    cameraFilters.Add(new CameraSystemJournalFilter(camera, SystemEventType.CameraInvalidSettings));
                    #endregion
                    #region Сообщения о телеметрии
                    if (camera.IsTelemetrySupported)
                    {
                        cameraFilters.Add(new CameraSystemJournalFilter(camera, SystemEventType.CameraTelemetryControlButtonReleased));
                        cameraFilters.Add(new CameraSystemJournalFilter(camera, SystemEventType.CameraTelemetryControlButtonPushed));
                    }
                    #endregion

                    #region Видеоаналитика
                    // Only activated engines and, below, activated detectors produce filters.
                    var detectorsList = camera.Camera.DetectorEngines.Where(eng => eng.IsActivated);
                    foreach (var detectorEngine in detectorsList)
                    {
                        if (detectorEngine.IsActivated)
                        {
                            foreach (var detector in detectorEngine.Detectors.Where(det => det.IsActivated))
                            {
                                if (detector.IsActivated)
                                {
                                    // Set before the switch, so a VMDA detector also counts toward
                                    // the archive-visit filter even though it adds no filters of
                                    // its own.
                                    cameraHasDetectors1 = true;
                                    // The unit's type name selects the event types: unlisted types
                                    // get alert start and alert end filters, while the three
                                    // listed types get only the turn-alert-ended filter.
                                    switch (((IUnit)detector.Unit).GetTypeName())
                                    {
                                        case "VMDA":
                                            // Inside the foreach, continue moves to the next
                                            // detector, so a VMDA detector also skips the
                                            // automation-rule filters below.
                                            continue;
                                        case "LostObject":
                                        case "QualityDegradation":
                                        case "SceneChange":
                                            cameraFilters.Add(new DetectorCameraSystemJournalFilter(camera, detector, SystemEventType.DetectorTurnAlertEnded));
                                            break;
                                        default:
                                            cameraFilters.Add(new DetectorCameraSystemJournalFilter(camera, detector, SystemEventType.DetectorAlertStarted));
                                            cameraFilters.Add(new DetectorCameraSystemJournalFilter(camera, detector, SystemEventType.DetectorAlertEnded));
                                            break;
                                    }

                                    // Rule filters are added only when automatic rules exist and
                                    // have at least one action.
                                    if (detector.AutomaticRules != null && detector.AutomaticRules.Actions.Any())
                                    {
                                        cameraFilters.Add(new DetectorCameraSystemJournalFilter(camera, detector, SystemEventType.DetectorAutomationRuleFired));
                                        cameraFilters.Add(new DetectorCameraSystemJournalFilter(camera, detector, SystemEventType.DetectorAutomationRuleEnded));
                                    }
                                }
                            }
                        }
                    }
                    // Example: a camera with an archive and only a VMDA detector still gets this
                    // filter, while a camera with detectors but no archive does not.
                    if (vmdaIsUsed)
                    {
                        //Выводить сообщения архива только, если используется видеоаналитика
                        if (cameraHasDetectors1)
                        {
                            cameraFilters.Add(new CameraSystemJournalFilter(camera, SystemEventType.CameraVmdaEventsArchiveVisit));
                        }
                    }
                    #endregion

                    #region Сообщения о сенсоре
                    // Rays come from the camera's equipment; each activated ray gets alert start
                    // and alert end filters, plus rule filters when it has actions.
                    foreach (var @ray in camera.Camera.Equipment.Rays)
                    {
                        if (@ray.IsActivated)
                        {
                            cameraFilters.Add(new SensorCameraSystemJournalFilter(camera, @ray, SystemEventType.RayAlertStarted));
                            cameraFilters.Add(new SensorCameraSystemJournalFilter(camera, @ray, SystemEventType.RayAlertEnded));
                            if (ray.AutomaticRules != null && ray.AutomaticRules.Actions.Any())
                            {
                                cameraFilters.Add(new SensorCameraSystemJournalFilter(camera, @ray, SystemEventType.RayAutomationRuleFired));
                                cameraFilters.Add(new SensorCameraSystemJournalFilter(camera, @ray, SystemEventType.RayAutomationRuleEnded));
                            }
                        }
                    }
                    #endregion

                    #region Сообщения о реле
                    // Each activated relay gets one filter for activation and one for
                    // deactivation.
                    foreach (var relay in camera.Camera.Equipment.Relays)
                    {
                        if (relay.IsActivated)
                        {
                            cameraFilters.Add(new RelayCameraSystemJournalFilter(camera, relay, SystemEventType.RelayActivated));
                            cameraFilters.Add(new RelayCameraSystemJournalFilter(camera, relay, SystemEventType.RelayDeactivated));
                        }
                    }
                    #endregion
                }
            }
            return cameraFilters;
        }

        // заполнить фильтры для Ip-устройств без камер
        private static IEnumerable<IEventFilter> fillIpDevicesWithoutCameraFilters(IEnumerable<IIpDevice> ipDevices)
        {
            // Mirrors the camera path for devices without a camera, but without archive, telemetry
            // or analytics filters, and uses the IP-device filter types. Example: an activated
            // device with one activated ray that has rule actions and one activated relay yields 4
            // base, 4 ray and 2 relay filters, 10 in all.
            var devicesFilters = new List<IEventFilter>();
            foreach (var device in ipDevices)
            {
                // Inactive devices contribute nothing, including none for their rays and relays.
                if (device.IsActivated)
                {
                    #region Базовые сообщения камеры
                    // Device filters reuse the camera connection and settings event types.
                    devicesFilters.Add(new IpDeviceSystemJournalFilter(device, SystemEventType.CameraConnectionFault));
                    devicesFilters.Add(new IpDeviceSystemJournalFilter(device, SystemEventType.CameraConnectionEstablished));
                    devicesFilters.Add(new IpDeviceSystemJournalFilter(device, SystemEventType.CameraServiceMalfunction));
                    devicesFilters.Add(new IpDeviceSystemJournalFilter(device, SystemEventType.CameraInvalidSettings));
                    #endregion

                    #region Сообщения о сенсоре
                    // Rays here come straight from the device's Equipment rather than through a
                    // camera.
                    foreach (var ray in device.Equipment.Rays)
                    {
                        if (ray.IsActivated)
                        {
                            devicesFilters.Add(new SensorIpDeviceSystemJournalFilter(device, ray, SystemEventType.RayAlertStarted));
                            devicesFilters.Add(new SensorIpDeviceSystemJournalFilter(device, ray, SystemEventType.RayAlertEnded));
                            if (ray.AutomaticRules != null && ray.AutomaticRules.Actions.Any())
                            {
                                devicesFilters.Add(new SensorIpDeviceSystemJournalFilter(device, ray, SystemEventType.RayAutomationRuleFired));
                                devicesFilters.Add(new SensorIpDeviceSystemJournalFilter(device, ray, SystemEventType.RayAutomationRuleEnded));
                            }
                        }
                    }
                    #endregion

                    #region Сообщения о реле
                    foreach (var relay in device.Equipment.Relays)
                    {
                        if (relay.IsActivated)
                        {
                            devicesFilters.Add(new RelayIpDeviceSystemJournalFilter(device, relay, SystemEventType.RelayActivated));
                            devicesFilters.Add(new RelayIpDeviceSystemJournalFilter(device, relay, SystemEventType.RelayDeactivated));
                        }
                    }
                    #endregion
                }
            }
            return devicesFilters;
        }
    }
}
