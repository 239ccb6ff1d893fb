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
    /// Command, asynchronously searches for the barcode within the archive of specified track and specified period.
    /// </summary>
    public class BarcodeCollectStrategy : TrackAlertEventCollectStrategy<TrackDataUpdaterBarcodePart>
    {
        /// <summary>
        /// Built once in the constructor and reused by every search this instance runs.
        /// </summary>
        private readonly BarcodeQueryParams _requestedQuery;

        #region .ctor
        /// <summary>
        /// Constructs an instance of the class.
        /// </summary>
        /// <param name="model">Player model.</param>
        /// <param name="archiveController">Archive controller.</param>
        /// <param name="trackId">Track, on which to seek.</param>
        /// <param name="barcode">Barcode to look for.</param>
        /// <param name="range">Time range within which to search.</param>
        public BarcodeCollectStrategy(
            IArchiveModel model, IArchiveController archiveController, Guid trackId, string barcode, TimeRange range)
            : base(
                model, archiveController, trackId, range,
                new[]
                {
                    FlagType.Barcode
                })
        {
            // The bare barcode string is wrapped into the query object that the updater part
            // accepts.
            _requestedQuery = new BarcodeQueryParams
            {
                Barcode = barcode
            };
        }
        #endregion

        /// <summary>
        /// Called by the base search just before the updater is injected into the model. The range
        /// is already clipped to the archive start and to the current time.
        /// </summary>
        protected override void SetQuery(TrackDataUpdaterBarcodePart updater, TimeRange range)
        {
            updater.SetQuery(_requestedQuery, range);
        }
    }
}
