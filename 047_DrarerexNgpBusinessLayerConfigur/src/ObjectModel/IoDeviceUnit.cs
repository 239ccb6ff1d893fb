/*
 * Represents an I/O device channel with child ray and relay units and optional joystick inputs,
 * and produces its offers. Ray and relay counts, custom names, the display name and the
 * device-level flag are read from dynamic properties through SafeTypeDescriptor. The constructor
 * creates one child unit per counted ray and relay. Offers list the device's own ioDevice offer
 * first, then every relay's offers, then every ray's offers. Enabled is derived from joystick
 * support and the children's state, and setting it cascades to all children.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using ConfiguratorInterface;
using Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.Localization;
using Drarerex.Ngp.BusinessLayer.Configuration.Parser.DeviceInfo;
using garvito.ngp.Common;
using garvito.ngp.Common.Logging;
using garvito.ngp.Component;

namespace Drarerex.Ngp.BusinessLayer.Configuration.IpintImpl.ObjectModel
{
    public class IoDeviceUnit : RelatedBaseUnit
    {
        #region Private members

        private const string IS_DEVICE_LEVEL_PROP = "deviceLevel";

        /// <summary>
        /// Null until first read. IsDeviceLevel computes it once and caches the result, including
        /// false after a failure.
        /// </summary>
        private bool? _isDeviceLevel;

        /// <summary>
        /// The -1 initializer is always replaced by unitType.Index in the constructor.
        /// </summary>
        private readonly Int32 _id = -1;

        #endregion

        internal IoDeviceUnit(NgpApplicationUnit ngpApplication, UnitType unitType, bool isCreate)
            : base(GuardBl.ArgumentNotNull(ngpApplication, "ngpApplication"), unitType)
        {
            _id = unitType.Index;

            // Rays are created before relays. Both read their counts from dynamic properties,
            // which must already be available on this unit.
            createRays(isCreate);
            createRelays(isCreate);

            // Takes the display name from the channelCustomName property when that property
            // exists.
            var propertyCustomName = SafeTypeDescriptor.Find(this, "channelCustomName");
            if (propertyCustomName != null)
            {
                DisplayName = (string)propertyCustomName.GetValue(this);
            }
        }

        #region RelatedBaseUnit Members

        public override OfferBase[] GetOffers()
        {
            var offers = new List<OfferBase>();

            // The device's own offer comes first, followed by all relay offers and then all ray
            // offers.
            offers.Add(getOffer());

            foreach (var relay in Relays)
            {
                offers.AddRange(relay.GetOffers());
            }

            foreach (var ray in Rays)
            {
                offers.AddRange(ray.GetOffers());
            }
            return offers.ToArray();
        }

        private OfferBase getOffer()
        {
            // Example: Id 2 gives the interface id "ioDevice:2". The offer is flagged for joystick
            // support when any axis or button exists.
            var interfaceId = string.Format("ioDevice:{0}", Id);
            var offer = new Offers.IoDeviceOffer(interfaceId, IsJoystickSupported);
            offer.friendly_name = DisplayName;
            return offer;
        }

        #endregion

        #region private methods

        private void createRays(bool isCreate)
        {
            var rayCustomNames = RayNames;

            for (var i = 0; i < RayCount; i++)
            {
                string displayName = null;

                var deviceUnit = NgpApplication as DeviceUnit;

                // For an existing unit, the name comes from the ray's published RayEventSupplier
                // offer, looked up under "<ServerId>/" and e.g. "EventSupplier.ray2:0" for Id 2,
                // ray 0. A missing offer leaves the name null.
                if (!isCreate && deviceUnit != null)
                {
                    var eventSourceOffer = deviceUnit.TradingHelper.GetOneApplicationOfferByAccessPoint(ThOfferType.Make("RayEventSupplier"), deviceUnit.ServerId + "/", "EventSupplier.ray" + Id.ToString() + ":" + i.ToString());
                    if (eventSourceOffer.HasValue)
                    {
                        displayName = eventSourceOffer.Value.GetFriendlyName();
                    }
                }
                // When creating, the name is the i-th entry of the semicolon-separated custom
                // names. Rays beyond the list keep a null name.
                if (isCreate && rayCustomNames.Count() > i)
                {
                    displayName = rayCustomNames[i];
                }

                var relay = new RayUnit(NgpApplication, this, i, displayName);
                // Children are keyed by their own Id as text.
                Rays.Add(relay.Id.ToString(), relay);
            }
        }

        private void createRelays(bool isCreate)
        {
            var relayCustomNames = RelayNames;

            for (var i = 0; i < RelayCount; i++)
            {
                string displayName = null;

                var deviceUnit = NgpApplication as DeviceUnit;

                if (!isCreate && deviceUnit != null)
                {
                    // Same lookup as for rays, but for RelayStateControl offers at e.g.
                    // "StateControl.relay2:1" for Id 2, relay 1.
                    var eventSourceOffer = deviceUnit.TradingHelper.GetOneApplicationOfferByAccessPoint(ThOfferType.Make("RelayStateControl"), deviceUnit.ServerId + "/", "StateControl.relay" + Id.ToString() + ":" + i.ToString());
                    if (eventSourceOffer.HasValue)
                    {
                        displayName = eventSourceOffer.Value.GetFriendlyName();
                    }
                }
                if (isCreate && relayCustomNames.Count() > i)
                {
                    displayName = relayCustomNames[i];
                }

                var relay = new RelayUnit(NgpApplication, this, i, displayName);
                // Registered in Relays under the relay's Id string, as rays are in Rays.
                Relays.Add(relay.Id.ToString(), relay);
            }
        }

        #endregion

        #region Public properties

        [LocalizedCategory("Category_ObjectSettings")]
        [LocalizedDisplayName("IoDeviceUnit_Id")]
        [LocalizedDescription("IoDeviceUnit_IdDescription")]
        public Int32 Id
        {
            get { return _id; }
        }

        [LocalizedCategory("Category_BasicSettings")]
        [LocalizedDisplayName("IoDeviceUnit_Enabled")]
        [LocalizedDescription("IoDeviceUnit_EnabledDescription")]
        public override bool Enabled
        {
            get
            {
                // The device's own flag counts only when joystick inputs exist. Otherwise Enabled
                // reflects only whether any ray or relay is enabled.
                if (base.Enabled && IsJoystickSupported)
                {
                    return true;
                }

                if (Rays.Any(r => r.Enabled))
                {
                    return true;
                }

                return Relays.Any(r => r.Enabled);
            }
            set
            {
                // The value cascades to every ray and relay. On a device with no children and no
                // joystick, setting true still reads back false.
                base.Enabled = value;

                foreach (var ray in Rays)
                {
                    ray.Enabled = value;
                }
                foreach (var relay in Relays)
                {
                    relay.Enabled = value;
                }
            }
        }

        internal void SetEnabled(bool value)
        {
            // Changes only this unit's own flag and leaves the children as they are.
            base.Enabled = value;
        }

        [Browsable(false)]
        public Int32 RayCount
        {
            get
            {
                // A missing rayCount property means zero rays.
                var property = SafeTypeDescriptor.Find(this, "rayCount");
                if (property == null)
                {
                    return 0;
                }
                // Unboxes as Int32, so the property must hold an Int32 value.
                return (Int32)property.GetValue(this);
            }
        }

        [Browsable(false)]
        public Int32 RelayCount
        {
            get
            {
                var property = SafeTypeDescriptor.Find(this, "relayCount");
                if (property == null)
                {
                    return 0;
                }

                // Same Int32 unboxing rule as RayCount. A missing property yields zero relays.
                return (Int32)property.GetValue(this);
            }
        }

        [Browsable(false)]
        public String[] RayNames
        {
            get
            {
                var property = SafeTypeDescriptor.Find(this, "rayCustomNames");
                if (property == null)
                {
                    return new String[0];
                }

                // Splits the stored text on ';', e.g. "Door;Gate" gives two names. An empty string
                // gives one empty name.
                return ((String)property.GetValue(this)).Split(';');
            }
        }

        [Browsable(false)]
        public String[] RelayNames
        {
            get
            {
                var property = SafeTypeDescriptor.Find(this, "relayCustomNames");

                if (property == null)
                {
                    return new String[0];
                }

                // Split the same way as RayNames. A missing property yields an empty array.
                return ((String)property.GetValue(this)).Split(';');
            }
        }

        [Browsable(false)]
        public bool IsDeviceLevel
        {
            get
            {
                if (!_isDeviceLevel.HasValue)
                {
                    try
                    {
                        var properties = SafeTypeDescriptor.GetProperties(this);
                        var property = SafeTypeDescriptor.Find(properties, IS_DEVICE_LEVEL_PROP);

                        // True only when the deviceLevel property exists and its Int32 value is
                        // nonzero.
                        _isDeviceLevel = property != null && (Int32)property.GetValue(this) != 0;
                    }
                    catch (Exception exception)
                    {
                        // A read or cast failure is logged and cached as false, so it is not
                        // retried.
                        Log.Error(exception, "Can't get value of property {0} using '0' by default", IS_DEVICE_LEVEL_PROP);
                        _isDeviceLevel = false;
                    }
                }

                return _isDeviceLevel.Value;
            }
        }

        #endregion

        #region IHasDisplayName members

        [Browsable(false)]
        public override string DisplayName { get { return base.DisplayName; } set { base.DisplayName = value; } }

        [Browsable(false)]
        public override string DisplayNameShort { get { return base.DisplayNameShort; } set { base.DisplayNameShort = value; } }

        #endregion

        #region специфические свойства

        [Browsable(false)]
        public IUnitCollection<RayUnit> Rays
        {
            // A view of the children filtered to RayUnit, the same collection createRays fills.
            get { return Children.GetUnitCollection<RayUnit>(); }
        }

        [Browsable(false)]
        public IUnitCollection<RelayUnit> Relays
        {
            get { return Children.GetUnitCollection<RelayUnit>(); }
        }

        [Browsable(false)]
        public bool IsJoystickSupported
        {
            // Joystick support means at least one axis or button parameter exists.
            get { return Axes.Any() || Buttons.Any(); }
        }

        [Browsable(false)]
        public IEnumerable<NGPConfiguration.DetectorParams> Buttons
        {
            get
            {
                // Buttons are the non-browsable detector parameters whose names start with
                // "button". The query is rebuilt on every access.
                return DynamicPropertiesSerializeHelper.GetDetectorParams(this, BrowsableAttribute.No).Where(p => p.Name.StartsWith("button"));
            }
        }

        [Browsable(false)]
        public IEnumerable<NGPConfiguration.DetectorParams> Axes
        {
            get
            {
                // Axes are the non-browsable detector parameters whose names start with
                // "supportsContinuous".
                return DynamicPropertiesSerializeHelper.GetDetectorParams(this, BrowsableAttribute.No).Where(p => p.Name.StartsWith("supportsContinuous"));
            }
        }

        #endregion
    }
}
