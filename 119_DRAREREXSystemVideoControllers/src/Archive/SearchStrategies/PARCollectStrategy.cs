using System;
using System.Collections.Concurrent;
using DRAREREX.BusinessLayer.Contracts;
using DRAREREX.BusinessLayer.Contracts.Domain.Archive;
using DRAREREX.BusinessLayer.Contracts.SystemEvents;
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
    /// Command, asynchronously searches for the PAR within the archive of specified track and specified period.
    /// </summary>
    public class PARCollectStrategy : TrackAlertEventCollectStrategy<TrackDataUpdaterPARPart>
    {
        /// <summary>
        /// Stored as given and reused unchanged on each repeated search.
        /// </summary>
        private readonly PARQueryParams _requestedQuery;

        #region .ctor
        /// <summary>
        /// Constructs an instance of the class.
        /// </summary>
        /// <param name="model">Player model.</param>
        /// <param name="archiveController">Archive controller.</param>
        /// <param name="trackId">Track, on which to seek.</param>
        /// <param name="queryParams">Query params.</param>
        /// <param name="range">Time range within which to search.</param>
        public PARCollectStrategy(
            IArchiveModel model, IArchiveController archiveController, Guid trackId,
            PARQueryParams queryParams, TimeRange range)
            : base(
                model, archiveController, trackId, range,
                new[]
                {
                    FlagType.Par
                })
        {
            _requestedQuery = queryParams;
        }
        #endregion

        /// <summary>
        /// Called once per SearchAction, before the fragment and completion handlers are attached.
        /// </summary>
        protected override void SetQuery(TrackDataUpdaterPARPart updater, TimeRange range)
        {
            updater.SetQuery(_requestedQuery, range);
        }
    }

}
