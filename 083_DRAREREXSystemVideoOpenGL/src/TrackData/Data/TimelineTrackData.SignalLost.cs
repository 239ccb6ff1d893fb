using System.Collections.Generic;
using System.Linq;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.OpenGL.TrackData.Data
{
  public partial class TimelineTrackData
  {
    /// <summary>
    /// The track's data collects no signal losses.
    /// </summary>
    public IEnumerable<TimeRange> SignalLostCollection => Enumerable.Empty<TimeRange>();
  }
}
