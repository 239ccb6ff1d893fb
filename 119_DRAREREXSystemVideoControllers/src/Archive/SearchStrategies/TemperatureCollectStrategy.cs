/*
 * Searches one track's archive for temperature alert events. The constructor turns the caller's
 * span and numeric unit into one TemperatureQueryParams, and limits the base class's filter to
 * FlagType.Temperature. The base class feeds that query to the temperature updater through
 * SetQuery whenever a search starts.
 */
using System;
using DRAREREX.BusinessLayer.Contracts.DetectorEventDetails;
using DRAREREX.BusinessLayer.Contracts.SystemEvents.AsyncProcessor;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Controllers.Archive;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand.TrackDataUpdater;

namespace DRAREREX.System.Video.Controllers.Archive.SearchStrategies
{
    public class TemperatureCollectStrategy : TrackAlertEventCollectStrategy<TrackDataUpdaterTemperaturePart>
    {
        private readonly TemperatureQueryParams _requestedQuery;

        #region .ctor
        /// <summary>
        /// Constructs an instance of the class.
        /// </summary>
        /// <param name="model">Player model.</param>
        /// <param name="archiveController">Archive controller.</param>
        /// <param name="trackId">Track, on which to seek.</param>
        /// <param name="temperatureSpan">Temperature span.</param>
        /// <param name="temperatureUnit">Temperature unit.</param>
        /// <param name="range">Time range within which to search.</param>
        public TemperatureCollectStrategy(
            IArchiveModel model, IArchiveController archiveController, Guid trackId,
            ValueRange<int> temperatureSpan, uint temperatureUnit, TimeRange range)
            : base(model, archiveController, trackId, range,
                new[]
                {
                    FlagType.Temperature
                })
        {
            // The query is built once here and reused by every later search run. C# does not check
            // a cast from uint to an enum, so any unit number passes through, even one with no
            // named ETemperatureUnit member.
            _requestedQuery = new TemperatureQueryParams
            {
               Span = temperatureSpan,
               Unit = (ETemperatureUnit)temperatureUnit
            };
        }
        #endregion

        /// <summary>
        /// The range passed in comes from the base class's getCorrectedQueryRange, not from the
        /// range given to the constructor.
        /// </summary>
        protected override void SetQuery(TrackDataUpdaterTemperaturePart updater, TimeRange range)
        {
            updater.SetQuery(_requestedQuery, range);
        }
    }
}
