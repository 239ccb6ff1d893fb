/*
 * Root object of a backup, holding the platform description, local and shared service
 * configurations, the license key and tickets, each under its own key. The parameterless
 * constructor fills every member with an empty value, so a fresh instance can be serialized at
 * once. The serialization constructor reads the members back and treats three of them as optional.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace GuiClient.Backup.Wrappers
{
    [Serializable]    
    public class ConfigWrapper : ISerializable
    {
        public PlatformObjectWrapper PlatformInfo { get; set; }
        public List<ConfigObjectWrapper> LocalConfig { get; set; }
        public List<ConfigObjectWrapper> SharedConfig { get; set; }
        public LicenseObjectWrapper LicenseKey { get; set; }
        public List<TicketObjectWrapper> Tickets { get; set; }

        public string KEY_LOCAL_CONFIG = "LocalConfig";
        public string KEY_SHARED_CONFIG = "SharedConfig";
        public string KEY_LICENSE_KEY = "LicenseKey";
        public string KEY_TICKETS = "Tickets";
        public string KEY_PLATFORM_INFO = "PlatformInfo";

        public ConfigWrapper()
        {
            PlatformInfo = new PlatformObjectWrapper(null);
            LocalConfig = new List<ConfigObjectWrapper>();
            SharedConfig = new List<ConfigObjectWrapper>();
            LicenseKey = new LicenseObjectWrapper("");
            Tickets = new List<TicketObjectWrapper>();
        }

        /// <summary>
        /// Returns null instead of throwing when the key is missing or cannot be read, which
        /// GetValue reports as a SerializationException.
        /// </summary>
        private T safeGetValue<T>(SerializationInfo info, string name) where T : class
        {
            try
            {
                T outValue = info.GetValue(name, typeof(T)) as T;
                return outValue;
            }
            catch (SerializationException) { }
            return null;
        }

        /// <summary>
        /// Only the two config lists are required: a missing LocalConfig or SharedConfig throws.
        /// Absent PlatformInfo, LicenseKey or Tickets leave those properties null.
        /// </summary>
        public ConfigWrapper(SerializationInfo info, StreamingContext context)
        {
            PlatformInfo = safeGetValue<PlatformObjectWrapper>(info, KEY_PLATFORM_INFO);
            LocalConfig = info.GetValue(KEY_LOCAL_CONFIG, typeof(List<ConfigObjectWrapper>)) as List<ConfigObjectWrapper>;
            SharedConfig = info.GetValue(KEY_SHARED_CONFIG, typeof(List<ConfigObjectWrapper>)) as List<ConfigObjectWrapper>;
            LicenseKey = safeGetValue<LicenseObjectWrapper>(info, KEY_LICENSE_KEY);
            Tickets = safeGetValue<List<TicketObjectWrapper>>(info, KEY_TICKETS);
        }

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // A PlatformObjectWrapper holding no value writes an empty object, which reads back as
            // a wrapper with a null Value.
            info.AddValue(KEY_PLATFORM_INFO, PlatformInfo);
            info.AddValue(KEY_LOCAL_CONFIG, LocalConfig);
            info.AddValue(KEY_SHARED_CONFIG, SharedConfig);
            info.AddValue(KEY_LICENSE_KEY, LicenseKey);
            info.AddValue(KEY_TICKETS, Tickets);
        }
    }
}
