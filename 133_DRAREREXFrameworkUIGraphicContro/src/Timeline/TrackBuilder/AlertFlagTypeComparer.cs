/*
 * Sorts track flag data by a fixed rank per FlagType, then by Date, then by AlertGuid, so entries
 * for distinct alerts never tie. FlagUi.Sort uses it to order the entries of a grouped flag.
 */
using System.Collections.Generic;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.UI.Contracts.Archive.Data;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI;

namespace DRAREREX.Framework.UI.GraphicControls.Timeline.TrackBuilder
{
  public class AlertFlagTypeComparer : IComparer<ITimelineTrackFlagData>
  {
    public int Compare(ITimelineTrackFlagData x, ITimelineTrackFlagData y)
    {
      Guard.ArgumentNotNull(x, nameof(x));
      Guard.ArgumentNotNull(y, nameof(y));

      // A rank of 0 means the type is missing from the table; it is logged and asserted, then
      // still compared, so such entries sort ahead of every ranked type.
      var xOrder = getFlagTypeOrder(x.Type);
      var yOrder = getFlagTypeOrder(y.Type);

      Guard.LogAndAssert(xOrder != 0, "[AlertFlagTypeComparer] x.Type= '{0}' is not in flag type order source", x.Type);
      Guard.LogAndAssert(yOrder != 0, "[AlertFlagTypeComparer] y.Type= '{0}' is not in flag type order source", y.Type);

      var result = xOrder.CompareTo(yOrder);
      if(result == 0)
      {
        // Equal ranks fall back to the date; for example, NoVideoData and AlertCompleted both rank
        // 7, so their order rests on Date alone.
        result = x.Date.CompareTo(y.Date);
      }

      if(result == 0)
      {
        result = x.AlertGuid.CompareTo(y.AlertGuid);
      }

      return result;
    }

    /// <summary>
    /// A lower rank sorts first, so ArchiveGap at 1 comes before MotionDetector at 12.
    /// </summary>
    private static int getFlagTypeOrder(FlagType flagType)
    {
      switch(flagType)
      {
      case FlagType.ArchiveGap:
        return 1;
      case FlagType.SynchronousRetryLive:
        return 2;
      case FlagType.UserInteraction:
        return 3;
      case FlagType.AlertP1AcceptedByMe:
        return 4;
      case FlagType.Alarm:
        return 5;
      case FlagType.AlertSopBreach:
        return 6;
      case FlagType.NoVideoData:
      case FlagType.AlertCompleted:
        return 7;
      case FlagType.AlertP3AcceptedByMe:
        return 8;
      case FlagType.AlertP1AcceptedByOther:
      case FlagType.AlertP2AcceptedByMe:
        return 9;
      case FlagType.AlertP3AcceptedByOther:
        return 10;
      case FlagType.AlertP2AcceptedByOther:
        return 11;
      case FlagType.MotionDetector:
        return 12;
      case FlagType.AuxFlag1:
        return 13;
      case FlagType.AuxFlag2:
        return 14;
      case FlagType.AuxFlag3:
        return 15;
      default:
        return 0;
      }
    }
  }
}
