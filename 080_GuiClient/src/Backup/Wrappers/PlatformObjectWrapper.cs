/*
 * Carries an optional PlatformInfo describing the operating system, computer and platform version
 * in a backup. When a value is present, GetObjectData writes the six strings and the
 * additional-info array under fixed keys; otherwise it writes nothing. The serialization
 * constructor turns an empty entry back into a null Value, and otherwise rebuilds the struct from
 * the same keys.
 */
using System;
using System.Runtime.Serialization;
using garvito.ru.InfraServer;

namespace GuiClient.Backup.Wrappers
{
    [Serializable]
    public class PlatformObjectWrapper : ISerializable
    {
        public PlatformInfo? Value { get; private set; }

        public PlatformObjectWrapper(PlatformInfo? info)
        {
            Value = info;
        }

        private const string KEY_OS_NAME = "OsSysName";
        private const string KEY_OS_RELEASE = "OsRelease";
        private const string KEY_OS_VERSION = "OsVersion";
        private const string KEY_OS_MACHINE = "OsMachine";
        private const string KEY_COMP_NAME = "ComputerName";
        private const string KEY_NGP_VERSION = "NgpVersion";
        private const string KEY_ADD_INFO = "AdditionalInfo";

        /// <summary>
        /// Reads each field and restores Value; when no keys were written, Value stays null.
        /// </summary>
        public PlatformObjectWrapper(SerializationInfo info, StreamingContext context)
        {
            // GetObjectData writes either all the keys or none.
            if (info.MemberCount == 0)
                return;

            // Strings read here are never null for data this class wrote, since GetObjectData
            // replaced nulls with empty strings.
            string sysName = info.GetString(KEY_OS_NAME);
            string release = info.GetString(KEY_OS_RELEASE);
            string version = info.GetString(KEY_OS_VERSION);
            string machine = info.GetString(KEY_OS_MACHINE);
            string computerName = info.GetString(KEY_COMP_NAME);
            string ngpVersion = info.GetString(KEY_NGP_VERSION);

            // Read as an array; data written by GetObjectData always holds one, empty when the
            // source had none.
            NameValuePair[] addInfo = info.GetValue(KEY_ADD_INFO, typeof(NameValuePair[])) as NameValuePair[];

            Value = new PlatformInfo
            {
                OsSysName = sysName,
                OsRelease = release,
                OsVersion = version,
                OsMachine = machine,
                ComputerName = computerName,
                NgpVersion = ngpVersion,
                AdditionalInfo = addInfo
            };
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // A null Value writes no keys, so ConfigWrapper's default PlatformObjectWrapper(null)
            // is stored as an empty entry.
            if (Value.HasValue)
            {
                info.AddValue(KEY_OS_NAME, Value.Value.OsSysName ?? "");
                info.AddValue(KEY_OS_RELEASE, Value.Value.OsRelease ?? "");
                info.AddValue(KEY_OS_VERSION, Value.Value.OsVersion ?? "");
                info.AddValue(KEY_OS_MACHINE, Value.Value.OsMachine ?? "");
                info.AddValue(KEY_COMP_NAME, Value.Value.ComputerName ?? "");
                info.AddValue(KEY_NGP_VERSION, Value.Value.NgpVersion ?? "");
                // Missing additional info is written as an empty array, so restored data always
                // has an array here.
                info.AddValue(KEY_ADD_INFO, Value.Value.AdditionalInfo ?? new NameValuePair[0]);
            }
        }
    }
}
