/*
 * Wraps a configuration unit that sits under an IP device. The constructor stores the nearest
 * ancestor of the IP-device type, and a display-name override picks a name once and caches it. The
 * IDynamicProperties members are explicit interface implementations that forward to the base
 * class's members of the same name.
 */
using Norvivio.Bl.Config;
using DRAREREX.BusinessLayer.Contracts.Configuration;
using DRAREREX.BusinessLayer.Contracts.Configurator;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.NblServices.Configurator.Descriptors
{
    /// <summary>
    /// IP device component type descriptor.
    /// </summary>
    public class DeviceComponentUnitTypeDescriptor : UnitTypeDescriptor, IIpDeviceComponentUnitTypeDescriptor
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceComponentUnitTypeDescriptor"/> class.
        /// </summary>
        /// <param name="configUnit">The configuration unit.</param>
        /// <param name="domain">The domain.</param>
        /// <param name="displayMode">Unit display mode.</param>
        /// <param name="parent">The parent descriptor.</param>
        public DeviceComponentUnitTypeDescriptor(IConfigUnit configUnit, string domain, EUnitDisplayMode displayMode, IUnitTypeDescriptor parent)
            : base(configUnit, domain, displayMode, parent)
        {
            // The result is null when no ancestor of that type exists or when the one found does
            // not implement IIpDeviceUnitTypeDescriptor.
            IpDevice = GetParentOfType(UnitType.DeviceIpint) as IIpDeviceUnitTypeDescriptor;
        }

        /// <summary>
        /// Gets or sets the parent IP device.
        /// </summary>
        /// <value>
        /// The IP device.
        /// </value>
        public IIpDeviceUnitTypeDescriptor IpDevice { get; set; }

        /// <summary>
        /// Once DefaultDisplayName has been set, later calls return it without reading the property
        /// again. Name sources, in order: the property text, then ConfigDisplayName, then the
        /// per-type table, then ConfigDisplayName again.
        /// </summary>
        protected override string GetDisplayNameOrDefault(Norvivio.Bl.Config.PropertyDescriptor property)
        {
            if (DefaultDisplayName != null)
            {
                return DefaultDisplayName;
            }

            // A null property and an empty value are treated the same way: both fall back to the
            // name stored in the configuration.
            var name = property == null || property.ValueString.IsNullOrEmpty() ? ConfigDisplayName : property.ValueString;
            // The literal "$access_point" stands in for no real name. For example, a property
            // holding it causes a lookup of a default name by unit Type.
            if (string.IsNullOrEmpty(name) || name == "$access_point")
            {
                ObjectNamingService.DefaultUnitDisplayNames.TryGetValue(Type, out name);
            }

            // If the lookup leaves the name empty, ConfigDisplayName is used. If that is also
            // null, nothing is cached and the next call repeats the lookup.
            DefaultDisplayName = name.IsNullOrEmpty() ? ConfigDisplayName : name;
            return DefaultDisplayName;
        }

        #region IDynamicProperties

        bool IDynamicProperties.IsAcquiringDynamicProperties => IsAcquiringDynamicProperties;

        event global::System.EventHandler IDynamicProperties.AcquiringDynamicPropertiesStarted
        {
            add { AcquiringDynamicPropertiesStarted += value; }
            remove { AcquiringDynamicPropertiesStarted -= value; }
        }

        event global::System.EventHandler IDynamicProperties.AcquiringDynamicPropertiesEnded
        {
            add { AcquiringDynamicPropertiesEnded += value; }
            remove { AcquiringDynamicPropertiesEnded -= value; }
        }

        void IDynamicProperties.BeginAcquiringDynamicProperties()
        {
            BeginAcquiringDynamicProperties();
        }

        void IDynamicProperties.EndAcquiringDynamicProperties()
        {
            EndAcquiringDynamicProperties();
        }

        #endregion
    }
}
