namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;

    using DRAREREX.Framework.BaseUtils;
    using DRAREREX.Framework.Utility;

    /// <summary>
    /// Implementation of an wrapper around a configuration layout.
    /// </summary>
    [Serializable]
    public class LayoutDescription : SerializableObject, ILayoutDescription, IEquatable<LayoutDescription>
    {
        #region Constants
        /// <summary>
        /// Serialization key for Version.
        /// </summary>
        private const string ENTRY_VERSION = "version";

        /// <summary>
        /// Expected serialization version.
        /// </summary>
        public const int SERIALIZATION_VERSION = 4;

        /// <summary>
        /// Serialization key for Layout id.
        /// </summary>
        private const string ENTRY_LAYOUT_GUID = "layout_id";

        /// <summary>
        /// Serialization key for Layout owner.
        /// </summary>
        private const string ENTRY_LAYOUT_OWNER = "owner";

        /// <summary>
        /// Serialization key for Layout shared roles.
        /// </summary>
        private const string ENTRY_LAYOUT_SHARED_ROLES = "shared_roles";

        /// <summary>
        /// Serialization key for Layout shared roles.
        /// </summary>
        private const string ENTRY_LAYOUT_SHARED_ROLES_PRIVILEGES = "shared_roles_privileges";
        #endregion

        #region Public Properties

        /// <summary>
        /// Guid that uniquely identifies the layout.
        /// </summary>
        public Guid LayoutGuid { get; set; }

        /// <summary>
        /// Guid of the user owner of the layout.
        /// </summary>
        public Guid Owner { get; set; }

        /// <summary>
        /// Guids for the roles to share the configuration with.
        /// <para> Empty for public configurations.</para>
        /// </summary>
        public IDictionary<Guid, SharedRolesSettings> SharedRolesPrivileges { get; set; }

        /// <summary>
        /// Id of currently represented serialization revision.
        /// </summary>
        private int _version = SERIALIZATION_VERSION;
        #endregion

        #region Public methods

        /// <summary>
        /// Initializes a new instance of the <see cref="LayoutDescription"/> class.
        /// </summary>
        public LayoutDescription()
        {
            // Starts empty rather than null so GetObjectData and Clone can call ToArray and copy
            // without a null check.
            SharedRolesPrivileges = new Dictionary<Guid, SharedRolesSettings>();
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LayoutDescription"/> class represented by a structured serialization decription.
        /// </summary>
        /// <param name="info">Serialization info structure.</param>
        /// <param name="context">Streaming context structure.</param>
        protected LayoutDescription(SerializationInfo info, StreamingContext context)
        {
            // Read first because it picks which of the three stored shapes of the shared roles to
            // expect below.
            _version = info.GetInt32(ENTRY_VERSION);

            // A missing layout id gets a fresh random Guid, so two loads of the same data without
            // an id give layouts that do not compare equal.
            LayoutGuid = info.TryGetValue(ENTRY_LAYOUT_GUID, Guid.NewGuid());
            // A missing owner becomes the all-zero Guid.
            Owner = info.TryGetValue(ENTRY_LAYOUT_OWNER, new Guid());
            // Versions up to 2 stored only a list of role Guids; each role is granted Read with an
            // empty timezone Guid.
            if (_version <= 2)
            {
                var value = info.TryGetValue<List<Guid>>(ENTRY_LAYOUT_SHARED_ROLES);
                // When the list is absent the dictionary is empty, never null. ToDictionary throws
                // on a duplicate role Guid in the stored list.
                SharedRolesPrivileges = value?.ToDictionary(v => v, v => new SharedRolesSettings(SharedRolePrivilege.Read, Guid.Empty))
                    ?? new Dictionary<Guid, SharedRolesSettings>();
            }
            else if (_version <= 3)
            {
                // Version 3 stored a privilege per role but no timezone, so each entry gets an
                // empty timezone Guid.
                var value = info.TryGetValue<KeyValuePair<Guid, SharedRolePrivilege>[]>(ENTRY_LAYOUT_SHARED_ROLES_PRIVILEGES);
                SharedRolesPrivileges = value.ToDictionary(kv => kv.Key, kv => new SharedRolesSettings(kv.Value, Guid.Empty));
            }
            else
            {
                // Version 4 and later store full settings; each is rebuilt so the dictionary holds
                // new objects, not the deserialized ones.
                var value = info.TryGetValue<KeyValuePair<Guid, SharedRolesSettings>[]>(ENTRY_LAYOUT_SHARED_ROLES_PRIVILEGES);
                SharedRolesPrivileges = value.ToDictionary(kv => kv.Key, kv => new SharedRolesSettings(kv.Value.Privileges, kv.Value.Timezone));
            }

            // After loading, the instance counts as current, so the next save writes version 4
            // whatever version was read.
            _version = SERIALIZATION_VERSION;
        }

        /// <summary>
        /// Compares with another object to determine wheteher they are equal.
        /// </summary>
        /// <param name="other">Object to compare.</param>
        /// <returns><see langword="true"/> if other is equal to this, otherwise <see langword="false"/>.</returns>
        public override bool Equals(object other)
        {
            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Any type other than LayoutDescription, including null, is unequal.
            if (!(other is LayoutDescription))
            {
                return false;
            }

            return Equals((LayoutDescription)other);
        }

        /// <summary>
        /// Compzres with another object to determine wheteher they are equal.
        /// </summary>
        /// <param name="other">Object to compare.</param>
        /// <returns><see langword="true"/> if other is equal to this, otherwise <see langword="false"/>.</returns>
        [Obsolete]
        bool IEquatable<ILayoutDescription>.Equals(ILayoutDescription other)
        {
            return Equals(other);
        }

        /// <summary>
        /// Compares with another type object to determine wheteher they are equal.
        /// </summary>
        /// <param name="other">Object to compare.</param>
        /// <returns><see langword="true"/> if other is equal to this, otherwise <see langword="false"/>.</returns>
        public bool Equals(LayoutDescription other)
        {
            // Identity is the layout Guid alone; owner and shared roles are ignored, matching
            // GetHashCode.
            return other != null && other.LayoutGuid == LayoutGuid;
        }

        /// <summary>
        /// Computes hash aggregated from the hashes of public variables of the current instance.
        /// </summary>
        /// <returns>Current instance hash.</returns>
        public override int GetHashCode()
        {
            // Must stay in step with Equals, which compares only LayoutGuid.
            return LayoutGuid.GetHashCode();
        }

        /// <summary>
        /// Writes this instance down into serialization environment.
        /// </summary>
        /// <param name="info">Serialization info structure.</param>
        /// <param name="context">Streaming context structure.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            Guard.ArgumentNotNull(info, nameof(info));

            info.AddValue(ENTRY_VERSION, _version);
            info.AddValue(ENTRY_LAYOUT_GUID, LayoutGuid, typeof(Guid));
            info.AddValue(ENTRY_LAYOUT_OWNER, Owner, typeof(Guid));
            // Written under the version 3+ key as an array of pairs so the version 4 branch of the
            // constructor can read it back.
            info.AddValue(ENTRY_LAYOUT_SHARED_ROLES_PRIVILEGES, SharedRolesPrivileges.ToArray(),
                          typeof(KeyValuePair<Guid, SharedRolesSettings>[]));
        }

        /// <summary>
        /// Makes a deep copy of <see cref="LayoutDescription"/>.
        /// </summary>
        /// <returns>Clone of <see cref="LayoutDescription"/>.</returns>
        public LayoutDescription Clone()
        {
            // The dictionary is copied but its SharedRolesSettings values are shared with the
            // original.
            return new LayoutDescription
            {
                Owner = Owner,
                LayoutGuid = LayoutGuid,
                SharedRolesPrivileges = new Dictionary<Guid, SharedRolesSettings>(SharedRolesPrivileges)
            };
        }
        #endregion Public methods
    }
}
