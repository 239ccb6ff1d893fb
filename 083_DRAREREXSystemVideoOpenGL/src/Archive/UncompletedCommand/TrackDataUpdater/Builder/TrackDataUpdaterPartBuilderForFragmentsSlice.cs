/*
 * Builds TrackDataUpdaterFragmentsSlicePart instances over an ISliceArchiveAsyncProcessor, using
 * the base Build to cancel the track's pending requests before creating the part.
 */
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Contracts.Model.AsyncProcessor;
using DRAREREX.System.Video.Contracts.Model.TrackData;
using System;

namespace DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand.TrackDataUpdater.Builder
{
    public class TrackDataUpdaterPartBuilderForFragmentsSlice : TrackDataUpdaterPartBuilderBase<ISliceArchiveAsyncProcessor>
    {
        /// <summary>
        /// Starts disabled, and unlike the archive builder keeps the base IsSupported, so it
        /// applies only to params with extended data.
        /// </summary>
        public TrackDataUpdaterPartBuilderForFragmentsSlice(ISliceArchiveAsyncProcessor processor)
            : base(processor, false)
        {

        }

        protected override ITrackDataUpdaterPart CreateTrackData(ITrack track)
        {
            return new TrackDataUpdaterFragmentsSlicePart(track, Processor);
        }

        public override Type ConstructingType
        {
            get { return typeof (TrackDataUpdaterFragmentsSlicePart); }
        }
    }
}
