/*
 * Builds TrackDataUpdaterFacePart instances over an IFaceAsyncProcessor through the base Build,
 * which cancels pending requests for the track before the part is made.
 */
using System;
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Contracts.Model.AsyncProcessor;
using DRAREREX.System.Video.Contracts.Model.TrackData;

namespace DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand.TrackDataUpdater.Builder
{
    public class TrackDataUpdaterPartBuilderForFace : TrackDataUpdaterPartBuilderBase<IFaceAsyncProcessor>
    {
        /// <summary>
        /// Disabled at construction; support falls back to the base extended-data check.
        /// </summary>
        public TrackDataUpdaterPartBuilderForFace(IFaceAsyncProcessor processor)
            : base(processor, false)
        {

        }

        protected override ITrackDataUpdaterPart CreateTrackData(ITrack track)
        {
            return new TrackDataUpdaterFacePart(track, Processor);
        }

        public override Type ConstructingType
        {
            get { return typeof(TrackDataUpdaterFacePart); }
        }
    }
}
