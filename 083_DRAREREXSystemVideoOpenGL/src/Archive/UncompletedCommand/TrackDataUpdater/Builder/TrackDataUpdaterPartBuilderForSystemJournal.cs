/*
 * Builds the track-data updater part that fills a track from the system journal. Before creating a
 * part bound to a track and the shared processor, Build clears every pending journal request for
 * that track's Id. IsSupported accepts any track parameters, and ConstructingType reports which
 * part type Build produces.
 */
using System;
using DRAREREX.Framework.UI.Contracts;
using DRAREREX.Framework.Utility;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Contracts.Model.AsyncProcessor;
using DRAREREX.System.Video.Contracts.Model.TrackData;

namespace DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand.TrackDataUpdater.Builder
{
    public class TrackDataUpdaterPartBuilderForSystemJournal : TrackDataUpdaterPartBuilderBase
    {
        private readonly ISystemJournalAsyncProcessor _processor;

        public TrackDataUpdaterPartBuilderForSystemJournal(ISystemJournalAsyncProcessor processor) : base(true)
        {
            // The processor is shared by every part this builder creates, so the null check here
            // protects all of them.
            _processor = Guard.ArgumentNotNull(processor, "processor");
        }

        public override ITrackDataUpdaterPart Build(ITrack track)
        {
            Guard.ArgumentNotNull(track, "track");

            // Pending requests are matched by the track's Id, so this drops all outstanding
            // journal queries for the track before the new part starts issuing its own.
            _processor.CancelAllRequestsForViewportId(track.Id);

            var part = new TrackDataUpdaterSystemJournalPart(track, _processor);
            return part;
        }

        public override bool IsSupported(ITrackParams trackParams)
        {
            // No parameters are examined, so this builder qualifies for every track.
            return true;
        }

        public override Type ConstructingType
        {
            get { return typeof (TrackDataUpdaterSystemJournalPart); }
        }
    }
}
