/*
 * Identifies one fragment thumbnail of a search result by its archive position, sort value, track
 * id and event id, and carries its detector event alongside. Keys order by time first, so a sorted
 * collection lists fragments chronologically. Equality and hashing use the same four values and
 * leave the detector event out.
 */
using System;

using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.Framework.UI.Contracts.GraphicControls.ArchivePanel.SearchFragments;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Controllers.Archive.SearchFragments
{
    public class SearchFragmentKey : IComparable<SearchFragmentKey>
    {
        public SearchFragmentKey(long sortBy, DateTime position, Guid eventId, Guid trackId, DetectorEventArgs detectorEvent)
        {
            FragmentPosition = position;
            EventId = eventId;
            TrackId = trackId;
            SortBy = sortBy;
            DetectorEvent = detectorEvent;
        }

        /// <summary>
        /// Takes the four identifying values from the thumbnail and the detector event arguments
        /// from its metadata.
        /// </summary>
        public SearchFragmentKey(ISearchFragmentThumbnail thumbnail)
            : this(thumbnail.SortBy, thumbnail.FragmentPosition, thumbnail.EventId, thumbnail.TrackId, thumbnail.Metadata.DetectorEventArgs)
        {
        }

        public long SortBy
        {
            get;
        }

        public DateTime FragmentPosition
        {
            get;
        }

        public Guid TrackId
        {
            get;
        }

        public Guid EventId
        {
            get;
        }

        public DetectorEventArgs DetectorEvent
        {
            get;
        }

        /// <summary>
        /// Ties are broken field by field: two keys at the same position with SortBy 5 and 7
        /// compare negative. Only keys equal in all four values compare 0, which matches Equals.
        /// </summary>
        public int CompareTo(SearchFragmentKey other)
        {
            int ret = FragmentPosition.CompareTo(other.FragmentPosition);
            if (ret == 0)
            {
                ret = SortBy.CompareTo(other.SortBy);
            }

            if (ret == 0)
            {
                ret = TrackId.CompareTo(other.TrackId);
            }
            if (ret == 0)
            {
                ret = EventId.CompareTo(other.EventId);
            }
            return ret;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // Any object that is not a SearchFragmentKey, including null, is unequal.
            SearchFragmentKey key = obj as SearchFragmentKey;
            if (key is null)
            {
                return false;
            }
            return (FragmentPosition == key.FragmentPosition)
                && (TrackId == key.TrackId)
                && (EventId == key.EventId)
                && (SortBy == key.SortBy);
        }

        public override int GetHashCode()
        {
            // The hash is built over the same four values Equals compares, so equal keys hash
            // alike.
            return new object[]
                {
                FragmentPosition, TrackId, EventId, SortBy
                }.GetHashForObjects();
        }
    }
}
