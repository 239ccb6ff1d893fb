/*
 * Builds the read-only general property-grid page for a host: license, version and contact rows,
 * followed by any web-server properties. GetObjectPropertiesCollection calls the add helpers in a
 * fixed sequence and threads a running order counter through them. Each helper may append
 * ValuePropertyDescriptors carrying display-name, read-only, order and category attributes, then
 * returns the next counter. The license-mode descriptor is kept in a field so that
 * RefreshLicenseModeProperty can rewrite its value from the shared license-status container
 * without rebuilding the list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;

using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Utility;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.LocalizableResources;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.UI.Utility.PropertyGridCustomization;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Attributes;
using DRAREREX.Framework.Utility.Logging;

using JetBrains.Annotations;

using garvito.ngp.BusinessLayer;
using PropertyOrderAttribute = DRAREREX.Framework.UI.Utility.PropertyGridCustomization.PropertyOrderAttribute;

namespace DRAREREX.System.Configuration.Controllers.Devices.Descriptors
{
    [TypeConverter(typeof (DRAREREX.Framework.UI.Utility.PropertyGridOrderAttribute.PropertySorter))]
    public sealed class HostTypeDescriptor : BaseObjectDescriptor
    {
        /// <summary>
        /// Attribute name passed to GetLicenseKeyAttribute to read the license serial number.
        /// </summary>
        private const string PRODUCT_ID_LICENSE_KEY_ATTRIBUTE = "ID";
        /// <summary>
        /// Prefix joined to a platform-info key to form its resource name; for example, key "X"
        /// looks up the resource "PlatformInfoKeys_X".
        /// </summary>
        private const string PLATFORM_INFO_KEYS_PREFIX = "PlatformInfoKeys_";
        private const string DRIVER_PACK_KEY = "NorviVio__IPDriverPack";


        [NotNull]
        private readonly IHost _host;

        [NotNull]
        private readonly IDomain _domain;

        [CanBeNull]
        private PropertyDescriptor _licenseModePropertyDescriptor;

        /// <summary>
        /// The shared container is read when the license-mode row is built and again by
        /// RefreshLicenseModeProperty, so a caller can update its Value and then refresh.
        /// </summary>
        private readonly ValueContainer<HostLicenseStatus> _hostLicenseStatus;

        [CanBeNull]
        private WebServerProperties _webServerProperties;

        public HostTypeDescriptor([NotNull]IDomain domain, [NotNull]IHost host, ValueContainer<HostLicenseStatus> hostLicenseStatus, [CanBeNull]WebServerProperties webServerProperties = null)
            : base(false, host)
        {
            _domain = Guard.ArgumentNotNull(domain, "domain");
            _host = Guard.ArgumentNotNull(host, "host");
            _hostLicenseStatus = hostLicenseStatus;
            SetWebServerProperties(webServerProperties);

            InitializePropertyDescriptors();
        }

        public void SetWebServerProperties([CanBeNull]WebServerProperties webServerProperties)
        {
            _webServerProperties = webServerProperties;
        }

        /// <summary>
        /// Relies on GetObjectPropertiesCollection having run already, because that is where the
        /// license-mode descriptor field is assigned.
        /// </summary>
        public void RefreshLicenseModeProperty()
        {
            _licenseModePropertyDescriptor.SetValue(null, _hostLicenseStatus.Value.Status.ToLocalizedString());
        }

        protected override IList<PropertyDescriptor> GetObjectPropertiesCollection()
        {
            var propertyDescriptors = new List<PropertyDescriptor>();

            // For example, addDomainName receives 0 and returns 1, and addLicenseProductType
            // receives 1 and returns 2. Each later helper continues from the value the previous
            // one returned.
            int order = 0;

            order = addDomainName(propertyDescriptors, order);
            order = addLicenseProductType(propertyDescriptors, order);
            order = addLicenseMode(propertyDescriptors, order);
            order = addLicenseNumber(propertyDescriptors, order);
            order = addClientVersion(propertyDescriptors, order);
            order = addServerAndDriverPackVersionProperty(propertyDescriptors, order);
            order = addCopyright(propertyDescriptors, order);
            order = addSiteLink(propertyDescriptors, order);

            // Web-server descriptors are appended unchanged, without the order counter or the
            // attributes the other rows get.
            tryAddWebServerPropertyes(propertyDescriptors);

            return propertyDescriptors;
        }

        private void tryAddWebServerPropertyes(IList<PropertyDescriptor> propertyDescriptors)
        {
            if (_webServerProperties != null)
                foreach (var webServerDescriptor in _webServerProperties.Properties)
                    propertyDescriptors.Add(webServerDescriptor);
        }

        private int addDomainName(IList<PropertyDescriptor> propertyDescriptors, int order)
        {
            // If reading the domain name throws, the error is logged and the row is still added
            // with an empty value.
            string licenseNumber = string.Empty;

            try
            {
                licenseNumber = _domain.Name;
            }
            catch (Exception exception)
            {
                Log.Error(exception, "[HostTypeDescriptor]: addDomainName - can't get domain friendly name");
            }

            return addProperty(propertyDescriptors, DRAREREX.Framework.UI.LocalizableResources.StringResources.HostTypeDescriptor_DomainPropertyName, licenseNumber, order);
        }

        private int addLicenseProductType(IList<PropertyDescriptor> propertyDescriptors, int order)
        {
            return addProperty(propertyDescriptors, DRAREREX.Framework.UI.LocalizableResources.StringResources.HostTypeDescriptor_LicenseProductType, _host.GetProductType().ToLocalizedString(), order);
        }

        private int addLicenseMode(IList<PropertyDescriptor> propertyDescriptors, int order)
        {
            _licenseModePropertyDescriptor = createPropertyDescriptor(DRAREREX.Framework.UI.LocalizableResources.StringResources.HostTypeDescriptor_LicenceMode, order++, _hostLicenseStatus.Value.Status.ToLocalizedString(), getAttributeListForProperty(StringResources.HostTypeDescriptor_LicenceMode, order));
            propertyDescriptors.Add(_licenseModePropertyDescriptor);

            return order;
        }

        private static int addClientVersion(IList<PropertyDescriptor> propertyDescriptors, int order)
        {
            // When there is no entry assembly, for example in code hosted from unmanaged code, the
            // version row is skipped and the counter is returned unchanged.
            if (Assembly.GetEntryAssembly() != null)
            {
                string versionString = Assembly.GetEntryAssembly().GetName().Version.ToString();
                return addProperty(propertyDescriptors, StringResources.HostTypeDescriptor_ClientVersion, versionString, order);
            }

            return order;
        }

        private static int addCopyright(IList<PropertyDescriptor> propertyDescriptors, int order)
        {
            return addProperty(propertyDescriptors, StringResources.HostTypeDescriptor_Copyright, StringResources.HostTypeDescriptor_CopyrightValue, order);
        }

        private static int addSiteLink(IList<PropertyDescriptor> propertyDescriptors, int order)
        {
            return addProperty(propertyDescriptors, StringResources.HostTypeDescriptor_SiteLink, StringResources.HostTypeDescriptor_SiteLinkValue, order);
        }

        private int addLicenseNumber(IList<PropertyDescriptor> propertyDescriptors, int order)
        {
            string licenseNumber = string.Empty;

            // Only LicenseFailed is caught, and it is logged at info level, leaving an empty
            // serial number. Other exceptions propagate.
            try
            {
                licenseNumber = _host.GetLicenseKeyAttribute(PRODUCT_ID_LICENSE_KEY_ATTRIBUTE);
            }
            catch(LicenseFailed exception)
            {
                Log.Info(exception, "[HostTypeDescriptor]: License failed");
            }

            return addProperty(propertyDescriptors, StringResources.HostTypeDescriptor_LicenceSerialNumber, licenseNumber, order);
        }

        private int addServerAndDriverPackVersionProperty(IList<PropertyDescriptor> propertyDescriptors, int order)
        {
            string propertyName;

            // Only two keys become rows: PlatformInfoKeys.NgpVersion, when a localized name exists
            // for it, and the driver-pack key. Each match adds one row, in the order the platform
            // info yields the pairs.
            foreach (var platformInfoItem in getHostPlatformInfo())
            {
                if (platformInfoItem.Key == PlatformInfoKeys.NgpVersion &&
                    tryGetLocalizedPlatfromInfoPropertyName(platformInfoItem.Key, out propertyName))
                    order = addProperty(propertyDescriptors, propertyName, platformInfoItem.Value, order);

                if (platformInfoItem.Key == DRIVER_PACK_KEY)
                    order = addProperty(propertyDescriptors, StringResources.PlatformInfoKeys_NorviVio__IPDriverPack, platformInfoItem.Value, order);
            }
           
            return order;
        }

        private IEnumerable<KeyValuePair<string, string>> getHostPlatformInfo()
        {
            // A null host, or a failure reading PlatformInfo once it is registered, yields an
            // empty dictionary, so no version rows are added.
            if (_host == null)
                return new Dictionary<string, string>();

            try
            {
                return _host.PlatformInfo.ToKeyValuePairs();
            }
            catch (Exception exp)
            {
                Guard.RegisterException(exp, "Can`t get host platform information.");
            }

            return new Dictionary<string, string>();
        }

        /// <summary>
        /// The descriptor's PropertyOrder is the incoming counter, and the return value is the
        /// counter plus one; for example, 4 in gives a row ordered 4 and returns 5.
        /// </summary>
        private static int addProperty(IList<PropertyDescriptor> propertyDescriptors, string displayName, string value, int order)
        {
            var propertyDescriptor = createPropertyDescriptor(displayName, order, value, getAttributeListForProperty(displayName, order));

            ++order;
            propertyDescriptors.Add(propertyDescriptor);

            return order;
        }

        private static ValuePropertyDescriptor createPropertyDescriptor(string displayName, int order, string value, List<Attribute> attributes)
        {
            return new ValuePropertyDescriptor(displayName, value, attributes.ToArray());
        }

        /// <summary>
        /// Every row built here is read-only and sits in the same general category, with the given
        /// display name and the sort position used by the PropertySorter type converter on this
        /// class.
        /// </summary>
        private static List<Attribute> getAttributeListForProperty(string displayName, int order)
        {
            return new List<Attribute>
            {
                new DisplayNameAttribute(displayName),
                new ReadOnlyAttribute(true),
                new PropertyOrderAttribute(order),
                new CategoryAttribute(StringResources.HostTypeDescriptor_GeneralPropertyGroup)
            };
        }

        /// <summary>
        /// Looks up the prefixed key in StringResources for its current culture. A missing or empty
        /// resource logs a warning and returns false, so that platform-info item is skipped.
        /// </summary>
        private static bool tryGetLocalizedPlatfromInfoPropertyName(string key, out string localizedName)
        {
            string localizedKey = PLATFORM_INFO_KEYS_PREFIX + key;
            localizedName = StringResources.ResourceManager.GetString(localizedKey, StringResources.Culture);

            if (string.IsNullOrEmpty(localizedName))
            {
                DRAREREX.Framework.Utility.Logging.Log.Warn("[HostTypeDescriptor] Unable to get localized string for platform info key '{0}'.", key);
                return false;
            }

            return true;
        }
    }
}
