using System;
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Archive.Data;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Contracts.Model.TrackData;
using DRAREREX.System.Video.OpenGL.TrackData.Fragment;

namespace DRAREREX.System.Video.OpenGL.TrackData.FragmentCollection
{
  /// <summary>
  /// Коллекция драфментов данных детекторов. 
  /// </summary>
  public class DetectorTriggeringFragmentCollection
    : AbstractFragmentCollection<IDetectorTriggeringFragment, ITimelineTrackDetectorTriggeringData>
  {
    /// <summary>
    /// Always reports an empty range and leaves every fragment as it is, whatever the predicate
    /// matches.
    /// </summary>
    public override TimeRange RemoveContent(Func<ITimelineTrackDetectorTriggeringData, bool> predicate)
    {
      return TimeRange.Empty;
    }

    /// <summary>
    /// Получает массив данных из коллекции в течение заданного промежутка времени и соответствующих определенному обработчику данных.
    /// </summary>
    /// <param name="range">Временной промежуток.</param>
    /// <param name="trackDataFilter">Обработчик данных данных, извлекаемых из коллекции.</param>
    /// <param name="predicate">Функция, определяющая попадание данных в выборку.</param>
    /// <returns>Массив данных из коллекции.</returns>
    public override IList<ITimelineTrackDetectorTriggeringData> ExtractDataFor(TimeRange range, ITrackDataFilter trackDataFilter, 
      Func<ITimelineTrackDetectorTriggeringData, bool> predicate = null)
    {
      // Fragments can overlap after concatenation, so one event may come from several of them;
      // grouping by EventGuid keeps the first copy only. Ordering by Begin and then by EventGuid
      // makes the result stable when two events start at the same moment.
      IList<ITimelineTrackDetectorTriggeringData> returnValue = All()
        .SelectMany(fragment => fragment.ExtractDataFor(range, trackDataFilter, predicate))
        .GroupBy(detectorEvent => detectorEvent.EventGuid)
        .Select(group => group.First())
        .OrderBy(detectorEvent => detectorEvent.Range.Begin)
        .ThenBy(detectorEvent => detectorEvent.EventGuid)
        .ToList();

      return returnValue;
    }

    /// <summary>
    /// Производит операцию конкатенации двух фрагментов одного типа.
    /// </summary>
    /// <param name="firstFragment">Первый фрагмент.</param>
    /// <param name="secondFragment">Второй фрагмент.</param>
    /// <param name="precision">Точность исчисления. Фрагменты получают общие данные.</param>
    /// <returns>Объединенный фрагмент.</returns>
    protected override IDetectorTriggeringFragment ConcatTwoFragment(IDetectorTriggeringFragment firstFragment, IDetectorTriggeringFragment secondFragment, TimeSpan precision)
    {
      Guard.ArgumentNotNull(firstFragment, "firstFragment");
      Guard.ArgumentNotNull(secondFragment, "secondFragment");

      // Both checks use the same tolerance, so fragments that merely touch or miss each other by
      // less than the precision still count as intersecting. For example, with a precision of 500
      // ms, a first fragment ending at 10:00:00.000 and a second beginning at 10:00:00.300 are
      // merged.
      if (MathHelper.DateTimeCompare(firstFragment.End, secondFragment.Begin, (uint)precision.TotalMilliseconds) < 0
        || MathHelper.DateTimeCompare(firstFragment.Begin, secondFragment.End, (uint)precision.TotalMilliseconds) > 0)
      {
        // Null tells the caller that these two fragments stay separate.
        Log.Error("Segments do not intersect.");
        return null;
      }

      var concatedRange = GetConcatFragmentRange(firstFragment, secondFragment);

      var mergedCollection = mergeTrackDetectorTriggeringCollections(firstFragment.GetContent(), secondFragment.GetContent());

      var result = new DetectorTriggeringFragment(concatedRange, mergedCollection);

      return result;
    }

    /// <summary>
    /// Объединение коллекций данных
    /// </summary>
    private static IEnumerable<ITimelineTrackDetectorTriggeringData> mergeTrackDetectorTriggeringCollections(IEnumerable<ITimelineTrackDetectorTriggeringData> first, 
      IEnumerable<ITimelineTrackDetectorTriggeringData> second)
    {
      // This copies the first sequence, so the source fragment's content is never changed here.
      // BinarySearch below assumes the copy is already sorted by CompareTo.
      var result = new List<ITimelineTrackDetectorTriggeringData>(first);

      foreach (var detectorTriggeringData in second)
      {
        // BinarySearch uses CompareTo, which orders by Range.Begin and then EventGuid. An item
        // from the second sequence is skipped only when an item with the same EventGuid is found.
        int index = result.BinarySearch(detectorTriggeringData);

        if (index < 0)
        {
          // ~index is the insertion point that BinarySearch returns for a missing item, so the
          // list stays in order.
          result.Insert(~index, detectorTriggeringData);
        }
      }
      // This re-sort keeps the list in order even if the first sequence did not arrive sorted.
      result.Sort();

      return result;
    }
  }
}
