/*
 * Forwards archive search requests (alert, query-with-bounds and time searches) to the
 * search-fragment controller that hangs off the concrete archive controller. The result count, the
 * timeline-range flag and the history steps are fixed at construction. The forwarding methods read
 * the flag and the count, and hand the injected controller back to the search call.
 */
namespace DRAREREX.System.Video.Controllers.Archive.SearchFragments 
{
    using global::System.Collections.Generic;
    using global::System.Drawing;
    using DRAREREX.BusinessLayer.Contracts;
    using DRAREREX.Framework.Utility;
    using DRAREREX.System.Video.Contracts.Controllers.Archive;

    public class SearchRequestForwarder : ISearchRequestForwarder
    {
        private readonly IArchiveController _archiveController;

        public SearchRequestForwarder(int resultItemCount, IArchiveController archiveController, bool useTimelineRange, IEnumerable<FragmentSearchHistoryBaseStep> historySteps)
        {
            ResultItemCount = resultItemCount;
            _archiveController = archiveController;
            UseTimelineRange = useTimelineRange;
            HistorySteps = historySteps;
        }

        public int ResultItemCount { get; private set; }

        public bool UseTimelineRange { get; private set; }

        public IEnumerable<FragmentSearchHistoryBaseStep> HistorySteps { get; private set; }

        public void ForwarAlertRequest(SearchFragmentEventFilter eventFilter)
        {
            // The injected interface is converted with As<ArchiveController>() to reach
            // ArchiveSearchFragmentController, and the same instance is passed back as the last
            // argument.
            _archiveController.As<ArchiveController>().ArchiveSearchFragmentController.SearchForAlerts(eventFilter, UseTimelineRange, _archiveController);
        }

        /// <summary>
        /// Processes Moment Quest search request
        /// </summary>
        public void ForwardMqRequest(string query, RectangleF bounds)
        {
            _archiveController.As<ArchiveController>().ArchiveSearchFragmentController.SearchForMq(query, UseTimelineRange, bounds, _archiveController);
        }

        /// <summary>
        /// Запускает поиск по времени
        /// </summary>
        public void ForwardTimeRequest()
        {
            // Only the time search takes ResultItemCount; the alert and MQ searches do not use it.
            _archiveController.As<ArchiveController>().ArchiveSearchFragmentController.SearchForTime(ResultItemCount, UseTimelineRange, _archiveController);
        }
    }
}
