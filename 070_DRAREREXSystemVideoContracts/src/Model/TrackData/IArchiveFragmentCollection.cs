/*
 * Extends the archive fragment collection with record checks for a range, clearing of a range, and
 * settable archive borders.
 */
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.Contracts.Model.TrackData
{
    public interface IArchiveFragmentCollection<T> : IFragmentCollection<IArchiveFragment, T>
    {
        bool HasRecordForRange(TimeRange range);
        bool HasRecordForRange(TimeRange range, out TimeRange recordRange);
        void ClearDataInRange(TimeRange rangeToRemove);
        TimeRange ArchiveBorders { get; set; }
    }
}
