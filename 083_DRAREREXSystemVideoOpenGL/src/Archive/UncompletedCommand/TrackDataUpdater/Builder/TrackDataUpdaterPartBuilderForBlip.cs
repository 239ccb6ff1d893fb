/*
 * Builds TrackDataUpdaterBlipPart instances over an IBlipAsyncProcessor; construction goes through
 * the base Build, which checks the track and cancels its pending requests first.
 */
using System;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Contracts.Model.AsyncProcessor;
using DRAREREX.System.Video.Contracts.Model.TrackData;

namespace DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand.TrackDataUpdater.Builder
{
    public class TrackDataUpdaterPartBuilderForBlip : TrackDataUpdaterPartBuilderBase<IBlipAsyncProcessor>
    {
        /// <summary>
        /// Starts disabled (false to the base) and inherits the extended-data support test.
        /// </summary>
        public TrackDataUpdaterPartBuilderForBlip(IBlipAsyncProcessor processor)
            : base(processor, false)
        {
        }

        protected override ITrackDataUpdaterPart CreateTrackData(ITrack track)
        {
            return new TrackDataUpdaterBlipPart(track, Processor);
        }

        public override Type ConstructingType
        {
            get { return typeof(TrackDataUpdaterBlipPart); }
        }
    }
}
