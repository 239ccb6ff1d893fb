/*
 * Collects MomentQuest fragments on a track through TrackAlertEventCollectStrategy, filtering on
 * the Mq flag. The VMDA source, query, range and heat-map flag given here are passed on to the
 * base's MomentQuest updater part.
 */
namespace DRAREREX.System.Video.Controllers.Archive.SearchStrategies
{
    using global::System;
    using DRAREREX.BusinessLayer.Contracts;
    using DRAREREX.BusinessLayer.Contracts.MediaSource;
    using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI;
    using DRAREREX.Framework.Utility;
    using DRAREREX.System.Video.Contracts.Controllers.Archive;
    using DRAREREX.System.Video.Contracts.Model;
    using DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand.TrackDataUpdater;

    public class MqFragmentsCollectStrategy : TrackAlertEventCollectStrategy<TrackDataUpdaterMomentQuestPart>
    {
        private readonly IMqQuery _requestedQuery;

        private readonly bool _isHeatMap;

        private readonly IVmdaSource _vmdaSource;

        public MqFragmentsCollectStrategy(
            IArchiveModel model,
            IArchiveController archiveController,
            Guid trackId,
            IVmdaSource vmdaSource,
            IMqQuery query,
            TimeRange range,
            bool isHeatMap) : base(model, archiveController, trackId, range, new[] { FlagType.Mq })
        {
            _requestedQuery = query;
            _isHeatMap = isHeatMap;
            _vmdaSource = vmdaSource;
        }

        public global::System.Collections.Generic.Dictionary<DateTime, Int32[]> GetCurrentHeatMap()
        {
            // Returns whatever heat map the updater currently holds.
            return Updater.GetCurrentHeatMap();
        }

        /// <summary>
        /// The override hands the stored source, query and heat-map flag to the updater, together
        /// with the range it receives.
        /// </summary>
        protected override void SetQuery(TrackDataUpdaterMomentQuestPart updater, TimeRange range)
        {
            updater.SetQuery(_vmdaSource, _requestedQuery, range, _isHeatMap);
        }
    }
}
