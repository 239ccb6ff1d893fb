/*
 * Builds the TrackDataUpdaterTemperaturePart that turns temperature detector events into timeline
 * alerts, wrapping an ITemperatureAsyncProcessor; the base Build cancels the track's pending
 * requests before the part is created.
 */
using System;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Contracts.Model.AsyncProcessor;
using DRAREREX.System.Video.Contracts.Model.TrackData;

namespace DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand.TrackDataUpdater.Builder
{
    public class TrackDataUpdaterPartBuilderForTemperature : TrackDataUpdaterPartBuilderBase<ITemperatureAsyncProcessor>
    {
        /// <summary>
        /// Starts disabled; support needs extended data, per the base check.
        /// </summary>
        public TrackDataUpdaterPartBuilderForTemperature(ITemperatureAsyncProcessor processor)
            : base(processor, false)
        {
        }

        protected override ITrackDataUpdaterPart CreateTrackData(ITrack track)
        {
            return new TrackDataUpdaterTemperaturePart(track, Processor);
        }

        public override Type ConstructingType
        {
            get { return typeof (TrackDataUpdaterTemperaturePart); }
        }
    }
}
