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
    /// Command, asynchronously searches for the tampering within the archive of specified track and specified period.
    /// </summary>
    public class TamperingCollectStrategy : TrackAlertEventCollectStrategy<TrackDataUpdaterTamperingPart>
    {
        /// <summary>
        /// Stored as given and sent unchanged with each search's clipped range.
        /// </summary>
        private readonly TamperingQueryParams _requestedQuery;

        #region .ctor
        /// <summary>
        /// Constructs an instance of the class.
        /// </summary>
        /// <param name="model">Player model.</param>
        /// <param name="archiveController">Archive controller.</param>
        /// <param name="trackId">Track, on which to seek.</param>
        /// <param name="query">Query params.</param>
        /// <param name="range">Time range within which to search.</param>
        public TamperingCollectStrategy(
            IArchiveModel model, IArchiveController archiveController, Guid trackId,
            TamperingQueryParams query, TimeRange range)
            : base(
                model, archiveController, trackId, range, new[]
                    {
                        FlagType.Tampering
                    })
        {
            _requestedQuery = query;
        }
        #endregion

        /// <summary>
        /// The updater receives the query before it is injected into the model, so no download
        /// starts without it.
        /// </summary>
        protected override void SetQuery(TrackDataUpdaterTamperingPart updater, TimeRange range)
        {
            updater.SetQuery(_requestedQuery, range);
        }
    }

}
