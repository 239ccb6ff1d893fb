/*
 * Extension helpers read configuration from an ISettings object, whose descriptor maps property
 * names to ISettingsProperty keys and whose PropertiesValue maps those keys to stored values.
 * GetSettingsSafely fetches the settings, GetPropertyByName resolves a name to its key, and
 * GetPropertyValue<T> reads and converts the value, so callers chain them in that order. Failures
 * in these three are logged or registered and become null or default(T) instead of exceptions,
 * while the address and port readers scan stored values directly by name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DRAREREX.Framework.BaseUtils;
using Drarerex.Ngp.BusinessLayer.Configuration;
using DRAREREX.Framework.BaseUtils.Logging;
using garvito.ngp.BusinessLayer;
using DRAREREX.BusinessLayer.Contracts.Domain;

namespace DRAREREX.BusinessLayer.Utility
{
    public static class SettingsExtensions
    {
        public const string VOLUME_SETTINGS = "Volumes";
		public const string STREAM_SETTING = "Stream";
		public const string STREAMING_SETTING = "Streaming";
        /// <summary>
        /// Gets the settings for ConfigurableEquipment.
        /// </summary>
        public static ISettings GetSettingsSafely(this IConfigurable configurable)
        {
            if (configurable == null)
                return null;

            ISettings settings = null;
            try
            {
                settings = configurable.GetSettings();
            }
            catch (Exception ex)
            {
                // The exception is registered and not rethrown, so a failing provider yields null,
                // the same result as a null configurable.
                Guard.RegisterException(ex, "Exception trying get settings");
            }
            return settings;
        }

        public static ISettingsProperty GetPropertyByName(this ISettings settings, string propertyName)
        {
            Guard.ArgumentNotNull(settings, "settings");
            Guard.ArgumentNotNullOrEmpty(propertyName, "propertyName");
            ISettingsProperty settingsProperty;
            // A missing descriptor and an unknown name are handled alike: both log a warning and
            // return null, which GetPropertyValue<T> then turns into default(T).
            if (settings.SettingsDescriptor != null && settings.SettingsDescriptor.Properties.TryGetValue(propertyName, out settingsProperty))
            {
                return settingsProperty;
            }
            Log.Warn("[SettingsExtensions]: Error while obtaining property with name '{0}'.", propertyName);
            return null;
        }

        public static T GetPropertyValue<T>(this ISettings settings, ISettingsProperty property)
        {
            Guard.ArgumentNotNull(settings, "settings");
            if (property != null)
            {
                try
                {
                    // A stored value of another type makes this cast throw, and the catch below
                    // registers the exception and lets default(T) be returned.
                    T value = (T)settings.PropertiesValue[property].Value;
                    VariableValueEnumAttribute valueEnumAttribute = getVariableValueEnumAttribute(property);
                    // When the property carries VariableValueEnumAttribute, its value is matched
                    // against the collection held in the setting the attribute names, which is
                    // read through the string overload. The matching item is converted to T with
                    // the current thread culture when its type converter allows it; otherwise the
                    // raw value is returned.
                    if (valueEnumAttribute != null)
                    {
                        foreach (var item in settings.GetPropertyValue<System.Collections.ICollection>(valueEnumAttribute.PropertyName))
                        {
                            if (item.Equals(value))
                            {
                                var desc = TypeDescriptor.GetConverter(item);
                                if(desc.CanConvertTo(typeof(T)))
                                    return (T)desc.ConvertTo(null, System.Threading.Thread.CurrentThread.CurrentCulture, item, typeof(T));
                            }
                        }
                    }
                    return value;
                }
                catch (Exception ex)
                {
                    Guard.RegisterException(ex, string.Format("Error occurred while trying to get value for property '{0}'.", property));
                }
            }
            return default(T);
        }

        public static T GetPropertyValue<T>(this ISettings settings, string propertyName)
        {
            Guard.ArgumentNotNull(settings, "settings");

            ISettingsProperty property = GetPropertyByName(settings, propertyName);
            return GetPropertyValue<T>(settings,property);
        }

        private static VariableValueEnumAttribute getVariableValueEnumAttribute(ISettingsProperty property)
        {
            return property.Attributes.OfType<VariableValueEnumAttribute>().FirstOrDefault();
        }

        /// <summary>
        /// Gets the VolumesProperty from the settings.
        /// </summary>
        public static IDictionary<RemoteFile, bool> GetRemoteFilesProperty(this ISettings settings)
        {
            // Takes the first non-null value stored under the Volumes key; if that value is not an
            // IDictionary<RemoteFile, bool>, the 'as' cast makes the result null, and null is also
            // returned when no such key exists.
            return settings.SettingsDescriptor.Properties
                .Where(settingPair => settingPair.Key == VOLUME_SETTINGS)
                .Select(settingPair => settings.PropertiesValue[settingPair.Value])
                .Where(property => property != null)
                .Select(property => property.Value as IDictionary<RemoteFile,bool>)
                .FirstOrDefault();
        }

        public static bool IsEnabled(this ISettings settings)
        {
            // A settings object without an Enabled property reads as false, because the lookup
            // logs a warning and GetPropertyValue<T> falls back to default(bool).
            return settings.GetPropertyValue<bool>("Enabled");
        }

        public static bool IsReallyActivated(this IActivatedComponent businessObject)
        {
            // Both flags must be true, so an enabled component that is not activated counts as not
            // activated.
            return businessObject.Enabled && businessObject.IsActivated;
        }

        /// <summary>
        /// Gets the ip address from the settings.
        /// </summary>
        public static string GetIpAddress(this ISettings settings)
        {
            var propertiesList = settings.PropertiesValue;
            // Linear scan over the stored values that compares each key's Name exactly, with case
            // significant; the first match is returned as text, and an empty string means the
            // property is absent.
            foreach (var settingName in propertiesList)
            {
                if (settingName.Key.Name == "IPAddress")
                {
                    return settingName.Value.Value.ToString();
                }
            }
            return string.Empty;
        }
        /// <summary>
        /// Gets the mac address from the settings.
        /// </summary>
        public static string GetMACAddress(this ISettings settings)
        {
            var propertiesList = settings.PropertiesValue;
            foreach (var settingName in propertiesList)
            {
                if (settingName.Key.Name == "MACAddress")
                {
                    return settingName.Value.Value.ToString();
                }
            }
            return string.Empty;
        }
        /// <summary>
        /// Gets the ip port from the settings.
        /// </summary>
        public static string GetPort(this ISettings settings)
        {
            var propertiesList = settings.PropertiesValue;
            foreach (var settingName in propertiesList)
            {
                if (settingName.Key.Name == "IPPort")
                {
                    // The port comes back as text rather than a number, and is empty when no
                    // IPPort property exists, so a numeric port must be parsed from the string.
                    return settingName.Value.Value.ToString();
                }
            }
            return string.Empty;
        }
    }
}
