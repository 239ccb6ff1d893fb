/*
 * Converts system journal data between the server's form and the journal GUI's form, in both
 * directions. A severity table is built once in the constructor, pairing each localized GUI
 * severity with a server EJournalSeverity value plus an Empty entry with no value. Filter and
 * severity lookups read that table. Each incoming server message is checked first by MIME type.
 * The camera or IP device it names is then resolved, and a camera adapter is picked. A resource
 * key chosen from the event type is filled with friendly names taken from the domain and from the
 * business-layer provider. Messages with no usable text come back as null and are dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.UI.Contracts.WinFormsControls.ConfigurationPanel.JournalSystemDialog;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.DependencyInjector;
using DRAREREX.Framework.Utility.Logging;
using garvito.ngp.BusinessLayer;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Utility;
using SystemMessageSeverity = DRAREREX.BusinessLayer.Contracts.SystemEvents.EJournalSeverity;
using AlertState = Norvivio.Bl.Events.AlertState.Types.ESeverity;

namespace DRAREREX.System.Configuration.Controllers.SystemJournal
{
    public class SystemJournalMessageConverter
    {
        /// <summary>
        /// Matched as a plain case-sensitive substring of the MimeType parameter, so "video/mp4"
        /// passes and "audio/wav" does not.
        /// </summary>
        private const string VIDEO_MIME_TYPE = "video";
        /// <summary>
        /// Prefix joined with a severity enum member name to form the resource key of its localized
        /// name.
        /// </summary>
        private const string SYSTEM_MESSAGE_SEVERITY_PREFIX = "SystemMessageSeverity_";
        /// <summary>
        /// Prefix joined with the event type name to start the resource key of a message template;
        /// getKey may add more suffixes.
        /// </summary>
        private const string SYSTEM_MESSAGE_PREFIX = "SystemMessage_";
        /// <summary>
        /// Suffix added to the template key for certain alert events when the message has no camera
        /// adapter.
        /// </summary>
        private const string IP_DEVICE = "_IpDevice";
        /// <summary>
        /// Maps each GUI severity to a server severity; the Empty key maps to null. It is filled
        /// once by createEventSeverities and only read afterwards.
        /// </summary>
        private IDictionary<SystemJournalGuiSeverity, SystemMessageSeverity?> _eventSeverities;
        private readonly IBusinessLayerProvider _businessProvider;
        private readonly IObjectNamingService _namingService;

        public SystemJournalMessageConverter()
        {
            // Needs only static string resources, so it does not depend on the services resolved
            // below.
            createEventSeverities();
            _businessProvider = Guard.ArgumentNotNull(ServiceLocator.GetInstance<IBusinessLayerProvider>(), "BusinessProvider");
            _namingService = Guard.ArgumentNotNull(ServiceLocator.GetInstance<IObjectNamingService>(), "ObjectNamingService");
        }

        public IEnumerable<SystemJournalGuiSeverity> GetEventSeverities()
        {
            // Includes the Empty entry, so callers get a "no severity" choice alongside every enum
            // value.
            return _eventSeverities.Keys;
        }

        public string GetEventSeverityLocalizedNameFor(Guid? eventSeverityGuid)
        {
            if (!eventSeverityGuid.HasValue)
            {
                return string.Empty;
            }

            try
            {
                // A boxed Guid from the nullable argument compares equal to a matching Id. If no
                // key matches, First throws, and the catch turns that into an empty name.
                return _eventSeverities
                    .Where(severity => severity.Key.Id.Equals(eventSeverityGuid))
                    .Select(severity => severity.Key.LocalizedName)
                    .First();
            }
            catch (Exception ex)
            {
                Guard.RegisterException(ex, "Cannot obtain severity for guid -> empty severity name will be returned. Guid: " + eventSeverityGuid);
                return string.Empty;
            }
        }

        public SystemMessageSeverity? GetEventSeverityFor(Guid? eventSeverityGuid)
        {
            if (!eventSeverityGuid.HasValue)
            {
                return null;
            }

            try
            {
                // Same lookup as above, but it returns the mapped server value. Selecting Empty's
                // Id therefore also gives null.
                return _eventSeverities
                    .Where(severity => severity.Key.Id.Equals(eventSeverityGuid))
                    .Select(severity => severity.Value)
                    .First();
            }
            catch (Exception ex)
            {
                Guard.RegisterException(ex, "Cannot obtain severity for guid -> empty severity name will be returned. Guid: " + eventSeverityGuid);
                return null;
            }
        }

        public SystemMessageFilter ConvertGuiFilterIntoServerFilter(SystemJournalFilter guiFilter)
        {
            // Only the dates and severity are carried over; the keyword and the new-events flag
            // are not copied. GUI dates are local, and ToUniversalTime converts them to UTC for
            // the server. An absent or unknown severity guid gives a null Severity.
            var serverFilter = new SystemMessageFilter
                                   {
                                       BeginDate = guiFilter.StartDate == null
                                                       ? (DateTime?)null
                                                       : ((DateTime)
                                                          guiFilter.StartDate).ToUniversalTime(),
                                       EndDate = guiFilter.EndDate == null
                                                     ? (DateTime?)null
                                                     : ((DateTime)
                                                        guiFilter.EndDate).ToUniversalTime(),
                                       Severity = getSeverityByGuid(guiFilter.SeverityGuid)
                                   };
            return serverFilter;
        }

        public string ConvertGuiFilterToString(SystemJournalFilter guiFilter)
        {
            // string.Format renders a null severity or dates as empty text, so an unset filter
            // reads as "Time range: .., severity: ''".
            return string.Format("Time range: {0}..{1}, new events: {2}, severity: '{3}', searched keywords: '{4}'", guiFilter.StartDate, guiFilter.EndDate, guiFilter.ShouldProcessNewEvents, getSeverityByGuid(guiFilter.SeverityGuid), guiFilter.SearchKeyword);
        }

        public IEnumerable<ISystemJournalMessage> ConvertServerMessagesIntoGuiMessages(IEnumerable<ISystemMessage> serverMessages)
        {
            // The sequence is lazy. Each enumeration converts the messages again and reads
            // _businessProvider.Domain at that moment. Messages rejected by the converter come
            // back as null and are filtered out here.
            return serverMessages
                .Select(systemMessage => ConvertServerMessageIntoGuiMessage(_businessProvider.Domain, systemMessage))
                .Where(message => message != null);
        }

        public ISystemJournalMessage ConvertServerMessageIntoGuiMessage(IDomain domain, ISystemMessage serverMessage)
        {
            // A MimeType parameter that is present but contains no "video" rejects the message
            // before any domain lookups.
            if (!isAllowedByMimeType(serverMessage))
            {
                Log.Debug("[SystemJournalMessageConverter]: ConvertServerMessageIntoGuiMessage, message type {0}, message skipped by MimeType reason", serverMessage.EventType);
                return null;
            }

            ICameraAdapter cameraAdapter = null;
            // Prefers the Camera parameter and falls back to IpDevice. A missing key yields a
            // default pair whose Value is null.
            var objectName = serverMessage.EventParameters.FirstOrDefault(itm => itm.Key == SystemEventParameterType.Camera).Value ?? serverMessage.EventParameters.FirstOrDefault(itm => itm.Key == SystemEventParameterType.IpDevice).Value;
            if (objectName != null)
            {
                ICamera camera = getCamera(domain, objectName);
                if (camera != null && _businessProvider.GetAvailableCameraAdapters() != null)
                {
                    // Adapters are matched by name ignoring case. When none matches, or the object
                    // is not found as a camera, cameraAdapter stays null.
                    cameraAdapter = _businessProvider.GetAvailableCameraAdapters().FirstOrDefault(adapter => string.Equals(adapter.Name, camera.Name, StringComparison.InvariantCultureIgnoreCase));
                }
            }

            // A null adapter is treated as "IP device without camera". This also covers messages
            // that name no object at all, and it changes both the template key and how names are
            // resolved.
            string text = getLocalizedDescription(domain, serverMessage, cameraAdapter == null);
            if (string.IsNullOrEmpty(text))
            {
                Log.Debug("[SystemJournalMessageConverter]: ConvertServerMessageIntoGuiMessage, message type {0}, message skipped by NoDescription reason", serverMessage.EventType);
                return null;
            }

            SystemMessagePriorityEnum priority = getMessagePriority(serverMessage);
            // The timestamp shown is the local form of the server date; the comment start may come
            // from a BeginDate parameter instead.
            return new SystemJournalMessage(serverMessage.Date.ToLocalTime(), convertServerSeverityIntoGuiSeverity(serverMessage.Severity), text, cameraAdapter, getCommentBeginsAtLocalTime(serverMessage), priority);
        }

        private SystemMessagePriorityEnum getMessagePriority(ISystemMessage serverMessage)
        {
            // UsersHasBeenChanged is the only event given low priority; every other type is
            // Normal.
            switch (serverMessage.EventType)
            {
                case SystemEventType.UsersHasBeenChanged:
                    return SystemMessagePriorityEnum.Low;
                default:
                    return SystemMessagePriorityEnum.Normal;
            }
        }

        private bool isAllowedByMimeType(ISystemMessage serverMessage)
        {
            string mimeType = getEventParameterValueFrom(serverMessage, SystemEventParameterType.MimeType);
            // Messages with no MimeType parameter, or with an empty one, are allowed.
            return string.IsNullOrEmpty(mimeType) || mimeType.Contains(VIDEO_MIME_TYPE);
        }

        private void createEventSeverities()
        {
            // Empty goes in first with a null value, so a GUI "no severity" choice maps to no
            // server filter value.
            _eventSeverities = new Dictionary<SystemJournalGuiSeverity, SystemMessageSeverity?>
                                                                          {
                                                                              { SystemJournalGuiSeverity.Empty, null}
                                                                          };

            // Every member of the server severity enum gets its own GUI entry with a localized
            // display name.
            var systemSeverities = Enum.GetValues(typeof(SystemMessageSeverity)).Cast<SystemMessageSeverity>();

            foreach (var systemSeverity in systemSeverities)
            {
                _eventSeverities.Add(new SystemJournalGuiSeverity(getLocalizedSeverityName(systemSeverity)), systemSeverity);
            }
        }

        private static string getLocalizedSeverityName(SystemMessageSeverity systemSeverity)
        {
            // The key is SYSTEM_MESSAGE_SEVERITY_PREFIX followed by the enum member name.
            string key = SYSTEM_MESSAGE_SEVERITY_PREFIX + systemSeverity;

            string localizedText = StringResources.ResourceManager.GetString(key, StringResources.Culture);

            if (string.IsNullOrEmpty(localizedText))
            {
                // A missing resource is reported through Guard, and the raw enum name is used so
                // the list still shows something.
                Guard.LogAndFail(string.Format("[SystemJournalMessageConverter] Unable to get localized string to system message severity '{0}'.", systemSeverity));
                return systemSeverity.ToString();
            }

            return localizedText;
        }

        private SystemJournalGuiSeverity convertServerSeverityIntoGuiSeverity(SystemMessageSeverity systemMessageSeverity)
        {
            try
            {
                // Calling Equals on the Empty entry's null value returns false for any enum value,
                // so only real severity entries can match. If nothing matches, the catch returns
                // Empty.
                return _eventSeverities
                    .Where(severity => severity.Value.Equals(systemMessageSeverity))
                    .Select(severity => severity.Key)
                    .First();
            }
            catch (Exception ex)
            {
                Guard.RegisterException(ex, "Cannot obtain severity for enum value -> empty severity will be returned. Enum value: " + systemMessageSeverity);
                return SystemJournalGuiSeverity.Empty;
            }
        }

        private SystemMessageSeverity? getSeverityByGuid(Guid? guid)
        {
            if (!guid.HasValue)
            {
                return null;
            }

            try
            {
                // Same table lookup as GetEventSeverityFor. Here it feeds the filter conversions,
                // and an unknown guid gives a null severity.
                return _eventSeverities
                    .Where(severity => severity.Key.Id.Equals(guid))
                    .Select(severity => severity.Value)
                    .First();
            }
            catch (Exception ex)
            {
                Guard.RegisterException(ex, "Cannot obtain severity for guid -> null severity value will be returned. Guid: " + guid);
                return null;
            }
        }

        private string getLocalizedDescription(IDomain domain, ISystemMessage systemMessage, bool isIpDeviceWithoutCamera)
        {
            // The key is built before the MessageType check, but it is used only when the check
            // passes.
            string key = getKey(systemMessage, isIpDeviceWithoutCamera);

            var list = new List<KeyValuePair<string, string>>();
            KeyValuePair<SystemEventParameterType, string> messageType = systemMessage.EventParameters.Where(param => param.Key == SystemEventParameterType.MessageType).FirstOrDefault();
            // A message whose MessageType parameter exists and is anything other than the Video
            // stream name gets null. The caller then skips it.
            if (messageType.Value != null && messageType.Value != IpDeviceStream.Video.ToString())
            {
                return null;
            }

            // Builds name/value pairs that GetParameterizedString combines with the template. The
            // names are parameter type names, except that Camera and IpDevice are both stored
            // under "Object".
            foreach (KeyValuePair<SystemEventParameterType, string> systemEventParameter in systemMessage.EventParameters)
            {
                switch (systemEventParameter.Key)
                {
                    case SystemEventParameterType.Resolution:
                        string resolution = getLocalizedResolution(systemEventParameter.Value);
                        list.Add(new KeyValuePair<string, string>(SystemEventParameterType.Resolution.ToString(), resolution));
                        break;
                    case SystemEventParameterType.IpDevice:
                    case SystemEventParameterType.Camera:
                        string objectName = getObjectFriendlyName(domain, systemEventParameter.Value, isIpDeviceWithoutCamera);
                        list.Add(new KeyValuePair<string, string>(SystemEventParameterType.Object.ToString(), objectName));
                        break;
                    case SystemEventParameterType.Detector:
                        // The detector name is resolved from the whole message, since it needs the
                        // camera, engine and index parameters together.
                        string detectorFriendlyName = getDetectorFriendlyName(domain, systemMessage, isIpDeviceWithoutCamera);
                        list.Add(new KeyValuePair<string, string>(SystemEventParameterType.Detector.ToString(), detectorFriendlyName));
                        break;
                    case SystemEventParameterType.Archive:
                        string archiveName = getArchiveFriendlyName(domain, systemMessage);
                        list.Add(new KeyValuePair<string, string>(SystemEventParameterType.Archive.ToString(), archiveName));
                        break;
                    case SystemEventParameterType.BeginDate:
                        DateTime beginDate;
                        bool successful = DateTime.TryParse(systemEventParameter.Value, out beginDate);
                        if (!successful)
                        {
                            // An unparsable BeginDate is left out of the pairs instead of being
                            // shown raw.
                            break;
                        }
                        list.Add(new KeyValuePair<string, string>(SystemEventParameterType.BeginDate.ToString(), beginDate.ToLocalTime().ToString(StringResources.Global_DateFormat + " " + StringResources.Global_TimeFormat)));
                        break;
                    case SystemEventParameterType.Recipient:
                        // Every Recipient parameter adds a pair, and each pair holds all
                        // recipients joined.
                        string recipient = getRecipient(systemMessage);
                        list.Add(new KeyValuePair<string, string>(SystemEventParameterType.Recipient.ToString(), recipient));
                        break;
                    case SystemEventParameterType.Object:
                    case SystemEventParameterType.DetectorEngine:
                    case SystemEventParameterType.DetectorIndex:
                        // These parameters are read through the helper lookups when other names
                        // are resolved, so they are not added as pairs.
                        break;
                    default:
                        // Any other parameter is passed through under its own type name with its
                        // raw value.
                        list.Add(new KeyValuePair<string, string>(systemEventParameter.Key.ToString(), systemEventParameter.Value));
                        break;
                }
            }

            var text = StringResourcesExtentions.GetParameterizedString(StringResourcesExtentions.GetString(key), list);

            Log.Debug("[SystemJournalMessageConverter]: getLocalizedDescription, message type {0}, localized key {1}, localized description {2}", systemMessage.EventType, key, text);

            // An empty result is reported and returned as empty, which makes the caller drop the
            // message.
            if (string.IsNullOrEmpty(text))
            {
                Guard.LogAndFail(string.Format("[SystemJournalMessageConverter] Unable to get localized string to system message '{0}'.", systemMessage.EventType));
                return string.Empty;
            }

            return text;
        }

        private string getKey(ISystemMessage systemMessage, bool isIpDeviceWithoutCamera)
        {
            // Example: an AlertEventRegistered message with AlertState Confirmed, a non-empty
            // Comment and no camera adapter gets the key
            // SystemMessage_AlertEventRegisteredConfirmedComment_IpDevice.
            StringBuilder key = new StringBuilder(SYSTEM_MESSAGE_PREFIX + systemMessage.EventType);

            if (systemMessage.EventType == SystemEventType.AlertEventRegistered)
            {
                // Appending the enum adds its member name, so each alert state has its own
                // template.
                key.Append(getAlertState(systemMessage));
            }

            if (shouldAddCommentString(systemMessage))
            {
                key.Append(SystemEventParameterType.Comment.ToString());
            }

            if (isIpDeviceWithoutCamera)
            {
                // Only these event types, and a registered alert whose state is Confirmed, have
                // separate IP device templates. Other types keep the plain key even without a
                // camera.
                if (systemMessage.EventType == SystemEventType.SmileDetected
                    || systemMessage.EventType == SystemEventType.SmileActivated
                    || systemMessage.EventType == SystemEventType.AlertEventDeactivated
                    || systemMessage.EventType == SystemEventType.AlertEventConfirmed
                    || (systemMessage.EventType == SystemEventType.AlertEventRegistered && getAlertState(systemMessage) == AlertState.Confirmed))
                {
                    key.Append(IP_DEVICE);
                }
            }

            return key.ToString();
        }

        private bool shouldAddCommentString(ISystemMessage systemMessage)
        {
            // True only for a registered alert that is Confirmed and carries a non-empty Comment
            // parameter.
            return systemMessage.EventType == SystemEventType.AlertEventRegistered && systemMessage.EventParameters.Any(param => param.Key == SystemEventParameterType.Comment && !string.IsNullOrEmpty(param.Value) && getAlertState(systemMessage) == AlertState.Confirmed);
        }

        private AlertState getAlertState(ISystemMessage systemMessage)
        {
            // Relies on an AlertState parameter naming an ESeverity member. Enum.Parse throws on a
            // missing or unknown value.
            var alertState = systemMessage.EventParameters.Where(param => param.Key == SystemEventParameterType.AlertState).FirstOrDefault().Value;
            return (AlertState)Enum.Parse(typeof(AlertState), alertState);
        }

        private static string getLocalizedResolution(string alertResolution)
        {
            try
            {
                // The resolution text is parsed as an AlertSeverity name. That value is cast by
                // number to ESeverity so its localized severity text can be used.
                var alertSeverity = (AlertSeverity)Enum.Parse(typeof(AlertSeverity), alertResolution);
                return ((AlertState)alertSeverity).GetLocalizedSeverityText();
            }
            catch (ArgumentException e)
            {
                // Enum.Parse reports both unknown names and null as ArgumentException. In that
                // case the raw resolution text is shown.
                Log.Error(e, string.Format("[SystemJournalMessageConverter] Can't parse alert resolution - {0}", alertResolution));
                return alertResolution;
            }
        }

        private string getObjectFriendlyName(IDomain domain, string objectName, bool isIpDeviceWithoutCamera)
        {
            IFriendlyNamedComponent obj;

            if (isIpDeviceWithoutCamera)
            {
                // Without a camera adapter, the IP devices that have no camera are searched first,
                // then their relays.
                obj = getIpDevice(objectName) ?? (IFriendlyNamedComponent)getRelay(domain, objectName, isIpDeviceWithoutCamera: true);
            }
            else
            {
                // Search order is camera (including by IP device or PTZ name), then host speaker,
                // then camera relay. The first match wins.
                obj = getCamera(domain, objectName) ?? (IFriendlyNamedComponent)getSpeaker(domain, objectName) ?? getRelay(domain, objectName, isIpDeviceWithoutCamera: false);
            }

            if (obj != null)
            {
                return _namingService.GetDisplayName(obj);
            }

            // When nothing matches, the raw object name from the message is shown unchanged.
            return objectName;
        }

        private IFriendlyNamedComponent getTelemetry(IDomain domain, string objectName)
        {
            // Returns the camera that owns a PTZ with this name, not the PTZ itself. That is why
            // getCamera can cast the result to ICamera.
            return domain.Cameras.SelectMany(camera => camera.Equipment.PTZs, (camera, telemetry) => new { camera, telemetry })
                                               .Where(c => c.telemetry.Name == objectName)
                                               .Select(c => c.camera)
                                               .FirstOrDefault();
        }

        private ICamera getCamera(IDomain domain, string objectName)
        {
            // A camera matches by its own name or its IP device's name. Failing both, a camera
            // owning a PTZ with that name is returned.
            return domain.Cameras.Where(camera => camera.Name == objectName || (camera.IpDevice != null && camera.IpDevice.Name == objectName)).FirstOrDefault() ?? getTelemetry(domain, objectName) as ICamera;
        }

        private IIpDevice getIpDevice(string objectName)
        {
            // Searches the provider's IP devices that have no camera, matching exact names only.
            return _businessProvider.AvailableIpDeviceWithoutCameraCollection.Where(ipDevice => ipDevice.Name == objectName).FirstOrDefault();
        }

        private IHostSpeaker getSpeaker(IDomain domain, string objectName)
        {
            // Looks through the audio notifiers of every host and returns the first with the exact
            // name.
            return domain.Hosts.SelectMany(host => host.AudioNotifiers, (host, speaker) => new { host, speaker })
                               .Where(c => c.speaker.Name == objectName)
                               .Select(c => c.speaker)
                               .FirstOrDefault();
        }

        private IFriendlyNamedComponent getRelay(IDomain domain, string objectName, bool isIpDeviceWithoutCamera)
        {
            // The choice of equipment source follows the same camera versus no-camera split used
            // for the template key.
            var equipmentHolders = isIpDeviceWithoutCamera
                ? _businessProvider.AvailableIpDeviceWithoutCameraCollection.Select(ip => ip.Equipment)
                : domain.Cameras.Select(cam => cam.Equipment);

            return equipmentHolders.SelectMany(holder => holder.Relays, (holder, relay) => new { holder, relay })
                               .Where(c => c.relay.Name == objectName)
                               .Select(c => c.relay)
                               .FirstOrDefault();
        }

        private string getArchiveFriendlyName(IDomain domain, ISystemMessage systemMessage)
        {
            string archiveName = getArchiveNameFrom(systemMessage);
            if (!string.IsNullOrEmpty(archiveName))
            {
                // Archives are matched by exact name. Failing that, the method falls back to the
                // raw Archive parameter value, which may be null.
                var archive = domain.Archives.FirstOrDefault(arch => arch.Name == archiveName);
                if (archive != null)
                {
                    return _namingService.GetDisplayName(archive);
                }
            }
            return getEventParameterValueFrom(systemMessage, SystemEventParameterType.Archive);
        }

        private static string getArchiveNameFrom(ISystemMessage systemMessage)
        {
            return getEventParameterValueFrom(systemMessage, SystemEventParameterType.Archive);
        }

        private string getDetectorFriendlyName(IDomain domain, ISystemMessage systemMessage, bool isIpDeviceWithoutCamera)
        {
            if (isIpDeviceWithoutCamera)
            {
                return getDetectorFriendlyNameForIpDevice(systemMessage);
            }

            return getDetectorFriendlyNameForCamera(domain, systemMessage);
        }

        private string getDetectorFriendlyNameForCamera(IDomain domain, ISystemMessage systemMessage)
        {
            // The camera is looked up only from the Camera parameter; an IpDevice parameter is not
            // used here.
            string cameraName = getCameraNameFrom(systemMessage);
            var camera = getCamera(domain, cameraName);
            if (camera == null)
            {
                return getObjectFriendlyNameFrom(systemMessage);
            }

            string engineName = getDetectorEngineNameFrom(systemMessage);
            // The engine name comes from DetectorEngine, or from Detector when that is absent. If
            // it names no engine, a ray of the same name is tried next.
            var detectorEngine = camera.DetectorEngines.FirstOrDefault(de => de.Name == engineName);
            if (detectorEngine == null)
            {
                var ray = camera.Equipment.Rays.FirstOrDefault(r => r.Name == engineName);
                if (ray == null)
                {
                    return getObjectFriendlyNameFrom(systemMessage);
                }

                return _namingService.GetDisplayName(ray);
            }

            // Detector Ids are compared as strings with the DetectorIndex parameter. For example,
            // Id 3 matches index "3".
            IDetector2 detector = detectorEngine.Detectors.FirstOrDefault(det => det.Id.ToString() == getDetectorIndexFrom(systemMessage));
            if (detector == null)
            {
                // Every failed step falls back to the message's Object parameter text.
                return getObjectFriendlyNameFrom(systemMessage);
            }

            return _namingService.GetDisplayName(detector);
        }

        private string getDetectorFriendlyNameForIpDevice(ISystemMessage systemMessage)
        {
            // The IP device name is taken from the Camera parameter, and only that device's rays
            // are searched.
            string ipDeviceName = getCameraNameFrom(systemMessage);
            IIpDevice ipDevice = getIpDevice(ipDeviceName);
            if (ipDevice == null)
            {
                return getObjectFriendlyNameFrom(systemMessage);
            }

            string engineName = getDetectorEngineNameFrom(systemMessage);
            var ray = ipDevice.Equipment.Rays.FirstOrDefault(r => r.Name == engineName);
            if (ray == null)
            {
                return getObjectFriendlyNameFrom(systemMessage);
            }

            return _namingService.GetDisplayName(ray);
        }

        private static string getObjectFriendlyNameFrom(ISystemMessage systemMessage)
        {
            return getEventParameterValueFrom(systemMessage, SystemEventParameterType.Object);
        }

        private static string getDetectorIndexFrom(ISystemMessage systemMessage)
        {
            return getEventParameterValueFrom(systemMessage, SystemEventParameterType.DetectorIndex);
        }

        private static string getEventParameterValueFrom(ISystemMessage systemMessage, SystemEventParameterType systemEventParameterType)
        {
            // A missing parameter yields the default pair, so the result is null rather than an
            // exception.
            return systemMessage.EventParameters.FirstOrDefault(pair => pair.Key == systemEventParameterType).Value;
        }

        private static string getDetectorEngineNameFrom(ISystemMessage systemMessage)
        {
            return getEventParameterValueFrom(systemMessage, SystemEventParameterType.DetectorEngine) ?? getEventParameterValueFrom(systemMessage, SystemEventParameterType.Detector);
        }

        private static string getCameraNameFrom(ISystemMessage systemMessage)
        {
            return getEventParameterValueFrom(systemMessage, SystemEventParameterType.Camera);
        }

        private DateTime getCommentBeginsAtLocalTime(ISystemMessage serverMessage)
        {
            // Only this event type takes its comment start from the BeginDate parameter. A missing
            // or unparsable BeginDate falls back to the message date.
            if (serverMessage.EventType == SystemEventType.CommentalManyIntervalsDeleted)
            {
                DateTime beginDate;
                bool successful = DateTime.TryParse(serverMessage.EventParameters.FirstOrDefault(p => p.Key == SystemEventParameterType.BeginDate).Value, out beginDate);
                if (successful)
                {
                    return beginDate.ToLocalTime();
                }
            }

            return serverMessage.Date.ToLocalTime();
        }

        private string getRecipient(ISystemMessage systemMessage)
        {
            // Joins every Recipient parameter in the order given, comma-separated with no spaces.
            // For example, "a" and "b" give "a,b", and no recipients give an empty string.
            StringBuilder recipientBuilder = new StringBuilder();
            bool needComma = false;
            foreach (KeyValuePair<SystemEventParameterType, string> param in systemMessage.EventParameters)
            {
                if (param.Key == SystemEventParameterType.Recipient)
                {
                    if (needComma)
                    {
                        recipientBuilder.Append(",");
                    }

                    recipientBuilder.Append(param.Value);
                    needComma = true;
                }
            }
            return recipientBuilder.ToString();
        }
    }
}
