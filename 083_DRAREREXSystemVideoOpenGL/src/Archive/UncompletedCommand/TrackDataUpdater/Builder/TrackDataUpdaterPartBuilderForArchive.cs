/*
 * Builds TrackDataUpdaterArchivePart instances over an IQueryArchiveAsyncProcessor; the base
 * receives true, so the builder starts enabled, and the inherited Build cancels pending requests
 * for the track id before the part is created.
 */
using DRAREREX.System.Video.Contracts.Model;
using DRAREREX.System.Video.Contracts.Model.AsyncProcessor;
using DRAREREX.System.Video.Contracts.Model.TrackData;
using System;
using DRAREREX.Framework.UI.Contracts;

namespace DRAREREX.System.Video.OpenGL.Archive.UncompletedCommand.TrackDataUpdater.Builder
{
    public class TrackDataUpdaterPartBuilderForArchive : TrackDataUpdaterPartBuilderBase<IQueryArchiveAsyncProcessor>
    {
        public TrackDataUpdaterPartBuilderForArchive(IQueryArchiveAsyncProcessor processor)
            : base(processor, true)
        {
            
        }

        protected override ITrackDataUpdaterPart CreateTrackData(ITrack track)
        {
            return new TrackDataUpdaterArchivePart(track, Processor);
        }

        /// <summary>
        /// Replaces the base extended-data test: applies whenever the params report archive, so it
        /// can match params whose HasExtendedData is false.
        /// </summary>
        public override bool IsSupported(ITrackParams trackParams)
        {
            return trackParams.HasArchive;
        }

        public override Type ConstructingType
        {
            get { return typeof (TrackDataUpdaterArchivePart); }
        }
    }
}
