/*
 * Builds a DeviceType model of unit types and properties from a device capability description,
 * given either as JSON text or as a typed BoostDeviceConfigLatest object. The JSON path reads
 * top-level collections (video sources, audio, telemetry, I/O devices, storage). Each collection
 * is either an "items" array of detailed elements or a bare "count", and each element becomes one
 * UnitType with an id such as "telemetry_0". The typed path builds small JObjects from config
 * parameters and reuses the same builders. Property descriptions under "settings" go through
 * parseCommonProperties, which picks a plain, ranged, enumerated or group property from the
 * declared type and resolves display names per driver through ParserImpl.IdNameDrivers.
 */
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.DeviceConfiguration;
using Drarerex.Ngp.BusinessLayer.Configuration.NGPConfiguration;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using garvito.ngp.Common.Logging;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Generic
{
    /// <summary>
    /// Holds no mutable state; every entry point builds fresh objects from its arguments, and the
    /// only shared data is the read-only event type map.
    /// </summary>
    public static class DeviceTypeJsonFactory
    {
        /// <summary>
        /// Used by CreateStreaming as the only codec and resolution choice, and as the streaming
        /// name when no JSON element is supplied.
        /// </summary>
        public const string AUTO_NAME = "Auto";
        #region Private Const

        /// <summary>
        /// parseResolution upper-cases the text before splitting on this letter, so "1920x1080" and
        /// "1920X1080" both parse.
        /// </summary>
        private const string RESOLUTION_DELIMETR = "X";
        private const string VIDEO_SOURCES = "videoSources";
        private const string VIDEO_STREAMINGS = "videoStreamings";
        private const string DETECTORS = "detectors";
        private const string DETECTOR_EVENTS = "events";
        private const string AUDIO_SOURCES = "audioSources";
        private const string AUDIO_DESTINATIONS = "audioDestinations";
        private const string AUDIO_REDIRECTIONS = "audioRedirections";
        private const string TELEMETRIES = "telemetries";
        private const string IO_DEVICES = "ioDevices";
        private const string EMBEDDED_STORAGES = "embeddedStorages";

        /// <summary>
        /// Set from top-level I/O device keys, from the rayData/relayData objects, and by
        /// createIoDevice for the typed config.
        /// </summary>
        private const string RAY_COUNT = "rayCount";
        private const string RELAY_COUNT = "relayCount";

        private const string PROPERTY_ID = "id";
        private const string PROPERTY_NAME = "name";
        private const string PROPERTY_TYPE = "type";
        /// <summary>
        /// createProperty inverts this into IsGeneric, so "keep": true yields a non-generic
        /// property.
        /// </summary>
        private const string PROPERTY_KEEP = "keep";
        private const string PROPERTY_ANCILLARY = "ancillary";
        private const string PROPERTY_CURRENT = "current";
        /// <summary>
        /// If this key is present at all, createProperty uses the enumerated builder instead of the
        /// plain one.
        /// </summary>
        private const string PROPERTY_ENUM = "enum";
        private const string PROPERTY_MIN = "minimum";
        private const string PROPERTY_MAX = "maximum";
        private const string PROPERTY_NAME_CODEC = "codec";
        private const string PROPERTY_NAME_VCODEC = "videoCodec";
        private const string PROPERTY_NAME_ACODEC = "audioCodec";
        private const string PROPERTY_NAME_RESOLUTION = "resolution";

        private const string TYPE_PROPERTY_BOOL = "boolean";
        private const string TYPE_PROPERTY_INT = "integer";
        private const string TYPE_PROPERTY_DOUBLE = "double";
        private const string TYPE_PROPERTY_STRING = "string";

        private const string PROPERTY_TOP = "top";
        private const string PROPERTY_POINT_X = "x";
        private const string PROPERTY_POINT_Y = "y";
        private const string PROPERTY_LEFT = "left";
        private const string PROPERTY_WIDTH = "width";
        private const string PROPERTY_HEIGHT = "height";
        private const string PROPERTY_POINTS = "points";
        private const string PROPERTY_MASK = "mask";

        /// <summary>
        /// Read for visual elements, where an absent value gives 0, and maxCount also for
        /// detectors, where an absent value gives uint.MaxValue.
        /// </summary>
        private const string PROPERTY_MIN_COUNT = "minCount";
        private const string PROPERTY_MAX_COUNT = "maxCount";

        private const string PROPERTY_VIDEO_STREAMING_SETTINGS = "videoStreamingSettings";
        private const string PROPERTY_COMMON_SETTINGS = "settings";

        private const string PROPERTY_HAS_NORMAL_DIRECTION = "hasNormalDirection";
        private const string PROPERTY_IS_CLOSED = "isClosed";
        private const string PROPERTY_MASK_WIDTH = "maskWidth";
        private const string PROPERTY_MASK_HEIGHT = "maskHeight";
        private const string CHANNEL_CUSTOM_NAME = "channelCustomName";

        //Keys to array catalogs
        private const string JSON_ITEMS = "items";
        /// <summary>
        /// A collection object with an "items" array is read element by element; only when "items"
        /// is missing is "count" used to create that many bare unit types.
        /// </summary>
        private const string JSON_COUNT = "count";
        #endregion
        /// <summary>
        /// Maps event type names in the JSON to repository type names. Lookups ignore case, so
        /// "OnePhase" matches "onePhase". Any other name makes the indexer in
        /// convertEventType2RepVersion throw KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<string, string> _detectorEventTypeMap = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "periodical", "DetectorPeriodicalEventType"},
            { "onePhase", "DetectorOnePhaseEventType" },
            { "twoPhase", "DetectorTwoPhaseEventType" }
        };

        #region Public deviceFactory methods
        /// <summary>
        /// Returns null only when the text fails to parse, and skips each missing top-level
        /// collection. Unit types are added in a fixed order: video, audio sources, destinations,
        /// redirections, telemetry, I/O, storage. Device-wide "settings" properties come last. A
        /// "videoSources" object whose "items" is missing or empty throws
        /// InvalidOperationException, which is not caught here, so the caller receives the
        /// exception rather than null.
        /// </summary>
        public static DeviceType CreateDevice(Driver driver, string deviceDescription)
        {
            JObject jsonRoot = parseJSON(JObject.Parse, deviceDescription);
            if (jsonRoot == null) return null;

            var deviceType = new DeviceType(driver);
            parseVideoSources(jsonRoot[VIDEO_SOURCES] as JObject, deviceType);
            parseGenericElement(jsonRoot[AUDIO_SOURCES] as JObject, "audioSource", deviceType);
            parseGenericElement(jsonRoot[AUDIO_DESTINATIONS] as JObject, "audioDestination", deviceType);
            parseGenericElement(jsonRoot[AUDIO_REDIRECTIONS] as JObject, "audioRedirection", deviceType);
            // Telemetry items first keep their int-convertible top-level fields as ancillary
            // constant properties; parseGenericElement then adds their settings.
            parseGenericElement(jsonRoot[TELEMETRIES] as JObject, "telemetry", deviceType, (telemetry, telemetryUnitType) =>
            {
                tryParseConstProperties(telemetryUnitType, telemetry);
            });
            parseGenericElement(jsonRoot[IO_DEVICES] as JObject, "ioDevice", deviceType, (ioDevice, ioDeviceUnitType) =>
            {
                int value;
                // ioDevice is typed JToken, so this calls the local TryGetValue extension, which
                // reads through SelectToken and converts with Value<int>. A value that cannot
                // convert throws instead of returning false.
                if (ioDevice.TryGetValue(RAY_COUNT, out value))
                {
                    ioDeviceUnitType.AddProperty(new UnitProperty(RAY_COUNT, typeof(int), string.Empty, value, true));
                }
                if (ioDevice.TryGetValue(RELAY_COUNT, out value))
                {
                    ioDeviceUnitType.AddProperty(new UnitProperty(RELAY_COUNT, typeof(int), string.Empty, value, true));
                }

                // Starts as empty, but the extension overwrites it with null when the key is
                // missing; it is only used when the key exists.
                string customName = string.Empty;
                if (ioDevice.TryGetValue(CHANNEL_CUSTOM_NAME, out customName))
                {
                    ioDeviceUnitType.AddProperty(new UnitProperty(CHANNEL_CUSTOM_NAME, typeof(string), string.Empty, customName, true));
                }

                // A non-empty rayData object adds its own rayCount after any top-level one, plus
                // its "names" string as rayCustomNames. A count missing inside rayData reads as 0.
                var rayData = ioDevice["rayData"] as JObject;
                if (rayData != null && rayData.HasValues)
                {
                    ioDeviceUnitType.AddProperty(new UnitProperty(RAY_COUNT, typeof(int), string.Empty, rayData.GetIntValue(RAY_COUNT), true));
                    ioDeviceUnitType.AddProperty(new UnitProperty("rayCustomNames", typeof(string), string.Empty, rayData.GetStringValue("names"), true));
                }

                // Same pattern as rayData, for relays. An empty object such as {} has no values
                // and is skipped.
                var relayData = ioDevice["relayData"] as JObject;
                if (relayData != null && relayData.HasValues)
                {
                    ioDeviceUnitType.AddProperty(new UnitProperty(RELAY_COUNT, typeof(int), string.Empty, relayData.GetIntValue(RELAY_COUNT), true));
                    ioDeviceUnitType.AddProperty(new UnitProperty("relayCustomNames", typeof(string), string.Empty, relayData.GetStringValue("names"), true));
                }
            });
            parseGenericElement(jsonRoot[EMBEDDED_STORAGES] as JObject, "embeddedStorage", deviceType, (embeddedStorage, embeddedStorageUnitType) =>
            {
                tryParseConstProperties(embeddedStorageUnitType, embeddedStorage);
            });

            // SelectToken returns null when there is no "settings" key, and parseCommonProperties
            // turns null into an empty list, so no device properties are added.
            var properties = parseCommonProperties(deviceType.Driver, jsonRoot.SelectToken(PROPERTY_COMMON_SETTINGS));
            foreach (var unitProperty in properties)
            {
                deviceType.AddProperty(unitProperty);
            }

            return deviceType;
        }

        /// <summary>
        /// Builds the same kinds of unit types from a typed configuration without JSON text. It
        /// creates one video source per video channel, then I/O devices, telemetries, microphones
        /// as audio sources, speakers as audio destinations, and embedded storages. No device-wide
        /// settings are read on this path. Each category numbers its ids from 0, e.g.
        /// "audioSource_0", "audioSource_1" for two microphones.
        /// </summary>
        public static DeviceType CreateDevice(Driver driver, BoostDeviceConfigLatest deviceConfig)
        {
            var deviceType = new DeviceType(driver);
            parseVideoSources(deviceType, deviceConfig);
            parseIoDevices(deviceType, deviceConfig);
            parseTelemetries(deviceType, deviceConfig);
            createAudioSource(deviceType, deviceConfig.microphones.count);
            createAudioDestination(deviceType, deviceConfig.speakers.count);
            parseEmbeddedStorage(deviceType, deviceConfig);
            return deviceType;
        }

        /// <summary>
        /// Parse failure yields an empty list rather than null. Each array element becomes one
        /// VisualElementType through createVisualElementType, and the list is filled eagerly before
        /// it is returned.
        /// </summary>
        public static IEnumerable<VisualElementType> CreateVisualElement(Driver driver, string visualElementsProperties)
        {
            var list = new List<VisualElementType>();
            var jsonRoot = parseJSON(JArray.Parse, visualElementsProperties);
            if (jsonRoot != null)
            {
                list.AddRange(jsonRoot.Select(token => createVisualElementType(driver, token)));
            }
            return list;

        }

        /// <summary>
        /// Reads only the "settings" token of a JSON object; unparsable text or a missing key gives
        /// an empty sequence.
        /// </summary>
        public static IEnumerable<UnitProperty> ParseProperties(Driver driver, string settings)
        {
            var jsonRoot = parseJSON(JObject.Parse, settings);
            return parseCommonProperties(driver, jsonRoot?.SelectToken(PROPERTY_COMMON_SETTINGS));
        }

        /// <summary>
        /// Same flow as ParseProperties, but reads the "videoStreamingSettings" key.
        /// </summary>
        public static IEnumerable<UnitProperty> ParseVideoStreamingProperties(Driver driver, string configuration)
        {
            var jsonRoot = parseJSON(JObject.Parse, configuration);
            return parseCommonProperties(driver, jsonRoot?.SelectToken(PROPERTY_VIDEO_STREAMING_SETTINGS));
        }

        /// <summary>
        /// Wraps a "videoStreaming" UnitType in a PropertyValue. Codec and resolution each hold a
        /// single Auto choice (resolution 100x100), and fps is fixed at 30 with range 30..30. With
        /// a JSON element, its name replaces Auto and its settings follow those three properties.
        /// Only index 0 is marked current, so of three streamings built with indices 0, 1, 2, the
        /// first is selected.
        /// </summary>
        public static PropertyValue CreateStreaming(Driver driver, int index, JToken videoStreamingElement)
        {
            var unitType = new UnitType(driver, PROPERTY_NAME_VCODEC, AUTO_NAME, string.Empty, index);
            var propertyValue = new PropertyValue(unitType.Id, unitType, true, string.Empty, driver);
            var codecProperty = new EnumeratedUnitProperty(PROPERTY_NAME_VCODEC, typeof(string));
            codecProperty.AddPropertyValue(propertyValue);
            //добавляем поведение автоустановки в текущее
            codecProperty.Commite();

            var fpsProperty = new UnitProperty("fps", typeof(int), "fps", 30, true);
            fpsProperty.SetRange(new Range(30, 30));

            var resolutionProperty = new EnumeratedUnitProperty(PROPERTY_NAME_RESOLUTION, typeof(string));
            resolutionProperty.AddPropertyValue(new ResolutionPropertyValue(AUTO_NAME, new Size(100, 100), null, true,
                string.Empty, driver));
                //добавляем поведение автоустановки в текущее
                resolutionProperty.Commite();

            // Without an element the streaming is named Auto. An element that lacks "name" gives
            // null here, because GetStringValue returns default for missing keys.
            string currentAuto = AUTO_NAME;
            if (videoStreamingElement != null)
                currentAuto = videoStreamingElement.GetStringValue(PROPERTY_NAME);

            //Создаем новый тип видео потока для нового конфига. Тип будет аналогичен конфигу
            var videoStreaming = new UnitType(driver, "videoStreaming", currentAuto, string.Empty, index);
            videoStreaming.AddProperty(codecProperty);
            videoStreaming.AddProperty(fpsProperty);
            videoStreaming.AddProperty(resolutionProperty);

            if (videoStreamingElement != null)
            {
                var commonProperties = parseCommonProperties(driver, videoStreamingElement.SelectToken(PROPERTY_COMMON_SETTINGS));
                foreach (var property in commonProperties)
                {
                    videoStreaming.AddProperty(property);
                }
            }

            return new PropertyValue(videoStreaming.Id, videoStreaming, index == 0, string.Empty, driver);
        }
        #endregion

        #region Private deviceFactory methods
        /// <summary>
        /// Turns each entry of "items" into VideoSourceType "videoSource_&lt;idx&gt;". Each carries
        /// a videoStreaming enumeration, an optional channelCustomName and, when described, a
        /// detector enumeration. Streamings come from the entry's videoStreamings.items array when
        /// it exists, otherwise from its count; a count of 0 or less adds none, which leaves an
        /// empty enumeration.
        /// </summary>
        private static void parseVideoSources(JObject videoSources, DeviceType deviceType)
        {
            if (videoSources == null) return;
            var vSources = videoSources[JSON_ITEMS] as JArray;
            // The videoSources object may be absent, but once present it must list at least one
            // item.
            if (vSources == null || vSources.Count == 0)
                throw new InvalidOperationException("Video source count must be greater then 0.");

            for (int idx = 0; idx < vSources.Count; ++idx)
            {
                var vSource = new VideoSourceType(deviceType.Driver, "videoSource", generateTypeId("videoSource", idx), string.Empty, null, idx);
                var vSourceProps = vSources[idx];
                var vStreamingProp = new EnumeratedUnitProperty("videoStreaming", typeof(string));
                // Each item is expected to have a videoStreamings object; if it is missing,
                // indexing into it on the next line throws NullReferenceException.
                var vStreamingProps = vSourceProps[VIDEO_STREAMINGS];

                var vStreamingArray = vStreamingProps[JSON_ITEMS];

                if (vStreamingArray != null)
                {
                    // j restarts at 0 for each video source, so streaming indices and the "index 0
                    // is current" rule apply per source.
                    var j = 0;
                    foreach (var streamingElement in vStreamingArray)
                    {
                        var streaming = CreateStreaming(deviceType.Driver, j++, streamingElement);
                        vStreamingProp.AddPropertyValue(streaming);
                    }
                }
                else
                {
                    var vStreamingCount = vStreamingProps.GetIntValue(JSON_COUNT);

                    if (vStreamingCount > 0)
                    {
                        for (int jdx = 0; jdx < vStreamingCount; ++jdx)
                        {
                            var streaming = CreateStreaming(deviceType.Driver, jdx, null);
                            vStreamingProp.AddPropertyValue(streaming);
                        }
                    }
                }

                var customName = string.Empty;
                // Added before the streaming enumeration, so the custom name comes first in the
                // source's property order.
                if (vSourceProps.TryGetValue(CHANNEL_CUSTOM_NAME, out customName))
                {
                    vSource.AddProperty(new UnitProperty(CHANNEL_CUSTOM_NAME, typeof(string), string.Empty, customName, true));
                }

                vSource.AddProperty(vStreamingProp);

                // Detectors are optional: without detectors.items no detector property is added at
                // all. Streamings, by contrast, always get an enumeration, even an empty one.
                var vDetectorProps = vSourceProps[DETECTORS];
                if (vDetectorProps != null)
                {
                    var vDetectorArray = vDetectorProps[JSON_ITEMS];
                    if (vDetectorArray != null)
                    {
                        var vDetectorProp = new EnumeratedUnitProperty("detector", typeof(string));
                        foreach (var jDetectorToken in vDetectorArray)
                        {
                            var detectorValue = createDetector(deviceType, jDetectorToken);
                            vDetectorProp.AddPropertyValue(detectorValue);
                        }
                        vSource.AddProperty(vDetectorProp);
                    }
                }
                deviceType.AddUnitType(vSource);
            }
        }

        /// <summary>
        /// Converts each channel's detector list into minimal JSON tokens holding only an id. As a
        /// result, createDetector gives them no events, no settings, and maxCount uint.MaxValue.
        /// Source indices follow the channel order.
        /// </summary>
        private static void parseVideoSources(DeviceType deviceType, BoostDeviceConfigLatest deviceConfig)
        {
            var videoSourceIndex = 0;
            foreach (var videoChannelConfig in deviceConfig.videoChannels.Data)
            {
                var streamingCount = videoChannelConfig.streamings.count;
                var detectorArray = new JArray();
                foreach (var embeddedDetectorConfig in videoChannelConfig.detectors.Data)
                {
                    detectorArray.Add(new JObject
                    {
                        {PROPERTY_ID, new JValue(embeddedDetectorConfig.Name)}
                    });
                }
                var videoSource = createVideoSource(deviceType, streamingCount, detectorArray, videoSourceIndex++);
                deviceType.AddUnitType(videoSource);
            }
        }

        /// <summary>
        /// Shared builder for the typed path. It adds streamingCount default streamings (none when
        /// 0 or negative) and, when detectorsArray is not null, a detector enumeration, even if
        /// that enumeration is empty.
        /// </summary>
        private static VideoSourceType createVideoSource(DeviceType deviceType, int streamingCount, IEnumerable<JToken> detectorsArray, int index)
        {
            var videoSource = new VideoSourceType(deviceType.Driver, "videoSource", generateTypeId("videoSource", index), string.Empty, null, index);
            var videoStreamingUnitType = new EnumeratedUnitProperty("videoStreaming", typeof(string));
            for (var jdx = 0; jdx < streamingCount; ++jdx)
            {
                var streaming = CreateStreaming(deviceType.Driver, jdx, null);
                videoStreamingUnitType.AddPropertyValue(streaming);
            }
            videoSource.AddProperty(videoStreamingUnitType);

            if (detectorsArray != null)
            {
                var detectorUnitType = new EnumeratedUnitProperty("detector", typeof(string));
                foreach (var jDetectorToken in detectorsArray)
                {
                    var detectorValue = createDetector(deviceType, jDetectorToken);
                    detectorUnitType.AddPropertyValue(detectorValue);
                }
                videoSource.AddProperty(detectorUnitType);
            }
            return videoSource;
        }

        /// <summary>
        /// Makes a DetectorType whose id and name are both the token's "id". maxCount comes from
        /// "maxCount", or uint.MaxValue when absent. Each entry of "events" becomes an event
        /// property whose type passes through the event map, then the "settings" properties follow.
        /// The result is a PropertyValue that is always marked current.
        /// </summary>
        private static PropertyValue createDetector(DeviceType deviceType, JToken detectorToken)
        {
            var detectorId = detectorToken.GetStringValue(PROPERTY_ID);
            var maxCount = uint.MaxValue;
            if (detectorToken.SelectToken(PROPERTY_MAX_COUNT) != null)
            {
                maxCount = detectorToken.GetValue<uint>(PROPERTY_MAX_COUNT);
            }
            var detector = new DetectorType(deviceType.Driver, detectorId, detectorId, false, 0, maxCount);

            // GetValue returns null for a missing "events" key, so a detector without events gets
            // only its settings.
            var events = detectorToken.GetValue<JArray>(DETECTOR_EVENTS);
            if (events != null)
            {
                foreach (var eventToken in events)
                {
                    var eventId = eventToken.GetStringValue(PROPERTY_ID);
                    var eventType = eventToken.GetStringValue(PROPERTY_TYPE);
                    // An unknown event type, or a missing one (null key), makes the dictionary
                    // lookup throw and stops the whole device build.
                    var eventProperty = UnitProperty.CreateEventUnitProperty(eventId, eventId, convertEventType2RepVersion(eventType));
                    detector.AddProperty(eventProperty);
                }
            }

            var parameters = parseCommonProperties(deviceType.Driver, detectorToken.SelectToken(PROPERTY_COMMON_SETTINGS));
            foreach (var unitProperty in parameters)
            {
                detector.AddProperty(unitProperty);
            }

            PropertyValue detectorValue = new PropertyValue(detector.Id, detector, true, detector.LocalizationKey, deviceType.Driver);
            return detectorValue;
        }

        private static string convertEventType2RepVersion(string eventType)
        {
            return _detectorEventTypeMap[eventType];
        }

        /// <summary>
        /// Creates bare unit types "audioSource_0" upward, one per count; 0 or a negative count
        /// adds none.
        /// </summary>
        private static void createAudioSource(DeviceType deviceType, int audioSourcesCount)
        {
            for (var idx = 0; idx < audioSourcesCount; ++idx)
            {
                var audio = new UnitType(deviceType.Driver, "audioSource", generateTypeId("audioSource", idx), string.Empty, idx);
                deviceType.AddUnitType(audio);
            }
        }

        /// <summary>
        /// Same as createAudioSource, with the "audioDestination" id prefix.
        /// </summary>
        private static void createAudioDestination(DeviceType deviceType, int audioDestinationCount)
        {
            for (var idx = 0; idx < audioDestinationCount; ++idx)
            {
                var audio = new UnitType(deviceType.Driver, "audioDestination", generateTypeId("audioDestination", idx), string.Empty, idx);
                deviceType.AddUnitType(audio);
            }
        }

        /// <summary>
        /// Same as createAudioSource, with the "audioRedirection" id prefix.
        /// </summary>
        private static void createAudioRedirection(DeviceType deviceType, int audioRedirectionCount)
        {
            for (var idx = 0; idx < audioRedirectionCount; ++idx)
            {
                var audio = new UnitType(deviceType.Driver, "audioRedirection", generateTypeId("audioRedirection", idx), string.Empty, idx);
                deviceType.AddUnitType(audio);
            }
        }

        /// <summary>
        /// Flattens each storage's public parameters and then its private ones into a single
        /// JObject, which createEmbeddedStorage filters to int-convertible values. JObject.Add
        /// throws when a name is already present, so a parameter name that appears twice, or in
        /// both lists, aborts the build.
        /// </summary>
        private static void parseEmbeddedStorage(DeviceType deviceType, BoostDeviceConfigLatest deviceConfig)
        {
            for (var idx = 0; idx < deviceConfig.embeddedStorages.Data.Length; ++idx)
            {
                var jsonToken = new JObject();
                foreach (var detectorParams in deviceConfig.embeddedStorages.Data[idx].publicParams.Data)
                {
                    jsonToken.Add(new JProperty(detectorParams.Name, new JValue(detectorParams.Value)));
                }
                foreach (var detectorParams in deviceConfig.embeddedStorages.Data[idx].privateParams.Data)
                {
                    jsonToken.Add(new JProperty(detectorParams.Name, new JValue(detectorParams.Value)));
                }
                createEmbeddedStorage(deviceType, jsonToken, idx);
            }
        }

        /// <summary>
        /// Mirrors the JSON path's embeddedStorage handling: constant properties only, with id
        /// "embeddedStorage_&lt;index&gt;".
        /// </summary>
        private static void createEmbeddedStorage(DeviceType deviceType, JToken token, int index)
        {
            var embeddedStorage = new UnitType(deviceType.Driver, "embeddedStorage", generateTypeId("embeddedStorage", index), string.Empty, index);
            tryParseConstProperties(embeddedStorage, token);
            deviceType.AddUnitType(embeddedStorage);
        }

        /// <summary>
        /// Like parseEmbeddedStorage, but uses only public parameters. The loop index becomes the
        /// id suffix, so the third telemetry is "telemetry_2".
        /// </summary>
        private static void parseTelemetries(DeviceType deviceType, BoostDeviceConfigLatest deviceConfig)
        {
            for (var idx = 0; idx < deviceConfig.telemetries.Data.Length; ++idx)
            {
                var jsonToken = new JObject();
                foreach (var detectorParams in deviceConfig.telemetries.Data[idx].publicParams.Data)
                {
                    jsonToken.Add(new JProperty(detectorParams.Name, new JValue(detectorParams.Value)));
                }
                createTelemetry(deviceType, jsonToken, idx);
            }
        }

        private static void createTelemetry(DeviceType deviceType, JToken telemetryToken, int telemetryIndex)
        {
            var telemetry = new UnitType(deviceType.Driver, "telemetry", generateTypeId("telemetry", telemetryIndex), string.Empty, telemetryIndex);
            tryParseConstProperties(telemetry, telemetryToken);
            deviceType.AddUnitType(telemetry);
        }

        /// <summary>
        /// Each I/O device becomes "ioDevice_&lt;n&gt;" with exactly two int properties, taken from
        /// its ray and relay counts.
        /// </summary>
        private static void parseIoDevices(DeviceType deviceType, BoostDeviceConfigLatest deviceConfig)
        {
            var ioDeviceIndex = 0;
            foreach (var ioDeviceConfig in deviceConfig.ioDevices.Data)
            {
                createIoDevice(deviceType, ioDeviceIndex++, ioDeviceConfig.rays.count, ioDeviceConfig.relays.count);
            }
        }

        private static void createIoDevice(DeviceType deviceType, int ioDeviceIndex, int rayCount, int relayCount)
        {
            var rayCountProperty = new UnitProperty(RAY_COUNT, typeof(int), string.Empty, rayCount, true);
            var relayCountProperty = new UnitProperty(RELAY_COUNT, typeof(int), string.Empty, relayCount, true);

            var unitType = new UnitType(deviceType.Driver, "ioDevice", generateTypeId("ioDevice", ioDeviceIndex), string.Empty, ioDeviceIndex);
            unitType.AddProperty(rayCountProperty);
            unitType.AddProperty(relayCountProperty);
            deviceType.AddUnitType(unitType);
        }

        /// <summary>
        /// The id doubles as name. minCount and maxCount read as 0 when absent, and required is
        /// always false. The four optional keys become properties only when present; each is typed
        /// by its out variable, bool for the first two and int for the mask sizes.
        /// </summary>
        private static VisualElementType createVisualElementType(Driver driver, JToken token)
        {
            var id = token.GetValue<string>(PROPERTY_ID);
            var elementType = token.GetValue<string>(PROPERTY_TYPE);
            var minCount = token.GetValue<uint>(PROPERTY_MIN_COUNT);
            var maxCount = token.GetValue<uint>(PROPERTY_MAX_COUNT);
            var required = false;

            var visualElementType = new VisualElementType(driver, "visualElement", id, id, required, elementType, minCount, maxCount);

            bool hasNormalDirection;
            if (token.TryGetValue(PROPERTY_HAS_NORMAL_DIRECTION, out hasNormalDirection))
            {
                visualElementType.AddProperty(new UnitProperty(PROPERTY_HAS_NORMAL_DIRECTION, typeof(bool), PROPERTY_HAS_NORMAL_DIRECTION,hasNormalDirection));
            }

            bool isClosed;
            if (token.TryGetValue(PROPERTY_IS_CLOSED, out isClosed))
            {
                visualElementType.AddProperty(new UnitProperty(PROPERTY_IS_CLOSED, typeof(bool), PROPERTY_IS_CLOSED, isClosed));
            }

            int maksWidth;
            if (token.TryGetValue(PROPERTY_MASK_WIDTH, out maksWidth))
            {
                visualElementType.AddProperty(new UnitProperty(PROPERTY_MASK_WIDTH, typeof(int), PROPERTY_MASK_WIDTH, maksWidth));
            }

            int maksHeight;
            if (token.TryGetValue(PROPERTY_MASK_HEIGHT, out maksHeight))
            {
                visualElementType.AddProperty(new UnitProperty(PROPERTY_MASK_HEIGHT, typeof(int), PROPERTY_MASK_HEIGHT, maksHeight));
            }

            return visualElementType;
        }

        /// <summary>
        /// Each coordinate reads through GetValue, so a missing key contributes 0f.
        /// </summary>
        private static RectangleF parseRectangleElements(JToken token)
        {
            return new RectangleF(token.GetValue<float>(PROPERTY_TOP), token.GetValue<float>(PROPERTY_LEFT), token.GetValue<float>(PROPERTY_WIDTH), token.GetValue<float>(PROPERTY_HEIGHT));
        }

        /// <summary>
        /// Returns an empty list when there is no "points" array; a point missing x or y gets 0 for
        /// that coordinate.
        /// </summary>
        private static IEnumerable<PointF> parsePolylinePointsElements(JToken token)
        {
            var points = new List<PointF>();
            var pointsArray = token.SelectToken(PROPERTY_POINTS) as JArray;
            if (pointsArray != null)
            {
                foreach (var point in pointsArray)
                {
                    points.Add(new PointF(point.GetValue<float>(PROPERTY_POINT_X), point.GetValue<float>(PROPERTY_POINT_Y)));
                }
            }
            return points;
        }

        /// <summary>
        /// Null when the token has no "mask" key.
        /// </summary>
        private static string parseMaskElements(JToken token)
        {
            return token.GetValue<string>(PROPERTY_MASK);
        }

        #region Parse properties

        /// <summary>
        /// Builds one property per child token of the settings token through createProperty, and
        /// drops nulls. Unsupported types and non-array enumerations therefore disappear, leaving
        /// only a log warning for the former. A null token gives an empty list, so callers can pass
        /// a missing settings key straight in. The result is materialised immediately, not
        /// deferred.
        /// </summary>
        private static IEnumerable<UnitProperty> parseCommonProperties(Driver driver, IEnumerable<JToken> propertiesArray)
        {
            List<UnitProperty> properties = new List<UnitProperty>();
            if (propertiesArray == null) return properties;

            properties.AddRange(propertiesArray.
                Select(arg => createProperty(driver, arg))
                .Where(unitProperty => unitProperty != null).ToList());

            return properties;
        }

        /// <summary>
        /// First resolves a display name: if the driver's IdNameDriver has an entry for the id with
        /// a non-null Name, that replaces the id. Names starting with "propGroup" go to the group
        /// builder regardless of type. Otherwise, the presence of an "enum" key picks the
        /// enumerated builder for boolean, integer, double or string. Any other type, including a
        /// missing one, logs a warning and returns null.
        /// </summary>
        private static UnitProperty createProperty(Driver driver, JToken token)
        {
            string id = token.GetStringValue(PROPERTY_NAME);
            string name = id;
            var type = token.GetStringValue(PROPERTY_TYPE);
            IdNameDriver repo;
            IdNameProperty idName;
            if (ParserImpl.IdNameDrivers.TryGet(driver.Name, out repo))
            {
                if (repo.TryGet(id, out idName))
                {
                    if (idName.Name != null)
                        name = idName.Name;
                }
            }

            // The check uses the resolved name, so an id that the repository maps to a
            // "propGroup..." name also becomes a group.
            if (name.StartsWith("propGroup"))
            {
                return createGroupProperty(token, name);
            }

            bool isEnumerated = token.SelectToken(PROPERTY_ENUM) != null;
            UnitProperty unitProperty;
            switch (type)
            {
                case TYPE_PROPERTY_BOOL:
                    unitProperty = isEnumerated ? createEnumerateProperty<bool>(driver, token, id, name) : createUnitProperty<bool>(token, id, name);
                    break;
                case TYPE_PROPERTY_INT:
                    unitProperty = isEnumerated ? createEnumerateProperty<int>(driver, token, id, name) : createUnitProperty<int>(token, id, name);
                    break;
                case TYPE_PROPERTY_DOUBLE:
                    unitProperty = isEnumerated ? createEnumerateProperty<double>(driver, token, id, name) : createUnitProperty<double>(token, id, name);
                    break;
                case TYPE_PROPERTY_STRING:
                    unitProperty = isEnumerated ? createEnumerateProperty<string>(driver, token, id, name) : createUnitProperty<string>(token, id, name);
                    break;
                default:
                    {
                        Log.Warn("Unsupported type<{0}> for dynamic property config", type);
                        return null;
                    }
            }

            if (unitProperty != null)
            {
                var generic = true;
                // TryGetValue resets generic to false when "keep" is absent, so the initial true
                // never reaches the next line. No key gives IsGeneric true; "keep": true gives
                // false; "keep": false gives true.
                TryGetValue(token, PROPERTY_KEEP, out generic);
                unitProperty.IsGeneric = !generic;

                var ancillary = false;
                // IsAncillary keeps its default unless the key is present.
                if (TryGetValue(token, PROPERTY_ANCILLARY, out ancillary))
                {
                    unitProperty.IsAncillary = ancillary;
                }
            }

            return unitProperty;
        }

        /// <summary>
        /// The current value is read as T and falls back to default(T), such as 0 or null, when
        /// absent. A range is set only when both minimum and maximum exist; a single bound is
        /// ignored.
        /// </summary>
        private static UnitProperty createUnitProperty<T>(JToken token, string id, string name)
        {
            var currentValue = token.GetValue<T>(PROPERTY_CURRENT);

            var unitProperty = new UnitProperty(id, typeof (T), name, currentValue);
            if (token.SelectToken(PROPERTY_MIN) != null && token.SelectToken(PROPERTY_MAX) != null)
            {
                var min = token.GetValue<T>(PROPERTY_MIN);
                var max = token.GetValue<T>(PROPERTY_MAX);
                unitProperty.SetRange(new Range(min, max));
            }
            return unitProperty;
        }

        /// <summary>
        /// "current" holds ids separated by semicolons: "a;b;c" gives three PropertyValues built
        /// from the ids alone, and null or empty gives a group with no values. Split keeps empty
        /// segments, so "a;;b" adds an empty id between the two.
        /// </summary>
        private static UnitProperty createGroupProperty(JToken token, string name)
        {
            string currentValue = token.GetValue<string>(PROPERTY_CURRENT);

            EnumeratedUnitProperty enumeratedProperty = new EnumeratedUnitProperty(name, typeof(string));
            enumeratedProperty.IsGroup = true;

            if (!String.IsNullOrEmpty(currentValue))
            {
                foreach (var pid in currentValue.Split(';'))
                {
                    enumeratedProperty.AddPropertyValue(new PropertyValue(pid));
                }
            }

            return enumeratedProperty;
        }

        /// <summary>
        /// Converts each element of the "enum" array to T and wraps it through
        /// createEnumPropertyValue, marking it current when it equals the current value. For
        /// example, enum [15,25,30] with current 25 marks only the second. Localization keys come
        /// from the IdNameProperty of the raw property name, looked up by each value's ToString().
        /// A non-array "enum" returns null.
        /// </summary>
        private static UnitProperty createEnumerateProperty<T>(Driver driver, JToken token, string id, string name = null)
        {
            var currentValue = token.GetValue<T>(PROPERTY_CURRENT);

            var enumeratedProperty = createSpecifiedEnumProperty(id, typeof (T),name);
            var jsonArray = token.SelectToken(PROPERTY_ENUM) as JArray;
            // The enumerated property above is built first but discarded on this path;
            // createProperty then skips its flag handling and parseCommonProperties drops the
            // null.
            if (jsonArray == null) return null;

            var propName = token.GetStringValue(PROPERTY_NAME);
            IdNameProperty idNameProperty = null;
            IdNameDriver repo;
            if (ParserImpl.IdNameDrivers.TryGet(driver.Name, out repo))
            {
                repo.TryGet(propName, out idNameProperty);
            }

            for (var idx = 0; idx < jsonArray.Count; ++idx)
            {
                // An element that Value<T> cannot convert to T throws, failing the whole parse.
                var enumeratedValue = jsonArray[idx].Value<T>();
                var enumeratedValueKey = enumeratedValue.ToString();
                string enumeratedValueLocalizationKey = null;
                IdNameValue idNameValue;
                if (repo != null && idNameProperty != null && idNameProperty.TryGet(enumeratedValueKey, out idNameValue))
                {
                    enumeratedValueLocalizationKey = idNameValue.Name;
                }

                // When "current" is absent, currentValue is default(T), so an enum entry equal to
                // 0, false or null is treated as current.
                PropertyValue propertyValue = createEnumPropertyValue(driver, name, enumeratedValue, enumeratedValue.Equals(currentValue), idx, enumeratedValueLocalizationKey);
                enumeratedProperty.AddPropertyValue(propertyValue);
            }
            // включаем поведение выбора текущего значения как дефолтного.
            enumeratedProperty.Commite();
            return enumeratedProperty;
        }

        /// <summary>
        /// Dispatches on the resolved property name. "codec" and "videoCodec" become video codec
        /// unit types, "audioCodec" becomes audio codec unit types, and "resolution" becomes a
        /// ResolutionPropertyValue. Anything else becomes a plain PropertyValue whose localization
        /// key falls back to the value's text.
        /// </summary>
        private static PropertyValue createEnumPropertyValue<T>(Driver driver, string propertyName, T value, bool currentValue, int index, string localizationKey = null)
        {
            switch (propertyName)
            {
                case PROPERTY_NAME_CODEC:
                case PROPERTY_NAME_VCODEC:
                    return createVideoCodecPropertyValue(driver, value, index, currentValue, localizationKey);
                case PROPERTY_NAME_ACODEC:
                    return createAudioCodecPropertyValue(driver, value, index, currentValue, localizationKey);
                case PROPERTY_NAME_RESOLUTION:
                    return createResolutionPropertyValue(driver, value, currentValue, localizationKey);
            }
            return new PropertyValue(value, null, currentValue, localizationKey ?? value.ToString(), driver);
        }

        /// <summary>
        /// Each codec choice is its own UnitType named by the value's text, and the PropertyValue
        /// id is that unit type's Id.
        /// </summary>
        private static PropertyValue createVideoCodecPropertyValue(Driver driver, object value, int index, bool currentValue, string localizationKey = null)
        {
            var unitType = new UnitType(driver, PROPERTY_NAME_VCODEC, value.ToString(), string.Empty, index);
            return new PropertyValue(unitType.Id, unitType, currentValue, localizationKey ?? unitType.Id, driver);
        }

        /// <summary>
        /// Same construction as the video codec builder, with the audioCodec unit type id.
        /// </summary>
        private static PropertyValue createAudioCodecPropertyValue(Driver driver, object value, int index, bool currentValue, string localizationKey = null)
        {
            var unitType = new UnitType(driver, PROPERTY_NAME_ACODEC, value.ToString(), string.Empty, index);
            return new PropertyValue(unitType.Id, unitType, currentValue, localizationKey ?? unitType.Id, driver);
        }

        /// <summary>
        /// Only string values are parsed: any other T, or an empty string, returns null, and that
        /// null is what AddPropertyValue then receives.
        /// </summary>
        private static PropertyValue createResolutionPropertyValue(Driver driver, object value, bool currentValue, string localizationKey = null)
        {
            var resolution = value as string;
            if (string.IsNullOrEmpty(resolution))
                return null;

            var size = parseResolution(resolution);
            return new ResolutionPropertyValue(resolution, size, null, currentValue, localizationKey ?? resolution, driver);
        }

        /// <summary>
        /// "1920x1080" upper-cases to "1920X1080" and splits into "1920" and "1080", giving
        /// Size(1920, 1080). "1920X" leaves one part after empty entries are removed, and "auto"
        /// has no X, so both give Size.Empty.
        /// </summary>
        private static Size parseResolution(string resolution)
        {
            var separator = new[] { RESOLUTION_DELIMETR };
            var splittedValue = resolution.ToUpper().Split(separator, StringSplitOptions.RemoveEmptyEntries);
            int width;
            int height;
            return splittedValue.Length == 2 && int.TryParse(splittedValue[0], out width) && int.TryParse(splittedValue[1], out height) ? new Size(width, height) : Size.Empty;
        }

        /// <summary>
        /// "codec" and "videoCodec" share the videoCodec id, so either spelling yields the same
        /// property. Those three special names ignore the JSON id, while other names keep the id
        /// and pass the resolved name.
        /// </summary>
        private static EnumeratedUnitProperty createSpecifiedEnumProperty(string id, Type type, string name = null)
        {
            switch (name)
            {
                case PROPERTY_NAME_CODEC:
                case PROPERTY_NAME_VCODEC:
                    return new EnumeratedUnitProperty(PROPERTY_NAME_VCODEC, type);
                case PROPERTY_NAME_ACODEC:
                    return new EnumeratedUnitProperty(PROPERTY_NAME_ACODEC, type);
                case PROPERTY_NAME_RESOLUTION:
                    return new EnumeratedUnitProperty(PROPERTY_NAME_RESOLUTION, type);
                default:
                    return new EnumeratedUnitProperty(id, type, name);
            }
        }
        #endregion

        /// <summary>
        /// Each top-level property of the component object is offered to
        /// getComponentCapabilityPropertyValue. Those that convert to int become ancillary int
        /// properties named after their key; the rest are only logged at debug level. A null token
        /// is ignored silently, but a token that is not a JObject is logged as an error and adds
        /// nothing.
        /// </summary>
        private static void tryParseConstProperties(UnitType unitType, JToken componentToken)
        {
            if (componentToken == null) return;
            JObject jObject = componentToken as JObject;
            if (jObject == null)
            {
                Log.Error("Can't parse device component: token is not JObject");
                return;
            }

            foreach (var childProperty in jObject.Properties())
            {
                object propValue;
                if (getComponentCapabilityPropertyValue(childProperty, out propValue)) //assume that all constant properties are int
                {
                    var property = new UnitProperty(childProperty.Name, typeof(int), childProperty.Name, propValue);
                    property.IsAncillary = true;
                    unitType.AddProperty(property);
                }
                else
                {
                    Log.Debug("Can't get int value capabilities property <{0}>", childProperty.Name);
                }
            }
        }

        /// <summary>
        /// Converts with TryConvertTo&lt;int&gt;; on failure value stays null and false is
        /// returned, so the caller never sees a partial result.
        /// </summary>
        private static bool getComponentCapabilityPropertyValue(JToken token, out object value)
        {
            value = null;
            int intValue;
            if (token.TryConvertTo<int>(out intValue))
            {
                value = intValue;
                return true;
            }
            return false;
        }

        /// <summary>
        /// With "items", each element becomes "&lt;unitTypeId&gt;_&lt;idx&gt;", runs the optional
        /// customParser first and then adds its settings properties. Without "items", "count" bare
        /// unit types are created, none when count is missing or not positive. A null collection
        /// object adds nothing.
        /// </summary>
        private static void parseGenericElement(JObject genericElement, string unitTypeId, DeviceType deviceType, Action<JToken, UnitType> customParser = null)
        {
            if (genericElement == null) return;
            var items = genericElement[JSON_ITEMS];
            if (items != null)
            {
                var jsonArray = items as JArray;
                for (int idx = 0; idx < jsonArray.Count; idx++)
                {
                    var unitType = new UnitType(deviceType.Driver, unitTypeId, generateTypeId(unitTypeId, idx), string.Empty, idx);
                    if (customParser != null)
                    {
                        customParser(jsonArray[idx], unitType);
                    }
                    var properties = parseCommonProperties(deviceType.Driver, jsonArray[idx].SelectToken(PROPERTY_COMMON_SETTINGS));
                    foreach (var property in properties)
                    {
                        unitType.AddProperty(property);
                    }
                    deviceType.AddUnitType(unitType);
                }
            }
            else
            {
                var count = genericElement.GetIntValue(JSON_COUNT);
                for (int idx = 0; idx < count; idx++)
                {
                    var unitType = new UnitType(deviceType.Driver, unitTypeId, generateTypeId(unitTypeId, idx), string.Empty, idx);
                    deviceType.AddUnitType(unitType);
                }
            }
        }

        #region Utils

        /// <summary>
        /// Catches any exception from the parser, including malformed or null text, logs it with
        /// the input, and returns null. The public entry points treat that null as "nothing to
        /// build".
        /// </summary>
        private static T parseJSON<T>(Func<string, T> parseAction, string jsonConfig) where T : class
        {
            T jsonRoot = null;
            try
            {
                jsonRoot = parseAction(jsonConfig);
            }
            catch (Exception ex)
            {
                Log.Error(ex, "Can't parse json: {0}", jsonConfig);
            }
            return jsonRoot;
        }

        private static int GetIntValue(this JToken token, string key)
        {
            return token.GetValue<int>(key);
        }

        private static string GetStringValue(this JToken token, string key)
        {
            return token.GetValue<string>(key);
        }

        /// <summary>
        /// A missing key returns default(T): 0 for numbers, false for bool, null for reference
        /// types.
        /// </summary>
        private static T GetValue<T>(this JToken token, string key)
        {
            T result;
            TryGetValue(token, key, out result);
            return result;
        }

        /// <summary>
        /// The key is a JSONPath for SelectToken, so plain names read direct children. Conversion
        /// errors from Value&lt;T&gt; propagate instead of returning false; only absence returns
        /// false.
        /// </summary>
        private static bool TryGetValue<T>(this JToken token, string key, out T result)
        {

            result = default(T);
            var jToken = token.SelectToken(key);
            if (jToken != null)
            {
                result = jToken.Value<T>();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Any conversion exception is swallowed and reported as false with result left at
        /// default(T).
        /// </summary>
        private static bool TryConvertTo<T>(this JToken token, out T result)
        {
            result = default(T);
            try
            {
                result = token.ToObject<T>();
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// ("telemetry", 2) gives "telemetry_2". Every unit type id in this class is built this way
        /// from its category and zero-based index.
        /// </summary>
        private static string generateTypeId(string name, int id)
        {
            return string.Format("{0}_{1}", name, id);
        }

        #endregion

        #endregion
    }
}
