/*
 * Builds TrackDataUpdaterTamperingPart instances over an ITamperingAsyncProcessor, via the base
 * Build that cancels pending requests for the track id before CreateTrackData.
 */
using System;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Contracts.Model.AsyncProcessor;
using DRAREREX.System.Video.Contracts.Model.TrackData;

namespace DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand.TrackDataUpdater.Builder
{
    public class TrackDataUpdaterPartBuilderForTampering : TrackDataUpdaterPartBuilderBase<ITamperingAsyncProcessor>
    {
        /// <summary>
        /// False to the base: starts disabled, and IsSupported stays the extended-data default.
        /// </summary>
        public TrackDataUpdaterPartBuilderForTampering(ITamperingAsyncProcessor processor)
            : base(processor, false)
        {

        }

        protected override ITrackDataUpdaterPart CreateTrackData(ITrack track)
        {
            return new TrackDataUpdaterTamperingPart(track, Processor);
        }

        public override Type ConstructingType
        {
            get { return typeof(TrackDataUpdaterTamperingPart); }
        }
    }
}
