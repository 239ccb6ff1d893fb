/*
 * Builds TrackDataUpdaterBarcodePart instances over an IBarcodeAsyncProcessor, going through the
 * base Build, which cancels the track's pending requests first.
 */
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Contracts.Model.AsyncProcessor;
using System;
using DRAREREX.System.Video.Contracts.Model.TrackData;

namespace DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand.TrackDataUpdater.Builder
{
    public class TrackDataUpdaterPartBuilderForBarcode : TrackDataUpdaterPartBuilderBase<IBarcodeAsyncProcessor>
    {
        /// <summary>
        /// Passing false starts this builder disabled; it keeps the base IsSupported, so it applies
        /// only to params with extended data.
        /// </summary>
        public TrackDataUpdaterPartBuilderForBarcode(IBarcodeAsyncProcessor processor)
            : base(processor, false)
        {

        }

        protected override ITrackDataUpdaterPart CreateTrackData(ITrack track)
        {
            return new TrackDataUpdaterBarcodePart(track, Processor);
        }

        public override Type ConstructingType
        {
            get { return typeof(TrackDataUpdaterBarcodePart); }
        }
    }
}
