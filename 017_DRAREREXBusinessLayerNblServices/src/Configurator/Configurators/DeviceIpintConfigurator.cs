/*
 * Maps device-related configuration units to property-grid descriptors and creation factories.
 * Match picks out unit types that belong to IP devices. For other types, it parses the unit id to
 * see whether its object is an IP device. Transform takes a descriptor from the private transform
 * dispatcher, then adds dynamic-property and additional-data builders for most types.
 * AcceptFactory and TransformFactory cover which unit types this configurator creates and the
 * factory that builds each one. The root container given at construction is kept only to feed
 * those builders.
 */
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.BusinessLayer.NblServices.Configurator.Configurators;
using DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using System;
using Norvivio.Bl.Config;
namespace DRAREREX.BusinessLayer.NblServices.Configurator.Configurators
{
    /// <summary>
    /// Class manages transforming of specific unit configuration
    /// </summary>
    public class DeviceIpintConfigurator : BaseConfigurator
    {
        private readonly IRootContainer _root;

        public DeviceIpintConfigurator(IRootContainer root)
        {
            _root = root;
        }

        public override bool Accept(IConfigUnit configUnit)
        {
            return MatchByUnitId(configUnit);
        }

        /// <summary>
        /// The checks run in order. Device, tracker and privacy-mask types match outright. Detector
        /// and visual-element types are rejected before the id is examined, so their ids are never
        /// parsed.
        /// </summary>
        protected override bool Match(string unitId, UnitType unitType)
        {
            if(unitType == Contracts.Configurator.UnitType.DeviceIpint ||
               unitType == Contracts.Configurator.UnitType.Tracker) return true;

            if(unitType == Contracts.Configurator.UnitType.PrivacyMask) return true;

            if (unitType == Contracts.Configurator.UnitType.Detector ||
               unitType == Contracts.Configurator.UnitType.VisualElement) return false;

            // Every other type is decided by the id. A Microphone unit whose id parses to object
            // type DeviceIpint matches. If ParseUid returns null, the lifted comparison is false
            // and the unit is not matched.
            return (Contracts.Configurator.UnitType?)ParseUid(unitId)?.ObjectType == Contracts.Configurator.UnitType.DeviceIpint;
        }

        public override IUnitTypeDescriptor Transform(IConfigUnit configUnit, string domain, EUnitDisplayMode displayMode, IUnitTypeDescriptor parent)
        {
            var desc = transform(configUnit, domain, displayMode, parent);

            // Tracker, visual-element and privacy-mask descriptors keep only what transform gave
            // them. Every other type, including the plain fallback descriptor, also gets dynamic
            // properties and device additional data from the root container.
            if (!desc.Type.In(UnitType.Tracker, UnitType.VisualElement, UnitType.PrivacyMask))
                desc.Extend(new DynamicPropertiesBuilder(_root),
                        new DeviceAdditionalDataBuilder(_root));

            return desc;
        }

        /// <summary>
        /// Picks a descriptor by the unit's type, and the first matching check wins. Microphone,
        /// Ray and Relay share the generic device-component descriptor.
        /// </summary>
        private UnitTypeDescriptor transform(IConfigUnit configUnit, string domain, EUnitDisplayMode displayMode, IUnitTypeDescriptor parent)
        {
            if ((UnitType)configUnit.Type == UnitType.DeviceIpint)
                return new IpDeviceUnitTypeDescriptor(configUnit, domain, displayMode, parent);

            if ((UnitType)configUnit.Type == UnitType.IoDevice)
                return new IoDeviceUnitTypeDescriptor(configUnit, domain, displayMode, parent);

            if ((UnitType)configUnit.Type == UnitType.Microphone ||
                (UnitType)configUnit.Type == UnitType.Ray ||
                (UnitType)configUnit.Type == UnitType.Relay)
                return new DeviceComponentUnitTypeDescriptor(configUnit, domain, displayMode, parent);

            if((UnitType)configUnit.Type == UnitType.Telemetry)
                return new TelemetryUnitTypeDescriptor(configUnit, domain, displayMode, parent);

            if((UnitType)configUnit.Type == UnitType.Tracker)
                return new TrackerUnitTypeDescriptor(configUnit, domain, displayMode, parent);

            if ((UnitType)configUnit.Type == UnitType.EmbeddedStorage)
                return new EmbeddedStorageUnitTypeDescriptor(configUnit, domain, displayMode, parent);

            if ((UnitType)configUnit.Type == UnitType.TextEventSource)
            {
                var desc = new TextEventSourceUnitTypeDescriptor(configUnit, domain, displayMode, parent);
                // The extender needs the finished descriptor in its constructor, so it is built
                // afterwards and then attached back to that same descriptor.
                var extender = new TextEventSourceUnitExtender(desc);
                desc.Extend(extender);

                return desc;
            }

            if ((UnitType)configUnit.Type == UnitType.FormatLink)
                return new CameraToTextSourceLinkUnitTypeDescriptor(configUnit, domain, displayMode, parent);

            if ((UnitType)configUnit.Type == UnitType.Speaker)
            {
                // Speaker reuses the device-component descriptor, plus an audio-filtered file list
                // bound to the AudioFiles property.
                var desc = new DeviceComponentUnitTypeDescriptor(configUnit, domain, displayMode, parent);
                desc.Extend(new FileListExtender(desc, PropertyName.AudioFiles, Contracts.FileBrowserFilterType.Audio));
                return desc;
            }

            if ((UnitType)configUnit.Type == UnitType.VideoChannel)
                return new VideoSourceUnitTypeDescriptor(configUnit, domain, displayMode, parent);

            if ((UnitType)configUnit.Type == UnitType.VideoStreaming)
                return new VideoStreamingUnitTypeDescriptor(configUnit, domain, displayMode, parent);

            if ((UnitType)configUnit.Type == UnitType.PrivacyMask)
                return new PrivacyMaskUnitTypeDescriptor(configUnit, domain, displayMode, parent);

            // Types with no case above, such as Detector, fall back to the base descriptor.
            return new UnitTypeDescriptor(configUnit, domain, displayMode, parent);
        }

        public override bool AcceptFactory(UnitType factoryType)
        {
            // Tracker is accepted here but has no case in TransformFactory, so its factory comes
            // from the base implementation.
            return factoryType.In(UnitType.VideoStreaming, UnitType.DeviceIpint, UnitType.FormatLink, UnitType.Tracker);
        }

        protected override IUnitFactory TransformFactory(IConfigUnit configUnit, IUnitTypeDescriptor parent)
        {
            // A null unit yields no factory rather than reaching the type checks.
            if (configUnit == null)
                return null;

            if ((UnitType)configUnit.Type == UnitType.VideoStreaming)
                return new VideoStreamingUnitFactory(configUnit);

            if ((UnitType)configUnit.Type == UnitType.FormatLink)
                return new FormatLinkUnitFactory(configUnit);

            if ((UnitType)configUnit.Type == UnitType.DeviceIpint)
                return new DiscoveredDeviceUnitFactory(configUnit);

            // Tracker and any other type not handled above are passed to the base implementation
            // unchanged.
            return base.TransformFactory(configUnit, parent);
        }
    }
}
