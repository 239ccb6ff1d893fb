/*
 * Builder whose parts are TrackDataUpdaterMomentQuestPart objects for a given track, reported
 * through ConstructingType; it passes false as the base constructor's second argument.
 */
using System;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Contracts.Model.AsyncProcessor;
using DRAREREX.System.Video.Contracts.Model.TrackData;

namespace DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand.TrackDataUpdater.Builder 
{
    public class TrackDataUpdaterPartBuilderForMomentQuest: TrackDataUpdaterPartBuilderBase<IMomentQuestAsyncProcessor>
    {
        public TrackDataUpdaterPartBuilderForMomentQuest(IMomentQuestAsyncProcessor processor): base(processor, false) { }

        protected override ITrackDataUpdaterPart CreateTrackData(ITrack track)
        {
            // Every part created gets the builder's single Processor.
            return new TrackDataUpdaterMomentQuestPart(track, Processor); 
        }

        public override Type ConstructingType { get { return typeof(TrackDataUpdaterMomentQuestPart); } }
    }
}
