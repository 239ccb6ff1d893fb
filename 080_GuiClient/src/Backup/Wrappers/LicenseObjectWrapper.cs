/*
 * Holds the license key string for a backup and writes it under a single key.
 */
using System;
using System.Runtime.Serialization;
using System.Text;

namespace GuiClient.Backup.Wrappers
{
    [Serializable]
    public class LicenseObjectWrapper : ISerializable
    {
        private const string KEY_LICENSE_VALUE = "Value";
        public string Value { get; private  set; }

        public LicenseObjectWrapper(string licenseKey = "")
        {
            Value = licenseKey;
        }

        public LicenseObjectWrapper(SerializationInfo info, StreamingContext context)
        {
            Value = info.GetString(KEY_LICENSE_VALUE);
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // A null key is written as an empty string, so GetString on restore returns an empty
            // key rather than null.
            info.AddValue(KEY_LICENSE_VALUE, Value ?? "");
        }
    }
}
