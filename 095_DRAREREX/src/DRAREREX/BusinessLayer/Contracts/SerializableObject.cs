using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;

namespace DRAREREX.BusinessLayer.Contracts
{
    /// <summary>
    /// Base for types serialized by hand through ISerializable; derived types write their own
    /// fields and a version number.
    /// </summary>
    [Serializable]
    public abstract class SerializableObject : ISerializable
    {
        protected SerializableObject()
        {
        }

        protected SerializableObject(SerializationInfo info, StreamingContext context)
        {
            Guard.ArgumentNotNull(info, "info");
        }

        /// <summary>
        /// Reads the stored version into Version, checks it, then loads every field marked with
        /// SerializeAttribute whose MinVersion the data has reached.
        /// </summary>
        protected SerializableObject(SerializationInfo info, StreamingContext context, VersionCheck versionCheck)
            : this(info, context)
        {
            Version = 0;
            foreach (SerializationEntry entry in info)
            {
                if (entry.Name == GetVersionEntry())
                {
                    Version = info.GetInt32(entry.Name);
                }
            }

            // LESS_OR_EQUAL loads data of this version or an older one (without the entries it did
            // not have yet); EXACT loads this version only; NONE loads any.
            if (versionCheck == VersionCheck.LESS_OR_EQUAL && Version > GetSerializationVersion())
            {
                throw new InvalidOperationException(string.Format("[{0}]: The current serialization version '{1}' is older than the version '{2}' of deserialized object data.", new object[]{GetType().Name, GetSerializationVersion(), Version}));
            }
            if (versionCheck == VersionCheck.EXACT)
            {
                CheckVersionCompatibility(Version, GetSerializationVersion());
            }

            foreach (var field in getSerializedFields())
            {
                if (field.Value.MinVersion <= Version)
                {
                    var value = info.GetValue(field.Value.Name, field.Value.Type ?? field.Key.FieldType);
                    if (field.Value.Type != null && value != null)
                    {
                        value = field.Key.FieldType.IsEnum ? Enum.ToObject(field.Key.FieldType, value) : Convert.ChangeType(value, field.Key.FieldType);
                    }
                    field.Key.SetValue(this, value);
                }
            }
        }

        /// <summary>
        /// Versions must match exactly, so data written by an older or newer version throws instead
        /// of loading.
        /// </summary>
        protected void CheckVersionCompatibility(int deserializedVersion, int currentVersion)
        {
            if (currentVersion != deserializedVersion)
            {
                throw new InvalidOperationException(string.Format("[{0}]: The current serialization version '{1}' is not compatible with the version '{2}' of deserialized object data.", new object[]{GetType().Name, currentVersion, deserializedVersion}));
            }
        }

        /// <summary>
        /// Version read back from stored data by a derived type.
        /// </summary>
        protected int Version { get; set; }

        /// <summary>
        /// Current version of the derived type's data, written under GetVersionEntry.
        /// </summary>
        protected virtual int GetSerializationVersion()
        {
            return 0;
        }

        /// <summary>
        /// Name of the entry that holds the version; by default one for each type.
        /// </summary>
        protected virtual string GetVersionEntry()
        {
            return SerializableObject2.GetVersionEntry(GetType());
        }

        /// <summary>
        /// Writes the version; derived types call it before adding their own entries.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            Guard.ArgumentNotNull(info, "info");
            info.AddValue(GetVersionEntry(), GetSerializationVersion());
            foreach (var field in getSerializedFields())
            {
                var value = field.Key.GetValue(this);
                if (field.Value.Type != null && value != null)
                {
                    value = Convert.ChangeType(value, field.Value.Type);
                }
                info.AddValue(field.Value.Name, value, field.Value.Type ?? field.Key.FieldType);
            }
        }

        /// <summary>
        /// The fields marked with SerializeAttribute on every level of the class chain.
        /// </summary>
        private IEnumerable<KeyValuePair<FieldInfo, SerializeAttribute>> getSerializedFields()
        {
            for (var type = GetType(); type != typeof(SerializableObject); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var attribute = (SerializeAttribute)Attribute.GetCustomAttribute(field, typeof(SerializeAttribute));
                    if (attribute != null)
                    {
                        yield return new KeyValuePair<FieldInfo, SerializeAttribute>(field, attribute);
                    }
                }
            }
        }
    }
}
