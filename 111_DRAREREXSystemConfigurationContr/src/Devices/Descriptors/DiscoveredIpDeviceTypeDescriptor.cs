/*
 * Shows a discovered IP device's settings in a property grid, sorted by the given orderer, with an
 * extra property for choosing the host. Host is read from that property's selected host. It is
 * written by passing the host's name through the grid descriptor that is looked up by the
 * property's name, so the change follows the same path as an edit made in the grid. Identity
 * properties such as vendor, model, driver and firmware get a manual-adjustment marker when the
 * user can still change them. Create must be used, since the constructor builds no descriptors.
 */
using DRAREREX.System.Configuration.Controllers.Archives.Descriptors;

namespace DRAREREX.System.Configuration.Controllers.Devices.Descriptors
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.ComponentModel;

    using DRAREREX.Framework.BaseUtils;
    using DynamicData.Kernel;
    using DRAREREX.Framework.UI.Utility;
    using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
    using DRAREREX.Framework.UI.LocalizableResources;
    using DRAREREX.BusinessLayer.NGP;

    using Drarerex.Ngp.BusinessLayer.Configuration;

    using garvito.ngp.BusinessLayer;

    public class DiscoveredIpDeviceTypeDescriptor : SortedSettingsTypeDescriptor, IHostableTypeDescriptor
    {
        /// <summary>
        /// Besides being added to IgnoredPropertyNames, this name is still one of the identity
        /// properties that can receive the manual-adjustment marker.
        /// </summary>
        private const string DRIVER_VERSION = "DriverVersion";
        /// <summary>
        /// Created once per instance and appended again on every rebuild of the property
        /// collection.
        /// </summary>
        private readonly DiscoveredIpDeviceHostPropertyDescriptor _hostPropertyDescriptor;

        private DiscoveredIpDeviceTypeDescriptor(
            ISettings settings,
            IList<IHost> availableHostCollection,
            bool canBeCreated,
            IStringOrderer orderer)
            : base(settings, orderer)
        {
            // Fails early on a null host list, before the host descriptor is built from it.
            Guard.ArgumentNotNull(availableHostCollection, "availableHostCollection");
            _hostPropertyDescriptor = new DiscoveredIpDeviceHostPropertyDescriptor(availableHostCollection, canBeCreated);

            IgnoredPropertyNames.Add(DRIVER_VERSION);
        }

        public static DiscoveredIpDeviceTypeDescriptor Create(ISettings settings, IList<IHost> availableHostCollection, bool canBeCreated, IStringOrderer orderer)
        {
            var instance = new DiscoveredIpDeviceTypeDescriptor(settings, availableHostCollection, canBeCreated, orderer);
            instance.InitializePropertyDescriptors();
            return instance;
        }

        protected override void InitializePropertyDescriptors()
        {
            // The host descriptor's value is reset first, so the base rebuild starts from it.
            _hostPropertyDescriptor.ResetValue(null);
            base.InitializePropertyDescriptors();
        }

        protected override IList<PropertyDescriptor> GetObjectPropertiesCollection()
        {
            var propertyCollection = base.GetObjectPropertiesCollection();
            propertyCollection.Add(_hostPropertyDescriptor);
            return propertyCollection;
        }

        protected override IList<Attribute> AddAdditionalAttributesTo(ISettingsProperty property)
        {
            // The base attributes are kept, and the marker is only added on top of them.
            var attributeCollection = base.AddAdditionalAttributesTo(property);

            if (propertyNeedsManualAdjustment(property))
            {
                attributeCollection.Add(new NeedManualAdjustmentAttribute(StringResources.DiscoveredIpDeviceTypeDescriptor_PropertyNeedManualAdjustmentReason));
            }

            return attributeCollection;
        }

        #region IHostableTypeDescriptor

        public IHost Host
        {
            get
            {
                return _hostPropertyDescriptor.SelectedHost;
            }

            set
            {
                // The base indexer returns an optional value; ValueOrDefault turns a missing
                // descriptor into null, which is logged and then ignored.
                var hostPropertyDescriptor = base[_hostPropertyDescriptor.Name].ValueOrDefault();
                if (hostPropertyDescriptor == null)
                {
                    Guard.LogAndFail("[DiscoveredIpDeviceTypeDescriptor]: The property with name {0} is not found.", _hostPropertyDescriptor.Name);
                    return;
                }

                // A null host is written as an empty string, not as null.
                hostPropertyDescriptor.SetValue(null, value == null ? string.Empty : value.Name);
            }
        }

        public ICollection<string> HostNameCollection
        {
            get
            {
                return _hostPropertyDescriptor.HostNameCollection;
            }
        }

        /// <summary>
        /// Example: with host "A" selected and a new list holding only "B", "A" is no longer among
        /// the names, so Host is set to null and an empty name is written.
        /// </summary>
        public void UpdateHostNameCollection(IList<IHost> hostCollection)
        {
            Guard.ArgumentNotNull(hostCollection, "hostCollection");

            _hostPropertyDescriptor.UpdateHostNameCollection(hostCollection);
            if (_hostPropertyDescriptor.SelectedHost != null &&
                !_hostPropertyDescriptor.HostNameCollection.Contains(_hostPropertyDescriptor.SelectedHost.Name))
            {
                Host = null;
            }
        }

        #endregion

        /// <summary>
        /// Swaps the settings object the descriptor works on.
        /// </summary>
        public void UpdateSetting(ISettings settings)
        {
            SettingsObject = settings;
        }

        private bool propertyNeedsManualAdjustment(ISettingsProperty property)
        {
            // Only these five properties can get the marker. If one of them has a
            // VariableReadOnlyAttribute, the property that attribute names decides the result;
            // without the attribute, the property's own IsReadOnly decides it.
            if (property.Name == "Vendor" ||
                property.Name == "Model" ||
                property.Name == "DriverName" ||
                property.Name == DRIVER_VERSION ||
                property.Name == "Firmware")
            {
                VariableReadOnlyAttribute variableReadOnlyAttribute;
                if (tryGetVariableReadOnlyAttribute(property, out variableReadOnlyAttribute))
                {
                    return variableReadOnlyPropertyCanBeModified(property.SettingsDescriptor.Properties, variableReadOnlyAttribute.PropertyName);
                }

                return !property.IsReadOnly;
            }

            return false;
        }

        /// <summary>
        /// All three steps must succeed: the named property exists, it has a value, and that value
        /// is false. For example, a stored value of true means no marker. The value is cast to
        /// bool, so it must hold a bool.
        /// </summary>
        private bool variableReadOnlyPropertyCanBeModified(ISettingsPropertyCollection properties, string variableReadOnlyPropertyName)
        {
            ISettingsProperty variableReadOnlyProperty;
            ISettingsPropertyValue variableReadOnlyPropertyValue;
            return properties.TryGetValue(variableReadOnlyPropertyName, out variableReadOnlyProperty) &&
                   SettingsObject.PropertiesValue.TryGetValue(variableReadOnlyProperty, out variableReadOnlyPropertyValue) &&
                   !(bool)variableReadOnlyPropertyValue.Value;
        }

        /// <summary>
        /// The "as" cast yields null when the attribute is absent, and the method returns false in
        /// that case.
        /// </summary>
        private static bool tryGetVariableReadOnlyAttribute(ISettingsProperty property, out VariableReadOnlyAttribute variableReadOnlyAttribute)
        {
            variableReadOnlyAttribute = property.Attributes.GetCustomAttribute(typeof(VariableReadOnlyAttribute)) as VariableReadOnlyAttribute;
            return variableReadOnlyAttribute != null;
        }
    }
}
