using System;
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
        }
    }
}
