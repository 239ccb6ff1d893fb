/*
 * Builds TrackDataUpdaterExternalEventsPart instances over an IExternalEventsAsyncProcessor,
 * relying on the base Build to validate the track and cancel its pending requests before creation.
 */
using System;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Contracts.Model.AsyncProcessor;
using DRAREREX.System.Video.Contracts.Model.TrackData;

namespace DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand.TrackDataUpdater.Builder
{
    public class
        TrackDataUpdaterPartBuilderForExternalEvents : TrackDataUpdaterPartBuilderBase<IExternalEventsAsyncProcessor>
    {
        /// <summary>
        /// Passing false starts the builder disabled; IsSupported is inherited, so it needs
        /// extended data.
        /// </summary>
        public TrackDataUpdaterPartBuilderForExternalEvents(IExternalEventsAsyncProcessor processor)
            : base(processor, false)
        {
        }

        protected override ITrackDataUpdaterPart CreateTrackData(ITrack track)
        {
            return new TrackDataUpdaterExternalEventsPart(track, Processor);
        }

        public override Type ConstructingType
        {
            get { return typeof (TrackDataUpdaterExternalEventsPart); }
        }
    }
}
