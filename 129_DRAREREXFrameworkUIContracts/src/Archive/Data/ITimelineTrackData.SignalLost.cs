using System.Collections.Generic;
using DRAREREX.Framework.Utility;

namespace DRAREREX.Framework.UI.Contracts.Archive.Data
{
    public partial interface ITimelineTrackData
    {
        /// <summary>
        /// The ranges where the camera's signal was lost (the older track builder, 133 UpdateTrackUiCommand, draws them).
        /// </summary>
        IEnumerable<TimeRange> SignalLostCollection { get; }
    }
}
