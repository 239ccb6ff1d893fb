/*
 * Identifies a layout by its Guid and records its owner and the roles it is shared with, each role
 * with a SharedRolesSettings. Instances come from a LayoutMeta, from binary deserialization or
 * from Clone, and equality and hashing use LayoutGuid alone. Serialization stores the version, the
 * two Guids and the sharing map as an array of key-value pairs. IsOwnedByCurrentUser and
 * HasWriteAccess are not stored, so they come back false after deserialization.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.BaseUtils.Extensions;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Utility;
using System.Collections.Generic;
using Norvivio.Bl.Layout;

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects
{
    [Serializable]
    public class LayoutDescription : SerializableObject, ILayoutDescription, IEquatable<ILayoutDescription>, IEquatable<LayoutDescription>
    {
        /// <summary>
        /// Starts at the current version and is reset to it after deserialization, so GetObjectData
        /// always writes 5.
        /// </summary>
        private int _version = SERIALIZATION_VERSION;

        private const string ENTRY_VERSION = "version";
        public const int SERIALIZATION_VERSION = 5;

        private const string ENTRY_LAYOUT_GUID = "layout_id";
        private const string ENTRY_LAYOUT_OWNER = "owner";
        private const string ENTRY_LAYOUT_SHARED_ROLES_PRIVILEGES = "shared_roles_privileges";

        public Guid LayoutGuid { get; set; }

        /// <summary>
        /// sub:roleId
        /// </summary>
        public Guid Owner { get; set; }

        /// <summary>
        /// Dictionary with Role GUID as a Key and shared privileges as a Value.
        /// </summary>
        public IDictionary<Guid, SharedRolesSettings> SharedRolesPrivileges { get; set; }

        public bool IsOwnedByCurrentUser { get; set; }

        public bool HasWriteAccess { get; set; }

        public LayoutDescription()
        {
            SharedRolesPrivileges = new Dictionary<Guid, SharedRolesSettings>();
        }

        protected LayoutDescription(SerializationInfo info, StreamingContext context)
        {
            _version = info.TryGetValue<int>(ENTRY_VERSION);

            // A missing Guid entry is replaced by a fresh random Guid rather than Guid.Empty.
            LayoutGuid = info.TryGetValue(ENTRY_LAYOUT_GUID, Guid.NewGuid());
            Owner = info.TryGetValue(ENTRY_LAYOUT_OWNER, Guid.NewGuid());

            // Versions up to 4 carry no sharing entry, so the layout starts unshared.
            if (_version <= 4)
            {
                SharedRolesPrivileges = new Dictionary<Guid, SharedRolesSettings>();
            }
            else
            {
                // The map comes back as the pair array that GetObjectData writes and is rebuilt
                // into a dictionary.
                SharedRolesPrivileges = info.TryGetValue<KeyValuePair<Guid, SharedRolesSettings>[]>(ENTRY_LAYOUT_SHARED_ROLES_PRIVILEGES)
                    .ToDictionary(kv => kv.Key, kv => kv.Value);
            }

            _version = SERIALIZATION_VERSION;
        }

        public LayoutDescription(LayoutMeta meta)
        {
            LayoutGuid = new Guid(meta.LayoutId);
            // An owner id that does not parse as a Guid becomes Guid.Empty instead of causing a
            // failure.
            Owner = Guid.TryParse(meta.OwnerId, out var guid) ? guid : Guid.Empty;
            IsOwnedByCurrentUser = meta.OwnedByUser;
            HasWriteAccess = meta.HasWriteAccess;

            SharedRolesPrivileges = new Dictionary<Guid, SharedRolesSettings>();

            // Each shared role gets its stored write access and timezone when SharingProperties
            // has an entry for it. Otherwise it gets default settings with no write access and an
            // empty timezone. Writing through the indexer means a role listed twice overwrites its
            // entry instead of throwing.
            meta.SharedWith.ForEach(sharing =>
            {
                if (meta.SharingProperties.TryGetValue(sharing, out var sharingProperties))
                {
                    SharedRolesPrivileges[sharing.ToGuid()] = new SharedRolesSettings(sharingProperties.HasWriteAccess,
                        sharingProperties.TimezoneId);
                }
                else
                {
                    SharedRolesPrivileges[sharing.ToGuid()] = new SharedRolesSettings();
                }
            });
        }

        public override bool Equals(object other)
        {
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Any LayoutDescription, including a subclass, is compared by LayoutGuid alone.
            if (other is LayoutDescription)
            {
                return Equals((LayoutDescription)other);
            }

            return false;
        }

        [Obsolete]
        bool IEquatable<ILayoutDescription>.Equals(ILayoutDescription other)
        {
            // other is typed as ILayoutDescription, so this call resolves to Equals(object), and
            // implementations other than LayoutDescription never compare equal.
            return Equals(other);
        }

        public bool Equals(LayoutDescription other)
        {
            return other != null && other.LayoutGuid == LayoutGuid;
        }

        public override int GetHashCode()
        {
            return LayoutGuid.GetHashCode();
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            Guard.ArgumentNotNull(info, nameof(info));

            info.AddValue(ENTRY_VERSION, _version);
            info.AddValue(ENTRY_LAYOUT_GUID, LayoutGuid, typeof(Guid));
            info.AddValue(ENTRY_LAYOUT_OWNER, Owner, typeof(Guid));
            info.AddValue(ENTRY_LAYOUT_SHARED_ROLES_PRIVILEGES, SharedRolesPrivileges.ToArray(), typeof(KeyValuePair<Guid, SharedRolesSettings>[]));
        }

        public LayoutDescription Clone()
        {
            // The clone gets its own dictionary, but its SharedRolesSettings values are the same
            // instances, whose properties are get-only.
            return new LayoutDescription
            {
                Owner = Owner,
                IsOwnedByCurrentUser = IsOwnedByCurrentUser,
                HasWriteAccess = HasWriteAccess,
                LayoutGuid = LayoutGuid,
                SharedRolesPrivileges = new Dictionary<Guid, SharedRolesSettings>(SharedRolesPrivileges)
            };
        }
    }
}
