/*
 * Declares a collection of T fragments whose items are of type U. It offers hole checks over a
 * range with a lazy buffer, adding fragments at a given precision, removing content by predicate
 * (which returns a TimeRange), and filtered extraction.
 */
using System;
using System.Collections.Generic;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Contracts.Model.TrackData
{
    public interface IFragmentCollection<T, U> where T : class, IFragmentBase
    {
        IEnumerable<T> All();
        void Clear();
        bool HasHolesInRange(TimeRange range, int lazyBuffer);
        void AddFragment(T fragmentToAdd, TimeSpan precision);
        TimeRange RemoveContent(Func<U, bool> predicate);
        IEnumerable<TimeRange> GetHoleCollectionInRange(TimeRange timeRange, int lazyBuffer);
        IList<U> ExtractDataFor(TimeRange range, ITrackDataFilter trackDataFilter, Func<U, bool> predicate = null);
    }
}
