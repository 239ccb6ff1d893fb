/*
 * Builds and refreshes the single track shown by a rollback timeline. CreateTrackUiCollection
 * converts only the first track data entry into a TrackUI with no flags, caches it and hands it to
 * the timeline through SetTrack. UpdateTrackUiCollection rebuilds segments for each data entry
 * whose TrackId matches the cached track, then calls UpdateTrack. Updates do nothing until a track
 * has been created.
 */
using System.Collections.Generic;
using System.Linq;
using DRAREREX.Framework.UI.Contracts.Archive.Data;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.Rollback;
using DRAREREX.Framework.UI.Contracts.GraphicControls.Timeline.TrackUI;
using DRAREREX.Framework.UI.GraphicControls.Timeline.Track;
using DRAREREX.Framework.BaseUtils;

namespace DRAREREX.Framework.UI.GraphicControls.Timeline.TrackBuilder
{
    public class RollbackTrackBuilder : BaseTimelineTrackBuilder<IRollbackTimeScale>
    {
        private readonly IRollbackTimeline _timeline;
        private ITrackUI _track;

        public RollbackTrackBuilder(IRollbackTimeline timeline) : base(timeline)
        {
            _timeline = Guard.ArgumentNotNull(timeline, "timeline");
        }

        protected override void CreateTrackUiCollection()
        {
            // When Data is empty, _track stays null, so every later update returns at once.
            if (Data.Any())
            {
                ITimelineTrackData track = Data.First();
                _track = convertTrackDataToUI(track);
                _timeline.SetTrack(_track);
            }
        }

        private ITrackUI convertTrackDataToUI(ITimelineTrackData track)
        {
            // An empty flag list is passed, so rollback tracks are built without flags. The out
            // parameter supplies the full segment collection alongside the drawing-optimised one.
            var trackSegmentsOptimizedForDrawing = GetArchiveSegmentsUiForTrack(track, new List<IFlagUI>(), out SynchronizedCollection<ISegmentUI> segments);
            var newTrack = new Track.TrackUI(trackSegmentsOptimizedForDrawing, track.TrackId, track.Camera, track.Archives, segments);
            return newTrack;
        }

        protected override void UpdateTrackUiCollection(bool updateCache)
        {
            if (_track == null)
            {
                return;
            }

            foreach (var track in Data)
            {
                if (track.TrackId == _track.TrackId)
                {
                    var segmentsOptimizedForDrawing = GetArchiveSegmentsUiForTrack(track, new List<IFlagUI>(), out SynchronizedCollection<ISegmentUI> segments);
                    _track.UpdateSegments(segmentsOptimizedForDrawing, segments);
                }
            }

            // The timeline is notified even if no data entry matched the cached TrackId.
            _timeline.UpdateTrack(_track);
        }

    }
}
