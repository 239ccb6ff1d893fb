/*
 * Builds TrackDataUpdaterVehiclePart instances over an IVehicleAsyncProcessor; the inherited Build
 * null-checks the track and cancels its pending requests first.
 */
using System;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Contracts.Model.AsyncProcessor;
using DRAREREX.System.Video.Contracts.Model.TrackData;

namespace DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand.TrackDataUpdater.Builder
{
    public class TrackDataUpdaterPartBuilderForVehicle : TrackDataUpdaterPartBuilderBase<IVehicleAsyncProcessor>
    {
        /// <summary>
        /// Passing false starts it disabled; IsSupported is the base extended-data test.
        /// </summary>
        public TrackDataUpdaterPartBuilderForVehicle(IVehicleAsyncProcessor processor)
            : base(processor, false)
        {
        }

        protected override ITrackDataUpdaterPart CreateTrackData(ITrack track)
        {
            return new TrackDataUpdaterVehiclePart(track, Processor);
        }

        public override Type ConstructingType
        {
            get { return typeof(TrackDataUpdaterVehiclePart); }
        }
    }
}
