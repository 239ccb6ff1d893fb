/*
 * Builds TrackDataUpdaterPARPart instances over an IPARAsyncProcessor; the base Build validates
 * the track and cancels its requests on this processor first.
 */
using System;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Contracts.Model.AsyncProcessor;
using DRAREREX.System.Video.Contracts.Model.TrackData;

namespace DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand.TrackDataUpdater.Builder
{
    public class TrackDataUpdaterPartBuilderForPAR : TrackDataUpdaterPartBuilderBase<IPARAsyncProcessor>
    {
        /// <summary>
        /// Disabled at construction; inherits the extended-data support check.
        /// </summary>
        public TrackDataUpdaterPartBuilderForPAR(IPARAsyncProcessor processor)
            : base(processor, false)
        {
        }

        protected override ITrackDataUpdaterPart CreateTrackData(ITrack track)
        {
            return new TrackDataUpdaterPARPart(track, Processor);
        }

        public override Type ConstructingType
        {
            get { return typeof(TrackDataUpdaterPARPart); }
        }
    }
}
