/*
 * Searches one track's archive for blip alert events in a time range. The constructor fixes the
 * base class's flag filter to FlagType.Blip and keeps the caller's BlipQueryParams. The base class
 * then passes them through SetQuery to the blip updater each time a search starts.
 */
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
    public class BlipCollectStrategy : TrackAlertEventCollectStrategy<TrackDataUpdaterBlipPart>
    {
        private readonly BlipQueryParams _requestedQuery;

        public BlipCollectStrategy(
            IArchiveModel model, IArchiveController archiveController, Guid trackId, BlipQueryParams query, TimeRange range) :
                base(
                    model, archiveController, trackId, range,
                    new[]
                        {
                                FlagType.Blip
                        })
        {
            _requestedQuery = query;
        }

        /// <summary>
        /// Called from the base SearchAction at each search start, with the range already clamped
        /// to the archive's first record and to the current time.
        /// </summary>
        protected override void SetQuery(TrackDataUpdaterBlipPart updater, TimeRange range)
        {
            updater.SetQuery(_requestedQuery, range);
        }
    }

}
