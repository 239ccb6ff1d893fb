/*
 * Holds a role's write access flag and timezone text for a shared layout. Both are get-only
 * properties set by the constructor or by the deserialization constructor. GetObjectData stores
 * both under fixed keys, and equality, hashing and the == and != operators all compare both
 * values.
 */
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.UI.Utility;
using System;
using System.Runtime.Serialization;

namespace DRAREREX.BusinessLayer.Contracts.LogicalObjects
{
    [Serializable]
    public class SharedRolesSettings : SerializableObject, IEquatable<SharedRolesSettings>
    {
        private const string ENTRY_SHARED_ROLE_SETTINGS_HAS_WRITE_ACCESS = "has_write_access";
        private const string ENTRY_SHARED_ROLE_SETTINGS_TIMEZONE = "timezone";

        /// <summary>
        /// Flag which indicates whether the role is granted with write access on the current layout.
        /// </summary>
        public bool HasWriteAccess { get; }

        /// <summary>
        /// The display name of the current timezone.
        /// </summary>
        public string TimeZone { get; }

        public static SharedRolesSettings Empty
        {
            get { return new SharedRolesSettings(); }
        }

        /// <summary>
        /// The defaults give no write access and an empty timezone; Empty returns a new instance
        /// with these defaults on each call.
        /// </summary>
        public SharedRolesSettings(bool hasWriteAccess = false, string timezone = "")
        {
            HasWriteAccess = hasWriteAccess;
            TimeZone = timezone;
        }

        protected SharedRolesSettings(SerializationInfo info, StreamingContext context)
        {
            HasWriteAccess = info.TryGetValue(ENTRY_SHARED_ROLE_SETTINGS_HAS_WRITE_ACCESS, false);
            // The lambda supplies TimeZone when the entry cannot be read as a string. It reads the
            // same entry as a Guid and returns the Guid's text form, or an empty string when the
            // result is Guid.Empty.
            TimeZone = info.TryGetValue(ENTRY_SHARED_ROLE_SETTINGS_TIMEZONE, () =>
            {
                var idAsGuid = info.TryGetValue(ENTRY_SHARED_ROLE_SETTINGS_TIMEZONE, Guid.Empty);

                if (idAsGuid != Guid.Empty)
                {
                    return idAsGuid.ToString();
                }

                return string.Empty;
            });
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            Guard.ArgumentNotNull(info, nameof(info));

            info.AddValue(ENTRY_SHARED_ROLE_SETTINGS_HAS_WRITE_ACCESS, HasWriteAccess);
            info.AddValue(ENTRY_SHARED_ROLE_SETTINGS_TIMEZONE, TimeZone);
        }

        public bool Equals(SharedRolesSettings other)
        {
            if (ReferenceEquals(null, other))
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // The static object.Equals compares the timezone strings by value and with case, and
            // it treats two null timezones as equal.
            return Equals(HasWriteAccess, other.HasWriteAccess) &&
                   Equals(TimeZone, other.TimeZone);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // The exact runtime types must match, so a subclass instance never equals a base
            // instance.
            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((SharedRolesSettings)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                return HashCodeUtility.GetHashForObjects(
                    HasWriteAccess,
                    TimeZone);
            }
        }

        public static bool operator ==(SharedRolesSettings left, SharedRolesSettings right)
        {
            // object.Equals returns true for two nulls and false when only one side is null, and
            // otherwise calls the overridden Equals, so these operators never call themselves.
            return Equals(left, right);
        }

        public static bool operator !=(SharedRolesSettings left, SharedRolesSettings right)
        {
            return !Equals(left, right);
        }
    }
}
