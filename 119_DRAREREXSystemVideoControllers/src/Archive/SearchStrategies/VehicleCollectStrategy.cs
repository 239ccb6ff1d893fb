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
    /// Command, asynchronously searches for the vehicle within the archive of specified track and specified period.
    /// </summary>
    public class VehicleCollectStrategy : TrackAlertEventCollectStrategy<TrackDataUpdaterVehiclePart>
    {
        /// <summary>
        /// Sent unchanged to the vehicle updater part for every search.
        /// </summary>
        private readonly VehicleQueryParams _requestedQuery;

        #region .ctor
        /// <summary>
        /// Constructs an instance of the class.
        /// </summary>
        /// <param name="model">Player model.</param>
        /// <param name="archiveController">Archive controller.</param>
        /// <param name="trackId">Track, on which to seek.</param>
        /// <param name="query">Query params.</param>
        /// <param name="range">Time range within which to search.</param>
        public VehicleCollectStrategy(
            IArchiveModel model, IArchiveController archiveController, Guid trackId, VehicleQueryParams query,
            TimeRange range)
            : base(
                model, archiveController, trackId, range, new[]
                    {
                        FlagType.EntryVehicle, FlagType.ExitVehicle
                    })
        {
            _requestedQuery = query;
        }
        #endregion

        /// <summary>
        /// Receives the range already clipped to the archive start and to the current time.
        /// </summary>
        protected override void SetQuery(TrackDataUpdaterVehiclePart updater, TimeRange range)
        {
            updater.SetQuery(_requestedQuery, range);
        }
    }

}
