/*
 * Turns a device's reported configuration into a DeviceType description and decides whether the
 * driver repository's existing description can be used instead. CreateDeviceType first calls
 * presentsInRepo, which compares the unit groups one after another and returns at the first
 * difference it finds. If every group agrees, the repository type is returned as it is. Otherwise
 * a new DeviceType is built group by group: each config entry is paired with a repository unit,
 * takes that unit's localization key, and gets its properties merged by parseParams. The returned
 * status says whether the configuration or the repository holds more objects.
 */
namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Drawing;
    using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo;
    using Drarerex.Ngp.BusinessLayer.Configuration.Parser;
    using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.DeviceConfiguration;
    using Drarerex.Ngp.BusinessLayer.Configuration.NGPConfiguration;
    using garvito.ngp.Common.Logging;
    using garvito.ngp.Common.Config;

    /// <summary>
    /// Stateless helper: every method works only on its arguments and the objects it builds, so
    /// calls share no state.
    /// </summary>
    internal static class DeviceConfigurationParser
    {

        /// <summary>
        /// Returns the repository type when it matches the configuration, and otherwise a freshly
        /// built type paired with the mismatch status from presentsInRepo.
        /// </summary>
        public static DeviceConfigurationParsingResult CreateDeviceType(
            BoostDeviceConfigLatest deviceConfig, DeviceType repoDeviceType)
        {
            // Without a repository type nothing is compared or built, and the result carries a
            // null device type.
            if (repoDeviceType == null)
                return new DeviceConfigurationParsingResult(repoDeviceType, EDeviceConfigurationStatus.NewObjectsInConfiguration);

            // presentsInRepo returns MatchesRepository only when all seven groups pass; any other
            // value is used below as the final status.
            var match = presentsInRepo(deviceConfig, repoDeviceType);
            if (match == EDeviceConfigurationStatus.MatchesRepository)
                return new DeviceConfigurationParsingResult(repoDeviceType, EDeviceConfigurationStatus.MatchesRepository);

            // The driver name and version come from the configuration, but the host-only flag is
            // taken from the repository driver, so repoDeviceType.Driver must not be null here.
            var driver = new Parser.DeviceInfo.Driver(deviceConfig.DriverName, deviceConfig.Version, repoDeviceType.Driver.WorksOnDeviceHostOnly);
            var resDeviceType = new DeviceType(driver);
            // The new type carries exactly one model, built from the configuration's vendor, model
            // and firmware.
            var newModel = new Model(deviceConfig.Vendor, deviceConfig.Model, deviceConfig.Firmware, false);
            resDeviceType.Models.Add(newModel);

            #region parse

            // Each parse step appends its units to resDeviceType and looks up matching repository
            // units in repoDeviceType; the steps touch separate groups.
            parseVideoSources(deviceConfig, repoDeviceType, resDeviceType);
            parseAudioSources(deviceConfig, repoDeviceType, resDeviceType);
            parseAudioDestinations(deviceConfig, repoDeviceType, resDeviceType);
            parseTelemetries(deviceConfig, repoDeviceType, resDeviceType);

            parseIoDevices(deviceConfig, repoDeviceType, resDeviceType);

            parseTextEventSources(deviceConfig, repoDeviceType, resDeviceType);
            parseEmbeddedStorages(deviceConfig, repoDeviceType, resDeviceType);

            #endregion

            // match is NewObjectsInConfiguration or NewObjectsInRepository here, because
            // MatchesRepository returned earlier.
            return new DeviceConfigurationParsingResult(resDeviceType, match); 
        }

        /// <summary>
        /// Chooses a mismatch direction from the two counts alone, treating a null vector or null
        /// group as zero.
        /// </summary>
        private static EDeviceConfigurationStatus getStatusByCount<T>(BoostVector<T> configVector, List<UnitType> repoUnits)
        {
            int configCount = configVector != null ? configVector.Data.Count() : 0;
            int repoCount = repoUnits != null ? repoUnits.Count : 0;
            // Only a strictly larger config count counts as new in the configuration; equal counts
            // fall through to NewObjectsInRepository. Example: 3 config channels against a null
            // repo group gives 3 > 0, so NewObjectsInConfiguration, while a null vector against a
            // null group gives 0 vs 0, so NewObjectsInRepository.
            if (configCount > repoCount)
                return EDeviceConfigurationStatus.NewObjectsInConfiguration;
            return EDeviceConfigurationStatus.NewObjectsInRepository;
        }

        #region presents in repo

        /// <summary>
        /// Checks the groups in a fixed order (video, audio source, audio destination, telemetry,
        /// IO, text event, embedded storage) and returns at the first difference, so later groups
        /// are not checked once one differs.
        /// </summary>
        private static EDeviceConfigurationStatus presentsInRepo(BoostDeviceConfigLatest deviceConfig, DeviceType repoDeviceType)
        {
            // A missing group on either side counts as a difference, even when the other side is
            // empty.
            List<UnitType> videoSourcesGroup = repoDeviceType.GetGroup("videoSource");
            if (videoSourcesGroup == null || deviceConfig.videoChannels == null ||
                deviceConfig.videoChannels.Data.Count() != videoSourcesGroup.Count)
            {
                Log.Warn("Video channel count in driver repository differs from configuration.");
                return getStatusByCount(deviceConfig.videoChannels, videoSourcesGroup);
            }

            if (deviceConfig.videoChannels != null)
            {
                int number = 0;
                foreach (var videoSource in deviceConfig.videoChannels.Data)
                {
                    // Channels are paired with repository units by their position in the list, and
                    // the earlier count check keeps the index in range.
                    var repoVideoSourceType = (videoSourcesGroup[number++]) as VideoSourceType;
                    
                    var repoDetectors = repoVideoSourceType != null ? repoVideoSourceType.Detectors : null;
                    // Only detectors reported by the configuration are checked; repository
                    // detectors the configuration lacks do not change the result.
                    if (videoSource.detectors.Data != null && videoSource.detectors.Data.Any())
                    {
                        if (repoDetectors == null && videoSource.detectors.Data.Any())
                        {
                            Log.Warn("Repository doesn't contatin any detectors");
                            return EDeviceConfigurationStatus.NewObjectsInConfiguration;
                        }

                        foreach (var detector in videoSource.detectors.Data)
                        {
                            // A detector is known when some repository detector value, read as a
                            // string, equals its name exactly.
                            if (repoDetectors.Values.FirstOrDefault(d => (d.Value as string) == detector.Name) == null)
                            {
                                Log.Warn("Detector {0} isn't present in driver repository.", detector.Name);
                                return EDeviceConfigurationStatus.NewObjectsInConfiguration;
                            }
                        }
                    }
                }
            }

            // Audio sources, audio destinations and telemetries are compared by count only; their
            // parameters are not inspected.
            List<UnitType> audioSourcesGroup = repoDeviceType.GetGroup("audioSource");
            if (audioSourcesGroup == null 
                || deviceConfig.microphones == null || deviceConfig.microphones.Data.Count() != audioSourcesGroup.Count)
            {
                Log.Warn("Microphones count in driver repository differs from configuration.");
                return getStatusByCount(deviceConfig.microphones, audioSourcesGroup);
            }

            List<UnitType> audioDestinationsGroup = repoDeviceType.GetGroup("audioDestination");
            if (audioDestinationsGroup == null
                || deviceConfig.speakers == null || deviceConfig.speakers.Data.Count() != audioDestinationsGroup.Count)
            {
                Log.Warn("Speakers count in driver repository differs from configuration.");
                return getStatusByCount(deviceConfig.speakers, audioDestinationsGroup);
            }

            List<UnitType> telemetriesGroup = repoDeviceType.GetGroup("telemetry");
            if (telemetriesGroup == null
                || deviceConfig.telemetries == null || deviceConfig.telemetries.Data.Count() != telemetriesGroup.Count)
            {
                Log.Warn("Telemetries count in driver repository differs from configuration.");
                return getStatusByCount(deviceConfig.telemetries, telemetriesGroup);
            }

            List<UnitType> ioDevicesGroup = repoDeviceType.GetGroup("ioDevice");
            if (ioDevicesGroup == null
                || deviceConfig.ioDevices == null
                || deviceConfig.ioDevices.Data.Count() != ioDevicesGroup.Count)
            {
                Log.Warn("IO devices count in driver repository differs from configuration.");
                return getStatusByCount(deviceConfig.ioDevices, ioDevicesGroup);
            }

            // Unlike the video check, IO devices are paired by id: each repository unit's Index
            // must equal the id of some config device.
            foreach (var repoUnitType in ioDevicesGroup)
            {
                IoDeviceConfig configDevice = deviceConfig.ioDevices.Data.FirstOrDefault(io => io.id == repoUnitType.Index);
                if (configDevice == null)
                {
                    Log.Warn(string.Format("IO device with ID {0} is not presented in config", repoUnitType.Index));
                    // A repository IO unit with no config counterpart means the repository
                    // describes more than the device reports.
                    return EDeviceConfigurationStatus.NewObjectsInRepository;
                }

                var prop = repoUnitType.FindProperty("rayCount");
                // The repository count is the property's default value parsed as an integer, or 0
                // when the property is absent; a default that is not an integer string makes
                // Int32.Parse throw.
                int repoRayCount = prop != null ? Int32.Parse(prop.DefaultValue.ToString()) : 0;
                if (configDevice.rays.count != repoRayCount)
                {
                    Log.Warn(string.Format("Rays count in driver repository differs from configuration. See {0}",
                        prop != null ? prop.Name : "rayCount"));
                    // The direction follows the larger side: for example, a repo rayCount of 4
                    // against 6 config rays gives NewObjectsInConfiguration, and 4 against 2 gives
                    // NewObjectsInRepository.
                    return configDevice.rays.count > repoRayCount ? EDeviceConfigurationStatus.NewObjectsInConfiguration : EDeviceConfigurationStatus.NewObjectsInRepository;
                }

                prop = repoUnitType.FindProperty("relayCount");
                int repoRelayCount = prop != null ? Int32.Parse(prop.DefaultValue.ToString()) : 0;
                if (configDevice.relays.count != repoRelayCount)
                {
                    Log.Warn(string.Format("Relays count in driver repository differs from configuration. See {0}", prop != null ? prop.Name : "relayCount"));
                    return configDevice.relays.count > repoRelayCount ? EDeviceConfigurationStatus.NewObjectsInConfiguration : EDeviceConfigurationStatus.NewObjectsInRepository;
                }
            }
            
            List<UnitType> textEventSourcesGroup = repoDeviceType.GetGroup("textEventSource");
            if (textEventSourcesGroup == null 
                || deviceConfig.textEventSources == null 
                || deviceConfig.textEventSources.Data.Count() != textEventSourcesGroup.Count)
            {
                Log.Warn("Text event sources count in driver repository differs from configuration.");
                return getStatusByCount(deviceConfig.textEventSources, textEventSourcesGroup);
            }

            List<UnitType> embeddedStoragesGroup = repoDeviceType.GetGroup("embeddedStorage");
            if (embeddedStoragesGroup == null 
                || deviceConfig.embeddedStorages == null 
                || deviceConfig.embeddedStorages.Data.Count() != embeddedStoragesGroup.Count)
            {
                Log.Warn("Embedded storages count in driver repository differs from configuration.");
                return getStatusByCount(deviceConfig.embeddedStorages, embeddedStoragesGroup);
            }

            // Reached only when every group has equal counts and the detector and IO checks have
            // all passed.
            return EDeviceConfigurationStatus.MatchesRepository;
        }

        /// <summary>
        /// Reports whether any config parameter has the given name, compared with
        /// UnitProperty.IsEqualsName; a null vector never matches.
        /// </summary>
        private static bool presentsInVector(BoostVector<DetectorParams> configParams, string name)
        {
            if (configParams == null)
                return false;

            foreach (var param in configParams.Data)
            {
                if (UnitProperty.IsEqualsName(param.Name, name))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Maps the configuration's type text to a CLR type; any text other than the four known
        /// ones gives null, and parseParams then skips that parameter.
        /// </summary>
        private static Type parseType(string type)
        {
            switch (type)
            {
                case "bool":
                    return typeof(bool);
                case "int":
                    return typeof(int);
                case "double":
                    return typeof(double);
                case "string":
                    return typeof(string);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Merges properties into resultUnitType in two passes: first the chosen repository
        /// properties, then config parameters the repository does not know. With a null repoType
        /// only the second pass runs; with null configParams only the first.
        /// </summary>
        private static void parseParams(BoostVector<DetectorParams> configParams, UnitType repoType, string prefix, UnitType resultUnitType)
        {
            if (repoType != null)
            {
                foreach (var property in repoType.Properties)
                {
                    // A repository property is kept when it is ancillary or an event, whatever the
                    // configuration says; any other property is kept only if the configuration
                    // reports a parameter of the same name.
                    if (property.Value.IsAncillary || property.Value.IsEvent || presentsInVector(configParams, property.Value.Name))
                        resultUnitType.AddProperty(property.Value);
                }
            }

            if (configParams == null)
                return;

            foreach (var param in configParams.Data)
            {
                // Parameters the repository already defines are not added again here; they were
                // handled by the first pass.
                if (repoType == null || repoType.FindProperty(param.Name) == null)
                {
                    var type = parseType(param._type);
                    if (type == null)
                        continue;
                    else
                    {
                        // New properties are named prefix/name and are read-only; for example, an
                        // "int" parameter "gain" under prefix "audioSource_0" becomes the property
                        // "audioSource_0/gain" of type int.
                        UnitProperty property = new UnitProperty(String.Format("{0}/{1}", prefix, param.Name), type) { IsReadOnly = true };
                        resultUnitType.AddProperty(property);
                    }
                }
            }
        }

        /// <summary>
        /// Builds unit ids as name_number, for example ("telemetry", 2) gives "telemetry_2".
        /// </summary>
        private static string generateTypeId(string name, int id)
        {
            return String.Format("{0}_{1}", name, id);
        }

        /// <summary>
        /// Builds one VideoSourceType for each configured channel, with parameters, streams and
        /// detectors drawn from the matching repository channel when there is one.
        /// </summary>
        private static void parseVideoSources(BoostDeviceConfigLatest deviceConfig, DeviceType repoDeviceType, DeviceType deviceType)
        {
            var repoСhannels = repoDeviceType != null ? repoDeviceType.GetGroup("videoSource") : null;

            var number = 0;
            foreach (VideoChannelConfig videoSource in deviceConfig.videoChannels.Data)
            {
                // Here the channel's own Id, not its position, selects the repository unit and
                // forms the type id, unlike the positional pairing in presentsInRepo.
                number = videoSource.Id;
                // An Id beyond the repository list, or a unit that is not a VideoSourceType,
                // leaves no repository counterpart, so the localization key becomes empty.
                var repoVideoSourceType = repoСhannels != null && number < repoСhannels.Count ? (repoСhannels[number]) as VideoSourceType : null;
                var id = generateTypeId("videoSource", number);
                var videoSourceType = new VideoSourceType(
                    deviceType.Driver,
                    "videoSource",
                    id,
                    repoVideoSourceType != null ? repoVideoSourceType.LocalizationKey : String.Empty,
                    (IEnumerable<UnitProperty>)null,
                    number);

                parseParams(videoSource.publicParams, repoVideoSourceType, id, videoSourceType);

                // The streaming and detector properties are attached only when they have at least
                // one value.
                EnumeratedUnitProperty streamings = parseStreamings(videoSource.streamings, deviceType, repoVideoSourceType);
                if (streamings != null && streamings.Values.Any())
                    videoSourceType.AddProperty(streamings);

                EnumeratedUnitProperty detectors = parseDetectors(videoSource.detectors, deviceType, repoVideoSourceType);
                if (detectors != null && detectors.Values.Any())
                    videoSourceType.AddProperty(detectors);

                deviceType.AddUnitType(videoSourceType);
            }
        }

        /// <summary>
        /// Builds the videoStreaming choice list from the repository channel's streams, filling
        /// each stream's parameters from the config stream with the same index; without repository
        /// streams it falls back to createFakeStream.
        /// </summary>
        private static EnumeratedUnitProperty parseStreamings(
            BoostVector<VideoStreamingConfig> configStreamings, 
            DeviceType deviceType, 
            VideoSourceType repoVideoSourceType)
        {
            if (repoVideoSourceType == null || repoVideoSourceType.VideoStreams == null)
                return createFakeStream(deviceType);

            var streams = repoVideoSourceType.VideoStreams;
            var property = new EnumeratedUnitProperty("videoStreaming", typeof(string));
            int index = 0;
            // Streams are numbered by their position in the repository list, and that number both
            // forms the format id and selects the config stream by Id.
            foreach (PropertyValue videoStreaming in streams.Values)
            {
                var formatId = generateTypeId("videoStreaming", index);
                var format = new UnitType(deviceType.Driver, "videoStreaming", formatId, String.Empty, index);

                var configStream = configStreamings.Data.FirstOrDefault(stream => stream.Id == index);
                parseParams((configStream != null ? configStream.publicParams : null), videoStreaming.DependentUnitType, formatId, format);

                // When neither parameter pass supplied an fps property, fps is copied from the
                // repository stream's unit type so every format keeps a frame rate when the
                // repository has one.
                if (format.FindProperty("fps") == null)
                {
                    if (videoStreaming.DependentUnitType != null)
                    {
                        // SingleOrDefault throws if more than one property is named fps; when none
                        // is, it returns the default pair, which the next line detects.
                        var fpsProp = videoStreaming.DependentUnitType.Properties.SingleOrDefault(prop => prop.Value.Name == "fps");
                        if (!fpsProp.Equals(default(KeyValuePair<string, UnitProperty>)))
                            format.AddProperty(fpsProp.Value);
                        else
                        {
                            garvito.ngp.Common.Logging.Log.Warn("can't find fps prop for: driver name: {0}, driver version: {1}, display name: {2}", 
                                videoStreaming.Driver.Name, 
                                videoStreaming.Driver.Version.ToString(), 
                                videoStreaming.DisplayValue);
                        }
                    }
                }

                // The third argument is true only for index 0, so it marks the first repository
                // stream and no other.
                property.AddPropertyValue(
                    new PropertyValue(
                        format.Id, 
                        format, 
                        index == 0, 
                        videoStreaming.LocalizationKey,
                        deviceType.Driver
                        ));
                ++index;
            }
            
            property.Commite();
            return property;
        }

        /// <summary>
        /// Builds a single "auto" stream: codec "auto", a read-only fps fixed at 30, and resolution
        /// "auto". It is used when the repository offers no stream list for the channel.
        /// </summary>
        private static EnumeratedUnitProperty createFakeStream(DeviceType deviceType)
        {
            var result = new EnumeratedUnitProperty("videoStreaming", typeof(string));
            var codec = new UnitType(deviceType.Driver, "videoCodec", "auto", String.Empty, 0);
            var codecPv = new PropertyValue(codec.Id, codec, true, String.Empty, deviceType.Driver);
            var codecProp = new EnumeratedUnitProperty("videoCodec", typeof(string));
            codecProp.AddPropertyValue(codecPv);
            codecProp.Commite();

            // The range 30..30 pins the frame rate to this one value.
            var fpsProp = new UnitProperty("fps", typeof(int), "fps", 30, isReadOnly: true);
            fpsProp.SetRange(new Range(30, 30));

            var resolutionProp = new EnumeratedUnitProperty("resolution", typeof(string));
            resolutionProp.AddPropertyValue(new ResolutionPropertyValue("auto", new Size(100, 100), null, true, String.Empty, deviceType.Driver));
            resolutionProp.Commite();

            var streaming = new UnitType(deviceType.Driver, "videoStreaming", "auto", String.Empty, 0);
            streaming.AddProperty(codecProp);
            streaming.AddProperty(fpsProp);
            streaming.AddProperty(resolutionProp);
            result.AddPropertyValue(new PropertyValue(streaming.Id, streaming, true, String.Empty, deviceType.Driver));
            return result;
        }

        /// <summary>
        /// Rebuilds the repository channel's detectors as the detector choice list; returns null
        /// when there is no repository channel or it has no detectors. Detectors known only to the
        /// configuration are not added here.
        /// </summary>
        private static EnumeratedUnitProperty parseDetectors(
            BoostVector<EmbeddedDetectorConfig> configDetectors, 
            DeviceType deviceType, 
            VideoSourceType repoVideoSourceType)
        {
            if (repoVideoSourceType == null)
                return null;

            var detectors = repoVideoSourceType.Detectors;
            if (detectors == null)
                return null;

            var detectorProp = new EnumeratedUnitProperty("detector", typeof(string));

            foreach (PropertyValue videoStreaming in detectors.Values)
            {
                // Repository values whose dependent unit is not a DetectorType are skipped.
                var repoDetectorType = videoStreaming.DependentUnitType as DetectorType;
                if (repoDetectorType != null)
                {
                    // Each copy keeps the repository detector's Id and localization key and is
                    // built with false, 0 and UInt32.MaxValue, whatever values the repository
                    // detector has.
                    var detectorType = new DetectorType(
                        deviceType.Driver,
                        repoDetectorType.Id,
                        repoDetectorType.LocalizationKey,
                        false,
                        0,
                        UInt32.MaxValue);

                    // Events and visual elements are copied from the repository as they are,
                    // before the parameters are merged.
                    foreach(var repoProp in repoDetectorType.Events)
                    {
                        detectorType.AddProperty(repoProp);
                    }

                    foreach (var repoProp in repoDetectorType.VisualElements)
                    {
                        detectorType.AddProperty(repoProp);
                    }

                    // A config detector is matched by its name equal to the repository detector's
                    // Id, and that Id is also used as the prefix for new parameter names.
                    var configDetector = configDetectors.Data.FirstOrDefault(d => d.Name == repoDetectorType.Id);

                    parseParams((configDetector != null ? configDetector.public_params : null), repoDetectorType, repoDetectorType.Id, detectorType);
                    
                    detectorProp.AddPropertyValue(
                        new PropertyValue(detectorType.Id, detectorType, true, String.Empty, deviceType.Driver));
                }
            }
            
            detectorProp.Commite();
            return detectorProp;
        }

        /// <summary>
        /// Builds one audioSource unit for each microphone, pairing by position with the repository
        /// group; the same pattern is used for speakers, telemetries, text event sources and
        /// embedded storages.
        /// </summary>
        private static void parseAudioSources(BoostDeviceConfigLatest deviceConfig, DeviceType repoDeviceType, DeviceType deviceType)
        {
            var repoMicrophones = repoDeviceType != null ? repoDeviceType.GetGroup("audioSource") : null;

            var number = 0;
            foreach (MicrophoneConfig audioSource in deviceConfig.microphones.Data)
            {
                // Positions past the end of the repository group get no counterpart, so the unit
                // gets an empty localization key and only config-defined parameters.
                var repoMicrophoneType = repoMicrophones != null && number < repoMicrophones.Count ? repoMicrophones[number] : null;
                var id = generateTypeId("audioSource", number);
                UnitType audioSourceType = new UnitType(
                    deviceType.Driver,
                    "audioSource",
                    id,
                    repoMicrophoneType != null ? repoMicrophoneType.LocalizationKey : String.Empty, 
                    number);

                parseParams(audioSource.publicParams, repoMicrophoneType, id, audioSourceType);

                deviceType.AddUnitType(audioSourceType);
                number++;
            }
        }

        /// <summary>
        /// Same positional pairing as for audio sources, applied to speakers and the
        /// audioDestination group.
        /// </summary>
        private static void parseAudioDestinations(BoostDeviceConfigLatest deviceConfig, DeviceType repoDeviceType, DeviceType deviceType)
        {
            var repoSpeakers = repoDeviceType != null ? repoDeviceType.GetGroup("audioDestination") : null;

            var number = 0;
            foreach (SpeakerConfig audioSource in deviceConfig.speakers.Data)
            {
                var repoSpeakerType = repoSpeakers != null && number < repoSpeakers.Count ? repoSpeakers[number] : null;
                var id = generateTypeId("audioDestination", number);
                UnitType audioDestinationType = new UnitType(
                    deviceType.Driver,
                    "audioDestination",
                    id,
                    repoSpeakerType != null ? repoSpeakerType.LocalizationKey : String.Empty, 
                    number);

                parseParams(audioSource.publicParams, repoSpeakerType, id, audioDestinationType);

                deviceType.AddUnitType(audioDestinationType);
                number++;
            }
        }

        /// <summary>
        /// Same positional pairing, applied to the telemetry group.
        /// </summary>
        private static void parseTelemetries(BoostDeviceConfigLatest deviceConfig, DeviceType repoDeviceType, DeviceType deviceType)
        {
            var repoTelemetries = repoDeviceType != null ? repoDeviceType.GetGroup("telemetry") : null;

            var number = 0;
            foreach (TelemetryConfig telemetryConfig in deviceConfig.telemetries.Data)
            {
                var repoTelemetryType = repoTelemetries != null && number < repoTelemetries.Count ? repoTelemetries[number] : null;
                var id = generateTypeId("telemetry", number);
                UnitType telemetryType = new UnitType(
                    deviceType.Driver,
                    "telemetry",
                    id,
                    repoTelemetryType != null ? repoTelemetryType.LocalizationKey : String.Empty, 
                    number);

                parseParams(telemetryConfig.publicParams, repoTelemetryType, id, telemetryType);

                deviceType.AddUnitType(telemetryType);
                number++;
            }
        }

        /// <summary>
        /// Builds IO units whose ray and relay counts come from the configuration and whose other
        /// properties are the repository's ancillary and event properties.
        /// </summary>
        private static void parseIoDevices(BoostDeviceConfigLatest deviceConfig, DeviceType repoDeviceType, DeviceType deviceType)
        {
            var repoIoDevices = repoDeviceType != null ? repoDeviceType.GetGroup("ioDevice") : null;

            var number = 0;
            foreach (IoDeviceConfig ioDevice in deviceConfig.ioDevices.Data)
            {
                var repoIoDeviceType = repoIoDevices != null && number < repoIoDevices.Count ? repoIoDevices[number] : null;
                var id = generateTypeId("ioDevice", number);
                UnitType ioDeviceType = new UnitType(
                    deviceType.Driver,
                    "ioDevice",
                    id,
                    repoIoDeviceType != null ? repoIoDeviceType.LocalizationKey : String.Empty, 
                    number);

                // The counts become the default values of properties named rayCount and
                // relayCount, the same names and field that presentsInRepo reads when comparing IO
                // devices.
                var rayCount = new UnitProperty("rayCount", typeof(int), "", ioDevice.rays.count, true);
                var relayCount = new UnitProperty("relayCount", typeof(int), "", ioDevice.relays.count, true);
                ioDeviceType.AddProperty(rayCount);
                ioDeviceType.AddProperty(relayCount);

                // A null parameter vector limits parseParams to copying the repository unit's
                // ancillary and event properties.
                parseParams(null, repoIoDeviceType, id, ioDeviceType);

                deviceType.AddUnitType(ioDeviceType);
                number++;
            }
        }

        /// <summary>
        /// Same positional pairing; public and then private parameters are merged into the same
        /// unit under the same id prefix.
        /// </summary>
        private static void parseTextEventSources(BoostDeviceConfigLatest deviceConfig, DeviceType repoDeviceType, DeviceType deviceType)
        {
            var repoTextEventSources = repoDeviceType != null ? repoDeviceType.GetGroup("textEventSource") : null;

            var number = 0;
            foreach (TextEventSourceConfigLatest textEventSource in deviceConfig.textEventSources.Data)
            {
                var repoTextEventSourceType = repoTextEventSources != null && number < repoTextEventSources.Count ? repoTextEventSources[number] : null;
                var id = generateTypeId("textEventSource", number);
                UnitType textEventSourceType = new UnitType(
                    deviceType.Driver,
                    "textEventSource",
                    id,
                    repoTextEventSourceType != null ? repoTextEventSourceType.LocalizationKey : String.Empty, 
                    number);

                // Both passes use the same repository unit, so its ancillary and event properties
                // are considered in each pass.
                parseParams(textEventSource.publicParams, repoTextEventSourceType, id, textEventSourceType);
                parseParams(textEventSource.privateParams, repoTextEventSourceType, id, textEventSourceType);

                deviceType.AddUnitType(textEventSourceType);
                number++;
            }
        }

        /// <summary>
        /// Same as text event sources: positional pairing, with public and private parameters
        /// merged into one unit.
        /// </summary>
        private static void parseEmbeddedStorages(BoostDeviceConfigLatest deviceConfig, DeviceType repoDeviceType, DeviceType deviceType)
        {
            var repoEmbeddedStorages = repoDeviceType != null ? repoDeviceType.GetGroup("embeddedStorage") : null;

            var number = 0;
            foreach (EmbeddedStorageConfig embeddedStorage in deviceConfig.embeddedStorages.Data)
            {
                var repoEmbeddedStorageType = repoEmbeddedStorages != null && number < repoEmbeddedStorages.Count ? repoEmbeddedStorages[number] : null;
                var id = generateTypeId("embeddedStorage", number);
                UnitType embeddedStorageType = new UnitType(
                    deviceType.Driver,
                    "embeddedStorage",
                    id,
                    repoEmbeddedStorageType != null ? repoEmbeddedStorageType.LocalizationKey : String.Empty, 
                    number);

                parseParams(embeddedStorage.publicParams, repoEmbeddedStorageType, id, embeddedStorageType);
                parseParams(embeddedStorage.privateParams, repoEmbeddedStorageType, id, embeddedStorageType);

                deviceType.AddUnitType(embeddedStorageType);
                number++;
            }
        }

        #endregion
    }
}
