using System;

namespace Drarerex.FaceService.Contract.RequestFilters
{

    /// <summary>
    /// Matches requests whose bookmark text relates to SearchText.
    /// </summary>
    public class BookmarkRequestFilter : RequestFilter, IEquatable<BookmarkRequestFilter>
    {
        public string SearchText { get; set; }

        #region IEquatable implementation

        public bool Equals(BookmarkRequestFilter other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            // Case is ignored, so "Tag" and "tag" are equal filters.
            return string.Equals(other.SearchText, SearchText, StringComparison.OrdinalIgnoreCase);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as BookmarkRequestFilter);
        }

        /// <summary>
        /// Hashes SearchText without regard to case, so filters differing only in case hash alike;
        /// lowered again after upper-casing, a lower-case text keeps the hash the face cache stores
        /// as its key (050's CacheProvider).
        /// </summary>
        public override int GetHashCode()
        {
            var hash = Utils.HashCodeUtility.SEED;
            return Utils.HashCodeUtility.Hash(hash, SearchText?.ToUpperInvariant().ToLowerInvariant());
        }

        /// <summary>
        /// Null-tolerant; two nulls are equal.
        /// </summary>
        public static bool operator ==(BookmarkRequestFilter left, BookmarkRequestFilter right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(BookmarkRequestFilter left, BookmarkRequestFilter right)
        {
            return !Equals(left, right);
        }

        #endregion
    }

}
