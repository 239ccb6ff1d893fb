/*
 * Pairs a flag for mixed protection across a bookmark's parts with a single optional protection
 * status, and gives that pair value equality, hashing and ordering over both fields. ToString
 * turns the pair into localized display text, with the partial flag taking precedence over the
 * status.
 */
using System;
using Norvivio.Bl.Bookmarks;

namespace DRAREREX.BusinessLayer.Contracts.Bookmarks
{
    /// <summary>
    /// Indicates the protection status of the bookmark.
    /// </summary>
    public class BookmarkProtectionStatus : IEquatable<BookmarkProtectionStatus>, IComparable<BookmarkProtectionStatus>, IComparable
    {
        /// <summary>
        /// Determine whether the protection status is different in various parts of the bookmark.
        /// </summary>
        public bool IsPartial { get; set; }

        /// <summary>
        /// Shows the status.
        /// </summary>
        /// <value>Undefined or the source status.</value>
        public EProtectionStatus? Status { get; set; }

        /// <inheritdoc />
        public bool Equals(BookmarkProtectionStatus other)
        {
            // A null argument is never equal, so callers need no null check before comparing.
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            return IsPartial == other.IsPartial && Status == other.Status;
        }

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // The exact runtime type must match, so an instance of a derived type never equals a
            // base instance even when both fields agree.
            return obj.GetType() == GetType() && Equals((BookmarkProtectionStatus)obj);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            unchecked
            {
                // An unset Status hashes to 0, so an instance with IsPartial false and no status
                // hashes to 0 ^ 0 = 0.
                return (IsPartial.GetHashCode() * 397) ^ Status.GetHashCode();
            }
        }

        /// <inheritdoc />
        public int CompareTo(object obj)
        {
            // Any instance sorts after null.
            if (obj == null)
            {
                return 1;
            }

            if (ReferenceEquals(this, obj))
            {
                return 0;
            }

            // An object of any other type fails this cast with an InvalidCastException rather than
            // being ordered.
            return CompareTo((BookmarkProtectionStatus)obj);
        }

        /// <inheritdoc />
        public int CompareTo(BookmarkProtectionStatus other)
        {
            if (ReferenceEquals(this, other))
            {
                return 0;
            }

            if (ReferenceEquals(null, other))
            {
                return 1;
            }

            // Booleans order false before true, so non-partial statuses sort ahead of partial
            // ones.
            var isPartialComparison = IsPartial.CompareTo(other.IsPartial);

            // With equal flags, Nullable.Compare places an unset status before any set one, so
            // {false, null} sorts before {false, PsProtected}.
            return isPartialComparison != 0
                ? isPartialComparison
                : Nullable.Compare(Status, other.Status);
        }

        /// <inheritdoc />
        public override string ToString()
        {
            // A partial status always shows the partial text. An unset status or an unlisted enum
            // value shows an empty string.
            return IsPartial
                    ? Framework.UI.LocalizableResources.StringResources.Bookmark_ProtectionStatus_Partial_Text
                    : Status switch
                    {
                        EProtectionStatus.PsFailed => Framework.UI.LocalizableResources.StringResources.Bookmark_ProtectionStatus_Error_Text,
                        EProtectionStatus.PsInProgress => Framework.UI.LocalizableResources.StringResources.Bookmark_ProtectionStatus_InProgress_Text,
                        EProtectionStatus.PsProtected => Framework.UI.LocalizableResources.StringResources.Bookmark_ProtectionStatus_Protected_Text,
                        _ => ""
                    };
        }
    }
}
