using System;
using DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controllers.Archive;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand.TrackDataUpdater;

namespace DRAREREX.System.Video.Controllers.Archive.SearchStrategies
{
    /// <summary>
    /// Command, asynchronously searches for the face contact within the archive of specified track and specified period.
    /// </summary>
    public class FaceContactCollectStrategy : TrackAlertEventCollectStrategy<TrackDataUpdaterFaceContactPart>
    {
        /// <summary>
        /// Uses the same FaceQueryParams type as the face search. This strategy differs only in the
        /// updater part it drives.
        /// </summary>
        private readonly FaceQueryParams _requestedQuery;

        #region .ctor
        /// <summary>
        /// Constructs an instance of the class.
        /// </summary>
        /// <param name="model">Player model.</param>
        /// <param name="archiveController">Archive controller.</param>
        /// <param name="trackId">Track, on which to seek.</param>
        /// <param name="queryParams">Contact query params.</param>
        /// <param name="range">Time range within which to search.</param>
        public FaceContactCollectStrategy(
            IArchiveModel model, IArchiveController archiveController, Guid trackId, FaceQueryParams queryParams,
            TimeRange range)
            : base(
                model, archiveController, trackId, range,
                new[]
                {
                    FlagType.Face
                })
        {
            _requestedQuery = queryParams;
        }
        #endregion

        /// <summary>
        /// Runs before the event handlers are attached and before injection, so the updater already
        /// holds the query when it starts.
        /// </summary>
        protected override void SetQuery(TrackDataUpdaterFaceContactPart updater, TimeRange range)
        {
            updater.SetQuery(_requestedQuery, range);
        }
    }

}
