namespace DRAREREX.System.Video.Controllers.Archive.SearchFragments
{
    using global::System;
    using global::System.Drawing;
    using DRAREREX.BusinessLayer.Contracts;
    using DRAREREX.Framework.Utility;
    using DRAREREX.System.Video.Contracts.Controllers.Archive;

    /// <summary>
    /// The older request path's searches (119 SearchRequestForwarder): each searches the timeline's visible span, or
    /// the whole archive, of this controller's track.
    /// </summary>
    public partial class ArchiveSearchFragmentController
    {
        public void SearchForAlerts(SearchFragmentEventFilter filter, bool useTimelineRange, IArchiveController archiveController)
        {
            Search(filter, getSearchRange(useTimelineRange), archiveController);
        }

        /// <summary>
        /// The time search: count frames spread evenly over the range.
        /// </summary>
        public void SearchForTime(int count, bool useTimelineRange, IArchiveController archiveController)
        {
            var range = getSearchRange(useTimelineRange);
            var filter = new SearchFragmentEventFilter
            {
                SliceSearch = true,
                ResultCount = count,
                SliceInterval = TimeSpan.FromTicks((range.End - range.Begin).Ticks / Math.Max(count, 1)),
            };
            Search(filter, range, archiveController);
        }

        /// <summary>
        /// The older MomentQuest request is a query text; the server's MomentQuest search takes only a structured
        /// query (an IMqQuery's QueryDescription), which no text is read into.
        /// </summary>
        public void SearchForMq(string query, bool useTimelineRange, RectangleF bounds, IArchiveController archiveController)
        {
            throw new NotSupportedException("The MomentQuest search takes a query description, not a query text.");
        }

        private TimeRange getSearchRange(bool useTimelineRange)
        {
            return useTimelineRange ? _model.ArchiveRange : _model.ArchiveBorders;
        }
    }
}
