using System;
using System.Collections.Concurrent;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.UI.Contracts.Archive.Data;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts;
using DRAREREX.System.Video.Contracts.Controllers.Archive;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand.TrackDataUpdater;

namespace DRAREREX.System.Video.Controllers.Archive.SearchStrategies
{
    /// <summary>
    /// Command, asynchronously searches for the face within the archive of specified track and specified period.
    /// </summary>
    public class FaceCollectStrategy : TrackAlertEventCollectStrategy<TrackDataUpdaterFacePart>
    {
        /// <summary>
        /// Passed straight to the updater part; this class does not validate or copy it.
        /// </summary>
        private readonly FaceQueryParams _requestedQuery;

        #region .ctor
        /// <summary>
        /// Constructs an instance of the class.
        /// </summary>
        /// <param name="model">Player model.</param>
        /// <param name="archiveController">Archive controller.</param>
        /// <param name="trackId">Track, on which to seek.</param>
        /// <param name="queryParams">Face query params.</param>
        /// <param name="range">Time range within which to search.</param>
        public FaceCollectStrategy(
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
        /// The range is the clipped search range: no earlier than the archive start and no later
        /// than now.
        /// </summary>
        protected override void SetQuery(TrackDataUpdaterFacePart updater, TimeRange range)
        {
            updater.SetQuery(_requestedQuery, range);
        }
    }

}
