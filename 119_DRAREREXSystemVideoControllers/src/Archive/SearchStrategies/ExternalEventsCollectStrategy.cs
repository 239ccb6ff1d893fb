using System;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controllers.Archive;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand.TrackDataUpdater;

namespace DRAREREX.System.Video.Controllers.Archive.SearchStrategies
{
    /// <summary>
    /// Command, asynchronously searches for the external event within the archive of specified track and specified period.
    /// </summary>
    public class ExternalEventsCollectStrategy : TrackAlertEventCollectStrategy<TrackDataUpdaterExternalEventsPart>
    {
        /// <summary>
        /// Stored trimmed, so leading or trailing spaces in the user's input have no effect on the
        /// search. A null query throws in the constructor.
        /// </summary>
        private readonly string _requestedQuery;

        /// <summary>
        /// Passed to the updater together with the query string; how titles are matched depends on
        /// the updater part.
        /// </summary>
        private readonly TitleSearchType _titleSearchType;

        #region .ctor
        /// <summary>
        /// Constructs an instance of the class.
        /// </summary>
        /// <param name="model">Player model.</param>
        /// <param name="archiveController">Archive controller.</param>
        /// <param name="trackId">Track, on which to seek.</param>
        /// <param name="query">Query string.</param>
        /// <param name="titleSearchType">Title search type.</param>
        /// <param name="range">Time range within which to search.</param>
        public ExternalEventsCollectStrategy(
            IArchiveModel model, IArchiveController archiveController, Guid trackId, string query,
            TitleSearchType titleSearchType, TimeRange range)
            : base(
                model, archiveController, trackId, range,
                new[]
                {
                    FlagType.ExternalEvent
                })
        {
            _titleSearchType = titleSearchType;
            _requestedQuery = query.Trim();
        }
        #endregion

        /// <summary>
        /// The external events updater takes the text and the match type as separate arguments, not
        /// a single query object.
        /// </summary>
        protected override void SetQuery(TrackDataUpdaterExternalEventsPart updater, TimeRange range)
        {
            updater.SetQuery(_requestedQuery, _titleSearchType, range);
        }
    }
}
