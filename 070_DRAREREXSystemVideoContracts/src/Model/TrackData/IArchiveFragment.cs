using System;
using System.Collections.Generic;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Contracts.Model.TrackData
{
    /// <summary>
    /// Свойства и методы, характерные для фрагмента данных на видеошкалу из архива
    /// </summary>    
    public interface IArchiveFragment : IFragment<TimeRange>
    {
        /// <summary>
        /// When true, recordRange gives the record that covers the range.
        /// </summary>
        bool HasRecordForRange(TimeRange range, out TimeRange recordRange);
        /// <summary>
        /// Extracts recorded ranges that pass both the filter and the predicate.
        /// </summary>
        IList<TimeRange> ExtractDataFor(
            TimeRange range,
            ITrackDataFilter trackDataFilter,
            Func<TimeRange, bool> predicate);
    }
}
