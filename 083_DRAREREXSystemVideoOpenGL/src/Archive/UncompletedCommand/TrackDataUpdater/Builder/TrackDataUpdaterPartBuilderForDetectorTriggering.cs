/*
 * Builds TrackDataUpdaterDetectorTriggeringPart instances over an
 * IQueryDetectorTriggeringAsyncProcessor; true to the base makes it enabled from the start, and
 * the inherited Build cancels the track's pending requests before CreateTrackData.
 */
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Contracts.Model.AsyncProcessor;
using DRAREREX.System.Video.Contracts.Model.TrackData;
using System;
using DRAREREX.Framework.UI.Contracts;

namespace DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand.TrackDataUpdater.Builder
{
    public class TrackDataUpdaterPartBuilderForDetectorTriggering : TrackDataUpdaterPartBuilderBase<IQueryDetectorTriggeringAsyncProcessor>
    {
        public TrackDataUpdaterPartBuilderForDetectorTriggering(IQueryDetectorTriggeringAsyncProcessor processor)
            : base(processor, true)
        {

        }

        protected override ITrackDataUpdaterPart CreateTrackData(ITrack track)
        {
            return new TrackDataUpdaterDetectorTriggeringPart(track, Processor);
        }

        /// <summary>
        /// Overrides the extended-data default: this builder applies whenever the params report
        /// detector events.
        /// </summary>
        public override bool IsSupported(ITrackParams trackParams)
        {
            return trackParams.HasDetectorEvents;
        }

        public override Type ConstructingType
        {
            get { return typeof (TrackDataUpdaterDetectorTriggeringPart); }
        }
    }
}
