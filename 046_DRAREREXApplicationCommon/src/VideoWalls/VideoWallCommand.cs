/*
 * Defines serializable video wall commands that identify a sender by a process id and a host name.
 * They implement ISerializable with fixed entry keys, so the deserializing constructor and
 * GetObjectData must use the same key strings. The monitor identification command extends the base
 * by appending one flag after the base entries. That flag is read through TryGetValue rather than
 * the required getters the base uses.
 */
using System;
using System.Runtime.Serialization;
using DRAREREX.Framework.UI.Utility;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Application.Common.VideoWalls
{
    [Serializable]
    public class BaseVideoWallCommand : ISerializable
    {
        /// <summary>
        /// These key strings form the serialized format; renaming one stops existing data from
        /// being read under it.
        /// </summary>
        private const string ENTITY_PPID = "ppid";
        private const string ENTITY_HOST_NAME = "host_name";

        public int PPID { get; private set; }

        public string HostName { get; private set; }

        public BaseVideoWallCommand(int ppid, string hostName)
        {
            PPID = ppid;
            HostName = hostName;
        }

        protected BaseVideoWallCommand(SerializationInfo info, StreamingContext context)
        {
            // A null info skips reading, leaving PPID at 0 and HostName null.
            if(info != null)
            {
                // GetInt32 and GetString require the entries to be present; a missing key makes
                // deserialization throw.
                PPID = info.GetInt32(ENTITY_PPID);
                HostName = info.GetString(ENTITY_HOST_NAME);
            }
        }

        /// <summary>
        /// This is virtual so derived commands call base first and then add their own entries.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue(ENTITY_PPID, PPID);
            info.AddValue(ENTITY_HOST_NAME, HostName);
        }
    }

    [Serializable]
    public class IdentifyMonitorsCommand : BaseVideoWallCommand
    {
        private const string ENTRY_ORIGINAL_IDENTITY = "original_identity";

        public bool OriginalIdentity { get; private set; }

        public IdentifyMonitorsCommand(int ppid, string hostName, bool originalIdentity) : base(ppid, hostName)
        {
            OriginalIdentity = originalIdentity;
        }

        protected IdentifyMonitorsCommand(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            if (info != null)
                OriginalIdentity = info.TryGetValue<bool>(ENTRY_ORIGINAL_IDENTITY);
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(ENTRY_ORIGINAL_IDENTITY, OriginalIdentity);
        }
    }
}
