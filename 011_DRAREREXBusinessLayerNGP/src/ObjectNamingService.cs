/*
 * Turns configured components and unit or component types into display text. Each component kind
 * goes through a typed overload or the switch in GetDisplayName(INamedComponent), which picks
 * between the component's own name, a "displayId.name" form and a localized default. There are
 * three default tables: one keyed by interface type and matched against the runtime type, one
 * keyed by UnitType and one keyed by ComponentType. The private getDisplayName(string, string) and
 * getDisplayIdWithName helpers make the final choice, so most public methods only gather an id, a
 * name and a default and pass them on. Two static helpers build archive names, and the tables are
 * only read after construction.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.Contracts.Domain;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.Domain.Component;
using DRAREREX.BusinessLayer.Contracts.LogicalObjects;
using DRAREREX.BusinessLayer.Contracts.MediaSource;
using DRAREREX.BusinessLayer.Contracts.Security;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.BaseUtils.Logging;
using DRAREREX.Framework.UI.LocalizableResources;
using garvito.ngp.BusinessLayer;
using ComponentType = DRAREREX.BusinessLayer.Contracts.Domain.Component.ComponentType;

namespace DRAREREX.BusinessLayer.NGP
{
    public partial class ObjectNamingService : IObjectNamingService
    {
        /// <summary>
        /// Defaults keyed by interface, read by getDefaultName. A component implementing several of
        /// these interfaces gets the name of the first matching key in the dictionary's enumeration
        /// order.
        /// </summary>
        private readonly Dictionary<Type, string> _defaultNamesMap = new Dictionary<Type, string>
            {
                { typeof(ICamera), StringResources.NGPObject_Camera_DefaultDisplayName },
                { typeof(IMicrophone), StringResources.NGPObject_Microphone_DefaultDisplayName },
                { typeof(ITextSource), StringResources.NGPObject_TextEventSource_DefaultDisplayName },
                { typeof(IEmbeddedStorage), StringResources.NGPObject_EmbeddedStorage_DefaultDisplayName },
                { typeof(IRay), StringResources.NGPObject_Sensor_DefaultDisplayName},
                { typeof(IRelay), StringResources.NGPObject_Relay_DefaultDisplayName},
                { typeof(ISpeaker), StringResources.NGPObject_Speaker_DefaultDisplayName},
                { typeof(ITelemetry), StringResources.NGPObject_Telemetry_DefaultDisplayName}
            };

        private static readonly ILogger Log = Framework.BaseUtils.Logging.Log.WithContext<ObjectNamingService>();

        /// <summary>
        /// Defaults per unit type, used by GetDisplayNameOrDefault(UnitType, string). VideoChannel
        /// and DeviceIpint deliberately share the camera default.
        /// </summary>
        private static readonly ReadOnlyDictionary<UnitType, string> _defaultUnitDisplayNames = new ReadOnlyDictionary<UnitType, string>(
             new Dictionary<UnitType, string>
             {
                 { UnitType.Domain, StringResources.NGPObject_Domain_DefaultDisplayName },
                 { UnitType.VideoChannel, StringResources.NGPObject_Camera_DefaultDisplayName },
                 { UnitType.DeviceIpint, StringResources.NGPObject_Camera_DefaultDisplayName },
                 { UnitType.IpServer, StringResources.NGPObject_IpServer_DefaultDisplayName },
                 { UnitType.Microphone, StringResources.NGPObject_Microphone_DefaultDisplayName },
                 { UnitType.TextEventSource, StringResources.NGPObject_TextEventSource_DefaultDisplayName },
                 { UnitType.EmbeddedStorage, StringResources.NGPObject_EmbeddedStorage_DefaultDisplayName },
                 { UnitType.Ray, StringResources.NGPObject_Sensor_DefaultDisplayName},
                 { UnitType.Relay, StringResources.NGPObject_Relay_DefaultDisplayName},
                 { UnitType.IoDevice, StringResources.NGPObject_IoDeviceChannel_DefaultDisplayName },
                 { UnitType.Speaker, StringResources.NGPObject_Speaker_DefaultDisplayName},
                 { UnitType.Telemetry, StringResources.NGPObject_Telemetry_DefaultDisplayName},
                 { UnitType.Acfa, StringResources.NGPObject_ACFA_DefaultDisplayName},
                 { UnitType.Plugin, StringResources.NGPObject_Plugin_DefaultDisplayName },
                 { UnitType.RealtimeRecognizerExternal, StringResources.DeviceConfiguration_RealtimeRecognizerExternal_Name},
                 { UnitType.GlobalTracker, StringResources.DetectorConfiguration_GlobalTracker_Name}
             }
         );

        /// <summary>
        /// Defaults per component type, used by GetDefaultName, which throws for any of the
        /// ComponentType values not listed here.
        /// </summary>
        private static readonly ReadOnlyDictionary<ComponentType, string> _defaultComponentDisplayNames = new ReadOnlyDictionary<ComponentType, string>(
            new Dictionary<ComponentType, string>
            {
                { ComponentType.Speaker, StringResources.NGPObject_Speaker_DefaultDisplayName},
                { ComponentType.SpeakerVoice, StringResources.NGPObject_Speaker_DefaultDisplayName},
                { ComponentType.Telemetry, StringResources.NGPObject_Telemetry_DefaultDisplayName},
                { ComponentType.Microphone, StringResources.NGPObject_Microphone_DefaultDisplayName },
                { ComponentType.Sensor, StringResources.NGPObject_Sensor_DefaultDisplayName },
                { ComponentType.Relay, StringResources.NGPObject_Relay_DefaultDisplayName },
                { ComponentType.AgentExport, StringResources.DeviceConfiguration_ExportAgentTemplate_Name },
                { ComponentType.EmailNotifier, StringResources.NGPObject_EmailNotifier_DefaultDisplayName },
                { ComponentType.TextEventSource, StringResources.NGPObject_TextEventSource_DefaultDisplayName },
                { ComponentType.IpCamera, StringResources.NGPObject_Camera_DefaultDisplayName },
                { ComponentType.Detector, StringResources.NGPObject_Detector_DefaultDisplayName }
            });

        /// <summary>
        /// Exposed read-only, so callers can look defaults up but cannot add or replace entries.
        /// </summary>
        public ReadOnlyDictionary<UnitType, string> DefaultUnitDisplayNames 
        { get { return _defaultUnitDisplayNames; } }

        public string GetDisplayName(IMicrophone mic)
        {
            Guard.ArgumentNotNull(mic, "mic");
            // Yields "displayId.name", the bare name when there is no id, or the microphone
            // default when both are empty.
            return getDisplayIdWithName(mic, getDefaultName(mic));
        }

        public string GetDisplayName(IRay sensor)
        {
            Guard.ArgumentNotNull(sensor, "sensor");
            return getDisplayIdWithName(sensor, getDefaultName(sensor));
        }

        public string GetDisplayName(IRelay relay)
        {
            Guard.ArgumentNotNull(relay, "relay");
            return getDisplayIdWithName(relay, getDefaultName(relay));
        }

        public string GetDisplayName(IDetector detector)
        {
            Guard.ArgumentNotNull(detector, "detector");
            // A detector gets no id prefix: its own name unless null or whitespace, otherwise its
            // type's display name.
            return getDisplayName(detector.DisplayName, detector.GetTypeDisplayName());
        }

        public string GetDisplayName(IArchive archive)
        {
            Guard.ArgumentNotNull(archive, "archive");
            // The archive's own display name wins; otherwise the archive caption is followed by
            // the archive name.
            return GetNewArchiveDisplayName(archive.DisplayName, archive.ArchiveName);
        }

        [NeedManualAdjustment("get rid of this.getDefaultName() for all concrete component types")]
        public string GetDisplayName(INamedComponent namedComponent)
        {
            // Cases are tried top to bottom and the first matching interface wins. An object
            // implementing, say, both ICamera and IDetector therefore takes the camera branch, so
            // reordering cases changes names.
            switch (namedComponent)
            {
                case ILayout layout: return layout.DisplayName;
                case IRole role:
                    {
                        return role.Name;
                    }
                case ICamera camera: return getShortDisplayName(camera);
                case IMicrophone microphone: return GetDisplayName(microphone);
                case ITextSource textEventSource: return getDisplayName(textEventSource);
                case IEmbeddedStorage embeddedStorage: return getDisplayName(embeddedStorage);
                // Storyboard storages are named like archives (display name, else caption plus
                // archive name) instead of getting an id prefix.
                case IStoryBoardStorage storyBoardStorage: return GetNewArchiveDisplayName(storyBoardStorage.DisplayName, storyBoardStorage.ArchiveName);
                case IRay sensor: return GetDisplayName(sensor);
                case IRelay relay: return GetDisplayName(relay);
                case ISpeaker speaker: return getDisplayName(speaker);
                case ITelemetry telemetry: return getDisplayName(telemetry);
                case IDetector detector: return GetDisplayName(detector);
                case IArchive archive: return GetDisplayName(archive);
                case IDetectorEvent detectorEvent: return getDisplayName(detectorEvent);
                case IHost host: return getDisplayName(host);
                default:
                    // Unknown component types are logged and get an empty string rather than an
                    // exception, so callers must cope with "".
                    Log.Error(string.Format("An overridden method for getting display name is not defined for the component type {0}", namedComponent.GetType()));
                    return string.Empty;
            }
        }

        /// <summary>
        /// The device template's name with the address its create parameters give (LANAddress), or 0.0.0.0 when
        /// they give none.
        /// </summary>
        public string GetDisplayName(IConfigurableFactoryMethod factoryMethod)
        {
            Guard.ArgumentNotNull(factoryMethod, "factoryMethod");
            var parameters = factoryMethod.GetSafelyCreateParameters();
            string address = parameters != null ? parameters.GetPropertyValue<string>("LANAddress") : null;
            return StringResources.DeviceConfiguration_IpDeviceTemplate_NameFormat(address ?? "0.0.0.0");
        }

        public static string GetNewArchiveDisplayName(string displayName, string archiveName)
        {
            // For example, ("Store 1", "x") gives "Store 1", while ("", "Main") gives the caption,
            // a space, then "Main". A null archiveName leaves only the caption and the trailing
            // space.
            if (!displayName.IsNullOrEmpty())
                return displayName;
            return StringResources.SystemToolbar_Archive_Caption + " " + archiveName;
        }

        /// <summary>
        /// The display name of an archive made from a template: the archive's name is its colour's name.
        /// </summary>
        public static string GetArchiveDisplayNameForTemplate(string displayName, global::System.Drawing.Color color)
        {
            // Color.Name is the colour's known name (such as "Red") for named colours and a
            // hexadecimal ARGB string otherwise.
            return GetNewArchiveDisplayName(displayName, color.Name);
        }

        public string GetDisplayNameWithoutId(INamedComponent component)
        {
            // Components that are not IFriendlyNamedComponent pass a null name, so they fall
            // through to the type default.
            return GetDisplayNameWithoutId(component, (component as IFriendlyNamedComponent)?.DisplayName);
        }

        public string GetDisplayNameWithoutId(INamedComponent component, string displayName)
        {
            Guard.ArgumentNotNull(component, "component");
            // No id is used here. A null or whitespace name gives the interface-type default,
            // which is null when no interface in _defaultNamesMap matches.
            return getDisplayName(displayName, getDefaultName(component));
        }

        public string GetShortDisplayName(INamedComponent component)
        {
            var friendlyNamed = component as IFriendlyNamedComponent;
            // A component without a friendly name passes a null id and name, so the result is just
            // the type default.
            return GetShortDisplayName(component, friendlyNamed?.DisplayId, friendlyNamed?.DisplayName);
        }

        public string GetShortDisplayName(INamedComponent component, DRAREREX.Framework.Utility.DisplayId displayId, string displayName)
        {
            Guard.ArgumentNotNull(component, "component");
            return getDisplayIdWithName(displayId, displayName, getDefaultName(component));
        }

        public string GetDisplayNameOrDefault(UnitType type, string displayName)
        {
            // Empty names and these two placeholder values (the first compared case-insensitively)
            // count as unset and are replaced by the unit default.
            if (string.IsNullOrEmpty(displayName)
                || displayName.Equals("%r [%i]", StringComparison.OrdinalIgnoreCase)
                || displayName == "$access_point")
            {
                // A failed TryGetValue sets displayName to null, so it is reset to "" to keep the
                // result non-null for unknown unit types.
                if (!DefaultUnitDisplayNames.TryGetValue(type, out displayName))
                {
                    displayName = "";
                }
            }

            return displayName;
        }

        public string GetDisplayNameOrDefault(ComponentType type, string displayName)
        {
            // A non-empty name is returned even for a type missing from the table; only an empty
            // name reaches GetDefaultName and can throw.
            if (displayName.IsNullOrEmpty())
                return GetDefaultName(type);
            return displayName;
        }

        public string GetDefaultName(ComponentType type)
        {
            if (_defaultComponentDisplayNames.TryGetValue(type, out var result))
                return result;
            throw new NotSupportedException(string.Format("The specified type of is not supported: {0}", type));
        }

        private static string getDisplayName(string displayName, string defaultComponentName)
        {
            // A whitespace-only name such as "  " falls back to the default. " Cam " is returned
            // untrimmed, because trimming is only used for the test.
            return displayName != null && !string.IsNullOrEmpty(displayName.Trim()) ? displayName : defaultComponentName;
        }

        /// <summary>
        /// Traces with default "Camera": ("3", "Door") gives "3.Door"; ("3", "") gives "3.Camera";
        /// ("", "Door") gives "Door"; ("", null) gives "Camera". With an id but an empty name and
        /// an empty default, the result is "3.".
        /// </summary>
        private static string getDisplayIdWithName(string displayId, string displayName, string defaultComponentName = "")
        {
            string result = string.Empty;
            if (!string.IsNullOrEmpty(displayId))
                result = string.Format("{0}.{1}", displayId, getDisplayName(displayName, defaultComponentName));
            else if (!string.IsNullOrEmpty(displayName))
                result = displayName;
            // Empty only when both id and name are empty; the default itself may also be empty or
            // null.
            if (string.IsNullOrEmpty(result))
                result = defaultComponentName;
            return result;
        }

        private string getDefaultName(object namedComponent)
        {
            var componentType = namedComponent.GetType();
            // When no key matches, FirstOrDefault yields a default pair whose Value is null, so
            // callers may receive a null default name.
            return _defaultNamesMap.FirstOrDefault((Func<KeyValuePair<Type, string>, bool>)(pair => pair.Key.IsAssignableFrom(componentType))).Value;
        }

        private string getDisplayName(IDetectorEvent detectorEvent)
        {
            Guard.ArgumentNotNull(detectorEvent, "detectorEvent");
            // Returned as given, with no fallback to a default.
            return detectorEvent.LocalizedName;
        }

        private string getDisplayName(ISpeaker speaker)
        {
            Guard.ArgumentNotNull(speaker, "speaker");
            return getDisplayIdWithName(speaker, getDefaultName(speaker));
        }

        private static string getDisplayIdWithName(IFriendlyNamedComponent namedComponent, string defaultComponentName)
        {
            // A null component, or a NullReferenceException from reading its DisplayId or
            // DisplayName, yields the default name instead of propagating.
            try
            {
                return getDisplayIdWithName(namedComponent.DisplayId, namedComponent.DisplayName, defaultComponentName);
            }
            catch (NullReferenceException)
            {
            }

            return defaultComponentName;
        }

        /// <summary>
        /// Equipment components carry their display id and name in their identity.
        /// </summary>
        private static string getDisplayIdWithName(IEquipmentComponent component, string defaultComponentName)
        {
            // A missing Identity makes both id and name null, which yields the default name.
            return getDisplayIdWithName(component.Identity?.DisplayId, component.Identity?.DisplayName, defaultComponentName);
        }

        private string getDisplayName(ITelemetry telemetry)
        {
            Guard.ArgumentNotNull(telemetry, "telemetry");
            return getDisplayIdWithName(telemetry, getDefaultName(telemetry));
        }

        private string getShortDisplayName(ICamera camera)
        {
            // A null camera gets the "no camera" text instead of a default device name.
            return camera != null ? getDisplayIdWithName(camera, getDefaultName(camera)) : StringResources.CameraAdapter_NoCameraText;
        }

        private string getDisplayName(ITextSource textEventSource)
        {
            Guard.ArgumentNotNull(textEventSource, "textEventSource");
            return getDisplayIdWithName(textEventSource, getDefaultName(textEventSource));
        }

        private string getDisplayName(IEmbeddedStorage embeddedStorage)
        {
            Guard.ArgumentNotNull(embeddedStorage, "embeddedStorage");
            return getDisplayIdWithName(embeddedStorage, getDefaultName(embeddedStorage));
        }

        private string getDisplayName(IStoryBoardStorage storyBoardStorage)
        {
            Guard.ArgumentNotNull(storyBoardStorage, "storyBoardStorage");
            return getDisplayIdWithName(storyBoardStorage, getDefaultName(storyBoardStorage));
        }

        private string getDisplayName(IHost host)
        {
            Guard.ArgumentNotNull(host, "host");
            var friendlyNamed = host as IFriendlyNamedComponent;
            // Hosts without a friendly name display as an empty string.
            if (friendlyNamed == null)
                return string.Empty;
            // A null, empty or whitespace DisplayName falls back to host.Name; whitespace is
            // caught by the trim test in getDisplayName. For example, DisplayName "  " with Name
            // "srv1" gives "srv1".
            return getDisplayName(string.IsNullOrEmpty(friendlyNamed.DisplayName) ? host.Name : friendlyNamed.DisplayName, host.Name);
        }
    }
}
