/*
 * A next-fragment move whose positions come from an alert-based search strategy, built from the
 * model, track collection and filter. When the base command completes, it moves the archive
 * iterator adapter for one internal id to the new position, using the fragment's own seek mode.
 * The adapter and the video data are checked through Guard at construction. The internal id is
 * stored as given.
 */
using System;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.OpenGL.ArchiveIterator;
using DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand.PositionSearchStrategies;
using DRAREREX.System.Video.OpenGL.Model;
using DRAREREX.System.Video.OpenGL.TrackData;
using garvito.ngp.BusinessLayer;
using DRAREREX.Framework.Utility;

namespace DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand
{
    public class MoveToNextFragmentWithoutTimelineNotificationCommand : MoveToNextFragmentCommand
    {
        private readonly ArchiveIteratorAdapter _archiveIteratorAdapter;
        private readonly int _internalId;
        private readonly VideoData _videoData;

        public MoveToNextFragmentWithoutTimelineNotificationCommand(ArchiveModel model, ITrackCollection trackCollection, TrackDataFilter trackDataFilter, ArchiveIteratorAdapter archiveIteratorAdapter, Int32 internalId, VideoData videoData)
            : base(model, new AlertsPositionSearchStrategy(model, trackCollection, trackDataFilter))
        {
            _archiveIteratorAdapter = Guard.ArgumentNotNull(archiveIteratorAdapter, nameof(archiveIteratorAdapter));
            _internalId = internalId;
            _videoData = Guard.ArgumentNotNull(videoData, "VideoData");
        }

        protected override void ApplyActionForCompletedCommand(FragmentPosition newFragmentPosition, DateTime newPosition)
        {
            // The seek mode comes from the found fragment, so the adapter repositions with that
            // fragment's seek mode rather than a fixed one.
            _archiveIteratorAdapter.ChangeArchivePosition(_internalId, newPosition, newFragmentPosition.GetSeekPosition());
        }
    }
}
