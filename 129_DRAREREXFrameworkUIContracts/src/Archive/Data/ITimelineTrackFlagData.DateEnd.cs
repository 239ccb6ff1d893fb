using System;

namespace DRAREREX.Framework.UI.Contracts.Archive.Data
{
    public partial interface ITimelineTrackFlagData
    {
        /// <summary>
        /// When the flagged event ends (the older track builder, 133 UpdateTrackUiCommand, sizes its flags by it).
        /// </summary>
        DateTime DateEnd { get; }
    }
}
