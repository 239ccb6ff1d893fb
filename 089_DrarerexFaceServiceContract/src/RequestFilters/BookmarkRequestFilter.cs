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
        /// Hashes SearchText as given, so two filters differing only in case may hash differently.
        /// </summary>
        public override int GetHashCode()
        {
            var hash = Utils.HashCodeUtility.SEED;
            return Utils.HashCodeUtility.Hash(hash, SearchText);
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
